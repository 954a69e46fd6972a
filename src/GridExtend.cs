/*
 * Lays out a grid's children like the base grid, but in vertical arrangement shifts each child
 * down by the summed extendHeight of the GridExtendCell children placed before it. Before the grid
 * has started, Reposition only sets repositionNow so that Update retries it later; cells set the
 * same flag when their height changes. Afterwards it refreshes the scrollbars of an enclosing
 * draggable panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridExtend : UIGrid
{
    public GridExtend()
    {
    }

    private void Update()
    {
        // Clearing the flag first lets Reposition set it again if the grid still hasn't started,
        // so the call is retried every frame until it can run.
        if (this.repositionNow)
        {
            this.repositionNow = false;
            this.Reposition();
        }
    }

    public new void Reposition()
    {
        if (!mStarted)
        {
            this.repositionNow = true;
            return;
        }
        Transform myTransform = base.transform;
        int x = 0;
        int y = 0;
        // Running offset, zero or negative, that is added to the vertical position in vertical
        // arrangement only; for example, with cellHeight 50 and a first cell of extendHeight 20,
        // the second child lands at -50 + -20 = -70.
        float cumulativeExtendHeight = 0f;
        if (!this.sorted)
        {
            for (int i = 0; i < myTransform.childCount; i++)
            {
                Transform child = myTransform.GetChild(i);
                if (this.hideInactive && !NGUITools.GetActive(child.gameObject))
                {
                    continue;
                }
                float depth = child.localPosition.z;
                child.localPosition = this.arrangement != Arrangement.Horizontal ? new Vector3(this.cellWidth * (float)y, -this.cellHeight * (float)x + cumulativeExtendHeight, depth) : new Vector3(this.cellWidth * (float)x, -this.cellHeight * (float)y, depth);
                GridExtendCell cell = child.GetComponent<GridExtendCell>();
                if (cell != null)
                {
                    // Subtracted only after the child is placed, so a cell's own extension moves
                    // the children after it and not the cell itself.
                    cumulativeExtendHeight = cumulativeExtendHeight - cell.extendHeight;
                }
                // x counts places in the current line; when it reaches maxPerLine it resets and y
                // moves on to the next line, and a maxPerLine of zero or less never wraps.
                if (++x < this.maxPerLine || this.maxPerLine <= 0)
                {
                    continue;
                }
                x = 0;
                y++;
            }
        }
        else
        {
            // This branch collects the live, shown children and places them in name order instead
            // of child index order.
            List<Transform> list = new List<Transform>();
            for (int j = 0; j < myTransform.childCount; j++)
            {
                Transform child = myTransform.GetChild(j);
                if (!child)
                {
                    continue;
                }
                if (this.hideInactive && !NGUITools.GetActive(child.gameObject))
                {
                    continue;
                }
                list.Add(child);
            }
            list.Sort(new Comparison<Transform>(UIGrid.SortByName));
            int count = list.Count;
            for (int k = 0; k < count; k++)
            {
                Transform item = list[k];
                if (!NGUITools.GetActive(item.gameObject) && this.hideInactive)
                {
                    continue;
                }
                float depth = item.localPosition.z;
                item.localPosition = this.arrangement != Arrangement.Horizontal ? new Vector3(this.cellWidth * (float)y, -this.cellHeight * (float)x + cumulativeExtendHeight, depth) : new Vector3(this.cellWidth * (float)x, -this.cellHeight * (float)y, depth);
                GridExtendCell cell = item.GetComponent<GridExtendCell>();
                if (cell != null)
                {
                    cumulativeExtendHeight = cumulativeExtendHeight - cell.extendHeight;
                }
                Debug.Log(string.Concat("cumulativeExtendHeight=", cumulativeExtendHeight));
                if (++x < this.maxPerLine || this.maxPerLine <= 0)
                {
                    continue;
                }
                x = 0;
                y++;
            }
        }
        UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
        if (panel != null)
        {
            panel.UpdateScrollbars(true);
        }
    }
}
