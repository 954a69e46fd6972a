/*
 * Shows the sessions in a scrolling selectable grid. init first sets each session's isOpen flag
 * from the stars on the previous session's missions. It then loads the grid and selects either the
 * last open session or the cell the grid already reports as selected. After 0.1 s it scrolls to
 * that cell. Clicks on cells are forwarded to the callback passed to init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SessonBar : MonoBehaviour {

	public DynamicGrid grid;
	private SelectableGrid selectableGrid;
	public delegate void SessonDelegate(Sesson sesson);
	private SessonDelegate OnSessonBarCellClicked;
	private int lastSelectedIndex = -1;

	public void init(List<Sesson> list, SessonDelegate OnSessonBarCellClicked){
        selectableGrid = grid.GetComponent<SelectableGrid>();
        //block more sessons
        Sesson previous = null;
        Sesson current = null;
        // A session is opened only if every mission of the session before it has stars > 0. The
        // first mission with zero stars closes it again. For example, if s0 is open and all its
        // missions are starred, s1 opens, and the next iteration checks s1 for s2. A closed entry
        // makes the code compare list[0] with list[1], so such lists need at least two items.
        for (int i = 0; i < list.Count; i++){
            if (list[i].isOpen)
            {
                previous = list[i];
                if (i + 1 >= list.Count){ current = null;}
                else{ current = list[i+1];}
            }
            else
            {
                previous = list[0];
                current = list[1];
            }
            if (current != null)
            {
                for (int j = 0; j < previous.missions.Count; j++)
                {
                    Mission mission = previous.missions[j];
                    if (mission.stars > 0)
                    {
                        current.isOpen = true;
                    }
                    else
                    {
                        current.isOpen = false;
                        break;
                    }
                }
            }
        }

		grid.setData(list);

		int index = 0;
		// Scans from the end for the last open session. index becomes -1 only when none is open,
		// and stays 0 for an empty list.
		for (int i = list.Count-1; i >= 0; i--) {
			if (list [i] != null && list [i].isOpen){
				index = i;
				break;
			}
			else{
				index = -1;
                continue;
			}
		}

        // If the grid still reports a selected cell after setData, that index replaces the last
        // open session.
        lastSelectedIndex = getSelectedIndex();
        if (lastSelectedIndex != -1 && lastSelectedIndex != index)
        {index = lastSelectedIndex;}

        setSelectedIndex(index);

		this.OnSessonBarCellClicked = OnSessonBarCellClicked;
	}

    /// <summary>
    /// Ignores null sessions, then invokes the callback stored by init.
    /// </summary>
    public void __OnSessonBarCellClicked(Sesson sesson){
        if (sesson == null) { return; }
        
		Debug.Log ("OnCellClicked:" + sesson.def.name);
		OnSessonBarCellClicked (sesson);
	}

	public Sesson getSelected(){
		if (selectableGrid.getSelectedCell () == null || selectableGrid.getSelectedCell ().Count == 0) {
			return null;
		}
		else {
			return (Sesson)selectableGrid.getSelectedCell () [0].data;
		}
	}

	public void setSelectedIndex(int n){
		selectableGrid.tryToSelect (n);
		StartCoroutine (jumpTo(n));
	}

	/// <summary>
	/// Waits 0.1 s, then centers the scroll on cell n, capping it at 17, so cell 20 scrolls to 17.
	/// </summary>
	private IEnumerator jumpTo(int n){
		yield return new WaitForSeconds (0.1f);
		var scroll = selectableGrid.gameObject.GetComponent<UICenterOnChild>();
		if (n >= 17) {
			scroll.jumpTo (17);
		} else {
			scroll.jumpTo(n);
		}
	}

	public void clearSelection(){
		selectableGrid.tryToSelect (-1);
	}

	/// <summary>
	/// Returns -1 when nothing is selected, the same value clearSelection passes to tryToSelect.
	/// </summary>
	public int getSelectedIndex(){
		if (selectableGrid.getSelectedCell () == null || selectableGrid.getSelectedCell ().Count == 0) 
			return -1;
		else 
			return selectableGrid.getSelectedCell () [0].index;
	}

}
