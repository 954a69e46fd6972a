/*
 * Lets the player pick one piece of equipment of a given use, or of a given type id, from a
 * selectable grid. init fills the equips list, sets the title and either shows an empty prompt or
 * sorts the list into the grid. Filter and sort actions later re-sort that same list, clearing the
 * grid's selection first. On OK the first selected item, or null if nothing is selected, is passed
 * to onEquipSelectDlgClose and the dialog is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class EquipSelectDlg : DlgBase 
{	
	public DynamicGrid grid;
	public UILabel titleName;

	public StringDelegate onEquipSelectDlgClose = null;
	
	public UIButton dsButton;
	public UIButton asButton;

	public enum TitleType
	{
		Select, 
		Change
	}
	
	private Equip.Use use;
	/// <summary>
	/// Built once by init and reused by every later sort and filter, so re-sorting never re-reads
	/// the league's equipment.
	/// </summary>
	private List<Equip> equips = new List<Equip>();
	public UILabel promptText;
	public SelectableGrid selecTable;

	public void init(string forbidenEquipsID, Equip.Use use, TitleType type)
	{
		this.toggleSortBtn(true);
		this.use = use;
		switch (type)
		{
		case TitleType.Change:
			// This generic title holds only if use is none of the three handled values; otherwise
			// the inner switch replaces it.
			this.titleName.text = Localization.Localize("SelectEquip");
			switch (use)
			{
			case Equip.Use.WEAPON:
				this.titleName.text = Localization.Localize("SelectWeapon");
				break;
			case Equip.Use.ARMOR:
				this.titleName.text = Localization.Localize("SelectArmor");
				break;
			case Equip.Use.AMULET:
				this.titleName.text = Localization.Localize("SelectAmulet");
				break;
			}
			foreach (Equip equip in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
			{
				if (equip.use == use)
				{
					// In Change mode the equipment whose uid equals forbidenEquipsID is skipped,
					// so the item being replaced is not offered; a null id skips nothing.
					if (forbidenEquipsID != null && forbidenEquipsID.Equals(equip.uid))
					{
						continue;
					}
					equips.Add(equip);
				}
			}
			break;
		case TitleType.Select:

			switch (use)
			{
			case Equip.Use.WEAPON:
				this.titleName.text = Localization.Localize("SelectWeapon");
				break;
			case Equip.Use.ARMOR:
				this.titleName.text = Localization.Localize("SelectArmor");
				break;
			case Equip.Use.AMULET:
				this.titleName.text = Localization.Localize("SelectAmulet");
				break;
			}

			// Select mode keeps every item of the requested use with no exclusion, replacing the
			// list rather than adding to it.
			equips = Singleton<GameData>.Instance.myLeague.readonlyEquipList.FindAll(delegate(Equip equip) {
				return equip.use == use;
			});
			break;
		}
		
		if (this.equips.Count == 0 || this.equips == null)
		{			
			this.promptText.gameObject.SetActive(true);
			this.promptText.text = Localization.Localize("EquipSelectDlg_NULL");
		}
		else
		{
			this.promptText.gameObject.SetActive(false);
			Singleton<FilterSettingUtility>.Instance.sortEquips(this.equips, this.grid);
		}
		// Cached so the filter and sort handlers can clear its selection.
		this.selecTable = grid.gameObject.GetComponent<SelectableGrid>();
	}

	public void init(string filterEquipTypeId)
	{
		// list refers to the equips field itself, so matches are appended to whatever it already
		// holds and later sorts see them too.
		List<Equip> list = equips;
		foreach (Equip equip in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
		{
			if (filterEquipTypeId == equip.typeid)
			{
				list.Add(equip);
			}
		}

		if (list.Count == 0 || list == null)
		{
			this.promptText.gameObject.SetActive(true);
			this.promptText.text = Localization.Localize("EquipSelectDlg_NULL");
		}
		else
		{	
			this.promptText.gameObject.SetActive(false);
			// Unlike the other init, items go to the grid in list order without sorting.
			this.grid.setData(list);
		}
		this.selecTable = grid.gameObject.GetComponent<SelectableGrid>();
	}

	void Update()
	{
	}

	public void OnBtnOKClicked()
	{
		// The callback is invoked even when nothing is selected, in which case it receives null.
		onEquipSelectDlgClose.Invoke(GetSelectEquip());
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public Equip GetSelectEquip()
	{
		SelectableGrid selectTable = grid.gameObject.GetComponent<SelectableGrid>();
		// Only the first selected entry is returned; any further selections are ignored.
		List<object> objList = selectTable.getSelectedDataList();		
		if (objList.Count == 0)
		{
			return null;
		}
		else
		{
			return (Equip)objList[0];
		}
	}

	public void OnBtnFilterClicked()
	{
		FilterSettingDlg dlg;
		if(use == Equip.Use.WEAPON)
		{
			dlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.WEAPON);
		}
		else if(use == Equip.Use.ARMOR)
		{
			dlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.ARMOR);		
		}
		else
		{
			dlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.AMULET);	
		}
		dlg.onClose=delegate{};
		dlg.onOK=delegate{
			// The selection is cleared before re-sorting, since its stored indexes would otherwise
			// point at positions in the reordered grid.
			selecTable.selectedIndexList.Clear();
			StartCoroutine(jumpTo(0));

			Singleton<FilterSettingUtility>.Instance.sortEquips(equips, this.grid);
			this.toggleSortBtn(true);
		};	
	}

	IEnumerator jumpTo(int n)
	{
		// Waiting for the end of the frame lets the grid rebuild before it is centered on child n.
		yield return new WaitForEndOfFrame();
		UICenterOnChild scroll = grid.gameObject.GetComponent<UICenterOnChild>();
		scroll.jumpTo(n);		
	}

	public void onSortDs()
	{
		selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortEquips(this.equips, this.grid);
		this.toggleSortBtn(true);
	}
	
	public void onSortAs()
	{
		selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortEquipsAs(this.equips, this.grid);
		this.toggleSortBtn(false);
	}
	
	public void toggleSortBtn(bool isActive)
	{
		this.asButton.gameObject.SetActive(isActive);
		this.dsButton.gameObject.SetActive(!isActive);
	}

	public delegate void	StringDelegate(Equip equipSelect);
}
