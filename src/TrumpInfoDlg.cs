/*
 * Shows the details of one trump equipped on a character: name, level, skill-type icon, price,
 * descriptions, card art, and either skill power or the stat bonuses from skill_add. Its buttons
 * open the fuse dialog, open a select dialog to swap the trump through onChangeTrump, or send an
 * EquipCommand that takes the trump off. Each of these closes this dialog when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrumpInfoDlg : DlgBase
{
	/// <summary>
	/// Receives the trump chosen to replace the current one.
	/// </summary>
	public delegate void StringDelegate(Trump trump);
	public UILabel	nameText;
	public UILabel	powerText;
	public UILabel	priceText;
	public UILabel	descText;
	public UILabel	desc_skillText;
	public UILabel	lvText;
	public UISprite rareSprite;
	public UITexture cardTexture;
	public UILabel	skillAdd1;
	public UISprite skillAdd1_sprite;
	public UILabel	skillAdd2;
	public UISprite skillAdd2_sprite;
	public UILabel	skillAdd;
	public UISprite skillAdd_sprite;
	public UISprite skillType_sprite;
	
	public StringDelegate	onChangeTrump;
	
	public Character character;
	/// <summary>
	/// The slot index passed to EquipCommand when unequipping.
	/// </summary>
	public int	indexUnequiped;
	
	private Trump	trumpData;
	
	public void		init(Trump data,Character characterEquiped,int indexUnequiped)
	{
		this.trumpData		=	data;
		this.character		=	characterEquiped;
		this.indexUnequiped	=	indexUnequiped;
		
		nameText.text = data.name;
		nameText.color = Common.getTextColor(data.rare);
		nameText.effectStyle = UILabel.Effect.None;
		lvText.text = "" + data.xplevel;
		
		// Passive skills get one icon; otherwise the icon follows aoe. Other aoe values keep the
		// sprite from before.
		if ( data.skillType == Trump.SkillType.PASSIVE)
		{
			skillType_sprite.spriteName = "Passive";
		}
		else {
			if (data.aoe == Trump.AOE.SELF_ALL)
			{
				skillType_sprite.spriteName = "SelfGroup";
			}
			if (data.aoe == Trump.AOE.OPPONENT_SINGLE)
			{
				skillType_sprite.spriteName = "EnemySingle";
			}
			if (data.aoe == Trump.AOE.OPPONENT_ALL)
			{
				skillType_sprite.spriteName = "EnemyGroup";
			}
		}
		
		priceText.text = "" + data.price;
		descText.text = data.desc;
		desc_skillText.text = data.def.desc_skill;
		
		rareSprite.spriteName = "Icon_Rare_" + data.rare.ToString();
		
		string	cardPath = "cards_trumps/t_" + data.typeid;
		// Unloads the previous card texture before the new one is loaded into the same widget.
		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D	tex = Resources.Load(cardPath) as Texture2D;
		cardTexture.mainTexture = tex;
		// Height is fixed at 884 and width keeps the aspect with integer division, for example a
		// 500x700 texture gives width 631.
		cardTexture.transform.localScale = new Vector3(tex.width*884/tex.height, 884f, 1f);
		
		// When skill_add exists, the power row is hidden. One entry fills a single row whose icon
		// is chosen by its key; otherwise two rows read the "atk" and "def" entries.
		if (data.def.skill_add != null)
		{
			powerText.transform.parent.gameObject.SetActive(false);
			if (data.def.skill_add.Count == 1)
			{
				skillAdd2.transform.parent.gameObject.SetActive(false);
				skillAdd.transform.parent.gameObject.SetActive(true);
				foreach (DictionaryEntry des in data.def.skill_add)
				{
					string key = des.Key as string;
					// The stored fraction is scaled by 100 and by level, for example 0.1 at level
					// 2 shows "+20%".
					skillAdd.text = "+" + ((float)((double)des.Value) * 100) * data.xplevel + "%";
					switch(key){
						case "hp":
						skillAdd_sprite.spriteName = "Icon_17";
						break;
						case "atk":
						skillAdd_sprite.spriteName = "Icon_16";
						break;
						case "def":
						skillAdd_sprite.spriteName = "Icon_18";
						break;
						case "sp":
						skillAdd_sprite.spriteName = "Icon_15";
						break;
					}
				}
			} 
			else 
			{
				skillAdd2.transform.parent.gameObject.SetActive(true);
				skillAdd.transform.parent.gameObject.SetActive(false);
				skillAdd1_sprite.spriteName = "Icon_16";
				skillAdd2_sprite.spriteName = "Icon_18";
				Hashtable	addSkill = data.def.skill_add;
				skillAdd1.text = "+" + ((float)((double)addSkill["atk"]) * 100) * data.xplevel  + "%";
				skillAdd2.text = "+" + ((float)((double)addSkill["def"]) * 100) * data.xplevel  + "%";
			}
		}
		else
		{
			powerText.transform.parent.gameObject.SetActive(true);
			skillAdd2.transform.parent.gameObject.SetActive(false);
			skillAdd.transform.parent.gameObject.SetActive(false);
		}
	}
	
	void Update(){}
	
	/// <summary>
	/// Updates only the name, level, price and description; icons, art and bonuses keep their
	/// values from init.
	/// </summary>
	public void Refresh(){
		nameText.text = trumpData.name;
		lvText.text = "" + trumpData.xplevel;
		priceText.text = "" + trumpData.price;
		descText.text = trumpData.desc;
	}
	public	void	OnBtnFuseClicked(){
		TrumpFuseDlg	fusedlg = DlgManager.instance.ShowTrumpFuseDlg(trumpData);
		// Closing the fuse dialog also closes this one.
		fusedlg.onClose = delegate(){
			OnBtnBackClicked();
			return;
		};
	}
	
	public	void OnBtnChangeClicked(){
		
			// Trumps the character already carries are excluded, and CHANGE mode allows one pick.
			TrumpSelectDlg	change = DlgManager.instance.ShowTrumpSelectDlg(character.trumpsUidList, TrumpSelectDlg.FunctionType.CHANGE);
			change.onSelectDlgClose = delegate(List<Trump> selected)
			{
				if (selected != null)
				{
					Debug.Log("Trump change to: " + selected[0].name);
					// Picking the current trump again does nothing; any other pick is reported and
					// this dialog closes.
					if (trumpData != selected[0])
					{
						onChangeTrump.Invoke(selected[0]);
						OnBtnBackClicked();
					}
				}
			};
			change.onClose = delegate(){
				if (trumpData == null)
				{
					OnBtnBackClicked();
				}
			};
	}
	public	void	OnBtnUnequipedClicked(){
		CommonMask.show();
		// On success, any open TeamInfoDlg redraws the character and this dialog closes; on error
		// only the mask is removed.
		new EquipCommand(Account.instance.uid, character, null, trumpData, indexUnequiped,EquipCommand.Wear.Off, delegate(Hashtable t){
			
			GameObject tObj = GameObject.Find("TeamInfoDlg(Clone)") ;
			if (tObj != null)
			{
				TeamInfoDlg teamInfo = tObj.GetComponent<TeamInfoDlg>();
				teamInfo.SendMessage("updateView", character);
			}
			
			OnBtnBackClicked();
			CommonMask.hide();
		},delegate(string err_code, string err_msg, Hashtable data){
			CommonMask.hide();
			return;
		}).excute();
	}
	
}
