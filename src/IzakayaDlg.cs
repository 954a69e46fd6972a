/*
 * Builds a daily-events screen with two linked views: a selectable event bar and a grid of event
 * pages that centers on one page at a time. Start fills the event list, and only when GameData
 * holds carpenters does it add a third event and a carpenter page with its own data grid; it then
 * calls Init. Init wires the bar's click callback and jumps the page grid to the selected event.
 * Bar clicks reach the pages through OnDailyEventCellClicked and UpdateView, while Update works
 * the other way, copying the page grid's centered child back into the bar. Both paths share
 * currentEventIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class IzakayaDlg : DlgBase
{
    public DailyEventBar dailyEventBar;
    public DynamicGrid equipBuildGrid;
    public DynamicGrid dailyEventGrid;
    public UIGrid eventsViewGrid;
    public UIDraggablePanel eventsViewPanel;
    private int currentEventIndex;
    /// <summary>
    /// The order of this list sets both the bar cells and the pages, and Update relies on the i-th
    /// page child matching the i-th bar cell.
    /// </summary>
    private List<DailyEvent> dailyEventsList=new List<DailyEvent>();

    void Start()
    {

        dailyEventsList.Add(new DailyEvent("1"));
        dailyEventsList.Add(new DailyEvent("2"));
       
        if (Singleton<GameData>.Instance.carpenterList.Count > 0)
        {
            dailyEventsList.Add(new DailyEvent("3"));

            GameObject carpenterHome = Resources.Load("3.CarpenterHome") as GameObject;
            GameObject carpenterHomeObj = Instantiate(carpenterHome) as GameObject;
            carpenterHomeObj.transform.parent = eventsViewGrid.transform;
            // The page is parented at x 2074, then Reposition lays out the grid children again.
            carpenterHomeObj.transform.localPosition = new Vector3(2074f, 0, 0);
            carpenterHomeObj.transform.localScale = Vector3.one;
            // 重新排列
            eventsViewGrid.Reposition();
            // This replaces whatever equipBuildGrid held with the DynamicGrid found inside the
            // loaded page.
            equipBuildGrid = carpenterHomeObj.transform.GetComponentInChildren<DynamicGrid>();
          
            equipBuildGrid.transform.localPosition = new Vector3(0, 266.4f, 0);
            equipBuildGrid.setData(Singleton<GameData>.Instance.carpenterList);
        }
      
        Init();
    }

    public void Init()
    { 
        dailyEventBar.Init(dailyEventsList, OnDailyEventCellClicked);
        currentEventIndex = dailyEventBar.GetSelectedIndex();
        // A value of -1 means nothing is selected, so the last event is used instead; with three
        // events that is index 2.
        if (currentEventIndex == -1)
        {
            // 默认显示最后一个活动
            dailyEventBar.SetSelectedIndex(dailyEventsList.Count - 1);
            currentEventIndex = dailyEventBar.GetSelectedIndex();
        }
       
      
        UpdateView(currentEventIndex);
    }
    void Update()
    {
        // A drag ID of -10 is treated as no drag, so the bar is synced only while the pages are
        // being dragged.
        if (eventsViewPanel.mDragID != -10)
        {
            List<GameObject> childs = new List<GameObject>();
            int len = eventsViewGrid.transform.childCount;
            for (int i = 0; i < len; i++)
            {
                childs.Add(eventsViewGrid.transform.GetChild(i).gameObject);
             
                GameObject hotCell = eventsViewGrid.GetComponent<UICenterOnChild>().hotCellGo;
                UICenterOnChild dailyEventCenter = dailyEventGrid.GetComponent<UICenterOnChild>();
                if (childs[i] == hotCell)
                {
                    currentEventIndex = i;
                    var dynamicCell = dailyEventBar.selectableGrid.transform.GetChild(currentEventIndex).GetComponent<DynamicCell>();
                    dynamicCell.tryToSelect();
                    // Scrolls the bar so up to two cells show before the selected one: index 4
                    // gives scrollTo(2), and index 1 gives scrollTo(0) rather than -1.
                    if ((currentEventIndex - 2) < 0)
                    {
                        dailyEventCenter.scrollTo(0);
                    }
                    else
                    {
                        dailyEventCenter.scrollTo(currentEventIndex - 2);
                    }
                }
            }
        }
    }
    public void OnDailyEventCellClicked(int dailyEventIndex)
    {
        currentEventIndex = dailyEventIndex;
        UpdateView(currentEventIndex);
    }

    private void UpdateView(int dailyEventIndex)
    {
        // Does nothing if the grid or its centering component is missing.
        if (eventsViewGrid == null)
        {
            return;
        }
        UICenterOnChild eventsCenterOnChild = eventsViewGrid.GetComponent<UICenterOnChild>();
        if (eventsCenterOnChild==null)
        {
            return;
        }

        eventsCenterOnChild.jumpTo(dailyEventIndex);   
    }
}
