/*
 * Keeps which cells of the DynamicGrid on the same GameObject are selected, by index, up to max.
 * A full selection either refuses the new cell (FORBID: OnSelectForbided) or drops the oldest
 * (KICK: OnKicked) and takes the new one (OnSelected). tryToSelect(-1) clears the selection.
 * Cells the grid has not built yet get no call; they show their state when they get OnIn.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectableGrid : MonoBehaviour 
{
	public enum SelectTooMany
	{
		FORBID,
		KICK,
	}

	public int max = 1;

	public SelectTooMany selectTooMany = SelectTooMany.KICK;

	public List<int> selectedIndexList = new List<int>();

	public List<DynamicCell> getSelectedCell()
	{
		DynamicGrid grid = GetComponent<DynamicGrid>();
		List<DynamicCell> ret = new List<DynamicCell>();
		foreach (int index in selectedIndexList)
		{
			DynamicCell cell = grid.findCellByIndex(index);
			if (cell != null)
			{
				ret.Add(cell);
			}
		}
		return ret;
	}

	public List<object> getSelectedDataList()
	{
		List<object> ret = new List<object>();
		foreach (DynamicCell cell in getSelectedCell())
		{
			ret.Add(cell.data);
		}
		return ret;
	}

	public void tryToSelect(int index)
	{
		if (index == -1)
		{
			List<int> old = new List<int>(selectedIndexList);
			selectedIndexList.Clear();
			foreach (int i in old)
			{
				DetailCell unselected = getDetailCell(i);
				if (unselected != null)
				{
					unselected.OnUnselected();
				}
			}
			return;
		}

		if (selectedIndexList.Contains(index))
		{
			return;
		}

		if (selectedIndexList.Count >= max)
		{
			if (selectTooMany == SelectTooMany.FORBID)
			{
				DetailCell forbided = getDetailCell(index);
				if (forbided != null)
				{
					forbided.OnSelectForbided();
				}
				return;
			}

			int kickedIndex = selectedIndexList[0];
			selectedIndexList.RemoveAt(0);
			DetailCell kicked = getDetailCell(kickedIndex);
			if (kicked != null)
			{
				kicked.OnKicked();
			}
		}

		selectedIndexList.Add(index);
		DetailCell cell = getDetailCell(index);
		if (cell != null)
		{
			cell.OnSelected();
		}
	}

	public void tryToUnselect(int index)
	{
		selectedIndexList.Remove(index);
		DetailCell cell = getDetailCell(index);
		if (cell != null)
		{
			cell.OnUnselected();
		}
	}

	DetailCell getDetailCell(int index)
	{
		DynamicCell cell = GetComponent<DynamicGrid>().findCellByIndex(index);
		if (cell == null)
		{
			return null;
		}
		return cell.getDetailCell();
	}
}
