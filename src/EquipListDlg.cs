/*
 * Shows the league's equipment in a grid under four tabs (all, weapon, armor, amulet), each of
 * which filters the shared equipment list by use and re-sorts it into the grid through
 * FilterSettingUtility. Tab handlers record the active tab in curCheckedBox, and the sort buttons
 * read it to re-sort the same subset in either order. The filter button works out the active tab
 * from the tag sprite names instead. The forge and sell buttons open other dialogs and, when those
 * report back, re-run the handler of each checked tab so the grid reflects the changed equipment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipListDlg : DlgBase 
{
	public DynamicGrid grid;
	public UICheckbox tagAll;
	public UICheckbox tagWeapon;
	public UICheckbox tagArmor;
	public UICheckbox tagAmulet;
	public UISprite tag1;
	public UISprite tag1Border;
	public UISprite tag2;
	public UISprite tag2Border;
	public UISprite tag3;
	public UISprite tag3Border;
	public UISprite tag4;
	public UISprite tag4Border;
	public UILabel promptText;

	public UIButton dsButton;
	public UIButton asButton;

	/// <summary>
	/// Holds "1" to "4" for the all, weapon, armor and amulet tabs, set only by their handlers;
	/// while still empty, the sort switches match no case and only the buttons toggle.
	/// </summary>
	private string curCheckedBox = string.Empty;

	void Start()
	{
		// Filter settings are reset before the first listing, so the initial All view is sorted
		// with default settings rather than ones left from earlier use.
		Singleton<Global>.Instance.filterSetting.reset();
		OnCheckboxAllChecked(true);
	}

	/// <summary>
	/// The tag sprites are always updated, but the grid is rebuilt only when check is true; an
	/// uncheck just grays the tag and leaves the grid as it is.
	/// </summary>
	public void OnCheckboxAllChecked(bool check)
	{
		SetTagCheck(this.tag1, this.tag1Border, check);
		
		if (check)
		{
			this.curCheckedBox = "1";
			// sortEquips is also the order onSortDs uses, so the ascending button is shown to
			// offer the other order.
			this.toggleSortBtn(true);
			// With no equipment the prompt is shown and the grid is not refreshed; otherwise the
			// prompt is hidden and the full list is sorted into the grid.
			if (Singleton<GameData>.Instance.myLeague.readonlyEquipList.Count == 0 || Singleton<GameData>.Instance.myLeague.readonlyEquipList == null)
			{
				this.promptText.gameObject.SetActive(true);
				this.promptText.text = Localization.Localize("EquipListDlg_NULL");
			}
			else
			{
				this.promptText.gameObject.SetActive(false);
				Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList, this.grid);
			}
			StartCoroutine(jumpTo(0));
		}
	}

	public void OnCheckboxWeaponChecked(bool check)
	{
		SetTagCheck(this.tag2, this.tag2Border, check);
		
		if (check)
		{
			StartCoroutine(jumpTo(0));
			this.curCheckedBox = "2";
			this.toggleSortBtn(true);
			// FindAll builds a new list holding only equipment whose use matches this tab, so the
			// shared list itself is never reordered by this tab.
			List<Equip> equipList = Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.WEAPON;
			});
			Singleton<FilterSettingUtility>.Instance.sortEquips(equipList, this.grid);
		}
	}

	public void OnCheckboxArmorChecked(bool check)
	{
		SetTagCheck(this.tag3, this.tag3Border, check);
		
		if (check)
		{
			StartCoroutine(jumpTo(0));
			this.curCheckedBox = "3";
			this.toggleSortBtn(true);
			List<Equip> equipList = Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.ARMOR;
			});
			Singleton<FilterSettingUtility>.Instance.sortEquips(equipList, this.grid);

		}
	}

	public void OnCheckboxAmuletChecked(bool check)
	{
		SetTagCheck(this.tag4, this.tag4Border, check);
		
		if (check)
		{
			StartCoroutine(jumpTo(0));
			this.curCheckedBox = "4";
			this.toggleSortBtn(true);
			List<Equip> equipList = Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.AMULET;
			});
			Singleton<FilterSettingUtility>.Instance.sortEquips(equipList, this.grid);
		}
	}

	/// <summary>
	/// When the forge dialog closes, each checked tab's handler runs in turn, rebuilding the grid
	/// from the current equipment list.
	/// </summary>
	public void OnBtnForgeClicked(Equip equip)
	{
		EquipForgeDlg dlg=DlgManager.instance.ShowEquipForgeDlg(equip);
		dlg.onClose= delegate(){
			if(this.tagAll.isChecked)
			{
				this.OnCheckboxAllChecked(true);
			}
			if(this.tagWeapon.isChecked)
			{
				this.OnCheckboxWeaponChecked(true);
			}
			if(this.tagArmor.isChecked)
			{
				this.OnCheckboxArmorChecked(true);
			}
			if(this.tagAmulet.isChecked)
			{
				this.OnCheckboxAmuletChecked(true);
			}
		};
	}

	public void OnBtnSellClicked()
	{
		// Equipment in the uid list from getUsingEquipUidList is passed as the forbidden list,
		// which EquipSellDlg.init leaves out of the sellable grid.
		EquipSellDlg dlg = DlgManager.instance.ShowEquipSellDlg(Singleton<GameData>.Instance.myLeague.getUsingEquipUidList());		
		dlg.onClose =delegate{};	
		// Runs only on a reported sale, re-listing the checked tab so sold items disappear from
		// this grid.
		dlg.onSellSuccessed = delegate(){
			if(this.tagAll.isChecked)
			{
				this.OnCheckboxAllChecked(true);
			}
			if(this.tagWeapon.isChecked)
			{
				this.OnCheckboxWeaponChecked(true);
			}
			if(this.tagArmor.isChecked)
			{
				this.OnCheckboxArmorChecked(true);
			}
			if(this.tagAmulet.isChecked)
			{
				this.OnCheckboxAmuletChecked(true);
			}
		};
	}

	public void OnBtnFilterClicked()
	{
		FilterSettingDlg dlg;
		// The active tab is read from which tag sprite SetTagCheck set to "Border_fill1"; if none
		// of the first three is, the amulet type is used.
		if (this.tag1.spriteName == "Border_fill1") 
		{
			dlg=DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.ALL);	
			// On OK the current tab's subset is re-sorted with the new settings, always in the
			// sortEquips order, so the ascending button is shown again.
			dlg.onOK=delegate{
				Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList, this.grid);
				this.toggleSortBtn(true);
			};
		}
		else if (this.tag2.spriteName == "Border_fill1") 
		{
			dlg=DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.WEAPON);
			dlg.onOK=delegate{
				Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
					return equip.use == Equip.Use.WEAPON;
				}), this.grid);
				this.toggleSortBtn(true);
			};
		}
		else if(this.tag3.spriteName == "Border_fill1") 
		{
			dlg=DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.ARMOR);
			dlg.onOK=delegate{
				Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
					return equip.use == Equip.Use.ARMOR;
				}), this.grid);
				this.toggleSortBtn(true);
			};
		}
		else
		{
			dlg=DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.AMULET);
			dlg.onOK=delegate{
				Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
					return equip.use == Equip.Use.AMULET;
				}), this.grid);
				this.toggleSortBtn(true);
			};
		}
		dlg.onClose=delegate{};
	}

	public void onSortDs()
	{
		// Rebuilds the same subset the active tab shows, using curCheckedBox rather than the
		// sprites.
		switch (this.curCheckedBox)
		{
		case "1":
			Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList, this.grid);
			break;
		case "2":
			Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.WEAPON;
			}), this.grid);
			break;
		case "3":
			Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.ARMOR;
			}), this.grid);
			break;
		case "4":
			Singleton<FilterSettingUtility>.Instance.sortEquips(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.AMULET;
			}), this.grid);
			break;
		}
		this.toggleSortBtn(true);
	}

	public void onSortAs()
	{
		switch (this.curCheckedBox)
		{
		case "1":
			Singleton<FilterSettingUtility>.Instance.sortEquipsAs(Singleton<GameData>.Instance.myLeague.readonlyEquipList, this.grid);
			break;
		case "2":
			Singleton<FilterSettingUtility>.Instance.sortEquipsAs(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.WEAPON;
			}), this.grid);
			break;
		case "3":
			Singleton<FilterSettingUtility>.Instance.sortEquipsAs(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.ARMOR;
			}), this.grid);
			break;
		case "4":
			Singleton<FilterSettingUtility>.Instance.sortEquipsAs(Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == Equip.Use.AMULET;
			}), this.grid);
			break;
		}
		// After an ascending sort the descending button is shown, so exactly one of the two
		// buttons is visible at any time.
		this.toggleSortBtn(false);
	}

	/// <summary>
	/// true shows the ascending button and hides the descending one; false does the reverse.
	/// </summary>
	public void toggleSortBtn(bool isActive)
	{
		this.asButton.gameObject.SetActive(isActive);
		this.dsButton.gameObject.SetActive(!isActive);
	}

	IEnumerator jumpTo(int index)
	{
		// The index doubles as the delay in seconds, so jumpTo(0) centers child 0 with no timed
		// wait.
		yield return new WaitForSeconds(index);
		UICenterOnChild scroll = grid.GetComponent<UICenterOnChild>();
		scroll.jumpTo(index);
	}

	/// <summary>
	/// A checked tag gets "Border_fill1", which OnBtnFilterClicked tests to find the active tab; an
	/// unchecked one gets the gray sprite.
	/// </summary>
	private void SetTagCheck(UISprite tag, UISprite tagBorder, bool check)
	{
		if (check) {
			tag.spriteName = "Border_fill1";
			tagBorder.spriteName = "Border_empty2";
		} else {
			tag.spriteName = "Border_fill1_gray";
			tagBorder.spriteName = "dlg_2_66";
		}
	}
}
