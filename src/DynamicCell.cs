/*
 * The holder of one grid item: a child of the DynamicGrid's GameObject that keeps the item's
 * index and data, with the cell prefab's instance (the DetailCell) as its only child once the
 * grid has built it.
 */
using UnityEngine;

public class DynamicCell : MonoBehaviour 
{
	public int index;

	public object data;

	public void tryToSelect()
	{
		SelectableGrid grid = transform.parent.GetComponent<SelectableGrid>();
		if (grid != null)
		{
			grid.tryToSelect(index);
		}
	}

	public DetailCell getDetailCell()
	{
		if (transform.childCount == 0)
		{
			return null;
		}
		return transform.GetChild(0).GetComponent<DetailCell>();
	}
}
