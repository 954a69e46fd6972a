// Stand-in for NGUI (the UI library): its UIGrid, written from the game's calls; mStarted is protected as in the
// project's copy (GridExtend reads it). Reposition lays the children out in cells of cellWidth by cellHeight,
// maxPerLine to a line (0: one line), along x for Horizontal and along y (downwards) for Vertical, in hierarchy order or
// by name when sorted, skipping inactive children when hideInactive. Start and repositionNow (in Update) call it.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	protected bool mStarted = false;

	void Start ()
	{
		mStarted = true;
		Reposition();
	}

	void Update ()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	static public int SortByName (Transform a, Transform b)
	{
		return string.Compare(a.name, b.name);
	}

	public void Reposition ()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (hideInactive && !NGUITools.GetActive(child.gameObject)) continue;
			list.Add(child);
		}
		if (sorted) list.Sort(SortByName);

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, z) :
				new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
