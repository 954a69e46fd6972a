/*
 * Runs the chapter mission screen. initSessonBar reads sessions from MissionManager, restores the
 * selection from the static currentSesson, takes the first starless mission as current and fills
 * the grid with the reachable missions plus one locked one. A mission click checks the team, sends
 * a MissionCommand and hides this dialog behind a BattleDlg. When that closes, the next session
 * may open, the bar and grid are rebuilt, and dialogs chain through onClose callbacks: rewards,
 * then carpenter and store events, then one-time tips. clickedMission, lastMission and isNew are
 * shared by getCurrentMission and updateMissionGrid to decide when the grid scrolls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionDlg : DlgBase {
    public SessonBar sessonBar;
    public DynamicGrid missionGrid;
    public bool isSessonBarCellClicked;
    List<Sesson> sessonList;
    /// <summary>
    /// Static, so the chosen session outlives this dialog and is restored by initSessonBar the next
    /// time one is built. Its se is used as a one-based position in the session list, so se 3
    /// selects bar index 2.
    /// </summary>
    public static Sesson currentSesson;
    Mission currentMission;//记录当前的任务
    Mission clickedMission;//记录点击的任务，服务器返回讯息后立即设置，用于往前自动滚动
    Mission lastMission;//记录最后一次点击的任务
    List<Mission> m_MissionList = new List<Mission>();
    /// <summary>
    /// Star count of the clicked mission, taken before the battle starts and handed to BattleDlg
    /// together with the server result.
    /// </summary>
    int lastStars; 
    /// <summary>
    /// True when the latest getCurrentMission call found a different current mission from the one
    /// before; it is part of the auto-scroll test in updateMissionGrid.
    /// </summary>
    bool isNew;
    /// <summary>
    /// Set by the team scan in onMissionCellClicked; it is true only when every scanned slot is
    /// null.
    /// </summary>
    bool teamNull;

    void Start()
    {
        // The bar and grid are filled before the slide-in starts.
        initSessonBar();
        showByMoveFrom(DlgBase.Direction.RIGHT);
    }

    public void initSessonBar() {
        sessonList = MissionManager.instance.sessons;       
        sessonBar.init(sessonList, onSessonBarCellClicked);
        // With no remembered session the bar's own selection is taken; otherwise the bar is moved
        // to index se - 1 so that it matches the static value.
        if(currentSesson == null) currentSesson = sessonBar.getSelected();
        else if (currentSesson != sessonBar.getSelected()) sessonBar.setSelectedIndex(currentSesson.se - 1);

        // getCurrentMission must run first, because updateMissionGrid reads currentMission and
        // isNew from it.
        getCurrentMission(currentSesson);
        updateMissionGrid();
    }
    /// <summary>
    /// Picks the first mission whose stars are zero or less as the current one, so stars [3, 1, 0,
    /// 0] give the third mission. If every mission has stars, or there are no missions,
    /// currentMission is left null. isNew is true only when this result differs from the previous
    /// call's, and lastMission then records it.
    /// </summary>
    public void getCurrentMission(Sesson curSesson)
    {
        currentMission = null;
        for (int i = 0; i < curSesson.missions.Count; i++) {
            if ((curSesson.missions[i]).stars <= 0) {
                currentMission = curSesson.missions[i];
                break;
            }
        }
        if (lastMission != currentMission) {
            isNew = true;
            lastMission = currentMission;
        }
        else {
            isNew = false;
        }
    }

    public void onSessonBarCellClicked(Sesson sesson) {     
        isSessonBarCellClicked = true;
        currentSesson = sesson;//记录当前最新开启的session
        clickedMission = null;//归0
        // Clearing lastMission makes getCurrentMission report isNew for any non-null current
        // mission, and with clickedMission null updateMissionGrid always scrolls to it.
        lastMission = null;
        getCurrentMission(sesson);//找到这一笔session中正在执行的任务 
        updateMissionGrid();// 根据掌握的mission列表的数量和当前的mission决定grid中需要显示的任务项
        // updateMissionGrid does not scroll when every mission has stars, so the view is moved to
        // the first cell here.
        if (currentMission == null) StartCoroutine(jumpTo(0));//没有可以进行的任务，返回第一笔任务
    }

    //哪个mission被点中，当前battleBtn是否被点中，在战斗场景完结时处理 
    public void onMissionCellClicked(Mission m, bool useCash, UIImageButton battleBtn)
    {
        // The scan stops at the first filled slot with teamNull false, so teamNull ends true only
        // if all slots are null. An empty team list leaves the value from the previous click.
        foreach (Character chara in Singleton<GameData>.Instance.myLeague.team) {
            if (chara == null)
            {
                teamNull = true;
            }
            else {
                teamNull = false;
                break;
            }
        }
        // A team with every slot empty gets a prompt and no command is sent.
        if (teamNull) {
            PromptEventDlg prompt = DlgManager.instance.showPromptEventDlg(Localization.Localize("TeamNull"));
            prompt.onClose = () => { battleBtn.GetComponent<UIButtonMessage>().functionName = "OnBattleBtnClicked"; };
        }
        else{
            // The mask stays up until the success callback hides it, after the battle dialog is
            // shown, or the error callback does.
            CommonMask.show();
            lastStars = m.stars;
            clickedMission = m;//记录需要往前滚动到的任务
            Debug.Log("onMissionClicked:" + m.name);      
            callMissionCommand(m, useCash, battleBtn);
        }
    }
    /// <summary>
    /// Sends the battle request for session se and mission ep, optionally paying with cash. On
    /// success the result Hashtable drives BattleDlg, and this dialog stays deactivated until
    /// BattleDlg closes.
    /// </summary>
    public void callMissionCommand(Mission m, bool useCash, UIImageButton battleBtn)
    {
        new MissionCommand(Account.instance.uid, m.se, m.ep, useCash, (result) =>
        {    
            BattleDlg battleDlg = DlgManager.instance.showBattleDlg(lastStars, result, currentSesson.se, m);
            // The home key stays locked from the start of the battle until the after-battle
            // handler has run.
            DlgManager.instance.lockHomeKey = true;
            gameObject.SetActive(false);
            battleDlg.onClose = () => {
                gameObject.SetActive(true);
                // The next session's open state is settled before initSessonBar rebuilds the bar
                // and grid, so the rebuild sees the updated isOpen values.
                toggleSessonOpenState(currentSesson);
                initSessonBar();
                // TaskQueue is resumed before any reward dialog appears; showBonus then starts the
                // dialog chain from the same result.
                Singleton<TaskQueue>.Instance.resume();
                showBonus(result);
                if (TutorialCenter.getInstance().tutorialStep == 9) {
                    TutorialCenter.getInstance().GoToStep9();
                }
                DlgManager.instance.lockHomeKey = false;
            };
            CommonMask.hide();
            battleBtn.GetComponent<UIButtonMessage>().functionName = "OnBattleBtnClicked";//将函数名又改回来
        }, (err_code, err_msg, data) =>
        {
            CommonMask.hide();
            battleBtn.GetComponent<UIButtonMessage>().functionName = "OnBattleBtnClicked";
            return;
        }).excute();
    }
    /// <summary>
    /// Fills missionGrid with the missions the player can reach and scrolls near the current one.
    /// When currentMission is null, the whole session list is shown as it stands, with no lock
    /// changes and no scroll.
    /// </summary>
    public void updateMissionGrid() {
        if (currentMission == null)//当前已经全部通关或者第一笔session未解锁
        {
            missionGrid.setData(currentSesson.missions);
        }
        else
        {
            //scrollview需要重建
            m_MissionList.Clear();
            Debug.Log("currentMission : " + currentMission.def.name);
            // Builds the list in session order and stops after adding the first mission past the
            // reachable range, so the grid ends with at most one locked entry.
            for (int i = 0; i < currentSesson.missions.Count; i++ ) 
            {
                //逐条阅读stars
                Mission m = currentSesson.missions[i];               
                // currentMission is read afresh on every pass because the branch below can advance
                // it.
                if (currentMission.stars > 0)
                {
                    // For a current mission with stars, missions up to ep + 1 are kept, and the ep
                    // + 1 mission is unlocked and becomes the new currentMission, so the next pass
                    // tests its stars. For example, current ep 4 with 2 stars moves the current
                    // mission to ep 5.
                    if (m.ep <= (currentMission.ep + 1))
                    {
                        m_MissionList.Add(m);
                        if (m.ep == (currentMission.ep + 1))
                        {
                            m.isLock       = false;
                            currentMission = m;
                        }
                    }
                    else
                    {
                        m.isLock = true;
                        m_MissionList.Add(m);
                        break;
                    }
                }
                else
                {//当前任务未达成至少一星
                    // For a current mission without stars, every mission up to its ep is unlocked
                    // and the next one is added locked, which ends the list. For example, eps 1 to
                    // 5 with current ep 3 give 1, 2 and 3 unlocked and 4 locked.
                    if (m.ep <= currentMission.ep)
                    {
                        m.isLock = false;
                        m_MissionList.Add(m);
                    }
                    else
                    {
                        m.isLock = true;
                        m_MissionList.Add(m);
                        break;
                    }
                }
            }
            missionGrid.setData(m_MissionList);
            // Scrolls when nothing has been clicked (first build or session switch), or when a win
            // moved the current mission to the one right after the clicked mission and it is new.
            // Replaying an older mission, such as ep 2 while ep 5 is current, keeps the view where
            // it is.
            if (clickedMission == null || (currentMission != clickedMission && isNew && (clickedMission.ep + 1) == currentMission.ep))
            {
                // Aims three cells before the current ep, with a floor of 0: ep 2 gives 0 and ep 7
                // gives 4.
                int onlyDisplay = currentMission.ep - 3 < 0 ? 0 : currentMission.ep - 3;
                StartCoroutine(jumpTo(onlyDisplay));
            }
        }
    }

    /// <summary>
    /// After a battle, opens the session that follows curSesson once all of curSesson's missions
    /// have stars, and moves the bar to it when its first mission has no stars yet. When curSesson
    /// is last in the list, or absent from it, the bar is set back to curSesson at index se - 1
    /// instead.
    /// </summary>
    void toggleSessonOpenState(Sesson curSesson)
    {
        //检查之前选中的sesson是否完成全部任务
        //检查之前的sesson第一笔任务是否还没锁定,是则切換到	当前sesson
        //检查之前全部task中是否有大于1星的get
        //workaround:解决本地数据未解锁
        Sesson nextSesson = null;
        // Finds the neighbour after curSesson by reference; nextSesson stays null when curSesson
        // is last or not in the list.
        for (int i = 0; i < sessonList.Count; i++)
        {
            if (curSesson == sessonList[i])
            {
                if (i + 1 >= sessonList.Count)
                {
                    nextSesson = null;
                }
                else
                {
                    nextSesson = sessonList[i + 1];
                }
                break;
            }
        }
        if (nextSesson != null)
        {
            if (curSesson.isOpen == true && nextSesson.isOpen == false)
            {
                // Each mission with stars sets isOpen true, and the first one without stars sets
                // it false and stops. So stars [2, 1, 3] open the next session, while [2, 0, 3]
                // keep it closed. A session with no missions leaves it closed.
                for (int i = 0; i < curSesson.missions.Count; i++)
                {
                    Mission m = curSesson.missions[i];
                    if (m.stars > 0)
                    {
                        nextSesson.isOpen = true;
                    }
                    else
                    {
                        nextSesson.isOpen = false;
                        break;
                    }
                }


                int index = -1;
                if (nextSesson.isOpen == true)
                {
                    // index is set only when the loop reaches a mission without stars before any
                    // mission with stars. A first mission that has stars breaks the loop at once
                    // and leaves -1, so the bar moves only when the new session's first mission
                    // has no stars.
                    for (int i = 0; i < nextSesson.missions.Count; i++)
                    {
                        Mission mm = nextSesson.missions[i];
                        if (mm.stars > 0)
                        {
                            break;
                        }
                        index = sessonList.FindIndex(sesson => sesson.se == nextSesson.se);
                    }
                }
                if (index != -1)
                {
                    sessonBar.setSelectedIndex(index);
                }
            }
        }
        else
        {
            sessonBar.setSelectedIndex(curSesson.se - 1);
        }
    }

    /// <summary>
    /// Waits 0.05 s after the grid was filled before asking its UICenterOnChild to jump; n is a
    /// cell index, not an ep.
    /// </summary>
    IEnumerator jumpTo(int n)
    {
        yield return new WaitForSeconds(0.05f);
        UICenterOnChild scroll = missionGrid.gameObject.GetComponent<UICenterOnChild>();
        scroll.jumpTo(n);
    }

    /// <summary>
    /// Starts the post-battle dialog chain from the battle result. A non-empty reward list is shown
    /// first and the events follow when it closes; otherwise the events start at once. The
    /// carpenter event comes before the store event, each event's go button switches the main menu
    /// page, and the store event, or the absence of both events, leads on to showPromptEvent. A
    /// result with no bonus still runs the one-time tips.
    /// </summary>
    void showBonus(Hashtable h)
    {
        if(h["bonus"] != null)
        {
            BattleBonus bonus = h["bonus"] as BattleBonus;
            List<GameBonusItem> bonusItemList = settleBonus(bonus);
            if (bonusItemList.Count != 0)
            {
                GameBonusDlg gameBonusDlg = DlgManager.instance.showGameBonusDlg(bonusItemList, GameBonusDlg.TitleType.MissionBonus);
                gameBonusDlg.onClose = () =>
                {
                    //优先显示木工妹纸
                    if (bonus.carpenter != null)
                    {
                        // Closing the carpenter event opens the store event when one is present.
                        MissionRandomEventDlg missionRandomEventDlg = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("Carpenter_Title"), Localization.Localize("Carpenter_Desc"));
                        missionRandomEventDlg.onClose = () =>
                        {
                            if (bonus.gameStore != null)
                            {
                                MissionRandomEventDlg missionRandomEventDlg1 = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("RandomStore_Title"), Localization.Localize("RandomStore_Desc"));
                                missionRandomEventDlg1.onClose = () =>
                                {
                                    showPromptEvent(bonus);
                                };
                                missionRandomEventDlg1.onGO = () =>
                                {
                                    MainMenu.setActivePage(MainMenu.Page.GameStorePage);
                                };
                            }
                        };
                        missionRandomEventDlg.onGO = () =>
                        {
                            MainMenu.setActivePage(MainMenu.Page.IzakayaPage);
                        };
                    }
                    else if (bonus.gameStore != null)
                    {
                        MissionRandomEventDlg missionRandomEventDlg = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("RandomStore_Title"), Localization.Localize("RandomStore_Desc"));
                        missionRandomEventDlg.onClose = () =>
                        {
                            showPromptEvent(bonus);
                        };
                        missionRandomEventDlg.onGO = () =>
                        {
                            MainMenu.setActivePage(MainMenu.Page.GameStorePage);
                        };
                    }
                    else
                    {
                        showPromptEvent(bonus);
                    }
                };
            }
            else
            {
                //优先显示木工妹纸
                if (bonus.carpenter != null)
                {
                    MissionRandomEventDlg missionRandomEventDlg = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("Carpenter_Title"), Localization.Localize("Carpenter_Desc"));
                    missionRandomEventDlg.onClose = () =>
                    {
                        if (bonus.gameStore != null)
                        {
                            MissionRandomEventDlg missionRandomEventDlg1 = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("RandomStore_Title"), Localization.Localize("RandomStore_Desc"));
                            missionRandomEventDlg1.onClose = () =>
                            {
                                showPromptEvent(bonus);
                            };
                            missionRandomEventDlg1.onGO = () =>
                            {
                                MainMenu.setActivePage(MainMenu.Page.GameStorePage);
                            };
                        }
                    };
                    missionRandomEventDlg.onGO = () =>
                    {
                        MainMenu.setActivePage(MainMenu.Page.IzakayaPage);
                    };
                }
                else if (bonus.gameStore != null)
                {
                    MissionRandomEventDlg missionRandomEventDlg = DlgManager.instance.showMissionRandomEventDlg(Localization.Localize("RandomStore_Title"), Localization.Localize("RandomStore_Desc"));
                    missionRandomEventDlg.onClose = () =>
                    {
                        showPromptEvent(bonus);
                    };
                    missionRandomEventDlg.onGO = () =>
                    {
                        MainMenu.setActivePage(MainMenu.Page.GameStorePage);
                    };
                }
                else
                {
                    showPromptEvent(bonus);
                }
            }
        }
        else
        {
            showPromptEvent(null);
        }
    }

    /// <summary>
    /// Flattens a BattleBonus into reward rows in a fixed order: characters, equips, trumps, trump
    /// clips, equip clips, the special trump, the special equip and the forge potion. Rows that
    /// carry no price or level get -1 for both. The characters, equips, trumps and trumpClips lists
    /// are always read, so they must not be null.
    /// </summary>
    List<GameBonusItem> settleBonus(BattleBonus b)
    {
        List<GameBonusItem> gameBonusItemList = new List<GameBonusItem>();
        if (b.characters.Count != 0)
        {
            foreach (Character chara in b.characters)
            {
                GameBonusItem gameBonusItem = new GameBonusItem();       
                // A character is marked as a mind reward when charMind holds an entry for its
                // typeid.
                if(b.charMind[chara.typeid] != null)
                {
                    gameBonusItem.isMind = true;
                }
                gameBonusItem.typeid = chara.typeid;
                gameBonusItem.name = chara.name;
                gameBonusItem.price = chara.price;
                gameBonusItem.lv = chara.xpLv;
                gameBonusItem.type = GameBonusItem.BonusType.Character;
                gameBonusItemList.Add(gameBonusItem);
            }
        }
        if (b.equips.Count != 0)
        {
            foreach (Equip equip in b.equips)
            {
                GameBonusItem gameBonusItem = new GameBonusItem();
                gameBonusItem.typeid = equip.typeid;
                gameBonusItem.name = equip.name;
                gameBonusItem.price = equip.price;
                gameBonusItem.lv = equip.forgeLv;
                gameBonusItem.type = GameBonusItem.BonusType.Equip;
                gameBonusItemList.Add(gameBonusItem);
            }
        }
        if (b.trumps.Count != 0)
        {
            foreach (Trump trump in b.trumps)
            {
                GameBonusItem gameBonusItem = new GameBonusItem();
                gameBonusItem.typeid = trump.typeid;
                gameBonusItem.name = trump.name;
                gameBonusItem.price = trump.price;
                gameBonusItem.lv = trump.xplevel;
                gameBonusItem.type = GameBonusItem.BonusType.Trump;
                gameBonusItemList.Add(gameBonusItem);
            }
        }
        if (b.trumpClips.Count != 0)
        {
            foreach (TrumpClip tc in b.trumpClips)
            {
                GameBonusItem gameBonusItem = new GameBonusItem();
                gameBonusItem.typeid = tc.typeid;
                // A clip's name is built from its trump definition's name plus the localized Clip
                // suffix.
                gameBonusItem.name = ((TrumpDef.all[tc.typeid] as TrumpDef).name + Localization.Localize("Clip") );
                gameBonusItem.price = -1;
                gameBonusItem.lv = -1;
                gameBonusItem.type = GameBonusItem.BonusType.TrumpClip;
                gameBonusItemList.Add(gameBonusItem);
            }
        }
        // All equip clips make one row, named after the last of e1 to e4 that is non-zero; for
        // example, with e2 and e4 set the name is e4_name. With all four at zero the name keeps
        // its default.
        if (b.equipClips != null)
        {
            GameBonusItem gameBonusItem = new GameBonusItem();
            gameBonusItem.typeid = b.equipClips.typeid;
            if (b.equipClips.e1 != 0)
            {
                gameBonusItem.name = EquipClips.e1_name;
            }
            if (b.equipClips.e2 != 0)
            {
                gameBonusItem.name = EquipClips.e2_name;
            }
            if (b.equipClips.e3 != 0)
            {
                gameBonusItem.name = EquipClips.e3_name;
            }
            if (b.equipClips.e4 != 0)
            {
                gameBonusItem.name = EquipClips.e4_name;
            }
            gameBonusItem.price = -1;
            gameBonusItem.lv = -1;
            gameBonusItem.type = GameBonusItem.BonusType.EquipClips;
            gameBonusItemList.Add(gameBonusItem);
        }
        // The special trump and special equip reuse the Trump and Equip row types.
        if (b.specialTrump != null)
        {
            GameBonusItem gameBonusItem = new GameBonusItem();
            gameBonusItem.typeid = b.specialTrump.typeid;
            gameBonusItem.name = b.specialTrump.name;
            gameBonusItem.price = b.specialTrump.price;
            gameBonusItem.lv = b.specialTrump.xplevel;
            gameBonusItem.type = GameBonusItem.BonusType.Trump;
            gameBonusItemList.Add(gameBonusItem);
        }
        if (b.specialEquip != null)
        {
            GameBonusItem gameBonusItem = new GameBonusItem();
            gameBonusItem.typeid = b.specialEquip.typeid;
            gameBonusItem.name = b.specialEquip.name;
            gameBonusItem.price = b.specialEquip.price;
            gameBonusItem.lv = b.specialEquip.forgeLv;
            gameBonusItem.type = GameBonusItem.BonusType.Equip;
            gameBonusItemList.Add(gameBonusItem);
        }
        // A non-zero forgePotion adds a single Potion row; the amount itself is not copied.
        if (b.forgePotion != 0)
        {
            GameBonusItem gameBonusItem = new GameBonusItem();
            gameBonusItem.name = Localization.Localize("forgePotion");
            gameBonusItem.price = -1;
            gameBonusItem.lv = -1;
            gameBonusItem.type = GameBonusItem.BonusType.Potion;
            gameBonusItemList.Add(gameBonusItem);
        }
        return gameBonusItemList;
    }

    /// <summary>
    /// Shows at most one one-time tip per call. Each tip's onClose calls this method again with the
    /// same bonus, so the tips appear one after another until no check passes. Flags are set to "0"
    /// and saved as a tip opens, and each reward category is cleared or nulled once inspected,
    /// which moves the next call on to later checks.
    /// </summary>
    void showPromptEvent(BattleBonus b)
    {
        // The team tip appears while getAchievement returns false for the current teamMax. Its
        // value is written only when the tip is closed, and with no bonus that close ends the
        // chain.
        if (!Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.LastTeamMax, Singleton<GameData>.Instance.myLeague.teamMax.ToString()))
        {
            PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("OpenNewTeam"));
            promptEventDlg.onClose = () =>
            {
                Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.LastTeamMax, Singleton<GameData>.Instance.myLeague.teamMax.ToString());
                Singleton<GameData>.Instance.save();
                if (b != null)
                {
                    showPromptEvent(b);
                }
                else
                {
                    return;
                } 
            };
        }
        else if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.CompleteFirstMap, "1") && sessonList[1].isOpen)
        {
            // sessonList[1] is the second session, which opens once the first map is complete.
            // The tip shows once that session is open.
            PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("CompleteFirstMap"));
            promptEventDlg.onClose = () =>
            {
                showPromptEvent(b);
            };
            Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.CompleteFirstMap, "0");
            Singleton<GameData>.Instance.save();
        }
        else if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstGrayCrystal, "1") && Singleton<GameData>.Instance.myLeague.equipClips.e1 != 0)
        {
            // Shown once the league's e1 equip clip count is non-zero.
            PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGrayCrystal"));
            promptEventDlg.onClose = () =>
            {
                showPromptEvent(b);
            };
            Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstGrayCrystal, "0");
            Singleton<GameData>.Instance.save();
        }
        else if(Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstLeagueLvUp, "1") && Singleton<GameData>.Instance.myLeague.leagueXpLv == 2)
        {
            // Shown only while leagueXpLv is exactly 2; the two extra arguments are passed to
            // showPromptEventDlg as given.
            PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstLeagueLvUp"), false, true);
            promptEventDlg.onClose = () =>
            {
                showPromptEvent(b);
            };
            Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstLeagueLvUp, "0");
            Singleton<GameData>.Instance.save();
        }
        else if (b != null)
        {
            // Only the first reward equip's use picks the tip. The equips list is cleared whether
            // or not a tip was shown, so a chained call goes on to later categories.
            if (b.equips.Count != 0)
            {
                if (b.equips[0].use == Equip.Use.WEAPON && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstWeapon, "1"))
                {
                    PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetWeapon"));
                    promptEventDlg.onClose = () =>
                    {
                        showPromptEvent(b);
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstWeapon, "0");
                    Singleton<GameData>.Instance.save();
                }
                else if (b.equips[0].use == Equip.Use.ARMOR && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstArmor, "1"))
                {
                    PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetArmor"));
                    promptEventDlg.onClose = () =>
                    {
                        showPromptEvent(b);
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstArmor, "0");
                    Singleton<GameData>.Instance.save();
                }
                else if (b.equips[0].use == Equip.Use.AMULET && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstAmulet, "1"))
                {
                    PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetAmulet"));
                    promptEventDlg.onClose = () =>
                    {
                        showPromptEvent(b);
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstAmulet, "0");
                    Singleton<GameData>.Instance.save();
                }
                b.equips.Clear();
            }
            else if (b.specialEquip != null) {
                // The special equip is checked the same way and is then nulled.
                if (b.specialEquip.use == Equip.Use.WEAPON && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstWeapon, "1"))
                {
                    PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetWeapon"));
                    promptEventDlg.onClose = () =>
                    {
                        showPromptEvent(b);
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstWeapon, "0");
                    Singleton<GameData>.Instance.save();
                }
                else if (b.specialEquip.use == Equip.Use.ARMOR && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstArmor, "1"))
                {
                    PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetArmor"));
                    promptEventDlg.onClose = () =>
                    {
                        showPromptEvent(b);
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstArmor, "0");
                    Singleton<GameData>.Instance.save();
                }
                else if (b.specialEquip.use == Equip.Use.AMULET && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstAmulet, "1"))
                {
                    PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetAmulet"));
                    promptEventDlg.onClose = () =>
                    {
                        showPromptEvent(b);
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstAmulet, "0");
                    Singleton<GameData>.Instance.save();
                }
                b.specialEquip = null;          
            }
            else if (b.characters.Count != 0 && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstCharacter, "1"))
            {
                // Characters and trump clips are cleared only when their tip is shown.
                PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetCharacter"));
                promptEventDlg.onClose = () =>
                {
                    showPromptEvent(b);
                };
                Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstCharacter, "0");
                Singleton<GameData>.Instance.save();
                b.characters.Clear();
            }
            else if (b.trumpClips.Count != 0 && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstTrumpClip, "1"))
            {
                PromptEventDlg promptEventDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetTrumpClip"));
                promptEventDlg.onClose = () =>
                {
                    showPromptEvent(b);
                };
                Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstTrumpClip, "0");
                Singleton<GameData>.Instance.save();
                b.trumpClips.Clear();
            }     
            else
            {                   
                // No tip matched, so the chain ends here.
                return;
            }  
        }
    }
}
