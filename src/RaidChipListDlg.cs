/*
 * Lists enemy leagues to raid for pieces of one trump and runs a raid on the league the player
 * picks. tryToRaid checks rage and sends a RaidCommand, and its success callback passes the server
 * table to showBattleDlg. showBattleDlg hides this dialog behind a battle dialog; when that closes
 * after a win, it opens a success or a failure follow-up. The shared GameData isClicked flag is
 * cleared on the rage, error and battle-close paths that end an attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidChipListDlg : DlgBase
{
    public DynamicGrid grid; 
    public UILabel titleName;

    private TrumpDef trumpDef = null;
    private List<EnemyLeague> enemyLeagues;

    /// <summary>
    /// Must run before tryToRaid, which reads trumpDef.typeid; the league list goes only to the
    /// grid and is not stored.
    /// </summary>
    public void init(TrumpDef trumpDef, List<EnemyLeague> enemyLeagues)
    {
        this.trumpDef = trumpDef;
        titleName.text = trumpDef.name;
        grid.setData(enemyLeagues);
    }

    void Update()
    { 
    }

    public void tryToRaid(EnemyLeague el)
    {
        // A raid needs at least one rage; with none, a potion prompt opens and the click guard is
        // cleared when it closes.
        if (Singleton<GameData>.Instance.myLeague.rage < 1)
        {
            PotionPromptDlg potionPromptDlg = DlgManager.instance.showPotionPromptDlg(Localization.Localize("Rage"));
            potionPromptDlg.onClose = (()=>{ Singleton<GameData>.Instance.isClicked = false; });
            return;
        }
        CommonMask.show();
        new RaidCommand(Account.instance.uid, el.uid, trumpDef.typeid,
                t =>
                {
                    CommonMask.hide();
                    showBattleDlg(t, el);
                },
                (err_code, err_msg, data) =>
                {
                    CommonMask.hide();
                    Singleton<GameData>.Instance.isClicked = false;
                }).excute();
    }

    private void showBattleDlg(Hashtable t, EnemyLeague el)
    {
        // The table must hold a bool under isWin; a missing or non-BattleBonus bonus gives null
        // and counts as a win with no clips.
        bool isWin = (bool)t["isWin"];
        BattleBonus battleBonus = t["bonus"] as BattleBonus;
        hideByMoveTo(false, DlgBase.Direction.LEFT);
        DlgManager.instance.lockHomeKey = true;
        BattleDlg bdlg;
        // An existing battle dialog, found by its clone name, is reused instead of opening
        // another.
        if (GameObject.Find("BattleDlgPrefab(Clone)") != null)
        {
            bdlg = GameObject.Find("BattleDlgPrefab(Clone)").GetComponent<BattleDlg>();
        }
        else
        {
            bdlg = DlgManager.instance.showBattleDlg(t, el);
        }
        bdlg.onClose = (() =>
        {
            if (isWin)
            {
                Debug.Log("Raid Battle Win");
                // From the failure dialog the player can raid the same league again through
                // tryToRaid.
                if (battleBonus == null || battleBonus.trumpClips == null || battleBonus.trumpClips.Count == 0)
                {
                    RaidChipFailureDlg dlg = DlgManager.instance.ShowRaidChipFailureDlg(el);
                    dlg.onContinueRaid = tryToRaid;
                    dlg.onClose =(()=>
                    {
                        OnBtnBackClicked();
                    });
                }
                else
                {
                    RaidChipSuccessDlg dlg = DlgManager.instance.ShowRaidChipSuccessDlg(battleBonus.trumpClips[0]);
                    dlg.onClose =(()=>
                    {
                        if (battleBonus.mysteryBox != null)
                        {
                            MissionRandomEventDlg mre = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("MysteryBox_Title"), Localization.Localize("MysteryBox_Desc"));
                            mre.onClose =( ()=>{});
                            mre.onGO =(()=>
                            {
                                DlgManager.instance.clearStack();
                                BpackDlg bpackDlg = DlgManager.instance.showBpackDlg(null);
                                bpackDlg.onClose =(()=>{});
                            });
                        }
                        OnBtnBackClicked();
                    });
                }
            }
            // Runs after any close, win or loss, undoing the slide-out, the home-key lock and the
            // click guard set for this raid.
            showByMoveFrom(DlgBase.Direction.DEFUALT);
            DlgManager.instance.lockHomeKey = false;
            Singleton<GameData>.Instance.isClicked = false;
        });
    }

    public void OnBtnReturnClicked()
    {
        // Destroy takes effect at the end of the frame, so the rest still runs; an open RaidDlg
        // slides back in, otherwise a new one is shown.
        Destroy(gameObject);
        if (GameObject.Find("RaidDlg(Clone)") != null)
        {
            RaidDlg rdlg = GameObject.Find("RaidDlg(Clone)").GetComponent<RaidDlg>();
            rdlg.showByMoveFrom(DlgBase.Direction.DEFUALT);
        }
        else
        {
            DlgManager.instance.ShowRaidDlg();
        }
    }
}
