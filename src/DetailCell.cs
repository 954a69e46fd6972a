/*
 * Base of every grid cell. DynamicGrid puts one instance of its cell prefab under each
 * DynamicCell and binds the item with OnIn (OnOut when the item is replaced or removed). A cell
 * is selected when its index is in the selectedIndexList of the SelectableGrid on the grid;
 * tryToSelect/tryToUnselect ask that grid, which answers with OnSelected, OnUnselected, OnKicked
 * or OnSelectForbided.
 */
using UnityEngine;

public class DetailCell : MonoBehaviour 
{
	public bool isSelected
	{
		get
		{
			DynamicCell cell = getDynamicCell();
			if (cell == null)
			{
				return false;
			}
			SelectableGrid grid = cell.transform.parent.GetComponent<SelectableGrid>();
			return grid != null && grid.selectedIndexList.Contains(cell.index);
		}
	}

	public virtual void OnIn(object data)
	{
	}

	public virtual void OnOut()
	{
	}

	public virtual void OnSelected()
	{
	}

	public virtual void OnUnselected()
	{
	}

	public virtual void OnSelectForbided()
	{
	}

	public virtual void OnKicked()
	{
	}

	public void tryToSelect()
	{
		getDynamicCell().tryToSelect();
	}

	public void tryToUnselect()
	{
		DynamicCell cell = getDynamicCell();
		SelectableGrid grid = cell.transform.parent.GetComponent<SelectableGrid>();
		if (grid != null)
		{
			grid.tryToUnselect(cell.index);
		}
	}

	public DynamicCell getDynamicCell()
	{
		return transform.parent.GetComponent<DynamicCell>();
	}
}
