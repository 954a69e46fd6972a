/*
 * Lists every trump the league owns in a sortable, filterable grid, with a prompt when the list is
 * empty. Sorting and filtering go through FilterSettingUtility, and toggleSortBtn keeps the two
 * sort buttons in step with the current order. A fuse dialog opened from a cell triggers a re-sort
 * on close only if it reports isDirty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrumpListDlg : DlgBase
{
	public UIButton select;
	public UIButton sort;
	public DynamicGrid grid;
	
	public UILabel promptText;
	
	public UIButton dsButton;
	public UIButton asButton;
	
	
	void Start()
	{
		// Filters are reset each time the dialog opens.
		Singleton<Global>.Instance.filterSetting.reset();
		if ((Singleton<GameData>.Instance.myLeague.readonlyTrumpList.Count == 0) || (Singleton<GameData>.Instance.myLeague.readonlyTrumpList == null))
		{
			promptText.gameObject.SetActive(true);
			promptText.text = Localization.Localize("TrumpListDlg_NULL");
		}
		else
		{
			promptText.gameObject.SetActive(false);
			Singleton<FilterSettingUtility>.Instance.sortTrumps(Singleton<GameData>.Instance.myLeague.readonlyTrumpList,grid);
		}
		// Descending is the default order, so the ascending button is the one shown.
		toggleSortBtn(true);
	}
	
	
	public void OnFuseButtonClicked(Trump data)
	{
		Debug.Log("OnFuseButtonClicked: " + data.name);
		TrumpFuseDlg	dlg = DlgManager.instance.ShowTrumpFuseDlg(data);
		dlg.onClose = delegate()
		{
			if (dlg.isDirty)
			{
				Singleton<FilterSettingUtility>.Instance.sortTrumps(Singleton<GameData>.Instance.myLeague.readonlyTrumpList, this.grid);
				toggleSortBtn(true);
			}
		};
	}
	
	public void	OnBtnFilterClicked()
	{
		FilterSettingDlg frmdlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.TRUMP);
		frmdlg.onClose = delegate(){
			
			return;
		};
		
		frmdlg.onOK = delegate(){
			
			// After filter settings are accepted, the view scrolls back to the first item and the
			// list is re-sorted.
			StartCoroutine(jumpTo(0));
			Singleton<FilterSettingUtility>.Instance.sortTrumps(Singleton<GameData>.Instance.myLeague.readonlyTrumpList, this.grid);
			toggleSortBtn(true);
			return;
		};
	}
	
	private IEnumerator jumpTo(int n)
	{
		// Waits until the end of the current frame before centering on child n.
		yield return new WaitForEndOfFrame();
		var scroll = grid.gameObject.GetComponent<UICenterOnChild>();
		scroll.jumpTo(n);
	}
	
	public void onSortDs()
	{
		Singleton<FilterSettingUtility>.Instance.sortTrumps(Singleton<GameData>.Instance.myLeague.readonlyTrumpList, grid);
		toggleSortBtn(true);
	}
	
	public void onSortAs()
	{
		Singleton<FilterSettingUtility>.Instance.sortTrumpsAs(Singleton<GameData>.Instance.myLeague.readonlyTrumpList, grid);
		toggleSortBtn(false);
	}
	
	/// <summary>
	/// true shows the ascending button and hides the descending one; false does the reverse.
	/// </summary>
	public void toggleSortBtn(bool isActive)
	{
		asButton.gameObject.SetActive( isActive);
		dsButton.gameObject.SetActive(!isActive);
	}
}
