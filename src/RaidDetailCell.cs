/*
 * Shows one card's clip count against the clips its merge needs, and turns the cell's single
 * button into Merge or Raid to match. OnIn binds the TrumpDef that DynamicGrid passes as the item,
 * and refresh redraws the same fields after a merge. Raid hands the card to the enclosing
 * TrumpClipsPage. Merge sends TrumpMergeCommand under the loading mask and, on success, refreshes
 * the cell and shows the merged card.
 */
using UnityEngine;
using System.Collections;

public class RaidDetailCell : DetailCell
{
    public UILabel name;
    public UILabel needClips;
    public UILabel raidClips;
    public UILabel btnText_merge;
    public UILabel btnText_raid;
    public UIButtonMessage btnMsg;
    public TrumpDef trumpDef;
    public UISprite cardIcon;
    public UISprite cardIcon_border;
    public UISprite BtnSprite;

    public override void OnIn(object data)
    { 
        // The cast throws if the grid's list holds anything other than a TrumpDef.
        trumpDef = (TrumpDef)data;
        name.text = trumpDef.name;
        name.color = Common.getTextColor(trumpDef.rare);
        needClips.text = string.Empty + trumpDef.mergeNeedClips;
        int clipsCount = Singleton<GameData>.Instance.myLeague.getTrumpClipCount(trumpDef.typeid);
        raidClips.text = string.Empty + clipsCount;
        cardIcon.spriteName = Trump.getIconName(trumpDef.typeid);
        cardIcon.MakePixelPerfect();
        cardIcon_border.color = Common.getBorderColor(trumpDef.rare);

        // Equal counts already allow a merge: with mergeNeedClips 10, holding 10 clips makes the
        // button call OnMergeClicked, while holding 9 makes it call OnRaidClicked.
        if (clipsCount >= trumpDef.mergeNeedClips)
        {
            btnMsg.enabled = true;
            btnText_merge.enabled = true;
            btnText_raid.enabled = false;
            BtnSprite.spriteName = "Button_green2";
            btnMsg.functionName = "OnMergeClicked";

            // The achievement is set to "0" and saved right after the prompt opens, not when it
            // closes.
            if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstCanMerge, "1"))
            {
                PromptEventDlg d = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstCanMerge"));
                d.onClose = delegate()
                {
                };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstCanMerge, "0");
                    Singleton<GameData>.Instance.save();
            }
        }
        else
        {
            btnMsg.enabled = true;
            btnText_merge.enabled = false;
            btnText_raid.enabled = true;
            BtnSprite.spriteName = "Button_purple2";
            btnMsg.functionName = "OnRaidClicked";
        }

    }

    public override void OnOut()
    {

    }

    public void OnTrumpClipIconClicked()
    {
        PreviewInfoDlg d = DlgManager.instance.showPreviewInfoDlg(trumpDef);

        d.onClose = delegate()
        {
        
        };
    }

    public void OnRaidClicked()
    {
        Debug.Log(name.text + "cellClicked");
        // FindInParents' result is used directly, so this throws when the cell is not under a
        // TrumpClipsPage.
        NGUITools.FindInParents<TrumpClipsPage>(gameObject)._OnTrumpClipsPageCellClicked(trumpDef);
    }

    public void OnMergeClicked()
    {
        CommonMask.show();
        new TrumpMergeCommand(Account.instance.uid, trumpDef.typeid,
            delegate(Hashtable t)
            {
                CommonMask.hide();
                Trump trump = t["trump"] as Trump; 
                // refresh rereads the clip count from myLeague, so the labels and button change
                // only if that count has already been updated by the time this callback runs.
                refresh();
                RaidChipSuccessDlg dlg = DlgManager.instance.ShowRaidChipSuccessDlg(trump);
                dlg.onClose = delegate()
                {
                  
                };
                UM.instance.onEvent("GotTrump", trump.name);
                UM.instance.onEvent("GotTrump_Rare", trump.rare.ToString());
            }, 
            delegate(string err_code, string err_msg, Hashtable data)
            {
                Debug.LogError("MergeError");
                // On error only the mask is hidden; the cell keeps its counts and button.
                CommonMask.hide();
            }).excute();
    }
    
    /// <summary>
    /// Repeats OnIn's drawing for the bound trumpDef, but does not set the name or its colour, does
    /// not make the icon pixel-perfect, and never shows the first-merge prompt.
    /// </summary>
    public void refresh()
    {
        needClips.text = string.Empty + trumpDef.mergeNeedClips;
        int clipsCount = Singleton<GameData>.Instance.myLeague.getTrumpClipCount(trumpDef.typeid);
        raidClips.text = string.Empty + clipsCount;
        cardIcon.spriteName = Trump.getIconName(trumpDef.typeid);
        cardIcon_border.color = Common.getBorderColor(trumpDef.rare);

        if (clipsCount >= trumpDef.mergeNeedClips)
        {
            btnMsg.enabled = true;
            btnText_merge.enabled = true;
            btnText_raid.enabled = false;
            BtnSprite.spriteName = "Button_green2";
            btnMsg.functionName = "OnMergeClicked";
        }
        else
        {
            btnMsg.enabled = true;
            btnText_merge.enabled = false;
            btnText_raid.enabled = true;
            BtnSprite.spriteName = "Button_purple2";
            btnMsg.functionName = "OnRaidClicked";
        }
    }
}
