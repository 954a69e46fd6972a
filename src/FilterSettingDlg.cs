/*
 * Lets the player pick rarity filters and a sort order for a card list, and stores them in the
 * shared FilterSetting on Singleton<Global>. init marks the card type, ticks the saved rarities,
 * disables rarities for which the league owns no card of that type, and ticks the saved sort. The
 * child order under CTypeGo, CRareGo and CSortingGo is the contract: type children follow CardType
 * order, rarity children 0 to 3 match rare0 to rare3, and sort children match sortType.
 * onOKClicked writes the boxes back, calls onOK and destroys the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved filter state: one flag for each rarity slot 0 to 3, plus the index of the chosen sort
/// child. A fresh instance and reset both mean every rarity is shown and sort 0 is used.
/// </summary>
[Serializable]
public class FilterSetting
{
    [SerializeField]
    public int sortType = 0;
    [SerializeField]
    public bool rare0 = true;
    [SerializeField]
    public bool rare1 = true;
    [SerializeField]
    public bool rare2 = true;
    [SerializeField]
    public bool rare3 = true;

    public override string ToString()
    {
        return "[FilterSetting] RARE:" + rare0 + ","+ rare1 + "," + rare2 + "," + rare3 +"  SORT:" + sortType;
    }

    public void reset()
    {
        rare0 = true;
        rare1 = true;
        rare2 = true;
        rare3 = true;
        sortType = 0;
    }

}
public class FilterSettingDlg : DlgBase
{
    /// <summary>
    /// The member order doubles as child indexes under CTypeGo, so reordering it changes which
    /// label is lit.
    /// </summary>
    public enum CardType
    {
        CHARACTER,
        TRUMP,
        WEAPON,
        ARMOR,
        AMULET,
        ALL
    }
    public GameObject CTypeGo;
    public GameObject CRareGo;
    public GameObject CSortingGo;
    /// <summary>
    /// Called by onOKClicked after the setting is written. It must be set before OK is pressed,
    /// because invoking a null delegate throws.
    /// </summary>
    public VoidDelegate onOK;
    private CardType cardType;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
    public void init(CardType type)
    {
        cardType = type;
        _showTypeUI(type);
        _showRareUI();
        _showSortingUI();
    }

    /// <summary>
    /// For ALL, every type label is lit except children 0, 1 and 5 (CHARACTER, TRUMP, ALL), which
    /// keep their current colour. For any other type only the matching child is lit and the rest
    /// turn grey; for example, WEAPON lights only child 2.
    /// </summary>
    private void _showTypeUI(CardType type)
    {
        for (int i = 0; i < CTypeGo.transform.childCount; i++)
        {
            GameObject typeGo = CTypeGo.transform.GetChild(i).gameObject;
            UILabel lbl = typeGo.transform.GetChild(0).GetChild(0).GetComponent<UILabel>();
            if (type == CardType.ALL)
            {
                if (i == (int)(CardType.CHARACTER) || i == (int)(CardType.TRUMP) || i == (int)(CardType.ALL))
                {
                    continue;
                }
                lbl.color = new Color(0.96f, 0.81f, 0.39f, 1f);
            }
            else
            {
                lbl.color = (i == (int)type) ? new Color(0.96f, 0.81f, 0.39f, 1f) : new Color(0.74f, 0.74f, 0.74f, 1f);
            }
        }
    }

    private void _showRareUI()
    {
        // Ticks each rarity the saved setting allows, but never unticks the others here. It then
        // collects the distinct rarities of the league's cards of the dialog's type, where ALL
        // means weapons, armour and amulets only. Each of slots 0 to 3 whose rarity, A to D, is
        // missing is disabled. For example, owning only A and C weapons under WEAPON disables
        // slots 1 and 3, even if they were saved as on.
        List<int> showList = new List<int>();
        if (Singleton<Global>.Instance.filterSetting.rare0)
        {
            showList.Add(0);
        }
        if (Singleton<Global>.Instance.filterSetting.rare1)
        {
            showList.Add(1);
        }
        if (Singleton<Global>.Instance.filterSetting.rare2)
        {
            showList.Add(2);
        }
        if (Singleton<Global>.Instance.filterSetting.rare3)
        {
            showList.Add(3);
        }
        foreach (int i in showList)
        {
            GameObject rareGo = CRareGo.transform.GetChild(i).gameObject;
            UICheckbox checkBox = rareGo.transform.GetChild(0).GetComponent<UICheckbox>();
            checkBox.isChecked = true;
        }

        List<string> templist = new List<string>();
        switch (cardType)
        {
            case CardType.CHARACTER:
                foreach (Character def in Singleton<GameData>.Instance.myLeague.readonlyCharacterList)
                {
                    if (templist.Contains(def.rare.ToString()))
                    {
                        continue;
                    }
                    templist.Add(def.rare.ToString());
                }

                break;
            case CardType.TRUMP:
                foreach (Trump def in Singleton<GameData>.Instance.myLeague.readonlyTrumpList)
                {
                    if (templist.Contains(def.rare.ToString()))
                    {
                        continue;
                    }
                    templist.Add(def.rare.ToString());
                }
                break;
            case CardType.ALL:
                foreach (Equip def in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
                {
                    if (def.use == Equip.Use.WEAPON || def.use == Equip.Use.AMULET || def.use == Equip.Use.ARMOR)
                    {
                        if (templist.Contains(def.rare.ToString()))
                        {
                            continue;
                        }
                        templist.Add(def.rare.ToString());
                    }
                }
                break;
            case CardType.WEAPON:
                foreach (Equip def in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
                {
                    if (def.use == Equip.Use.WEAPON)
                    {
                        if (templist.Contains(def.rare.ToString()))
                        {
                            continue;
                        }
                        templist.Add(def.rare.ToString());
                    }
                }
                break;
            case CardType.ARMOR:
                foreach (Equip def in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
                {
                    if (def.use == Equip.Use.ARMOR)
                    {
                        if (templist.Contains(def.rare.ToString()))
                        {
                            continue;
                        }
                        templist.Add(def.rare.ToString());
                    }
                }
                break;
            case CardType.AMULET:
                foreach (Equip def in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
                {
                    if (def.use == Equip.Use.AMULET)
                    {
                        if (templist.Contains(def.rare.ToString()))
                        {
                            continue;
                        }
                        templist.Add(def.rare.ToString());
                    }
                }
                break;
        }

        foreach (string temp in templist)
        {
            Debug.Log("templist:" + temp);
        }
        initEnableRare("A", 0, templist.Contains("A"));
        initEnableRare("B", 1, templist.Contains("B"));
        initEnableRare("C", 2, templist.Contains("C"));
        initEnableRare("D", 3, templist.Contains("D"));

    }

    private void initEnableRare(string rare,int index, bool enabled)
    {
        // Acts only when enabled is false: the checkbox stops responding and is greyed and
        // unticked, so onOKClicked later saves that rarity as off.
        if (enabled == false)
        {
            GameObject rareGo = CRareGo.transform.GetChild(index).gameObject;
            UICheckbox checkBox = rareGo.transform.GetChild(0).GetComponent<UICheckbox>();
            checkBox.enabled = false;
            showDisabled(checkBox);
            checkBox.isChecked = false;
        }
    }

    private void _showSortingUI()
    {
        // Ticks only the child whose index equals the saved sortType; an index past the last child
        // ticks none.
        for (int i = 0; i < CSortingGo.transform.childCount; i++)
        {
            GameObject sortingGo = CSortingGo.transform.GetChild(i).gameObject;
            UICheckbox checkBox = sortingGo.transform.GetChild(0).GetComponent<UICheckbox>();
            checkBox.isChecked = i == Singleton<Global>.Instance.filterSetting.sortType;
        }
    }

    private void onRareChecked(bool isChecked)
    {
        // Recolours every rarity label from its own checkbox, gold when ticked and grey when not.
        // The argument is not used.
        for (int i = 0; i < CRareGo.transform.childCount; i++)
        {
            GameObject rareGo = CRareGo.transform.GetChild(i).gameObject;
            UICheckbox checkBox = rareGo.transform.GetChild(0).GetComponent<UICheckbox>();
            UILabel lbl = checkBox.transform.GetComponentInChildren<UILabel>();
            lbl.color = checkBox.isChecked ? new Color(0.96f, 0.81f, 0.39f, 1f) : new Color(0.74f, 0.74f, 0.74f, 1f);
        }
    }
    private void onSortChecked(bool isChecked)
    {
        // Does the same recolouring as onRareChecked, for the sort options.
        for (int i = 0; i < CSortingGo.transform.childCount; i++)
        {
            GameObject sortingGo = CSortingGo.transform.GetChild(i).gameObject;
            UICheckbox checkBox = sortingGo.transform.GetChild(0).GetComponent<UICheckbox>();
            UILabel lbl = checkBox.transform.GetComponentInChildren<UILabel>();
            lbl.color = checkBox.isChecked ? new Color(0.96f, 0.81f, 0.39f, 1f) : new Color(0.74f, 0.74f, 0.74f, 1f);
        }
    }

    private void showDisabled(UICheckbox checkbox)
    {
        // Dims both the tick mark and the first child sprite to half brightness.
        checkbox.checkSprite.color = new Color(0.5f,0.5f,0.5f,1f);
        checkbox.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    private void onOKClicked()
    {
        // Copies the four rarity boxes into the shared setting and takes sortType from the ticked
        // sort child. If several are ticked the last one wins; if none is ticked, sortType keeps
        // its old value. onOK runs before the dialog is destroyed.
        Singleton<Global>.Instance.filterSetting.rare0 = CRareGo.transform.GetChild(0).GetChild(0).GetComponent<UICheckbox>().isChecked;
        Singleton<Global>.Instance.filterSetting.rare1 = CRareGo.transform.GetChild(1).GetChild(0).GetComponent<UICheckbox>().isChecked;
        Singleton<Global>.Instance.filterSetting.rare2 = CRareGo.transform.GetChild(2).GetChild(0).GetComponent<UICheckbox>().isChecked;
        Singleton<Global>.Instance.filterSetting.rare3 = CRareGo.transform.GetChild(3).GetChild(0).GetComponent<UICheckbox>().isChecked;

        for (int i = 0; i < CSortingGo.transform.childCount; i++)
        {
            GameObject sortingGo = CSortingGo.transform.GetChild(i).gameObject;
            UICheckbox checkBox = sortingGo.transform.GetChild(0).GetComponent<UICheckbox>();
            if (checkBox.isChecked)
            {
                Singleton<Global>.Instance.filterSetting.sortType = i;
            }
        }
        onOK();
        Destroy(gameObject);
    }
}
