/*
 * Lays its children out in pages of row x col cells, cellWidth by cellHeight apart, row by row;
 * page n starts n * pageMargin along the arrangement (to the right when Horizontal, downwards
 * when Vertical). UICenterOnPage, UICameraCenterOnChild and RaidPage read row, col and
 * pageMargin to find the pages; DynamicGrid calls Reposition after setData.
 */
using UnityEngine;

public class UIPageGrid : MonoBehaviour 
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;

	public int row = 1;

	public int col = 1;

	public float pageMargin = 1000f;

	public float cellWidth = 200f;

	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int perPage = row * col;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			int page = i / perPage;
			int x = (i % perPage) % col;
			int y = (i % perPage) / col;
			Vector3 pos = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x += page * pageMargin;
			}
			else
			{
				pos.y -= page * pageMargin;
			}
			t.localPosition = pos;
		}
	}
}
