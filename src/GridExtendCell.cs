/*
 * Marks a cell with extra height for GridExtend and, by polling in Update, asks the parent grid to
 * reposition whenever extendHeight differs from the last value it saw.
 */
using UnityEngine;

public class GridExtendCell : MonoBehaviour
{
    public float extendHeight;

    private float lastExtendHeight;

    public GridExtendCell()
    {
    }

    private void Update()
    {
        if (this.lastExtendHeight != this.extendHeight)
        {
            GridExtend grid = base.transform.parent.GetComponent<GridExtend>();
            if (grid != null)
            {
                grid.repositionNow = true;
            }
            else
            {
                Debug.LogError("parent should be GridExtend");
            }
            this.lastExtendHeight = this.extendHeight;
        }
    }
}
