/*
 * One cell of the daily event strip. When the grid hands it data, it sets its icon from the
 * DailyEvent; it hides its content for an empty slot and enlarges the content while selected. A
 * click selects the cell and tells the scene's single DailyEventBar which index was picked.
 */
using UnityEngine;

public class DailyEventBarCell : DetailCell
{
    public UISprite icon;
    public DailyEvent dailyEvent;
    public UIButtonMessage btnMsg;
    public GameObject eventObj;

    public Vector3 originalScale;
    public Vector3 selectedScale;
    void Awake()
    {
        originalScale = eventObj.transform.localScale;
        // The selected size adds 0.05 to x and y of the starting scale, so 1 becomes 1.05; z is
        // unchanged. Both scales are read in Awake, so later scale changes never move the base.
        selectedScale = new Vector3(originalScale.x + 0.05f, originalScale.y + 0.05f, originalScale.z);
    }
    public override void OnIn(object data)
    {
        // Null data marks an empty slot: the button stops sending messages and the content is
        // hidden, but the scale below is still set.
        if (data == null)
        {
            btnMsg.enabled = false;
            eventObj.SetActive(false);
        }
        else
        {
            eventObj.SetActive(true);
            btnMsg.enabled = true;
            dailyEvent = (DailyEvent)data;
            icon.enabled = true;
            // The sprite name is built from typeid; for example, typeid 3 gives Icon_Izakaya_3.
            icon.spriteName = "Icon_Izakaya_" + dailyEvent.typeid;
            if (icon.spriteName == null)
            {
                icon.spriteName = "Icon_Izakaya_1";
            }
        }
        //形状至正确
        if (isSelected)
        {
            // Scale follows isSelected each time data arrives, so the enlarged look stays only on
            // the selected cell.
            eventObj.transform.localScale = selectedScale;
        }
        else
        {
            eventObj.transform.localScale = originalScale;
        }
    }
    public override void OnOut()
    {
    }
    public void OnClicked()
    {
        if (!isSelected)
        {
            tryToSelect();
        }

        int currentIndex = getDynamicCell().index;
        Debug.Log("currentIndex: " + currentIndex);
        // Any count other than one only logs an error. The first bar found still gets the click,
        // and if there is none, nothing is notified.
        if (FindObjectsOfType(typeof(DailyEventBar)).Length != 1)
        {
            Debug.LogError("only one DailyEventBar should exist");
        }
        DailyEventBar dailyEventBar = FindObjectOfType(typeof(DailyEventBar)) as DailyEventBar;
        // An index of -1 is never passed on to the bar.
        if (dailyEventBar != null && currentIndex != -1)
        {
            dailyEventBar._OnDailyEventBarCellClicked(currentIndex);
        }
    }

    public override void OnSelected()     
    {
        eventObj.transform.localScale = selectedScale;
    }

    public override void OnUnselected()     
    {
        eventObj.transform.localScale = originalScale;
    }

    public override void OnKicked()
    {
        eventObj.transform.localScale = originalScale;
        //重设缩放值
    }
}
