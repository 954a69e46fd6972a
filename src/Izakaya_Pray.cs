/*
 * Drives the shrine prayer panel. Every frame, Update reads the button state, countdown text,
 * streak count and bonus-day text from PrayTimeWindow and from the league's
 * liContiniousPrayCounter. A click sends a PrayCommand with a mask shown. On success, settleBonus
 * turns the returned BattleBonus into GameBonusItems, and the code shows either a bonus dialog or
 * a plain prompt when the list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Izakaya_Pray : DlgBase
{

    public UIImageButton prayImgBtn;
    public UILabel continueCountLabel;
    public UILabel dayLeftLabel;
    public UILabel timeLeftLabel;

    void Update()
    {
        // Refreshes the window first so that isAvailable and timeString are current.
        Singleton<PrayTimeWindow>.Instance.updateByUI();
        prayImgBtn.isEnabled = Singleton<PrayTimeWindow>.Instance.isAvailable;
        if (Singleton<PrayTimeWindow>.Instance.isAvailable)
        {
            // 神社能用
            timeLeftLabel.text = string.Empty;
        }
        else
        {
            // 神社不能用
            timeLeftLabel.text = Localization.Localize("PrayTimeWindow_notin", Singleton<PrayTimeWindow>.Instance.timeString);
        }

        continueCountLabel.text = Localization.Localize("PrayContinueDay", Singleton<GameData>.Instance.myLeague.liContiniousPrayCounter);
        int leftDay;

        // Days until the next bonus: below 3 it counts down to the third day, and after that it
        // repeats on a two-day cycle. Counter 0 gives 3, 2 gives 1, 3 gives 2, 4 gives 1, and 5
        // gives 2.
        if (Singleton<GameData>.Instance.myLeague.liContiniousPrayCounter < 3)
        {
           
            leftDay = 3 - Singleton<GameData>.Instance.myLeague.liContiniousPrayCounter;
        }
        else
        { 
            leftDay = 2 - ( Singleton<GameData>.Instance.myLeague.liContiniousPrayCounter - 3 )% 2;
        }

        // One day left while the window is open means a prayer today earns the bonus.
        if (leftDay == 1 && Singleton<PrayTimeWindow>.Instance.isAvailable)
        {
            dayLeftLabel.text = Localization.Localize("PrayBonusToday");
        }
        else
        {
            dayLeftLabel.text = Localization.Localize("PrayBonusLeftDay", leftDay);
        }
    }

    void OnPrayBtnClicked()
    {
        Debug.Log("OnPrayBtnClicked");
        CommonMask.show();

        new PrayCommand(Account.instance.uid,
           delegate(Hashtable t)
           {
               UM.instance.onEvent("CompleteActivity", "Pray");

               // The success table must hold a BattleBonus under "bonus", because settleBonus
               // reads its members directly.
               List<GameBonusItem> gameBonusItems = settleBonus(t["bonus"] as BattleBonus);
               if (gameBonusItems.Count != 0)
               {
                   GameBonusDlg dlg = DlgManager.instance.showGameBonusDlg(gameBonusItems, GameBonusDlg.TitleType.PraySuccess);
                   dlg.onClose = delegate()
                   {
                   };
               }
               else
               {
                   PromptEventDlg dlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("PrayPrompt"));
                   dlg.onClose = delegate()
                   {
                   };
               }

               CommonMask.hide();
           }, delegate(string err_code, string err_msg, Hashtable data)
           {
               CommonMask.hide();
           }).excute();

    }

    /// <summary>
    /// Flattens a bonus into display items, with characters first and then trumps, each keeping its
    /// list order. A character is marked isMind when charMind has a non-null entry for its typeid.
    /// </summary>
    List<GameBonusItem> settleBonus(BattleBonus b)
    {
        List<GameBonusItem> ret = new List<GameBonusItem>();
        if (b.characters.Count != 0)
        {
            foreach (Character c in b.characters)
            {
                GameBonusItem g = new GameBonusItem();
                if (b.charMind[c.typeid]!=null)
                {
                    g.isMind = true;
                }
               
                g.typeid = c.typeid;
                g.name = c.name;
                g.price = c.price;
                g.lv = c.xpLv;
                g.type = GameBonusItem.BonusType.Character;
                ret.Add(g);
            }
        }

        if (b.trumps.Count != 0)
        {
            foreach (Trump t in b.trumps)
            {
                GameBonusItem g = new GameBonusItem();
                g.typeid = t.typeid;
                g.name = t.name;
                g.price = t.price;
                g.lv = t.xplevel;
                g.type = GameBonusItem.BonusType.Trump;
                ret.Add(g);
            }
        }

        return ret;
    }
}
