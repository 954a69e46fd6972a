/*
 * Shows the guide book as three tabs over one grid, each tab filtering GameData's guide book list
 * down to one item type. Each tab handler restyles its tab sprites through SetTagCheck. When the
 * tab is checked, the handler filters the list and passes it to sortGuideBookItem. That method
 * resets the grid's centering to the first child, sorts by rarity from highest to lowest and hands
 * the list to the grid. Start opens the character tab; the trump and equip tabs show a localized
 * prompt when their list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class GuideBookDlg : DlgBase {

    /// <summary>
    /// Single grid shared by all three tabs; each tab switch replaces its contents through setData.
    /// </summary>
    public DynamicGrid grid;

    /// <summary>
    /// Empty-list notice: the character tab always hides it, and the trump and equip tabs show it
    /// only when their filtered list has no items.
    /// </summary>
    public UILabel promptText;
    public UISprite tagChar;
    public UISprite tagBorderChar;

    public UISprite tagTrump;
    public UISprite tagBorderTrump;

    public UISprite tagEquip;
    public UISprite tagBorderEquip;

    // Use this for initialization
    void Start () {
        // Opens on the character tab, so its sprites start checked and the grid starts filled with
        // character entries.
        OnTagCharSelected(true);
	}

    public void OnTagCharSelected(bool check)
    {
        SetTagCheck(tagChar, tagBorderChar, check);
        promptText.gameObject.SetActive(false);
        // An unchecked call only restyles the tab and leaves the grid alone; the tab that becomes
        // checked is the one that refills it.
        if (check)
        {
            // FindAll builds a new list, so the sort that follows reorders only this copy and not
            // GameData's list.
            List<GuideBookItem> items = Singleton<GameData>.Instance.guideBookItems.FindAll(
                delegate(GuideBookItem item) {
                    return item.type == GuideBookItem.Type.Char;
                }
            );

            this.sortGuideBookItem(items, grid);
        }
    }

    public void OnTagTrumpSelected(bool check)
    {
        SetTagCheck(tagTrump, tagBorderTrump, check);
        if (check)
        {
            List<GuideBookItem> items = Singleton<GameData>.Instance.guideBookItems.FindAll(
                delegate(GuideBookItem item)
                {
                    return item.type == GuideBookItem.Type.Trump;
                }
            );

            if (items.Count == 0 || items == null)
            {
                this.promptText.gameObject.SetActive(true);
                promptText.text = Localization.Localize("TrumpListDlg_NULL");
            }
            else
            {
                this.promptText.gameObject.SetActive(false);
            }

            this.sortGuideBookItem(items, grid);
        }
    }

    public void OnTagEquipSelected(bool check)
    {
        SetTagCheck(tagEquip, tagBorderEquip, check);
        if (check)
        {
            List<GuideBookItem> items = Singleton<GameData>.Instance.guideBookItems.FindAll(
                delegate(GuideBookItem item)
                {
                    return item.type == GuideBookItem.Type.Equip;
                }
            );

            if (items.Count == 0 || items == null)
            {
                this.promptText.gameObject.SetActive(true);
                promptText.text = Localization.Localize("EquipListDlg_NULL");
            }
            else
            {
                this.promptText.gameObject.SetActive(false);
            }

            this.sortGuideBookItem(items, grid);
        }
    }

    public void sortGuideBookItem(List<GuideBookItem> items,DynamicGrid grid)
    {
        // Resets the centering to index 0 before the grid takes the new list.
        jumpTo(0);
        // List.Sort is not stable, so items of equal rarity may come out in any order.
        items.Sort(sortItemsRaDs);

        grid.setData(items);
    }

    /// <summary>
    /// Comparison for List.Sort that puts higher rare values first. For example, rare 5 against
    /// rare 3 returns -1, so the 5 goes ahead; equal values return 0. Two chars compare charDef,
    /// two trumps compare trumpDef, and any other pair compares equipDef.
    /// </summary>
    private int sortItemsRaDs(GuideBookItem c1, GuideBookItem c2)
    {
        if (c1.type == GuideBookItem.Type.Char && c2.type == GuideBookItem.Type.Char)
        {
            if (c1.charDef.rare < c2.charDef.rare)
            {
                return 1;
            }
            else if (c1.charDef.rare == c2.charDef.rare)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else if (c1.type == GuideBookItem.Type.Trump && c2.type == GuideBookItem.Type.Trump)
        {
            if (c1.trumpDef.rare < c2.trumpDef.rare)
            {
                return 1;
            }
            else if (c1.trumpDef.rare == c2.trumpDef.rare)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (c1.equipDef.rare < c2.equipDef.rare)
            {
                return 1;
            }
            else if (c1.equipDef.rare == c2.equipDef.rare)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Needs a UICenterOnChild component on the grid's GameObject.
    /// </summary>
    private void jumpTo(int index)
    {
        UICenterOnChild center = grid.GetComponent<UICenterOnChild>();
        center.jumpTo(index);
    }

    /// <summary>
    /// Checked and unchecked each set a fixed pair of sprite names, one on the tab and one on its
    /// border.
    /// </summary>
    private void SetTagCheck(UISprite tag, UISprite tagBorder, bool check)
    {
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
