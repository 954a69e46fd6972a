/*
 * Lists the league's equipment for multi-selection and sale, leaving out uids given as forbidden.
 * Sorting and filtering re-sort the held list after clearing the selection. OK passes the selected
 * items to EquipSellConfirmDlg; when that dialog closes after OK was pressed there,
 * onSellSuccessed is raised and this dialog goes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipSellDlg : DlgBase 
{
	public DynamicGrid grid;
	public UIButtonMessage okBtn;

	public VoidDelegate onSellSuccessed;	

	public UIButton dsButton;
	public UIButton asButton;

	public UILabel promptText;
	public SelectableGrid selecTable;
	
	private List<Equip> equips = new List<Equip>();
	
	public void init(List<string> forbidenEquipsID)
	{
		// Reads the league's full equipment table; items whose uid is in forbidenEquipsID are
		// skipped, and a null list skips nothing.
		foreach (Equip equip in Singleton<GameData>.Instance.myLeague.equipHashtable.Values)
		{
			if(forbidenEquipsID!=null && forbidenEquipsID.Contains(equip.uid))
			{
			}
			else
			{
				this.equips.Add(equip);
			}
		}
		
		if (this.equips.Count == 0 || this.equips == null)
		{			
			this.promptText.gameObject.SetActive(true);
			this.promptText.text = Localization.Localize("EquipSellDlg_NULL");
		}
		else
		{
			this.promptText.gameObject.SetActive(false);
			Singleton<FilterSettingUtility>.Instance.sortEquips(this.equips, this.grid);
		}
		this.toggleSortBtn(true);
		this.selecTable = grid.gameObject.GetComponent<SelectableGrid>();		
	}
	
	public void OnBtnOKClicked()
	{
		if (this.GetSelectEquip() != null)
		{
			EquipSellConfirmDlg dlg=DlgManager.instance.ShowEquipSellConfirmDlg(this.GetSelectEquip());
			// isDirty is true only when the confirm dialog's OK was pressed, so cancelling returns
			// here without raising onSellSuccessed.
			dlg.onClose= delegate {
				if(dlg.isDirty)
				{
					onSellSuccessed();
					OnBtnBackClicked();
				}
			};
		}
		else
		{
			// With nothing selected, OK just closes and destroys this dialog.
			this.onClose();
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public void OnBtnFilterClicked()
	{
		// The ALL card type is used because this list spans every equipment use.
		FilterSettingDlg dlg=DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.ALL);
		dlg.onClose=delegate{};
		dlg.onOK=delegate{
			selecTable.selectedIndexList.Clear();
			StartCoroutine(jumpTo(0));

			Singleton<FilterSettingUtility>.Instance.sortEquips(equips, this.grid);
			this.toggleSortBtn(true);
		};
	}
	
	public List<Equip> GetSelectEquip()
	{
		List<Equip> retEquip = new List<Equip>();
		SelectableGrid selectTable = grid.gameObject.GetComponent<SelectableGrid>();		
		List<object> objList = selectTable.getSelectedDataList();
		if (objList.Count == 0)
		{
			// Returns null rather than an empty list when nothing is selected, which
			// OnBtnOKClicked tests for.
			return null;
		}
		else
		{
			foreach (object obj in objList)
			{
				retEquip.Add((Equip)obj);
			}
			return retEquip;
		}
	}
	
	IEnumerator jumpTo(int n)
	{
		yield return new WaitForEndOfFrame();
		UICenterOnChild scroll = grid.gameObject.GetComponent<UICenterOnChild>();
		scroll.jumpTo(n);		
	}
	
	public void onSortDs()
	{
		this.selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortEquips(this.equips, this.grid);
		this.toggleSortBtn(true);
	}
	
	public void onSortAs()
	{
		this.selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortEquipsAs(this.equips, this.grid);
		this.toggleSortBtn(false);
	}
	
	public void toggleSortBtn(bool isActive)
	{
		this.asButton.gameObject.SetActive(isActive);
		this.dsButton.gameObject.SetActive(!isActive);
	}
}
