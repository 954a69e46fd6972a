/*
 * Shows one character's stats, card art and level and mind progress, and offers three actions:
 * swap the character with another one in the team, remove it from the team, or open the pass-on
 * dialog. init must be called first, because the button handlers rely on the chara it stores. The
 * team changes send ConfteamCommand with a rebuilt team list, and the dialog closes through
 * OnBtnBackClicked when the server replies with success.
 */
using UnityEngine;
using System.Collections;

public class CharacterInfoDlg:DlgBase {
	
	public UILabel nameText;
	public UILabel xpLvText;
	public UILabel hpText;
	public UILabel atkText;
	public UILabel defText;
	public UILabel spText;
	public UILabel priceText;
	public UILabel descText;
	public UISprite rareSprite;
	public UITexture cardTexture;

	public ProgressBar charLvBar;
	public ProgressBar mindLvBar;
	public UILabel mindText;

	private Character chara;

	void Start(){

	}
	
	public void init(Character data){
		chara = data;
		this.nameText.text = data.name;
		this.nameText.color = Common.getTextColor(data.rare);
		nameText.effectStyle = UILabel.Effect.None;
		mindText.text = data.mindLv.ToString();
		this.xpLvText.text = ""+data.xpLv;
		this.hpText.text = ""+data.currentHp;
		this.atkText.text = ""+data.currentAtk;
		this.defText.text = ""+data.currentDef;
		this.spText.text = ""+data.currentSp;
		this.priceText.text = ""+data.price;
		this.descText.text = data.name+"\n"+data.desc;
		this.rareSprite.spriteName="Icon_Rare_"+data.rare;
		string url = "cards_chars/C"+data.typeid;
		// The previous card texture is unloaded before the new one is loaded.
		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D tmp = Resources.Load(url)as Texture2D;
		this.cardTexture.mainTexture = tmp;
		// Scales the card to a height of 881 and keeps its aspect ratio with integer math; for
		// example, 512×1024 gives 512*881/1024 = 440.
		cardTexture.transform.localScale = new Vector3(tmp.width *881/ tmp.height,881,1);
		LevelData xpLv = StaticData.getCharXpLvData(data.xp);
		// The bar shows progress within the current level. For example, xp 150 in a level spanning
		// 100–300 shows 50/200.
		charLvBar.updateBar(Mathf.FloorToInt(data.xp-xpLv.thisLvMin), 0, xpLv.thisLvMax-xpLv.thisLvMin,Mathf.FloorToInt(data.xp-xpLv.thisLvMin)+"/"+(xpLv.thisLvMax-xpLv.thisLvMin));

		LevelData mindLv = StaticData.getCharMindLvData(data.mind);
		mindLvBar.updateBar(Mathf.FloorToInt(data.mind - mindLv.thisLvMin), 0, mindLv.thisLvMax -mindLv.thisLvMin, Mathf.FloorToInt(data.mind - mindLv.thisLvMin)+"/"+(mindLv.thisLvMax -mindLv.thisLvMin));
	}

	public void OnChangeCharacterClicked(){
		// The current team plus this character are excluded from the picker. A null selection
		// (cancel) changes nothing.
		var forbidenCharacters = new System.Collections.Generic.List<Character>(Singleton<GameData>.Instance.myLeague.team);
		forbidenCharacters.Add (chara);
		var dlg = DlgManager.instance.ShowCharacterSingleSelectDlg(forbidenCharacters);
		dlg.onCharacterSingleSelectDlgClose = delegate(Character selected) {
			if (null != selected) {
				var characters = new System.Collections.Generic.List<Character>();
				// Copies the team in order and puts the selected character in the slot that held
				// this one.
				foreach (var c in Singleton<GameData>.Instance.myLeague.team) {
					if (c == this.chara) {
						characters.Add(selected);
					}
					else {
						characters.Add(c);
					}
				}

				CommonMask.show();
				new ConfteamCommand(Account.instance.uid, characters, selected, delegate(System.Collections.Hashtable t) {
					OnBtnBackClicked();
					CommonMask.hide();
				}, delegate(string err_code, string err_msg, System.Collections.Hashtable data) {
					// On failure only the mask is hidden, and the dialog stays open.
					CommonMask.hide();
				}).excute();
			}
		};
		dlg.onClose = delegate() {
		};
	}

	public void OnPassonClicked(){
		CharacterPassonDlg dlg = DlgManager.instance.ShowCharacterPassonDlg(chara);
		dlg.onClose = delegate() {
			OnBtnBackClicked();
		};
	}

	void OnDestroy(){
	}

	/// <summary>
	/// The team is sent with null in this character's slot. On error nothing happens, the dialog
	/// stays open, and no mask is shown during the request.
	/// </summary>
	public void OnBtnUnequipedClicked(){
		var characters = new System.Collections.Generic.List<Character>();
		foreach (var c in Singleton<GameData>.Instance.myLeague.team) {
			if (c == this.chara) {
				characters.Add(null);
			}
			else {
				characters.Add(c);
			}
		}
		new ConfteamCommand(Account.instance.uid, characters, this.chara, delegate(System.Collections.Hashtable t) {
			OnBtnBackClicked();
		}, delegate(string err_code, string err_msg, System.Collections.Hashtable data) {
		}).excute();
	}
}
