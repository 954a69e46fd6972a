/*
 * Shows the player's league characters in a DynamicGrid, ordered by FilterSettingUtility, with a
 * pair of sort buttons of which only one is visible at a time. Start resets the global filter and
 * sorts the full character list. The filter dialog's OK, onSortDs and onSortAs re-sort only the
 * characters that pass fitCharacter. Closing the passon dialog re-sorts the full list. The
 * practice dialog hides this one while it is open, then shows it again and re-applies the
 * descending sort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterListDlg : DlgBase
{
	public DynamicGrid grid;
	
	public UIButton dsButton;
	public UIButton asButton;
	
	void Start()
	{
		Singleton<Global>.Instance.filterSetting.reset();
		
		Singleton<FilterSettingUtility>.Instance.sortChars(Singleton<GameData>.Instance.myLeague.readonlyCharacterList, grid);
		toggleSortBtn(true);
	}
	
	public void OnBtnPassonClicked(Character character)
	{
		CharacterPassonDlg dlg = DlgManager.instance.ShowCharacterPassonDlg(character);
		// On close, the passon dialog re-sorts the whole list without the filter, so a filter
		// applied earlier is not kept here.
		dlg.onClose = delegate {
			Singleton<FilterSettingUtility>.Instance.sortChars(Singleton<GameData>.Instance.myLeague.readonlyCharacterList, grid);
			
		};
	}
	
	public void OnBtnPracticeClicked(Character c){
		hideByActive();
		CharacterPracticeDlg dlg = DlgManager.instance.showCharacterPracticeDlg(c);
		dlg.onClose = delegate() {
			showByActive();
			onSortDs();
		};
	}
	
		
	public void onBtnFilterClicked()
	{
		FilterSettingDlg dlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.CHARACTER);
		dlg.onClose = delegate() {
			
		};
		dlg.onOK = delegate() {
			Singleton<FilterSettingUtility>.Instance.sortChars(
				Singleton<GameData>.Instance.myLeague.readonlyCharacterList
				 .FindAll(Singleton<FilterSettingUtility>.Instance.fitCharacter), grid);
			
			// The jump is deferred to a coroutine so that it runs at the end of this frame, after
			// the grid has been refilled.
			StartCoroutine(jumpTo(0));
			toggleSortBtn(true);
			
		};
	}
	
	
	
	IEnumerator jumpTo(int n) {
		yield return new WaitForEndOfFrame();
        // Looks the component up by its type name; the as-cast yields null if the grid has no
        // UICenterOnChild.
        UICenterOnChild scroll = grid.gameObject.GetComponent("UICenterOnChild") as UICenterOnChild;
        scroll.jumpTo(n);
    }
	
	public void onSortDs()
	{
		Singleton<FilterSettingUtility>.Instance.sortChars(Singleton<GameData>.Instance.myLeague.readonlyCharacterList
			.FindAll(Singleton<FilterSettingUtility>.Instance.fitCharacter), grid);
		toggleSortBtn(true);
	}
	
	public void onSortAs()
	{
		Singleton<FilterSettingUtility>.Instance.sortCharsAs(Singleton<GameData>.Instance.myLeague.readonlyCharacterList
			.FindAll(Singleton<FilterSettingUtility>.Instance.fitCharacter), grid);
		toggleSortBtn(false);
	}
	
	/// <summary>
	/// Passing true shows asButton and hides dsButton, so after a descending sort the ascending
	/// button is offered, and the reverse after onSortAs.
	/// </summary>
	public void toggleSortBtn(bool isActive){
		asButton.gameObject.active	= isActive;
		dsButton.gameObject.active	= !isActive;
	}
	
}
