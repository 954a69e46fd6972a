/*
 * Shows a list as cells: setData keeps one DynamicCell (index, data) per item as a child of this
 * GameObject, at once, so selection and lookups work right after it. A DynamicCell that already
 * holds its DetailCell gets OnOut and OnIn with the new item at once; a new one gets its
 * instance of cellPrefab and OnIn in the grid's next Update, which then shows the selection it
 * already has. A UIGrid or UIPageGrid on the same GameObject lays the cells out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicGrid : MonoBehaviour 
{
	public GameObject cellPrefab;

	List<DynamicCell> cells = new List<DynamicCell>();

	public int SelectedIndex
	{
		set
		{
			GetComponent<SelectableGrid>().tryToSelect(value);
		}
	}

	public void setData(IList list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			DynamicCell cell;
			if (i < cells.Count)
			{
				cell = cells[i];
			}
			else
			{
				GameObject go = new GameObject(i.ToString("000"));
				go.layer = gameObject.layer;
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				cell = go.AddComponent<DynamicCell>();
				cells.Add(cell);
			}

			DetailCell detail = cell.getDetailCell();
			if (detail != null)
			{
				detail.OnOut();
			}
			cell.index = i;
			cell.data = list[i];
			if (detail != null)
			{
				detail.OnIn(cell.data);
			}
		}

		while (cells.Count > list.Count)
		{
			DynamicCell cell = cells[cells.Count - 1];
			cells.RemoveAt(cells.Count - 1);
			DetailCell detail = cell.getDetailCell();
			if (detail != null)
			{
				detail.OnOut();
			}
			// taken out at once, so childCount and GetChild only see the cells left
			cell.transform.parent = null;
			Destroy(cell.gameObject);
		}

		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.repositionNow = true;
		}
		UIPageGrid pageGrid = GetComponent<UIPageGrid>();
		if (pageGrid != null)
		{
			pageGrid.Reposition();
		}
	}

	void Update()
	{
		for (int i = 0; i < cells.Count; i++)
		{
			DynamicCell cell = cells[i];
			if (cell.transform.childCount > 0)
			{
				continue;
			}
			GameObject go = Instantiate(cellPrefab) as GameObject;
			go.transform.parent = cell.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.GetComponent<DetailCell>().OnIn(cell.data);
		}
	}

	public DynamicCell getDynamicCellAt(int i)
	{
		if (i < 0 || i >= cells.Count)
		{
			return null;
		}
		return cells[i];
	}

	public DynamicCell findCellByIndex(int index)
	{
		foreach (DynamicCell cell in cells)
		{
			if (cell.index == index)
			{
				return cell;
			}
		}
		return null;
	}
}
