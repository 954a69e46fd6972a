/*
 * Store dialog with a prop tab and a gift-bag tab over one goods grid, plus a banner of circle ads
 * that advances by itself. Checking a tab filters GameData.storeGoodsList by type and fills the
 * grid. It shows a localized empty message when nothing matches; otherwise it scrolls the grid
 * back to its first cell. Update counts frames while the banner is not being dragged and, after
 * 80, starts a coroutine that moves the banner to the next of three cells.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
public class GameStoreDlg : DlgBase
{

    public DynamicGrid grid;
    public UICheckbox propCheckbox;     //道具贴标签

    public UISprite tag1;
    public UISprite tag1Border;
    public UISprite tag2;
    public UISprite tag2Border;

    public UILabel promptText;
    public DynamicGrid dynamicGrid;
    public UIDraggablePanel draggablePanel;
    /// <summary>
    /// Frames counted since the banner was last dragged or last told to advance.
    /// </summary>
    int delay = 0;
    void Start()
    {
        hideByActive();
        dynamicGrid.setData(Singleton<GameData>.Instance.circleAdList);
        // The prop box is checked on start, so the dialog opens on the prop tab.
        propCheckbox.isChecked = true;
        showByActive();
    }
    void Update()
    {
        delay++;
        // An mDragID above -10 counts as dragging; it resets the count and stops any auto-advance
        // from starting.
        if (draggablePanel.mDragID > -10)
        {
            delay = 0;
            return;
        }
        // More than 80 idle frames starts a coroutine that waits another 2 seconds. The count
        // restarts at once, so a new coroutine can begin every 80 frames while earlier ones are
        // still waiting.
        if (delay > 80)
        {
            delay = 0;
            StartCoroutine(scrollTo());
        }
    }
    IEnumerator scrollTo()
    {
        yield return new WaitForSeconds(2);
        var scroll = dynamicGrid.GetComponent<UICenterOnChild>();
        // The next index wraps after 2, so the banner cycles through cells 0, 1 and 2; from cell 2
        // it goes back to 0.
        int index = scroll.hotCellGo.GetComponent<DynamicCell>().index + 1;
        if (index > 2)
        {
            index = 0;
        }
        scroll.scrollTo(index);
    }

    /// <summary>
    /// Called when the box is checked and when it is unchecked. Unchecking only grays this tag and
    /// leaves the grid to the other tab's handler.
    /// </summary>
    public void OnCheckboxPropChecked(bool isChecked)
    {
        SetTagCheck(tag1, tag1Border, isChecked);
        if (isChecked)
        {
            // The list is rebuilt from storeGoodsList, keeping only PROP goods, each time the tab
            // is checked.
            List<StoreGoods> itemList = Singleton<GameData>.Instance.storeGoodsList.FindAll((storegoods) => { return storegoods.type == StoreGoods.Type.PROP; });
            if (itemList.Count == 0 || itemList == null)
            {

                promptText.gameObject.SetActive(true);
                promptText.text = Localization.Localize("GameStoreDlg_NULL");
            }
            else
            {
                // jumpTo waits for the end of the frame, so the jump happens after grid.setData
                // below has run in the same frame.
                StartCoroutine(jumpTo(0));
                promptText.gameObject.SetActive(false);
            }
            grid.setData(itemList);
        }
    }


    public void OnCheckboxGiftbagChecked(bool isChecked)
    {
        // Same steps as the prop tab, but filtered to GIFTBAG goods.
        SetTagCheck(tag2, tag2Border, isChecked);
        if (isChecked)
        {
            List<StoreGoods> promptItemList = Singleton<GameData>.Instance.storeGoodsList.FindAll((storegoods) => { return storegoods.type == StoreGoods.Type.GIFTBAG; });
            if (promptItemList.Count == 0 || promptItemList == null)
            {
                promptText.gameObject.SetActive(true);
                promptText.text = Localization.Localize("GameStoreDlg_NULL");
            }
            else
            {
                StartCoroutine(jumpTo(0));
                promptText.gameObject.SetActive(false);
            }
            grid.setData(promptItemList);

        }
    }
    public void OnPurchaseBtnClicked()//充值
    {
        var dlg = DlgManager.instance.ShowPurchaseDlg();
        // The close callback does nothing.
        dlg.onClose = delegate()
        { };
    }
    IEnumerator jumpTo(int n)
    {
        yield return new WaitForEndOfFrame();
        var scroll = grid.gameObject.GetComponent<UICenterOnChild>();
        scroll.jumpTo(n);
    }
    void SetTagCheck(UISprite tag, UISprite tagBorder, bool check)
    {
        // A checked tab uses Border_fill1 with Border_empty2; an unchecked tab uses
        // Border_fill1_gray with dlg_2_66.
        if (check)
        {
            tag.spriteName = "Border_fill1";
            tagBorder.spriteName = "Border_empty2";
        }
        else
        {
            tag.spriteName = "Border_fill1_gray";
            tagBorder.spriteName = "dlg_2_66";
        }
    }
}
