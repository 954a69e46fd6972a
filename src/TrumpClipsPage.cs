/*
 * Lists TrumpDef entries in a selectable grid and forwards cell clicks to the callback given to
 * Init. Clicks and GetSelected depend on the grid component and callback cached by Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrumpClipsPage : MonoBehaviour {

	public DynamicGrid grid;
	private SelectableGrid selectableGrid;
	public delegate void TrumpDelegate(TrumpDef trumpDef);
	private TrumpDelegate onTrumpClipsPageCellClicked;

	public void Init(List<TrumpDef> list, TrumpDelegate onTrumpClipsPageCellClicked){
		selectableGrid = grid.GetComponent<SelectableGrid>();
		
		grid.setData(list);

		this.onTrumpClipsPageCellClicked = onTrumpClipsPageCellClicked;
	}

	public void _OnTrumpClipsPageCellClicked(TrumpDef trumpDef){
		Debug.Log("OnCellClicked:" + trumpDef.name);
		onTrumpClipsPageCellClicked (trumpDef);
	}

	/// <summary>
	/// Returns the first selected cell's data, or null when nothing is selected.
	/// </summary>
	public TrumpDef GetSelected(){
		if (selectableGrid.getSelectedCell () == null || selectableGrid.getSelectedCell ().Count == 0) {
			return null;
		}
		else {
			return (TrumpDef)selectableGrid.getSelectedCell () [0].data;
		}
	}
}
