/*
 * Lets the user pick trumps from the league's list, leaving out those whose uid is in the
 * forbidden list. SELECT mode allows up to four picks and refuses more, while CHANGE allows one
 * and a new pick replaces the old. OK passes the picks (null when none) to onSelectDlgClose and
 * destroys the dialog. init must run before the filter and sort handlers, because it assigns
 * selecTable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrumpSelectDlg : DlgBase
{
	public UIButton sort;
	public UIButton select;
	public UIButton BtnOK;
	public DynamicGrid grid;
	
	public UIButton dsButton;
	public UIButton asButton;
	
	public UILabel promptText;
	
	public SelectableGrid selectableGrid;
	
	public enum FunctionType
	{
		SELECT,
		CHANGE
	}
	
	/// <summary>
	/// Gets the selected trumps, or null when none are picked.
	/// </summary>
	public delegate void StringDelegate(List<Trump> trumpsSelected);
	public StringDelegate onSelectDlgClose;
	
	private List<Trump> trumps = new List<Trump>();
	
	public SelectableGrid selecTable;
	
	public void init(List<string> forbidenTrumpsID, TrumpSelectDlg.FunctionType functionType)
	{
		if (functionType == TrumpSelectDlg.FunctionType.SELECT)
		{
			selectableGrid.max = 4;
			selectableGrid.selectTooMany = SelectableGrid.SelectTooMany.FORBID;
			foreach (Trump c in Singleton<GameData>.Instance.myLeague.readonlyTrumpList)
			{
				if (forbidenTrumpsID != null && forbidenTrumpsID.Contains(c.uid))
				{
					continue;
				}
				trumps.Add(c);
			}
			
		}
		
		if (functionType == TrumpSelectDlg.FunctionType.CHANGE)
		{
			selectableGrid.max = 1;
			selectableGrid.selectTooMany = SelectableGrid.SelectTooMany.KICK;
			foreach (Trump c in Singleton<GameData>.Instance.myLeague.readonlyTrumpList)
			{
				if (forbidenTrumpsID != null && forbidenTrumpsID.Contains(c.uid))
				{
					continue;
				}
				trumps.Add(c);
			}	
		}
		// Filters are reset before the first sort, so the dialog always opens unfiltered.
		Singleton<Global>.Instance.filterSetting.reset();
		
		if ((trumps.Count == 0) || (trumps == null))
		{
			promptText.gameObject.SetActive(true);
			promptText.text = Localization.Localize("TrumpSelectDlg_NULL");
		}
		else
		{
			promptText.gameObject.SetActive(false);
			Singleton<FilterSettingUtility>.Instance.sortTrumps(trumps, grid);
			toggleSortBtn(true);
		}
		
		// The filter and sort handlers clear selection through this field.
		selecTable = grid.gameObject.GetComponent<SelectableGrid>();
	}

	void Update()
	{
	}

	public void OnBtnOKClicked()
	{
		// onSelectDlgClose must be assigned before OK is pressed.
		onSelectDlgClose(GetSelectedTrumps());
		Destroy(this.gameObject);
	}
	
	public void OnBtnFilterClicked()
	{
		FilterSettingDlg frmdlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.TRUMP);
		frmdlg.onClose = delegate(){
		
			return;
		};
		
		frmdlg.onOK = delegate(){
		
			// Selection is dropped before the list is re-sorted.
			selecTable.selectedIndexList.Clear();
			
			StartCoroutine(jumpTo(0));
			Singleton<FilterSettingUtility>.Instance.sortTrumps(trumps, this.grid);
			toggleSortBtn(true);
			return;
		};
	}

	
	public List<Trump> GetSelectedTrumps()
	{
		List<Trump> selectedTrumps = new List<Trump>();
		SelectableGrid sGrid = grid.gameObject.GetComponent<SelectableGrid>();
		List<object> objs = sGrid.getSelectedDataList();
		// Returns null rather than an empty list when nothing is selected.
		if (objs.Count == 0)
		{
				return null;
		}
		foreach (object o in objs)
		{
			selectedTrumps.Add((Trump)o);
		}
		
		return selectedTrumps;
		
	}
	
	private IEnumerator jumpTo(int n)
	{
		yield return new WaitForEndOfFrame();
		var scroll = grid.gameObject.GetComponent<UICenterOnChild>();
		scroll.jumpTo(n);
	}

	public void onSortDs()
	{
		selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortTrumps(trumps, grid);
		toggleSortBtn(true);
	}
	
	public void onSortAs()
	{
		selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortTrumpsAs(trumps, grid);
		toggleSortBtn(false);
	}
	
	public void toggleSortBtn(bool isActive)
	{
		asButton.gameObject.SetActive( isActive);
		dsButton.gameObject.SetActive(!isActive);
	}
}
