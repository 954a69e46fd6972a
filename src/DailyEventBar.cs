/*
 * Shows a list of daily events in a grid and reports cell clicks through a callback. Init must run
 * first, because it sets both selectableGrid and the callback. Selection is read and changed
 * through the grid's SelectableGrid component.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyEventBar : MonoBehaviour {
	public DynamicGrid grid;
	public SelectableGrid selectableGrid;
	DailyEventBar.EventDelegate OnDailyEventBarCellClicked;

	public void Init(List<DailyEvent> list, DailyEventBar.EventDelegate OnDailyEventBarCellClicked){
		selectableGrid = grid.GetComponent<SelectableGrid>();
		grid.setData(list);
		this.OnDailyEventBarCellClicked = OnDailyEventBarCellClicked;
	}
	
	public void _OnDailyEventBarCellClicked(int dailyEventIndex){
		// An index of -1 means no cell, so it returns before the child lookup and the callback.
		if (dailyEventIndex == -1)
		{
			return;
		}
		Debug.Log("OnCellClicked:" + selectableGrid.transform.GetChild(dailyEventIndex).name);
		OnDailyEventBarCellClicked(dailyEventIndex);
	}
	
	public int GetSelectedIndex()
	{
		if (selectableGrid.getSelectedCell() == null || selectableGrid.getSelectedCell().Count == 0)
		{
			return -1;
		}
		// Only the first selected cell is reported.
		return selectableGrid.getSelectedCell()[0].index;
	}
	
	public void SetSelectedIndex(int n)
	{
		selectableGrid.tryToSelect(n);
	}
	
	public void ClearSelection()
	{
		selectableGrid.tryToSelect(-1);
	}
	
	
	public delegate void EventDelegate(int dailyEventIndex);

}
