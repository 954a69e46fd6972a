/*
 * Shows one store item and starts previews and purchases for it. OnIn fills the text from
 * StoreGoods and chooses the icon, atlas, background and border by ranges of id. Every frame,
 * Update enables the buy button only if the league's cash or coins, whichever useCash picks, cover
 * the price. Buying opens PurchasePropDlg. Its callback sends one of two server commands, with
 * CommonMask shown while the request is out.
 */
using System.Collections.Generic;
using UnityEngine;
public class StoreGoodsDetailCell : DetailCell
{
	public SysFontText name;
	public SysFontText price;
	public SysFontText specialPrice;
	public SysFontText desc;
	public SysFontText count;
	public UISprite iconSprite;
	public UISprite iconSprite_bg;
	public UISprite iconSprite_border;
	public GameObject priceIcon_coin;
	public GameObject priceIcon_Cash;
	public UIImageButton purBtn;
	public GameObject priceObject;
	public GameObject specialPriceObject;
	public GameObject awayLine;
	public UISprite etIcon;
	public UISprite atlas1_Icon;
	public UISprite coinsIcon;
	public StoreGoods sg;
	public override void OnIn(object data)
	{
		sg = (StoreGoods)data;

		name.Text = sg.name;
		price.Text = "" + sg.price;
		count.Text = "" + sg.count;
		desc.Text = sg.desc;

		if (sg.useCash ) {
			priceIcon_Cash.SetActive(true);
			priceIcon_coin.SetActive(false);
		}
		else
		{
			priceIcon_Cash.SetActive(false);
			priceIcon_coin.SetActive(true);
		}

		// Id ranges decide the icon: 1 is a key; 2–3 are equipment and 4–6 are trumps, each looked
		// up by typeid for rarity; 7–10 are crystals; 11–12 use iconSpriteName; and above 12 is a
		// coin icon with a fixed scale.
		if (sg.id == 1) {
			iconSprite.spriteName = "key";
			iconSprite.atlas = atlas1_Icon.atlas;
			iconSprite.MakePixelPerfect();
		} else if (sg.id == 2 || sg.id == 3) {
			iconSprite.spriteName = Equip.getIconName(sg.typeid);
			iconSprite.atlas = etIcon.atlas;
			// The typeid must exist in EquipDef.all, since the lookup result is dereferenced
			// directly.
			iconSprite_bg.spriteName = "Rare_bg_" + (EquipDef.all[sg.typeid] as EquipDef).rare ;
			iconSprite_border.color = Common.getBorderColor((EquipDef.all[sg.typeid] as EquipDef).rare);
			iconSprite.MakePixelPerfect();
		} else if (sg.id == 4 || sg.id == 5 || sg.id == 6) {
			iconSprite.spriteName = Trump.getIconName(sg.typeid);
			iconSprite.atlas = etIcon.atlas;
			iconSprite_bg.spriteName = "Rare_bg_" + (TrumpDef.all[sg.typeid] as TrumpDef).rare ;
			iconSprite_border.color = Common.getBorderColor((TrumpDef.all[sg.typeid] as TrumpDef).rare);
			iconSprite.MakePixelPerfect();
		} else if (sg.id == 7 || sg.id == 8 || sg.id == 9 || sg.id == 10) {
			iconSprite.atlas = atlas1_Icon.atlas;
			iconSprite_bg.gameObject.SetActive(false);
			if(sg.id == 7)
			{
				iconSprite.spriteName = "crystal_gray";
				iconSprite_border.color = EquipClips.getColorByType("1");
			}
			if(sg.id == 8)
			{
				iconSprite.spriteName = "crystal_green";
				iconSprite_border.color = EquipClips.getColorByType("2");
			}
			if(sg.id == 9)
			{
				iconSprite.spriteName = "crystal_blue";
				iconSprite_border.color = EquipClips.getColorByType("3");
			}
			if(sg.id == 10)
			{
				iconSprite.spriteName = "crystal_purple";
				iconSprite_border.color = EquipClips.getColorByType("4");
			}
			iconSprite.MakePixelPerfect();
		} else if (sg.id > 10 && sg.id <= 12) {
			// The count label's parent is hidden for ids above 10, so no stock count is shown.
			count.transform.parent.gameObject.SetActive(false);
			iconSprite.spriteName = sg.iconSpriteName;
			iconSprite.atlas = atlas1_Icon.atlas;
			iconSprite.MakePixelPerfect();
		} else if (sg.id > 12) {
			count.transform.parent.gameObject.SetActive(false);
			iconSprite.spriteName = sg.iconSpriteName;
			iconSprite.transform.localScale = new Vector3(131,113,1);
			iconSprite.atlas = coinsIcon.atlas;
		}

	}

	public override void OnOut()
	{
		
	}

	void Update()
	{
		// The price is compared against the currency this item uses, and the comparison runs again
		// every frame, so the button follows balance changes.
		if (sg.useCash)
		{
			if (sg.price > Singleton<GameData>.Instance.myLeague.cash)
			{
				purBtn.isEnabled = false;
			} else {
				purBtn.isEnabled = true;
			}

		} else {
			if (sg.price > Singleton<GameData>.Instance.myLeague.coins)
			{
				purBtn.isEnabled = false;
			} else {
				purBtn.isEnabled = true;
			}

		}

	}

	public void OnStoreGoodSpriteClicked()
	{
		// Builds a throwaway level-0 Equip from its definition to preview it. The typeid length
		// picks its use: under 3 characters is a weapon, and 4 characters starting with 1 or 2 is
		// armor or an amulet.
		if (sg.id == 2 || sg.id == 3) 
		{
			Equip equip = new Equip ();
			equip.typeid = sg.typeid;
			equip.forgeLv = 0;
			equip.power = (EquipDef.all [equip.typeid] as EquipDef).initialPower;

			if (equip.typeid.Length < 3)
			{
				equip.use = Equip.Use.WEAPON;
			}

			if (equip.typeid.Length == 4 && equip.typeid.Substring(0,1) == "1") 
			{
				equip.use = Equip.Use.ARMOR;
			}

			if (equip.typeid.Length == 4 &&  equip.typeid.Substring(0,1) == "2")
			{
				equip.use = Equip.Use.AMULET;
			}
			equip.price = 0;



			PreviewInfoDlg previewDlg = DlgManager.instance.showPreviewInfoDlg(equip);
			previewDlg.onClose = ()=>{};

		}

		// Copies the definition's fields into a fresh TrumpDef for the preview dialog.
		if (sg.id == 4 || sg.id == 5 || sg.id == 6) 
		{
			TrumpDef trumpDef = new TrumpDef();
			trumpDef.typeid = sg.typeid;
			trumpDef.rare = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).rare;
			trumpDef.name = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).name;
			trumpDef.skillType = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).skillType;
			trumpDef.aoe = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).aoe;
			trumpDef.desc = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).desc;
			trumpDef.skillAddDesc = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).skillAddDesc;
			trumpDef.desc_skill = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).desc_skill;
			trumpDef.initialPower = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).initialPower;
			trumpDef.skill_add = (TrumpDef.all[trumpDef.typeid]  as TrumpDef).skill_add;

			PreviewInfoDlg previewDlg = DlgManager.instance.showPreviewInfoDlg(trumpDef);
			previewDlg.onClose = ()=>{};

		}
	}

	public void OnPurcahsePropBtnClicked()
	{
		PurchasePropDlg dlg = DlgManager.instance.ShowPurchasePropDlg(sg);
		dlg.onPurchase = (buyCount) =>
		{
			// Ids above 10 go to BuyShopGoodCommand. The uid is the id's decimal text without its
			// first digit, so id 1205 sends "205".
			if (sg.id > 10)
			{

				string uid = sg.id.ToString().Substring(1);

				Debug.Log("storegood uid: " + uid);

				CommonMask.show();
				new BuyShopGoodCommand(Account.instance.uid, uid, buyCount.ToString(), (t) =>{ 
					
					//成功后的要求
					UM.instance.onEvent ("BuyStoreGood", sg.name);
					
					PromptEventDlg d = DlgManager.instance.showPromptEventDlg(Localization.Localize("SuccessBuyGood"));
					
					d.onClose = () => {};

					CommonMask.hide();
				
				},(err_code, err_msg, data ) => {
					//"data" is invalid
					
					if (err_code == "203")
					{
						Debug.LogError("no shop");
					}
					CommonMask.hide();
				}).excute();
			}
			else 
			{
				CommonMask.show();
				// Ids up to 10 use BuyRandomShopGoodCommand with the item's own uid.
				new BuyRandomShopGoodCommand (Account.instance.uid, sg.uid, buyCount.ToString(),
				                              (t) => { 
							
					
					//成功后的要求

					UM.instance.onEvent ("BuyStoreGood", sg.name);

					PromptEventDlg d = DlgManager.instance.showPromptEventDlg (Localization.Localize ("SuccessBuyGood")); 

					d.onClose = () => {

						if (sg.id == 2 || sg.id == 3) 
						{
							UM.instance.onEvent ("GotEquip", (EquipDef.all [sg.typeid] as EquipDef).name);
							UM.instance.onEvent ("GotEquip_Rare", (EquipDef.all [sg.typeid] as EquipDef).rare.ToString());
						}

					
					};

					// On success the local stock shrinks. Buying 2 of 5 leaves 3, while buying all
					// of them removes the item from storeGoodsList before the store list is
					// refreshed.
					if (buyCount < sg.count) {
						sg.count -= buyCount;
					} else {
						Singleton<GameData>.Instance.storeGoodsList.Remove (sg);
					}

					// This assumes the cell sits under a GameStoreDlg; the result is used without
					// a null check.
					GameStoreDlg d_ = NGUITools.FindInParents<GameStoreDlg>(gameObject);
					d_.OnCheckboxPropChecked(true);

					CommonMask.hide();
				
				},(err_code, err_msg, data ) => {
					//"data" is invalid
					
					if (err_code == "203")
					{
						Debug.LogError("no extra shop");
					}
					CommonMask.hide();
				} ).excute ();
			}
		};
		dlg.onClose = () => {};
	}
}
