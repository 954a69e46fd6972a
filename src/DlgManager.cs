/*
 * Keeps one component on the UIRoot object that builds dialogs from Resources prefabs, parents
 * them under itself and records each in dlgStack so they can be destroyed together. While GameData
 * says the game is entered, Update sends Home/Escape to the newest live dialog. After 900 seconds
 * without a press following earlier activity, it runs LoadMissionCommand and rebuilds the home
 * page. FixedUpdate turns cooldown and time-window state into one prompt per period. Focus, pause
 * and quit events go to UM, each followed by flush. The delay counter makes Update skip 20 frames
 * after it acts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DlgManager : MonoBehaviour {
/// <summary>
/// Values match Unity layer indices: 0 to 7 are the engine's built-in slots and 8 to 11 are user
/// layers.
/// </summary>
public enum LAYER{ Default=0,
	_BuiltinLayer1=1,
	_BuiltinLayer2=2,
	_BuiltinLayer3=3,
	_BuiltinLayer4=4,
	_BuiltinLayer5=5,
	_BuiltinLayer6=6,
	_BuiltinLayer7=7,
	UserLayer8=8,
	GridLayer9=9,
	VoidLayer10=10,
	PopupLayer11=11,}

	/// <summary>
	/// Backing field for instance, assigned either by Awake or by the lazy getter.
	/// </summary>
	private static DlgManager _instance;
	/// <summary>
	/// realtimeSinceStartup of the latest frame in which mouse button 0 was held; reset to 0 when
	/// the idle timeout fires.
	/// </summary>
	private float startTime;
	/// <summary>
	/// Set by any press and cleared by the idle timeout, so the timeout fires at most once until
	/// the next press.
	/// </summary>
	private bool isLastActive;
    public GameObject panelObj;
    /// <summary>
    /// When true, Update returns as soon as Home or Escape is held, which also skips the idle check
    /// and activity recording for that frame.
    /// </summary>
    public bool lockHomeKey;
	/// <summary>
	/// Returns the existing component, or finds the root-level "/UIRoot" object and adds one to it.
	/// Adding the component runs Awake, which also assigns _instance. Returns null when no UIRoot
	/// exists, so callers must cope with that.
	/// </summary>
	public static DlgManager instance {
		get {
			if (_instance == null)
			{
				GameObject root = GameObject.Find("/UIRoot");
				if (root == null) return null;
				
				_instance = root.AddComponent<DlgManager>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Assigns _instance unconditionally, so a later DlgManager replaces an earlier one. Then it
	/// runs UM init and flush, shows CommonMask, applies the saved music and effect mute settings
	/// and asks StartUpManager to load static data, in that order.
	/// </summary>
	void Awake(){
		_instance = this;
		UM.instance.init ();
		UM.instance.flush ();
		CommonMask.show();
		SoundManager.getInstance().muteMusic(LocalData.Instance.isMusicMuted);
		SoundManager.getInstance().muteEffect(LocalData.Instance.isEffectMuted);
        StartUpManager.Instance.loadStatic();

    }
	

    /// <summary>
    /// Dialogs from showDlg are appended in creation order, newest last; Unity objects destroyed
    /// elsewhere compare equal to null, which is why Update skips null slots.
    /// </summary>
    public List<GameObject> dlgStack = new List<GameObject>();
	/// <summary>
	/// Frame countdown; while positive, Update only decrements it and returns, so the 20 frames
	/// after a back press or idle reset ignore all input.
	/// </summary>
	private int delay;

    public void Update(){
        if (delay > 0)
        {
            delay--;
            return;
        }

        // Input handling and the idle timeout run only after the game has been entered.
        if (GameData.Instance.isEnterGame)
        {
            // GetKey reports the key on every frame it is held, so without the delay one press
            // would send OnAndroidHome each frame.
            if (Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape))
            {
                if (lockHomeKey)
                {
                    return;
                }
                // Walks from newest to oldest and messages only the first non-null dialog; with
                // DontRequireReceiver a dialog without an OnAndroidHome handler ignores it. An
                // empty or all-null stack falls through to the idle check.
                for (int i = dlgStack.Count - 1; i >= 0; i--)
                {
                    GameObject dlg = dlgStack[i];
                    if (dlg != null)
                    {
                        dlg.SendMessage("OnAndroidHome", SendMessageOptions.DontRequireReceiver);     
						delay=20;
                        return;
                    }
                }
            }

			// Idle timeout: only checked while the button is up and a press has been seen.
			// Example: last press at realtime 100 s fires the reset on the first frame after 1000
			// s.
			if (!Input.GetMouseButton(0)  && isLastActive)
			{
				if(Time.realtimeSinceStartup - startTime > 900)
				{
					// Clearing isLastActive and startTime stops the reset from repeating on later
					// frames until the player presses again.
					delay=20;
					isLastActive=false;
					startTime=0;
                    CommonMask.show();
                    // On success the callback destroys every stacked dialog, opens the home page
                    // as the only entry, reactivates panelObj when no MainMenu object is found,
                    // then resets the menu tabs.
                    new LoadMissionCommand(Account.instance.uid, delegate(Hashtable t) {

                       
                        clearStack();
                        
                        showHomePageDlg();
                        if (GameObject.Find("MainMenu") == null)
                        {
                            ToggleMainMenuAndServerMsgObj(true);
                        }

                        // Unchecks the tab at Grid child index 2 and checks index 0.
                        // optionCanBeNone is raised only around each assignment so the group
                        // checkbox accepts the change, then restored.
                        UICheckbox activityBtn = GameObject.Find("MainMenu").transform.FindChild("Grid").GetChild(2).GetComponent<UICheckbox>();
                        activityBtn.optionCanBeNone = true;
                        activityBtn.isChecked = false;
                        activityBtn.optionCanBeNone = false;

                        UICheckbox btn = GameObject.Find("MainMenu").transform.FindChild("Grid").GetChild(0).GetComponent<UICheckbox>();
                        btn.optionCanBeNone = true;
                        btn.isChecked = true;
                        btn.optionCanBeNone = false;
                        CommonMask.hide();
                    }, delegate(string err_code, string err_msg, Hashtable data) {
                        CommonMask.hide();
                    }).excute();

				}
			}
			
			// Every frame with the button held refreshes startTime, restarting the 900-second
			// window.
			if (Input.GetMouseButton(0)) 
			{
				isLastActive = true; 
				startTime = Time.realtimeSinceStartup;
			}
        }

    }

    /// <summary>
    /// Runs three checks (summon, pray, peach), each with a reach flag and a first flag. The first
    /// flag is set when the prompt is shown and cleared when the condition goes false, so the
    /// prompt appears once per period.
    /// </summary>
    void FixedUpdate()
    {
        if (GameData.Instance.isEnterGame == true)
        {
            // Summon counts as reached when any of the three cooldown strings is null or empty.
            // All three set clears both flags, re-arming the prompt for the next period.
            if (CDManager.Instance.summonACD == null || CDManager.Instance.summonBCD == null || CDManager.Instance.summonCCD == null ||
                CDManager.Instance.summonACD == string.Empty || CDManager.Instance.summonBCD == string.Empty || CDManager.Instance.summonCCD == string.Empty)
            {
                GameData.Instance.summonTimeReach = true;
            }
            else
            {
                GameData.Instance.summonTimeReach = false;
                GameData.Instance.firstSummonTimeReach = false;
            }

            // Trace: a cooldown becomes empty, so reach is true and first is false; the prompt
            // opens and first becomes true, so later steps skip it until all cooldowns are set
            // again.
            if (GameData.Instance.summonTimeReach == true && GameData.Instance.firstSummonTimeReach == false)
            {
                // Instantiate names copies with a "(Clone)" suffix, so these lookups find open
                // instances of those prefabs. While any is open the prompt waits and is retried on
                // later fixed steps, since first stays false.
                if (GameObject.Find("SummonDlg(Clone)") == null && GameObject.Find("BattleDlgPrefab(Clone)") == null
                    && GameObject.Find("CompetitionDlg(Clone)") == null && GameObject.Find("PromptEventDlg(Clone)") == null)
                {
                    PromptEventDlg eventDlg = instance.showPromptEventDlg(Localization.Localize("SummonTimeReach"));
                    // An empty onClose delegate means closing this prompt triggers nothing
                    // further.
                    eventDlg.onClose = delegate() { };
                    GameData.Instance.summonTimeReach = true;
                    GameData.Instance.firstSummonTimeReach = true;
                }
            }

            // Pray state follows PrayTimeWindow.isAvailable, with the same once-per-period arming
            // as summon.
            if (PrayTimeWindow.Instance.isAvailable == true)
            {
                GameData.Instance.prayTimeReach = true;
            }
            else
            {
                GameData.Instance.prayTimeReach = false;
                GameData.Instance.firstPrayTimeReach = false;
            }

            if (GameData.Instance.prayTimeReach == true && GameData.Instance.firstPrayTimeReach == false)
            {
                // Unlike the summon check, this waits on IzakayaDlg rather than SummonDlg; the
                // other three blockers are the same.
                if (GameObject.Find("IzakayaDlg(Clone)") == null && GameObject.Find("BattleDlgPrefab(Clone)") == null &&
                GameObject.Find("CompetitionDlg(Clone)") == null && GameObject.Find("PromptEventDlg(Clone)") == null)
                {
                    PromptEventDlg eventDlg = instance.showPromptEventDlg(Localization.Localize("PrayTimeReach"));
                    eventDlg.onClose = delegate() { };
                    GameData.Instance.prayTimeReach = true;
                    GameData.Instance.firstPrayTimeReach = true;
                }
            }

            // Peach state follows PeachTimeWindow.isAvailable, with the same arming and blockers
            // as pray.
            if (PeachTimeWindow.Instance.isAvailable == true)
            {
                GameData.Instance.peachTimeReach = true;
            }
            else
            {
                GameData.Instance.peachTimeReach = false;
                GameData.Instance.firstPeachTimeReach = false;
            }

            if (GameData.Instance.peachTimeReach == true && GameData.Instance.firstPeachTimeReach == false)
            {
                if (GameObject.Find("IzakayaDlg(Clone)") == null && GameObject.Find("BattleDlgPrefab(Clone)") == null &&
                    GameObject.Find("CompetitionDlg(Clone)") == null && GameObject.Find("PromptEventDlg(Clone)") == null)
                {
                    PromptEventDlg eventDlg = instance.showPromptEventDlg(Localization.Localize("PeachTimeReach"));
                    eventDlg.onClose = delegate() { };
                    GameData.Instance.peachTimeReach = true;
                    GameData.Instance.firstPeachTimeReach = true;
                }
            }
        }
    }

	/// <summary>
	/// Only gaining focus is forwarded: UM onResume, then flush.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		Debug.Log ("OnApplicationFocus: " + focus);
		if (focus) {
			UM.instance.onResume ();
			UM.instance.flush ();
		}
	}
	
	/// <summary>
	/// Only the pausing transition is forwarded: UM onPause, then flush; resuming is handled by
	/// OnApplicationFocus.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		Debug.Log ("OnApplicationPause" + pause);
		if (pause) {
			UM.instance.onPause ();
			UM.instance.flush ();
		}
	}
	
	/// <summary>
	/// Runs the same onPause and flush sequence as a pause.
	/// </summary>
	void OnApplicationQuit()
	{
		Debug.Log ("OnApplicationQuit");
		UM.instance.onPause ();
		UM.instance.flush ();
	}
	
	/// <summary>
	/// Appends without a duplicate check; showDlg is its only caller here.
	/// </summary>
	void  pushStack(GameObject dlg){
		dlgStack.Add (dlg);
	}
	
	/// <summary>
	/// Destroys every recorded dialog and empties the list. Unity defers Destroy to the end of the
	/// frame, so the objects still exist for the rest of this frame.
	/// </summary>
	public void clearStack()
	{
		foreach(GameObject dlg in dlgStack)
		{
			Destroy( dlg );
		}
		dlgStack.Clear ();
	}
	
	/// <summary>
	/// Loads the prefab by Resources path, instantiates it and parents it under this object.
	/// Setting parent keeps the world transform, so local position and scale are reset to place the
	/// dialog at the manager's origin at native size.
	/// </summary>
	T showDlg<T>(string prefabName) where T: DlgBase {
		GameObject prefab = Resources.Load (prefabName) as GameObject;
		GameObject go = Instantiate( prefab ) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		// Looks for T only on the instantiated root object.
		T dlg = go.GetComponent<T>();
		if (dlg == null)
		{
			Debug.LogError("Dlg class not exist");
		}
		// Pushed even when T was not found, so clearStack still removes the object.
		pushStack (go);
		return dlg;
	}

    /// <summary>
    /// The show methods from here on pick a prefab path, go through showDlg, and for most pass
    /// their arguments to the dialog's init before returning it so callers can attach callbacks.
    /// </summary>
    public VersionUpdatePromptDlg showVersionUpdatePromptDlg()
    {
        VersionUpdatePromptDlg dlg = showDlg<VersionUpdatePromptDlg>("Zalnolia/VersionUpdatePromptDlg");
        return dlg;
    }

    public GuideBookDlg showGuideBookDlg()
    {
        GuideBookDlg dlg = showDlg<GuideBookDlg>("Zalnolia/GuideBookDlg");
        return dlg;
    }

    /// <summary>
    /// Update's idle reset calls this with true when no MainMenu object is found.
    /// </summary>
    public void ToggleMainMenuAndServerMsgObj(bool show)
    {
        panelObj.SetActive(show);
    }

    public GameIntroductionDlg ShowGameIntroductionDlg(string pw)
    {
        GameIntroductionDlg dlg = showDlg<GameIntroductionDlg>("Zalnolia/GameIntroductionDlg");
        dlg.init(pw);
        return dlg;
    }

    public ContinueLoginRewardDlg ShowContinueLoginRewardDlg()
    {
        ContinueLoginRewardDlg dlg = showDlg<ContinueLoginRewardDlg>("Zalnolia/ContinueLoginRewardDlg");
        dlg.init();
        return dlg;
    }

    public AnnouncementDlg ShowAnnouncementDlg()
    {
        AnnouncementDlg dlg = showDlg<AnnouncementDlg>("Zalnolia/AnnouncementDlg");
        return dlg;
    }
	
    public CharacterInfoDlg ShowCharacterInfoDlg(Character character){
        CharacterInfoDlg dlg = showDlg<CharacterInfoDlg> ("Prisavel/CharacterInfoDlgPrefab");
		dlg.init(character);
		return dlg;
	}

    public CharacterListDlg ShowCharacterListDlg()
    {
        CharacterListDlg dlg = showDlg<CharacterListDlg>("Zalnolia/CharacterListDlg");
		return dlg;
    }

    public CharacterPassonDlg ShowCharacterPassonDlg(Character character)
    {
        CharacterPassonDlg dlg = showDlg<CharacterPassonDlg>("Prisavel/CharacterPassonDlgPrefab");
        dlg.init(character);
        return dlg;
    }

    public PotionSelectDlg ShowPotionSelectDlg(int count, string name, string desc, string spId)
    {
        PotionSelectDlg dlg = showDlg<PotionSelectDlg>("Zalnolia/PotionSelectDlg");
        dlg.init(count, name, desc,spId);
        return dlg;
    }

    public CharacterSingleSelectDlg ShowCharacterSingleSelectDlg(List<Character> forbidenCharacters){
        CharacterSingleSelectDlg dlg = showDlg<CharacterSingleSelectDlg>("Prisavel/CharacterSingleSelectDlgPrefab");
        dlg.init(forbidenCharacters);
        return dlg;
    }

    public TrumpInfoDlg ShowTrumpInfoDlg(Trump trump, Character characterEquiped, int indexUnequiped)
    {
        TrumpInfoDlg dlg = showDlg<TrumpInfoDlg>("Zalnolia/TrumpInfoDlg");
        dlg.init(trump, characterEquiped, indexUnequiped);

		return dlg;
    }

    public TrumpListDlg ShowTrumpListDlg()
    {
        TrumpListDlg dlg = showDlg<TrumpListDlg>("Zalnolia/TrumpListDlg");
		return dlg;
    }

    public TrumpFuseDlg ShowTrumpFuseDlg(Trump trump)
    {
        TrumpFuseDlg dlg = showDlg<TrumpFuseDlg>("Zalnolia/TrumpFuseDlg");
        dlg.init(trump);

        return dlg;
    }

    public TrumpSelectDlg ShowTrumpSelectDlg(List<string> trumpsID, TrumpSelectDlg.FunctionType functionType)
    {
        TrumpSelectDlg dlg = showDlg<TrumpSelectDlg>("Zalnolia/TrumpSelectDlg");
        dlg.init(trumpsID, functionType);

        return dlg;
    }

    public SummonDlg ShowSummonDlg()
    {
        SummonDlg dlg = showDlg<SummonDlg>("Zalnolia/SummonDlg");
        return dlg;
    }

    public SummonSuccessDlg ShowSummonSuccessDlg(Hashtable t)
    {
        SummonSuccessDlg dlg = showDlg<SummonSuccessDlg>("Zalnolia/SummonSuccessDlg");
        dlg.init(t);
        return dlg;
    }

    public LeagueDlg ShowLeagueDlg()
    {
        LeagueDlg dlg = showDlg<LeagueDlg>("Zalnolia/LeagueDlg");
        return dlg;
    }

    public LeagueSkillLevelUpDlg ShowLeagueSkillLevelUpDlg(string skillType)
    {
        LeagueSkillLevelUpDlg dlg = showDlg<LeagueSkillLevelUpDlg>("Zalnolia/LeagueSkillLevelUpDlg");
        dlg.init(skillType);
        return dlg;
    }

    public EquipInfoDlg ShowEquipInfoDlg(Equip equip, Character characterEquiped)
    {
        EquipInfoDlg dlg = showDlg<EquipInfoDlg>("Zalnolia/EquipInfoDlg");
        dlg.init(equip, characterEquiped);
        return dlg;
    }

    public EquipListDlg ShowEquipListDlg()
    {
        EquipListDlg dlg = showDlg<EquipListDlg>("Zalnolia/EquipListDlgPrefab");
        return dlg;
    }

    public EquipForgeDlg ShowEquipForgeDlg(Equip equip)
    {
        EquipForgeDlg dlg = showDlg<EquipForgeDlg>("pelroto/EquipForgeDlg");
        dlg.init(equip);
        return dlg;
    }

    public EquipSelectDlg ShowEquipSelectDlg(string forbidenEquipsID, Equip.Use use, EquipSelectDlg.TitleType type)
    {
        EquipSelectDlg dlg = showDlg<EquipSelectDlg>("Zalnolia/EquipSelectDlg");
        dlg.init(forbidenEquipsID, use, type);
        return dlg;
    }

    public EquipSelectDlg ShowEquipSelectDlg(string filterEquipTypeId)
    {
        EquipSelectDlg dlg = showDlg<EquipSelectDlg>("Zalnolia/EquipSelectDlg");
        dlg.init(filterEquipTypeId);
        return dlg;
    }

    public EquipSellDlg ShowEquipSellDlg(List<string> forbidenEquipsID)
    {
        EquipSellDlg dlg = showDlg<EquipSellDlg>("Zalnolia/EquipSellDlg");
        dlg.init(forbidenEquipsID);
        return dlg;
    }

    public EquipSellConfirmDlg ShowEquipSellConfirmDlg(List<Equip> equipsSell)
    {
        EquipSellConfirmDlg dlg = showDlg<EquipSellConfirmDlg>("Zalnolia/EquipSellConfirmDlg");
        dlg.init(equipsSell);
        return dlg;
    }

    public TeamLayoutDlg showTeamLayoutDlg()
    {
        TeamLayoutDlg dlg = showDlg<TeamLayoutDlg>("pelroto/TeamLayoutDlg");
        return dlg;
    }

    public TeamInfoDlg showTeamInfoDlg()
    {
        TeamInfoDlg dlg = showDlg<TeamInfoDlg>("pelroto/TeamInfoDlg");
        dlg.init();
        return dlg;
    }

    public MissionDlg showMissionDlg()
    {
        MissionDlg dlg = showDlg<MissionDlg>("Prisavel/MissionDlgPrefab");
        return dlg;
    }

    public MissionCostCashPromptDlg showMissionCostCashPromptDlg(int cashValue)
    {
        MissionCostCashPromptDlg dlg = showDlg<MissionCostCashPromptDlg>("Zalnolia/MissionCostCashPromptDlg");
        dlg.init(cashValue);
        return dlg;
    }

    public MissionRandomEventDlg showMissionRandomEventDlg(string title, string desc)
    {
        MissionRandomEventDlg dlg = showDlg<MissionRandomEventDlg>("Zalnolia/MissionRandomEventDlg");
        dlg.init(title, desc);
        return dlg;
    }

    public GameBonusDlg showGameBonusDlg(List<GameBonusItem> items, GameBonusDlg.TitleType type)
    {
        GameBonusDlg dlg = showDlg<GameBonusDlg>("Zalnolia/GameBonusDlg");
        dlg.init(items, type);
        return dlg;
    }

    /// <summary>
    /// FixedUpdate opens its timed prompts through this overload and searches for
    /// "PromptEventDlg(Clone)" so prompts do not stack.
    /// </summary>
    public PromptEventDlg showPromptEventDlg(string desc)
    {
        PromptEventDlg dlg = showDlg<PromptEventDlg>("Zalnolia/PromptEventDlg");
        dlg.init(desc);
        return dlg;
    }

    public PromptEventDlg showPromptEventDlg(string desc, bool gotoClaim, bool gotoLeague)
    {
        PromptEventDlg dlg = showDlg<PromptEventDlg>("Zalnolia/PromptEventDlg");
        dlg.init(desc, gotoClaim, gotoLeague);
        return dlg;
    }

    public LeagueSkillupRewardDlg showLeagueSkillupRewardDlg(int lv, int cash, int coin)
    {
        LeagueSkillupRewardDlg dlg = showDlg<LeagueSkillupRewardDlg>("Zalnolia/LeagueSkillupRewardDlg");
        dlg.init(lv, cash, coin);
        return dlg;
    }

    public IzakayaDlg showIzakayaDlg()
    {
        IzakayaDlg dlg = showDlg<IzakayaDlg>("Cyrono/IzakayaDlg");
        return dlg;
    }

    public PeachConfirmDlg showPeachConfirmDlg()
    {
        PeachConfirmDlg dlg = showDlg<PeachConfirmDlg>("Zalnolia/PeachConfirmDlg");
        return dlg;
    }

    /// <summary>
    /// The three showBattleDlg overloads share one prefab; FixedUpdate holds its prompts while
    /// "BattleDlgPrefab(Clone)" exists.
    /// </summary>
    public BattleDlg showBattleDlg(Hashtable t)
    {
        BattleDlg dlg = showDlg<BattleDlg>("Prisavel/BattleDlgPrefab");
        dlg.init(t);
        return dlg;
    }

    public BattleDlg showBattleDlg(Hashtable t, EnemyLeague el)
    {
        BattleDlg dlg = showDlg<BattleDlg>("Prisavel/BattleDlgPrefab");
        dlg.init(t, el);
        return dlg;
    }

    public BattleDlg showBattleDlg(int lastStars, Hashtable t, int se, Mission m)
    {
        BattleDlg dlg = showDlg<BattleDlg>("Prisavel/BattleDlgPrefab");
        dlg.init(lastStars, t, se, m);
        return dlg;
    }

    public PreviewInfoDlg showPreviewInfoDlg(CharDef def)
    {
        PreviewInfoDlg dlg = showDlg<PreviewInfoDlg>("Zalnolia/PreviewInfoDlg");
        dlg.initCharDefData(def);
        return dlg;
    }

    public PreviewInfoDlg showPreviewInfoDlg(Character c)
    {
        PreviewInfoDlg dlg = showDlg<PreviewInfoDlg>("Zalnolia/PreviewInfoDlg");
        dlg.initCharData(c);
        return dlg;
    }

    public PreviewInfoDlg showPreviewInfoDlg(Trump t)
    {
        PreviewInfoDlg dlg = showDlg<PreviewInfoDlg>("Zalnolia/PreviewInfoDlg");
        dlg.initTrumpData(t);
        return dlg;
    }

    public PreviewInfoDlg showPreviewInfoDlg(Equip e)
    {
        PreviewInfoDlg dlg = showDlg<PreviewInfoDlg>("Zalnolia/PreviewInfoDlg");
        dlg.initEquipData(e);
        return dlg;
    }

    public PreviewInfoDlg showPreviewInfoDlg(EquipDef e)
    {
        PreviewInfoDlg dlg = showDlg<PreviewInfoDlg>("Zalnolia/PreviewInfoDlg");
        dlg.initEquipDefData(e);
        return dlg;
    }

    public PreviewInfoDlg showPreviewInfoDlg(TrumpDef t)
    {
        PreviewInfoDlg dlg = showDlg<PreviewInfoDlg>("Zalnolia/PreviewInfoDlg");
        dlg.initTrumpDefData(t);
        return dlg;
    }

    public CharacterPracticeDlg showCharacterPracticeDlg(Character c)
    {
        CharacterPracticeDlg dlg = showDlg<CharacterPracticeDlg>("pelroto/CharacterPracticeDlg");
        dlg.init(c);
        return dlg;
    }

    public PracticeConfirmDlg showPracticeConfirmDlg(Character newchar, Character oldchar)
    {
        PracticeConfirmDlg dlg = showDlg<PracticeConfirmDlg>("pelroto/PracticeConfirmDlg");
        dlg.init(newchar, oldchar);
        return dlg;
    }

    /// <summary>
    /// The idle reset calls this right after clearStack, so the home page becomes the only stacked
    /// dialog.
    /// </summary>
    public HomePageDlg showHomePageDlg()
    {
        HomePageDlg dlg = showDlg<HomePageDlg>("Prisavel/HomePageDlgPrefab");
        return dlg;
    }

    /// <summary>
    /// battleBonus defaults to null and is handed unchanged to init.
    /// </summary>
    public BattleResultDlg showBattleResultDlg(bool isWin, BattleBonus battleBonus = null)
    {
        BattleResultDlg dlg = showDlg<BattleResultDlg>("Prisavel/BattleResultDlgPrefab");
        dlg.init(isWin, battleBonus);
        return dlg;
    }

    public LeaderBoardDlg showLeaderBoardDlg(List<EnemyLeague> enemyLeagues, List<PvpBonus> bonus)
    {
        LeaderBoardDlg dlg = showDlg<LeaderBoardDlg>("pelroto/LeaderBoardDlg");
        dlg.init(enemyLeagues, bonus);
        return dlg;
    }

    public RaidDlg ShowRaidDlg()
    {
        RaidDlg dlg = showDlg<RaidDlg>("Cyrono/RaidDlg");
        return dlg;
    }

    public FilterSettingDlg showFilterSettingDlg(FilterSettingDlg.CardType type)
    {
        FilterSettingDlg dlg = showDlg<FilterSettingDlg>("pelroto/FilterSettingDlg");
        dlg.init(type);
        return dlg;
    }

    public RaidChipListDlg ShowRaidChipListDlg(TrumpDef trumpDef, List<EnemyLeague> enemyLeagues)
    {
        RaidChipListDlg dlg = showDlg<RaidChipListDlg>("Zalnolia/RaidChipListDlg");
        dlg.init(trumpDef, enemyLeagues);
        return dlg;
    }

    public RaidChipSuccessDlg ShowRaidChipSuccessDlg(TrumpClip trumpClip)
    {
        RaidChipSuccessDlg dlg = showDlg<RaidChipSuccessDlg>("Zalnolia/RaidChipSuccessDlg");
        dlg.init(trumpClip);
        return dlg;
    }

    public RaidChipFailureDlg ShowRaidChipFailureDlg(EnemyLeague el)
    {
        RaidChipFailureDlg dlg = showDlg<RaidChipFailureDlg>("Zalnolia/RaidChipFailureDlg");
        dlg.init(el);
        return dlg;
    }

    public RaidChipSuccessDlg ShowRaidChipSuccessDlg(Trump trump)
    {
        RaidChipSuccessDlg dlg = showDlg<RaidChipSuccessDlg>("Zalnolia/RaidChipSuccessDlg");
        dlg.init(trump);
        return dlg;
    }

    public GameStoreDlg ShowGameStoreDlg()
    {
        GameStoreDlg dlg = showDlg<GameStoreDlg>("Cyrono/GameStoreDlg");
        return dlg;
    }

    public MessageSystemDlg ShowMessageDlg()
    {
        MessageSystemDlg dlg = showDlg<MessageSystemDlg>("Cyrono/MessageSystemDlg");
        return dlg;
    }

	public PurchasePropDlg ShowPurchasePropDlg(StoreGoods storegoods)
	{
		PurchasePropDlg dlg = showDlg<PurchasePropDlg>("Cyrono/PurchasePropDlg");
		dlg.Init (storegoods);
		return dlg;
	}

	public PurchaseDlg ShowPurchaseDlg()
	{
		PurchaseDlg dlg = showDlg<PurchaseDlg>("Zalnolia/PurchaseDlg");
		return dlg;
	}

	public BpackDlg showBpackDlg(List<BpackItem> list)
	{
		BpackDlg dlg = showDlg<BpackDlg>("pelroto/BpackDlg");
		dlg.init();
		return dlg;
	}

	/// <summary>
	/// Sets potionType on the component right after Instantiate, so it is in place before the
	/// dialog's Start runs.
	/// </summary>
	public PotionSupplyDlg showPotionSupplyDlg(FakeData.PotionType potionType){
		PotionSupplyDlg dlg = showDlg<PotionSupplyDlg>("pelroto/PotionSupplyDlg");
		dlg.potionType = potionType;
		return dlg;
	}

	public PotionPromptDlg showPotionPromptDlg(string name)
	{
		PotionPromptDlg dlg = showDlg<PotionPromptDlg>("Zalnolia/PotionPromptDlg");
		dlg.init(name);
		return dlg;
	}

	public PassonResultDlg showPassonResultDlg(bool usePotion, string xp_add, string mindXp_add)
	{
		PassonResultDlg dlg = showDlg<PassonResultDlg>("Zalnolia/PassonResultDlg");
		dlg.init(usePotion, xp_add, mindXp_add );
		return dlg;
	}

    public SetDlg ShowSetDlg()
    {
        SetDlg dlg = showDlg<SetDlg>("Zalnolia/SetDlg");
        return dlg;
    }

    public ClaimRewardsDlg showClaimRewardsDlg(PvpBonus bonus)
    {
        ClaimRewardsDlg dlg = showDlg<ClaimRewardsDlg>("pelroto/ClaimRewardsDlg");
        dlg.init(bonus);
        return dlg;
    }

	public CompetitionDlg showCompetitionDlg(bool isWin, BattleBonus battleBonus, List<BattleRecord> records)
	{
        CompetitionDlg dlg = showDlg<CompetitionDlg>("Cyrono/CompetitionDlg");
        dlg.init(isWin, battleBonus, records);
        return dlg;
	}

	public BootDlg showBootDlg(string appid)
    {
        BootDlg dlg = showDlg<BootDlg>("pelroto/BootDlg");
        dlg.init(appid);
        return dlg;
    }

	public ChangePasswordDlg showChangePasswordDlg()
	{
		ChangePasswordDlg dlg = showDlg<ChangePasswordDlg>("pelroto/ChangePasswordDlg");
		return dlg;
	}

	public SelectServerDlg showSelectServerDlg()
	{
		SelectServerDlg dlg = showDlg<SelectServerDlg>("pelroto/SelectServerDlg");
		return dlg;
	}

    public CommonDlg showCommonDlg(string title, string desc, CommonDlg.OkDelegate onOkBtnClicked)
    {
        CommonDlg dlg = showDlg<CommonDlg>("pelroto/CommonDlg");
        dlg.init(title, desc, onOkBtnClicked);
        return dlg;
    }

	public SelectClanDlg showSelectClanDlg(string id, string pw)
	{
		SelectClanDlg dlg = showDlg<SelectClanDlg>("pelroto/SelectClanDlg");
		dlg.init (id, pw);
		return dlg;
    }

	public FirstCharacterSelectedDlg showFirstCharacterSelectedDlg(Common.Clan clan, string id, string pw)
	{
		FirstCharacterSelectedDlg dlg = showDlg<FirstCharacterSelectedDlg>("pelroto/FirstCharacterSelectedDlg");
		dlg.init (clan, id, pw);
		return dlg;
    }

	public ForgeResultDlg showForgeResultDlg(Equip oldEquip, Equip newEquip)
	{
		ForgeResultDlg dlg = showDlg<ForgeResultDlg>("pelroto/ForgeResultDlg");
		dlg.init (oldEquip, newEquip);
		return dlg;
	}

	public KeyPromptDlg showKeyPromptDlg()
	{
		KeyPromptDlg dlg = showDlg<KeyPromptDlg>("pelroto/KeyPromptDlg");
		return dlg;
	}

    public PromptEvent2Dlg showPromptEvent2Dlg(string desc, bool delete)
    {
        PromptEvent2Dlg dlg = showDlg<PromptEvent2Dlg>("Zalnolia/PromptEvent2Dlg");
        dlg.init(desc, delete);
        return dlg;
    }

    public OpenBattleAnimDlg showOpenBattleAnimDlg()
    {
        OpenBattleAnimDlg dlg = showDlg<OpenBattleAnimDlg>("Cyrono/OpenBattleAnimDlg");
        return dlg;
    }

    public VersionUpdateDlg showVersionUpdateDlg()
    {
        VersionUpdateDlg dlg = showDlg<VersionUpdateDlg>("Zalnolia/VersionUpdateDlg");
        return dlg;
    }


	/// <summary>
	/// Splits on '|' and acts only when the first field equals "100": UM is paused and flushed,
	/// then the application quits; any other value does nothing.
	/// </summary>
	public void showCallbackMsg(string s)
	{
		string[] sArray = s.Split ('|');
		if (sArray [0] == "100") {
			UM.instance.onPause ();
			UM.instance.flush ();

            Application.Quit( );
		}
	}

    /// <summary>
    /// Shows the mask, then passes the first '|' field to StartUpManager.login with an empty first
    /// argument and true.
    /// </summary>
    public void loginSuccessCallback(string s)
    {
		CommonMask.show ();
        string[] sArray = s.Split('|');
		UnityEngine.Debug.LogError("appid: " + sArray [0]);
		StartUpManager.Instance.login (string.Empty, sArray [0], true); 
    }
}
