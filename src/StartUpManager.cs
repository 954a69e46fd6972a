/*
 * Builds and starts the two start-up chains. loadStatic queues the static-table tasks, beginning
 * with the server version, and login queues the per-player loads, optionally preceded by the login
 * task. Each chain is a Task on its own GameObject, with child tasks added in order, mode
 * SEQUENCY, and complete and error delegates set before start(). When the player chain completes,
 * startUpComplete opens the main menu and reports team and inventory statistics as UM events; both
 * error handlers only log.
 */
using UnityEngine;

public class StartUpManager : Singleton<StartUpManager>
{
    private string name;
    private string appid;

    void Start()
    {

    }

    //加载静态
    public void loadStatic()
    {
        // StartUpLoadVersion is added first, so in sequence mode VersionManager has the server
        // version before any later static table is requested.
        Task loadStatics = new GameObject("0.loadStatics").AddComponent<Task>();
        loadStatics.mode = Task.Mode.SEQUENCY;
        loadStatics.addTask(new GameObject("StartUpLoadVersion").AddComponent<StartUpLoadVersion>());//下载serverVersion
        loadStatics.addTask(new GameObject("StartUpLoadApp").AddComponent<StartUpLoadApp>());//加载版本控制信息
        loadStatics.addTask(new GameObject("LoadStaicEquip").AddComponent<LoadStaicEquip>());//装备静态表
        loadStatics.addTask(new GameObject("LoadStaicTrump").AddComponent<LoadStaicTrump>());
        loadStatics.addTask(new GameObject("LoadStaticChar").AddComponent<LoadStaticChar>());
        loadStatics.addTask(new GameObject("LoadStaicLua").AddComponent<LoadStaicLua>());
        loadStatics.addTask(new GameObject("LoadStaticLvDef").AddComponent<LoadStaticLvDef>());
        loadStatics.addTask(new GameObject("LoadStaicMission").AddComponent<LoadStaicMission>());
        loadStatics.addTask(new GameObject("LoadStaticCharUvOffset").AddComponent<LoadStaticCharUvOffset>());
        loadStatics.addTask(new GameObject("LoadStaicStoreGoods").AddComponent<LoadStaicStoreGoods>());
        loadStatics.addTask(new GameObject("LoadStaicPvpBonus").AddComponent<LoadStaicPvpBonus>());
        loadStatics.addTask(new GameObject("LoadStaicGameMsg").AddComponent<LoadStaicGameMsg>());
        loadStatics.addTask(new GameObject("LoadStaticEnemyChar").AddComponent<LoadStaticEnemyChar>());
        loadStatics.addTask(new GameObject("LoadStaicCircleAd").AddComponent<LoadStaicCircleAd>());
        loadStatics.addTask(new GameObject("LoadStaicPurchaseItems").AddComponent<LoadStaicPurchaseItems>());

        // Both handlers only log, so nothing else reacts to the end of the static load.
        loadStatics.taskCompleteDelegate = loadStaticComplete;
        loadStatics.taskErrorDelegate = loadStaticError;
        loadStatics.start();
    }

    private void loadStaticComplete(Task task)
    {
        Debug.Log("loadStaticComplete");
    }

    private void loadStaticError(Task task)
    {
        Debug.Log("loadStaticError");
    }

    /// <summary>
    /// 账号登入
    /// 成功进入首页失败跳转至开始页面
    /// </summary>
    /// <param name="name"></param>
    /// <param name="sppid"></param>
    /// 
    public void login(string name, string sppid, bool isNeedLogin = true)
    {
        // The sppid argument is stored as appid and passed on to the login task.
        this.name = name;
        appid = sppid;
        Task startUp = new GameObject("StartUp").AddComponent<Task>();
        startUp.mode = Task.Mode.SEQUENCY;
        // With isNeedLogin false the chain starts at the equipment load, and every load uses
        // whatever uid Account.instance already holds.
        if (isNeedLogin)
        {
            // Login goes first because every later task reads Account.instance.uid. The numbered
            // GameObject names follow the order in which tasks are added.
            StartUpLogin task = new GameObject("1.StartUpLogin").AddComponent<StartUpLogin>();
            task.loginName = name;
            task.appid = sppid;
            startUp.addTask(task);
        }
        startUp.addTask(new GameObject("2.StartUpLoadEquips").AddComponent<StartUpLoadEquips>());

        startUp.addTask(new GameObject("3.StartUpLoadTrumps").AddComponent<StartUpLoadTrumps>());
        startUp.addTask(new GameObject("4.StartUpLoadLeague").AddComponent<StartUpLoadLeague>());
        startUp.addTask(new GameObject("5.StartUpLoadMission").AddComponent<StartUpLoadMission>());
        startUp.addTask(new GameObject("6.StartUpLoadCarpenter").AddComponent<StartUpLoadCarpenter>());
        startUp.addTask(new GameObject("7.StartUpLoadStoreGoods").AddComponent<StartUpLoadStoreGoods>());
        startUp.addTask(new GameObject("8.StartUpLoadNotifyMsg").AddComponent<StartUpLoadNotifyMsg>());
        startUp.addTask(new GameObject("9.StartUpLoadGuideBookItems").AddComponent<StartUpLoadGuideBookItems>());
        startUp.taskCompleteDelegate = new Task.TaskCompleteDelegate(startUpComplete);
        startUp.taskErrorDelegate = new Task.TaskErrorDelegate(startUpError);
        startUp.start();
        // The user name is saved locally as soon as the chain starts, before the login has
        // succeeded or failed.
        LocalData.Instance.lastUserName = name;
        LocalData.Instance.save();


    }

    private void startUpComplete(Task task)
    {
        // Runs after every player-data task has completed. It hides the loading mask, initializes
        // GameData, resumes the TaskQueue and clears the dialog stack before the main menu and
        // server message object are shown.
        CommonMask.hide();
        Singleton<GameData>.Instance.Initialize();
        Singleton<TaskQueue>.Instance.resume();
        DlgManager.instance.clearStack();
        DlgManager.instance.ToggleMainMenuAndServerMsgObj(true);
        //recordLoginRoleInfo
        Equip equip;
        // Sends one InTeamEquip event per equipment uid in use, reading the name from the Equip
        // stored under that uid in equipHashtable.
        foreach (string uid in Singleton<GameData>.Instance.myLeague.getUsingEquipUidList())
        {
            equip = Singleton<GameData>.Instance.myLeague.equipHashtable[uid] as Equip;
            UM.instance.onEvent("InTeamEquip", equip.name);
        }
        Trump trump;
        foreach (string uid in Singleton<GameData>.Instance.myLeague.getUsingTrumpUidList())
        {
            trump = Singleton<GameData>.Instance.myLeague.trumpHashtable[uid] as Trump;
            UM.instance.onEvent("InTeamTrump", trump.name);
        }
        // team can hold null slots, which are skipped. Each member sends two events: its name and
        // its xpLv.
        foreach (Character character in Singleton<GameData>.Instance.myLeague.team)
        {
            if (character != null)
            {
                UM.instance.onEvent("InTeamChar", character.name);
                UM.instance.onEvent("InTeamChar_Lv", character.xpLv.ToString());
            }
        }
        // Every trump in readonlyTrumpList reports its level and its name, whether or not it is in
        // the team.
        foreach (Trump ownedTrump in Singleton<GameData>.Instance.myLeague.readonlyTrumpList)
        {
            UM.instance.onEvent("TrumpLvDistributed", ownedTrump.xplevel.ToString());
            UM.instance.onEvent("TrumpDistributed", ownedTrump.name);
        }
        foreach (Equip ownedEquip in Singleton<GameData>.Instance.myLeague.readonlyEquipList)
        {
        }
        // The clan value is sent as its ToString() text.
        UM.instance.onEvent("PlayerClan", Singleton<GameData>.Instance.myLeague.clan.ToString());
    }
    private void startUpError(Task task)
    {
        // Only logs. The mask and dialogs stay as the failing child task left them; for example,
        // StartUpLogin shows the boot dialog itself.
        Debug.Log("startUpError");
        //验证失败
    }
}
