/*
 * Drives one row of the forge list: it shows the target equipment and the materials its recipe
 * needs, lets the player pick equipment materials, and sends forge or delete commands. OnIn builds
 * the row from a CarpenterDynamicData, whose tempMat1 and tempMat2 hold the equipment chosen so
 * far. Update polls every frame and enables the forge button once the chosen materials and owned
 * crystal counts meet the recipe. Picking a material also empties any slot in sibling rows that
 * requires the same equipment type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarpenterDetailCell : DetailCell
{
	public SysFontText equipName;
	public UISprite sprite;
	public UISprite sprite_bg;
	public UISprite sprite_border;
	
	public GameObject Mat1EmptyObj;
	public GameObject Mat1Obj;
	public UISprite mat1_Sprite;
	public UISprite mat1_bg;
	public UISprite mat1_border;
	/// <summary>
	/// Equipment type required in slot 1. OnIn sets it only for recipes that use an equipment
	/// material, and it is passed to ShowEquipSelectDlg and matched in KickedSelectedmats.
	/// </summary>
	private string mat1_typeid;
	public SysFontText mat1_Name;
	public SysFontText mat1_EmptyName;
	
	public GameObject Mat2EmptyObj;
	public GameObject Mat2Obj;
	public UISprite mat2_Sprite;
	public UISprite mat2_bg;
	public UISprite mat2_border;
	/// <summary>
	/// Equipment type required in slot 2, set only for TwoEquipMat_OneCrystal recipes.
	/// </summary>
	private string mat2_typeid;
	public SysFontText mat2_Name;
	public SysFontText mat2_EmptyName;
	
	public GameObject Mat3Obj;
	public SysFontText mat3_CrystalName;
	public SysFontText mat3_CrystalCount;
	
	public GameObject Mat4Obj;
	public SysFontText mat4_CrystalName;
	public SysFontText mat4_CrystalCount;

	public UIImageButton Btn;//Forge button

	/// <summary>
	/// Row data given to OnIn. Update does nothing while it is null, so the button keeps its editor
	/// state until the first OnIn.
	/// </summary>
	public CarpenterDynamicData cpdata;

	void Update()
	{
		if(cpdata != null)
		{
			// Each forge type has its own rule: every equipment slot the recipe uses must hold a
			// chosen item, and each crystal's owned count must be at least its required count. For
			// example, mat3_crystalCount 5 with 3 owned keeps the button disabled even when
			// tempMat1 is set. Any other forge type leaves isEnabled unchanged.
			if(cpdata.cp.forgeType == CarpenterData.ForgeType.OneEquipMat_OneCrystal)
			{
				if(cpdata.tempMat1 != null && EquipClips.getCountByType(cpdata.cp.mat3_crystalTypeid) >= cpdata.cp.mat3_crystalCount)
					Btn.isEnabled = true;
				else
					Btn.isEnabled = false;
			}
			else if(cpdata.cp.forgeType == CarpenterData.ForgeType.TwoCrystal)
			{
				if(EquipClips.getCountByType(cpdata.cp.mat3_crystalTypeid) >= cpdata.cp.mat3_crystalCount
				  && EquipClips.getCountByType(cpdata.cp.mat4_crystalTypeid) >= cpdata.cp.mat4_crystalCount )
					Btn.isEnabled = true;
				else
					Btn.isEnabled = false;
			}
			else if(cpdata.cp.forgeType == CarpenterData.ForgeType.TwoEquipMat_OneCrystal)
			{
				if(cpdata.tempMat1 != null && cpdata.tempMat2 != null && EquipClips.getCountByType(cpdata.cp.mat3_crystalTypeid) >= cpdata.cp.mat3_crystalCount)
					Btn.isEnabled = true;
				else
					Btn.isEnabled = false;
			}
			
		}
	}

	/// <summary>
	/// Shows the target's name, icon, rarity background and border, then lays out the material
	/// slots by forge type and deactivates slots the recipe does not use. An equipment slot shows
	/// the chosen item from cpdata if one is held; otherwise it shows an empty placeholder labelled
	/// with the required type's name.
	/// </summary>
	public override void OnIn(object data)
	{
		cpdata = (CarpenterDynamicData)data;

		CarpenterData cp = cpdata.cp;
		equipName.Text = cp.targetEquipDef.name;
		equipName.FontColor = Common.getTextColor(cp.targetEquipDef.rare);
		sprite.spriteName = Equip.getIconName(cp.targetEquipTypeid);
		sprite_bg.spriteName = "Rare_bg_" + cp.targetEquipDef.rare;
		sprite_border.color = Common.getBorderColor(cp.targetEquipDef.rare);

		if(cp.forgeType == CarpenterData.ForgeType.OneEquipMat_OneCrystal)
		{
			Mat2EmptyObj.SetActive(false);
			Mat2Obj.SetActive(false);
			Mat3Obj.SetActive(true);
			Mat4Obj.SetActive(false);
			
			// Stored for the click handlers and KickedSelectedmats. The TwoCrystal branch does not
			// assign it.
			mat1_typeid = cp.mat1_equipTypeid;

			// The crystal row's position depends on the forge type: -268.83 here and in
			// TwoEquipMat_OneCrystal, and -6.7 in TwoCrystal with mat4 placed at -111.2.
			Mat3Obj.transform.localPosition = new Vector3(-122.6f, -268.83f,0);
			
			mat3_CrystalName.Text = cp.mat3_crystalName;
			// Owned counts above 99 display as 99+. With 150 owned and 20 required the text is
			// "99+/20"; with 7 owned it is "7/20".
			if(EquipClips.getCountByType(cp.mat3_crystalTypeid) > 99)
				mat3_CrystalCount.Text = string.Empty + 99 + "+" + "/" + cp.mat3_crystalCount;
			else
				mat3_CrystalCount.Text = string.Empty + EquipClips.getCountByType(cp.mat3_crystalTypeid)+ "/" + cp.mat3_crystalCount;
			
			// Red marks a shortfall: 7 owned of 20 required shows red, and exactly 20 shows white.
			if(EquipClips.getCountByType(cp.mat3_crystalTypeid) < cp.mat3_crystalCount)
				mat3_CrystalCount.FontColor = Color.red;
			else
				mat3_CrystalCount.FontColor = Color.white;
			
			mat3_CrystalName.FontColor = EquipClips.getColorByType(cp.mat3_crystalTypeid);

			if(cpdata.tempMat1 != null)
			{
				Mat1EmptyObj.SetActive(false);
				Mat1Obj.SetActive(true);
				mat1_Sprite.spriteName = cpdata.tempMat1.getIconName();
				mat1_bg.spriteName = "Rare_bg_" + cpdata.tempMat1.rare;
				mat1_border.color = Common.getBorderColor(cpdata.tempMat1.rare);
				// The name comes from the required type's EquipDef, while the colour follows the
				// chosen item's own rarity.
				mat1_Name.Text = (EquipDef.all[mat1_typeid] as EquipDef).name;
				mat1_Name.FontColor = Common.getTextColor(cpdata.tempMat1.rare);
			}
			else
			{
				Mat1EmptyObj.SetActive(true);
				Mat1Obj.SetActive(false);
				mat1_EmptyName.Text = (EquipDef.all[mat1_typeid] as EquipDef).name;
			}
		}
		else if(cp.forgeType == CarpenterData.ForgeType.TwoCrystal)
		{
			// TwoCrystal uses no equipment slots, so both slots and their placeholders are hidden.
			Mat1EmptyObj.SetActive(false);
			Mat1Obj.SetActive(false);
			Mat2EmptyObj.SetActive(false);
			Mat2Obj.SetActive(false);
			Mat3Obj.SetActive(true);
			Mat4Obj.SetActive(true);
			Mat3Obj.transform.localPosition = new Vector3(-122.6f, -6.7f,0);
			mat3_CrystalName.Text = cp.mat3_crystalName;
			if(EquipClips.getCountByType(cp.mat3_crystalTypeid) > 99)
				mat3_CrystalCount.Text = string.Empty + 99 + "+" + "/" + cp.mat3_crystalCount;
			else
				mat3_CrystalCount.Text = string.Empty + EquipClips.getCountByType(cp.mat3_crystalTypeid)+ "/" + cp.mat3_crystalCount;
			
			if(EquipClips.getCountByType(cp.mat3_crystalTypeid) < cp.mat3_crystalCount)
				mat3_CrystalCount.FontColor = Color.red;
			else
				mat3_CrystalCount.FontColor = Color.white;
			
			mat3_CrystalName.FontColor = EquipClips.getColorByType(cp.mat3_crystalTypeid);
			
			Mat4Obj.transform.localPosition = new Vector3(-122.6f, -111.2f,0);
			mat4_CrystalName.Text = cp.mat4_crystalName;
			if(EquipClips.getCountByType(cp.mat4_crystalTypeid) > 99)
				mat4_CrystalCount.Text = string.Empty + 99 + "+" + "/" + cp.mat4_crystalCount;
			else
				mat4_CrystalCount.Text = string.Empty + EquipClips.getCountByType(cp.mat4_crystalTypeid)+ "/" + cp.mat4_crystalCount;
			
			if(EquipClips.getCountByType(cp.mat4_crystalTypeid) < cp.mat4_crystalCount)
				mat4_CrystalCount.FontColor = Color.red;
			else
				mat4_CrystalCount.FontColor = Color.white;
			
			mat4_CrystalName.FontColor = EquipClips.getColorByType(cp.mat4_crystalTypeid);
		}
		else if(cp.forgeType == CarpenterData.ForgeType.TwoEquipMat_OneCrystal)
		{
			
			// Both equipment slots are shown as filled or empty further down, so only the crystal
			// rows are toggled here.
			Mat3Obj.SetActive(true);
			Mat4Obj.SetActive(false);

			mat1_typeid = cp.mat1_equipTypeid;
			mat2_typeid = cp.mat2_equipTypeid;

			Mat3Obj.transform.localPosition = new Vector3(-122.6f, -268.83f,0);
			
			mat3_CrystalName.Text = cp.mat3_crystalName;
			if(EquipClips.getCountByType(cp.mat3_crystalTypeid) > 99)
				mat3_CrystalCount.Text = string.Empty + 99 + "+" + "/" + cp.mat3_crystalCount;
			else
				mat3_CrystalCount.Text = string.Empty + EquipClips.getCountByType(cp.mat3_crystalTypeid)+ "/" + cp.mat3_crystalCount;
			
			if(EquipClips.getCountByType(cp.mat3_crystalTypeid) < cp.mat3_crystalCount)
				mat3_CrystalCount.FontColor = Color.red;
			else
				mat3_CrystalCount.FontColor = Color.white;
			
			mat3_CrystalName.FontColor = EquipClips.getColorByType(cp.mat3_crystalTypeid);

			//build equip sprite1
			if(cpdata.tempMat1 != null)
			{
				Mat1EmptyObj.SetActive(false);
				Mat1Obj.SetActive(true);
				mat1_Sprite.spriteName = cpdata.tempMat1.getIconName();
				mat1_bg.spriteName = "Rare_bg_" + cpdata.tempMat1.rare;
				mat1_border.color = Common.getBorderColor(cpdata.tempMat1.rare);
				mat1_Name.Text = (EquipDef.all[mat1_typeid] as EquipDef).name;
				mat1_Name.FontColor = Common.getTextColor(cpdata.tempMat1.rare);
			}
			else
			{
				Mat1EmptyObj.SetActive(true);
				Mat1Obj.SetActive(false);
				mat1_EmptyName.Text = (EquipDef.all[mat1_typeid] as EquipDef).name;
			}

			//build equip sprite2
			if(cpdata.tempMat2 != null)
			{
				Mat2EmptyObj.SetActive(false);
				Mat2Obj.SetActive(true);
				mat2_Sprite.spriteName = cpdata.tempMat2.getIconName();
				mat2_bg.spriteName = "Rare_bg_" + cpdata.tempMat2.rare;
				mat2_border.color = Common.getBorderColor(cpdata.tempMat2.rare);
				mat2_Name.Text = (EquipDef.all[mat2_typeid] as EquipDef).name;
				mat2_Name.FontColor = Common.getTextColor(cpdata.tempMat2.rare);
			}
			else
			{
				Mat2EmptyObj.SetActive(true);
				Mat2Obj.SetActive(false);
				mat2_EmptyName.Text = (EquipDef.all[mat2_typeid] as EquipDef).name;
			}
		}
	}
	
	public override void OnOut()
	{
		
	}

	public void onTargetEquipClicked()
	{
		PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(cpdata.cp.targetEquipDef);
		dlg.onClose = delegate() {
		};
	}
	
	/// <summary>
	/// Opens the selector for the slot-1 type. When it closes with an item, that item becomes
	/// tempMat1, the slot is redrawn as filled, and sibling rows are told to release that type;
	/// closing with null leaves the slot unchanged. Update then re-evaluates the forge button on
	/// the next frame.
	/// </summary>
	public void OnBuildMaterialSprite1Clicked()
	{
		EquipSelectDlg dlg = DlgManager.instance.ShowEquipSelectDlg(mat1_typeid);
		dlg.onClose = delegate() {
		};
		
		dlg.onEquipSelectDlgClose = delegate(Equip equip) {
			if(equip != null)
			{
				cpdata.tempMat1 = equip;
				Mat1EmptyObj.SetActive(false);
				Mat1Obj.SetActive(true);
				mat1_Sprite.spriteName = equip.getIconName();
				mat1_bg.spriteName = "Rare_bg_" + equip.rare;
				mat1_border.color = Common.getBorderColor(equip.rare);
				mat1_Name.Text = (EquipDef.all[mat1_typeid] as EquipDef).name;
				mat1_Name.FontColor = Common.getTextColor(equip.rare);
				
				NotifyOtherCells(equip);
			}
		};
	}
	
	/// <summary>
	/// Same flow for slot 2, which OnIn makes visible only for TwoEquipMat_OneCrystal recipes.
	/// </summary>
	public void OnBuildMaterialSprite2Clicked()
	{
		EquipSelectDlg dlg = DlgManager.instance.ShowEquipSelectDlg(mat2_typeid);
		dlg.onClose = delegate() {
		};
		
		dlg.onEquipSelectDlgClose = delegate(Equip equip) {
			if(equip != null)
			{
				cpdata.tempMat2 = equip;
				Mat2EmptyObj.SetActive(false);
				Mat2Obj.SetActive(true);
				mat2_Sprite.spriteName = equip.getIconName();
				mat2_bg.spriteName = "Rare_bg_" + equip.rare;
				mat2_border.color = Common.getBorderColor(equip.rare);
				mat2_Name.Text = (EquipDef.all[mat2_typeid] as EquipDef).name;
				mat2_Name.FontColor = Common.getTextColor(equip.rare);
				NotifyOtherCells(equip);
			}
		};
	}

//卡槽顯示一致性
	public void NotifyOtherCells(Equip equip)
	{
		// Walks the grid two levels up. Each grid child is a DynamicCell whose first child, if
		// any, carries the CarpenterDetailCell. Empty DynamicCells are skipped, and this row is
		// excluded so it keeps the item just picked.
		DynamicGrid grid = transform.parent.parent.GetComponent<DynamicGrid>();
		for(int i=0; i < grid.transform.childCount; i++)
		{
			GameObject go = grid.transform.GetChild(i).gameObject;
			DynamicCell cell = go.GetComponent<DynamicCell>();
			if(cell.transform.childCount > 0)
			{
				CarpenterDetailCell c = cell.transform.GetChild(0).GetComponent<CarpenterDetailCell>();
				if(c.gameObject != gameObject)
				{
					c.KickedSelectedmats(equip);
				}
			}
		}
	}

	//卡槽顯示一致性
	private void KickedSelectedmats(Equip equip)
	{
		Debug.Log("KickedSelected....." + equipName.Text);
		// Matching is by equipment type, not by item: any filled slot whose required typeid equals
		// the picked item's typeid is emptied, even if it holds a different item of that type. A
		// slot counts as filled when its icon sprite name is non-empty. Clearing tempMat removes
		// what Update checks, so that row's forge button turns off.
		if(mat1_Sprite.spriteName != string.Empty && mat1_typeid == equip.typeid)
		{
			mat1_Sprite.spriteName = string.Empty;
			cpdata.tempMat1 = null;
		}
		
		if(mat2_Sprite.spriteName != string.Empty && mat2_typeid == equip.typeid)
		{
			mat2_Sprite.spriteName = string.Empty;
			cpdata.tempMat2 = null;
		}
	}
	
	public void onDeleteBtnClicked()
	{
		// Asks for confirmation with a localized prompt. The delete request runs from the prompt's
		// onClose callback.
		PromptEvent2Dlg dlgEvent = DlgManager.instance.showPromptEvent2Dlg(Localization.Localize("DeleteCarpenterCell"),true);
		dlgEvent.onClose = delegate() {
			
			// The mask is shown before the request and hidden in both the success and the error
			// callback.
			CommonMask.show();
			
			DeleteCarpenterCommand cmd = new DeleteCarpenterCommand(Account.instance.uid, cpdata.cp.uid, delegate(Hashtable t) {

				//update data
				Singleton<GameData>.Instance.carpenterList.Remove(cpdata);
				// Once this row's data is removed from carpenterList, the owning IzakayaDlg's grid
				// is rebuilt from that list and scrolled back to its first entry.
				IzakayaDlg izakayaDlg = NGUITools.FindInParents<IzakayaDlg>(gameObject);
				izakayaDlg.equipBuildGrid.setData(Singleton<GameData>.Instance.carpenterList);
				StartCoroutine( jumpTo(izakayaDlg.equipBuildGrid) );
				CommonMask.hide();
			}, delegate(string err_code, string err_msg, Hashtable data) {
				Debug.Log("DoCarpenterCommand Error");
				CommonMask.hide();
			});
			cmd.excute();
		};
	}
	
	public void onDoBtnClicked()
	{
		CommonMask.show();
		
		// Sends the forge request for this recipe. On success both chosen materials are cleared
		// before the reward is shown.
		DoCarpenterCommand cmd = new DoCarpenterCommand(Account.instance.uid, cpdata.cp.uid, delegate(Hashtable t) {

			cpdata.tempMat1 = null;
			cpdata.tempMat2 = null;
			//display success things and also synchronize gamedata
			
			List<GameBonusItem> gameBonusItems = settleBonus(t["equip"] as Equip);

			// settleBonus always returns one entry, so every success makes both onEvent calls
			// through UM and opens the bonus dialog. The grid is rebuilt only when that dialog
			// closes.
			if(gameBonusItems.Count != 0)
			{
				UM.instance.onEvent("GotEquip", (t["equip"] as Equip).name);
				UM.instance.onEvent("GotEquip_Rare", (t["equip"] as Equip).rare.ToString());

				GameBonusDlg gameBonusDlg = DlgManager.instance.showGameBonusDlg(gameBonusItems,GameBonusDlg.TitleType.CarpenterSuccess);
				gameBonusDlg.onClose = delegate() {
					IzakayaDlg izakayaDlg = NGUITools.FindInParents<IzakayaDlg>(gameObject);
					izakayaDlg.equipBuildGrid.setData(Singleton<GameData>.Instance.carpenterList);
					StartCoroutine( jumpTo(izakayaDlg.equipBuildGrid) );
				};
			}
			
			// The mask is hidden right after the bonus dialog opens, not when it closes.
			CommonMask.hide();
			
		}, delegate(string err_code, string err_msg, Hashtable data) {
			Debug.Log("DoCarpenterCommand Error");
			CommonMask.hide();
		});
		cmd.excute();
	}

	/// <summary>
	/// Wraps the forged equipment as a single Equip-type bonus item carrying its typeid, name,
	/// price and forge level.
	/// </summary>
	private List<GameBonusItem> settleBonus(Equip equip)
	{
		List<GameBonusItem> gameBonusItems = new List<GameBonusItem>();
		
		GameBonusItem item = new GameBonusItem();
		item.typeid = equip.typeid;
		item.name = equip.name;
		item.price = equip.price;
		item.lv = equip.forgeLv;
		item.type = GameBonusItem.BonusType.Equip;
		gameBonusItems.Add(item);
		
		return gameBonusItems;
	}

	/// <summary>
	/// Waits until the end of the frame, after setData has rebuilt the grid, before centering the
	/// scroll view on child 0.
	/// </summary>
	IEnumerator jumpTo(DynamicGrid grid)
	{
		yield return new WaitForEndOfFrame();
		UICenterOnChild scroll = grid.gameObject.GetComponent<UICenterOnChild>();
		scroll.jumpTo(0);
	}
}
