/*
 * Lets the user pick one character from the league, excluding a given list, and sort or filter the
 * grid. The result goes back through onCharacterSingleSelectDlgClose: onOK sends the first
 * selected entry, and onCancel sends null. Every re-sort clears the grid's selection first, so a
 * stale index does not point at a different character after reordering.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSingleSelectDlg:DlgBase {

	public StringDelegate onCharacterSingleSelectDlgClose;
	public UILabel promptText;
	public DynamicGrid grid;

	private Vector3 panelOriginalPos;
	private Vector4 panelClipRange;

	/// <summary>
	/// Filled by init, and the sort, filter and OK paths all reuse it.
	/// </summary>
	List<Character> characters = new List<Character>();

	public UIButton dsButton;
	public UIButton asButton;
	public SelectableGrid selecTable;

	/// <summary>
	/// A null list excludes nothing. Filter settings are reset so every open starts unfiltered.
	/// </summary>
	public void init(List<Character> forbidenCharacters){
		Singleton<Global>.Instance.filterSetting.reset();
		foreach (var c in Singleton<GameData>.Instance.myLeague.readonlyCharacterList) {
			if (forbidenCharacters != null && forbidenCharacters.Contains(c)) {
				continue;
			}
			characters.Add(c);
		}
		if (characters.Count == 0 || null == characters) {
			promptText.gameObject.SetActive(true);
			promptText.text=Localization.Localize ("CharSelectDlg_NUll");
		} else {
			promptText.gameObject.SetActive(false);
			Singleton<FilterSettingUtility>.Instance.sortChars(characters, grid);
		}
		// The panel's position and clip range are saved so that a filter OK can scroll the list
		// back to the top.
		panelOriginalPos = grid.transform.parent.GetComponent<UIPanel>().transform.localPosition;
		panelClipRange = grid.transform.parent.GetComponent<UIPanel>().clipRange;
		this.toggleSortBtn(true);
		selecTable = grid.gameObject.GetComponent<SelectableGrid>();
	}
	
	/// <summary>
	/// Only the first selected item is returned, and null when nothing is selected.
	/// </summary>
	public Character getSelectedCharacter(){
		SelectableGrid selectableGrid = grid.gameObject.GetComponent<SelectableGrid>();
		List<object> list = selectableGrid.getSelectedDataList();
		if(list.Count == 0){
			return null;
		}
		return (Character)list[0];
	}
	
	/// <summary>
	/// Both delegates are called without a null check, so callers must assign
	/// onCharacterSingleSelectDlgClose and onClose before the user presses OK.
	/// </summary>
	public void onOK(){
		this.onCharacterSingleSelectDlgClose(getSelectedCharacter());
		this.onClose();
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Cancel does not call onClose; it only reports null and destroys the dialog.
	/// </summary>
	public void onCancel(){
		this.onCharacterSingleSelectDlgClose(null);
		Destroy(this.gameObject);
	}

	public void onSort(){

	}

	/// <summary>
	/// The dialog is hidden while the filter dialog is open, and reappears when that dialog is
	/// closed or confirmed. Confirming resets the scroll and re-sorts in descending order.
	/// </summary>
	public void OnBtnFilterClicked(){
		this.gameObject.SetActive(false);
		selecTable.selectedIndexList.Clear();
		var dlg = DlgManager.instance.showFilterSettingDlg(FilterSettingDlg.CardType.CHARACTER);
		dlg.onClose = delegate() {
			this.gameObject.SetActive(true);
		};
		dlg.onOK = delegate() {
			this.gameObject.SetActive(true);
			var panel = grid.transform.parent.GetComponent<UIPanel>();
			panel.transform.localPosition = panelOriginalPos;
			panel.clipRange = panelClipRange;
			Singleton<FilterSettingUtility>.Instance.sortChars(characters, grid);
			this.toggleSortBtn(true);
		};
	}

	public void onSortDs(){
		selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortChars(characters, grid);
		this.toggleSortBtn(true);
	}

	public void onSortAs(){
		selecTable.selectedIndexList.Clear();
		Singleton<FilterSettingUtility>.Instance.sortCharsAs(characters, grid);
		this.toggleSortBtn(false);
	}

	/// <summary>
	/// true shows the ascending button and hides the descending one, so only the other order can be
	/// chosen next.
	/// </summary>
	public void toggleSortBtn(bool isActive){
		this.asButton.gameObject.SetActive(isActive);
		this.dsButton.gameObject.SetActive(!isActive);
	}

	/// <summary>
	/// The callback gets the selected Character, or null on cancel or when nothing is selected.
	/// </summary>
	public delegate void StringDelegate(Character selected);
}
