/*
 * Shows one equip's details and offers forge, change and unequip actions. init must run before any
 * button: it stores the equip and its wearer, fills the labels, swaps both card textures, and lays
 * out the skill rows. Forge and unequip close this dialog. Change opens a selection dialog and
 * passes a different choice to onChangeEquip.
 */
using UnityEngine;
using System.Collections;

public class EquipInfoDlg : DlgBase {

	/// <summary>
	/// Signature of the callback that receives the equip chosen as a replacement; onChangeEquip
	/// holds it.
	/// </summary>
	public delegate void StringDelegate(Equip equip);
	
	public UILabel nameText;
	public UILabel priceText;
	public UILabel descText;
	public UISprite rareSprite;
	public UILabel lvText;
	public UILabel powerText;
	public UISprite powerSprite;
	public UILabel equipSkill1;
	public UISprite equipSkill1_sprite;
	public UILabel equipSkill2;
	public UISprite equipSkill2_sprite;


	public UITexture cardTexture;
	public UITexture cardBg;

	
	
	
	
	public StringDelegate onChangeEquip;
	
	/// <summary>
	/// Set by init and read by every button handler.
	/// </summary>
	private Equip equipData;
	
	
	public Character characterEquiped;
	
	public void init(Equip data, Character characterEquiped)
	{//生成时候的初始化，对界面进行设置

		equipData = data;
		this.characterEquiped = characterEquiped;
		lvText.text = data.forgeLv.ToString();
		powerText.text = "+"+data.power.ToString();
		nameText.text = data.name;
		nameText.color = Common.getTextColor(data.rare);
		nameText.effectStyle = UILabel.Effect.None;
		priceText.text = ""+data.price;
		descText.text = data.desc;
		rareSprite.spriteName = "Icon_Rare_"+data.rare;
		string resPath = "cards_equips/"+"e_"+data.typeid;
		
		// The previous texture is unloaded before the new one is loaded, so calling init again
		// releases the old card image.
		Resources.UnloadAsset(cardTexture.mainTexture);
		cardTexture.mainTexture = Resources.Load(resPath) as Texture2D;

		string bgName = "cards_equips/";
		
		// Each of the three uses picks the power icon and appends the matching background file
		// name to the folder path.
		switch (data.use) {
			case Equip.Use.WEAPON:
				powerSprite.spriteName = "Icon_16";
				bgName += "e_w_bg";
				break;
			case Equip.Use.ARMOR:
				powerSprite.spriteName = "Icon_18";
				bgName += "e_ar_bg";
				break;
			case Equip.Use.AMULET:
				powerSprite.spriteName = "Icon_17";
				bgName += "e_am_bg";
				break;
		}
		
		Resources.UnloadAsset(cardBg.mainTexture);
		cardBg.mainTexture = Resources.Load(bgName) as Texture2D;

		if(data.skill1 != null){
			equipSkill1_sprite.gameObject.SetActive(true);
			// These are independent ifs, so if the skill text contains several keywords the last
			// match wins (order: Attack, Defense, Hp, Sprite). Each match drops the first two
			// characters of the text. If no keyword matches, the sprite and label keep their
			// prefab values.
			if(data.skill1.Contains(Localization.Localize("Attack"))){
				equipSkill1_sprite.spriteName ="Icon_16";
				equipSkill1.text = data.skill1.Substring(2);
			}
			if(data.skill1.Contains(Localization.Localize("Defense"))){
				equipSkill1_sprite.spriteName ="Icon_18";
				equipSkill1.text = data.skill1.Substring(2);
			}
			if(data.skill1.Contains(Localization.Localize("Hp"))){
				equipSkill1_sprite.spriteName ="Icon_17";
				equipSkill1.text = data.skill1.Substring(2);
			}
			if(data.skill1.Contains(Localization.Localize("Sprite"))){
				equipSkill1_sprite.spriteName ="Icon_15";
				equipSkill1.text = data.skill1.Substring(2);
			}
			
		}else{
			equipSkill1_sprite.gameObject.SetActive(false);
			equipSkill1.gameObject.SetActive(false);
		}
		
		if(data.skill2 != null){
			equipSkill2_sprite.gameObject.SetActive(true);
			if(data.skill2.Contains(Localization.Localize("Attack"))){
				equipSkill2_sprite.spriteName ="Icon_16";
				equipSkill2.text = data.skill2.Substring(2);
			}
			if(data.skill2.Contains(Localization.Localize("Defense"))){
				equipSkill2_sprite.spriteName ="Icon_18";
				equipSkill2.text = data.skill2.Substring(2);
			}
			if(data.skill2.Contains(Localization.Localize("Hp"))){
				equipSkill2_sprite.spriteName ="Icon_17";
				equipSkill2.text = data.skill2.Substring(2);
			}
			if(data.skill2.Contains(Localization.Localize("Sprite"))){
				equipSkill2_sprite.spriteName ="Icon_15";
				equipSkill2.text = data.skill2.Substring(2);
			}
		}else{
			equipSkill2_sprite.gameObject.SetActive(false);
			equipSkill2.gameObject.SetActive(false);
		}
		
		
		
		// Moves the skill rows' shared parent according to which skills exist. When both are null
		// it stays where it was.
		if(data.skill1 != null && data.skill2 != null){
			equipSkill1.transform.parent.localPosition = new Vector3(0f, -178.2812f, 0f);
		}
		
		if(data.skill1 == null && data.skill2 != null){
			equipSkill1.transform.parent.localPosition = new Vector3(0f, -154.3f, 0f);
		}
		if(data.skill1 != null && data.skill2 == null){
			equipSkill1.transform.parent.localPosition = new Vector3(0f, -199.31f, 0f);
		}

		
	}
	
	
	void Update () {
		
	}
	
	public void OnBtnForgeClicked(){
		OnBtnBackClicked();
		EquipForgeDlg eqipDlg = DlgManager.instance.ShowEquipForgeDlg(equipData);
		eqipDlg.onClose = delegate(){
			
		};
	}
	
	/// <summary>
	/// Raises the button change clicked event.
	/// </summary>
	public void OnBtnChangeClicked()
	{//点击更换该类型的装备
		// Picks the wearer's currently worn uid for the same slot as this equip, and stays null
		// for any other use.
		string uid = null;
		if(equipData.use == Equip.Use.AMULET)
		{
			uid = characterEquiped.equipAmuletUid;
		}
		else if(equipData.use == Equip.Use.ARMOR)
		{
			uid = characterEquiped.equipArmorUid;
		}
		else if(equipData.use == Equip.Use.WEAPON)
		{
			uid = characterEquiped.equipWeaponUid;
		}
		
		//如何同类别equip需要替换的话，将原equip页面返回关闭
		EquipSelectDlg dlg = DlgManager.instance.ShowEquipSelectDlg(uid, equipData.use, EquipSelectDlg.TitleType.Change);
		dlg.onEquipSelectDlgClose = delegate(Equip equipSelect) {
			
            // This is a reference comparison; choosing the same equip object again neither fires
            // onChangeEquip nor closes this dialog.
            if(equipData != equipSelect)
			{
				this.onChangeEquip(equipSelect);
				OnBtnBackClicked();
			}
		}; 
		
		dlg.onClose = delegate() {
			// This dialog closes when the selection dialog closes only if no equip is stored here.
			if(equipData == null)
			{
				OnBtnBackClicked();
			}
		};
	}

	public void OnBtnUnequipedClicked()
	{
		// The mask is hidden in both the success and the error callback. On error this dialog
		// stays open.
		CommonMask.show();
		// A Wear.Off request for this equip on its wearer. The null and -1 arguments are passed
		// unchanged to EquipCommand.
		new EquipCommand(Account.instance.uid, characterEquiped, equipData, null, -1, EquipCommand.Wear.Off,
			delegate(Hashtable t) {
			// On success, the team info dialog instance is found by its clone name and told to
			// redraw the wearer before this dialog closes.
			TeamInfoDlg teamInfodlg = GameObject.Find("TeamInfoDlg(Clone)").GetComponent<TeamInfoDlg>();
			if(teamInfodlg != null) teamInfodlg.SendMessage("updateView", characterEquiped);
			OnBtnBackClicked();
			CommonMask.hide();
		},delegate(string err_code, string err_msg, Hashtable data) {
			CommonMask.hide();
		}).excute();
	}
}
