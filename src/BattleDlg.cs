/*
 * Plays back a precomputed battle: one of the init overloads reads the outcome, both rosters, the
 * bonus and the record list from a Hashtable and loads a map, then Start sets the speed and calls
 * play, which binds up to eight characters per side to the BattleUnit slots and starts the
 * playRecords coroutine. playRecords shows each record's round, hands the record to every living
 * unit, and waits a skill-dependent time before the next one. After the last record,
 * checkBattleFinishd either opens the competition dialog or, like the skip button, hides this
 * dialog and shows BattleResultDlg, whose replay and close callbacks are wired here. isOpenAnim,
 * lastStars and speedIndex are shared state that change how units are set up, whether skipping is
 * allowed and how fast time runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleDlg : DlgBase
{
	/// <summary>
	/// Indexed 0 to 7 by play, so each of these lists needs at least eight BattleUnit slots.
	/// </summary>
	public List<BattleUnit> myTeam;  //初始化的时候赋值
	public List<BattleUnit> enemyTeam; //初始化的时候赋值
	public SysFontText finalText;
	public ProgressBar myBar;
	public ProgressBar enemyBar;
	public UISprite curSpeed;
	public UILabel roundLabel;
	public GameObject mapPanel;
	public UIImageButton SkipBtn;
	public UILabel PromptInfo_1;
	public UILabel PromptInfo_2;
	public UILabel PromptInfo_3;
	
	public GameObject myTeamObj;
	public GameObject enemyTeamObj;

	private int myTeamCount;
	private int enemyTeamCount;
	
	private BattleBonus battleBonus;
	
	public bool isWin; //输赢
	
	private List<Character> myTeamCharList;
	private List<Character> enemyTeamCharList;
	private List<BattleRecord> records;
	
	private List<Character> testList;

	private Mission mission;
	private EnemyLeague enemyLeague;
	/// <summary>
	/// Runs from 1 up to the cap computed in onChangeSpeed; initTimeScale turns it into
	/// Time.timeScale and a sprite name.
	/// </summary>
	public int speedIndex = 1;
	
	
	/// <summary>
	/// True only after the Hashtable-only init; it makes units use init(character, true) and makes
	/// a finished battle go straight back instead of showing the result dialog.
	/// </summary>
	private bool isOpenAnim;
	
	/// <summary>
	/// Entry point with no mission or league: se -1 loads map 2 and skipping stays disabled.
	/// </summary>
	public void init(Hashtable t)
	{
		isOpenAnim = true;
		this.initBattleData(t,-1);
		this.SkipBtn.isEnabled = false;
	}
	
	/// <summary>
	/// enemyLeague is stored before initBattleData so play can pass it to enemy units; skipping is
	/// allowed at once.
	/// </summary>
	public void init(Hashtable t, EnemyLeague el)
	{
		isOpenAnim = false;
		this.enemyLeague = el;
		this.initBattleData(t,-1);
		SkipBtn.isEnabled = true;
	}
	
	private List<Character> myTestList = new List<Character>();
	private List<Character> enemyTestList = new List<Character>();

	/// <summary>
	/// -1 means no mission; set by the mission init and read by play, onChangeSpeed and the prompt
	/// and skip gates.
	/// </summary>
	private int lastStars = -1;

	/// <summary>
	/// lastStars 0, 1 or 2 shows the first, second or third prompt label and any other value shows
	/// none; skipping is enabled only once lastStars is 3 or more.
	/// </summary>
	public void init(int lastStars, Hashtable t, int se, Mission m)
	{
		isOpenAnim = false;
		this.lastStars = lastStars;
		mission = m;
		Debug.Log("lastStars : " + lastStars);
		this.initBattleData(t,se);
		
		this.PromptInfo_1.gameObject.SetActive(false);
		this.PromptInfo_2.gameObject.SetActive(false);
		this.PromptInfo_3.gameObject.SetActive(false);
		
		if(lastStars == 0)
		{
			this.PromptInfo_1.gameObject.SetActive(true);
		}
		else if(lastStars == 1)
		{
			this.PromptInfo_2.gameObject.SetActive(true);
		}
		else if(lastStars == 2)
		{
			this.PromptInfo_3.gameObject.SetActive(true);
		}
		
		if(lastStars < 3)
		{
			this.SkipBtn.isEnabled = false;
		}
		else
		{
			this.SkipBtn.isEnabled = true;
		}
	}
	

	/// <summary>
	/// Reads the keys isWin, myTeam, enemyTeam, bonus and records, then picks a map from se: -1
	/// gives map 2, up to 4 map 3, 5 to 8 map 1, 9 to 12 map 5, 13 to 16 map 4, higher map 6; e.g.
	/// se 6 loads Map_1. Values below -1 also land in map 3, and a missing isWin key makes the
	/// unboxing cast throw.
	/// </summary>
	private void initBattleData(Hashtable t, int se)
	{
		isWin = (bool)t["isWin"];
		// testList is the same list object as myTeamCharList; skillEffectTest reads its first
		// entry.
		testList = t["myTeam"] as List<Character>;
		myTeamCharList = t["myTeam"] as List<Character>;
		enemyTeamCharList = t["enemyTeam"] as List<Character>;
		battleBonus = t["bonus"] as BattleBonus;
		records = t["records"] as List<BattleRecord>;
		
		if(se == -1)
		{
			this.loadBattleMap(2);
		}
		else if(se < 5)
		{
			this.loadBattleMap(3);
		}
		else if(se < 9)
		{
			this.loadBattleMap(1);
		}
		else if(se < 13)
		{
			this.loadBattleMap(5);
		}
		else if(se < 17)
		{
			this.loadBattleMap(4);
		}
		else
		{
			this.loadBattleMap(6);
		}
 	}

	/// <summary>
	/// play reads records and both team lists, so an init overload must have run before this.
	/// </summary>
	void Start()
	{
		this.initTimeScale();
		SoundManager.getInstance().stopMusic();
		DlgManager.instance.ToggleMainMenuAndServerMsgObj(false);

		this.play(this.records);
	}
	
	
	/// <summary>
	/// Fills both eight-slot rosters with the first my-team character and builds 32 synthetic
	/// records for playTest. i0 wraps at 16, even indexes attack from ME and odd from ENEMY, and
	/// fromIndex is index / 2; e.g. i0 = 19 gives index 3, an ENEMY attack from slot 1.
	/// </summary>
	private void skillEffectTest()
	{
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		myTestList.Add(this.testList[0]);
		
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		enemyTestList.Add(this.testList[0]);
		
		
		List<BattleRecord> battleRecords = new List<BattleRecord>();
		for (int i0 = 0; i0 < 32; ++i0)
		{
			BattleRecord record = new BattleRecord();
			
			int index = 0;
			
			if(i0 >= 16)
			{
				index = i0 - 16;
			}
			else
			{
				index = i0;
			}
			
			if(index % 2 == 0)
			{
				record.fromSide = BattleUnit.Side.ME;
				record.toSide = BattleUnit.Side.ENEMY;
			}
			else
			{
				record.fromSide = BattleUnit.Side.ENEMY;
				record.toSide = BattleUnit.Side.ME;
			}
				
				
			record.fromIndex = index / 2;
			record.skillTypeId = 3;
			record.harmToEach = new List<int>{11,22,11,21,11,21,11,21};
			battleRecords.Add(record);
			
			Debug.Log(record.ToString());
		}
		
		this.playTest(battleRecords);
	}
	
	
	/// <summary>
	/// Same slot binding as play but for the synthetic rosters, without the isOpenAnim or mission
	/// branches.
	/// </summary>
	public void playTest( List<BattleRecord> battleRecords)
	{
		foreach (Character c in this.myTestList)
		{
			if(c != null)
			{
				c.hpInBattle = c.currentHp;
			}
		}
		
		foreach (Character c in this.enemyTestList)
		{
			if(c != null)
			{
				c.hpInBattle = c.currentHp;
			}
		}
		
		for(int i = 0; i < 8; ++i)
		{
			if(this.myTestList[i] != null)
			{
				this.myTeam[i].init(this.myTestList[i]);
				
				Transform trans = this.myTeam[i].transform.FindChild("Animation");
				trans.localRotation = new Quaternion(0,0,0,0);
				trans.localScale = UnityEngine.Vector3.one;
				
			}
			else 
			{
				this.myTeam[i].init(null);
			}
		}
		for(int i = 0; i < 8; ++i)
		{
			if(this.enemyTestList[i] != null)
			{
				this.enemyTeam[i].init(this.enemyTestList[i]);
				
				Transform trans = this.enemyTeam[i].transform.FindChild("Animation");
				trans.localRotation = new Quaternion(0,0,0,0);
				trans.localScale = UnityEngine.Vector3.one;
				
			}
			else 
			{
				this.enemyTeam[i].init(null);
			}
		}
		
		StartCoroutine(this.playRecords(battleRecords));
	}
	
	/// <summary>
	/// Copies currentHp into hpInBattle, so every call, including a replay, starts from the same
	/// health; then fills exactly eight slots per side, so both character lists need eight entries,
	/// with null marking an empty slot that goes to init(null).
	/// </summary>
	public void play(List<BattleRecord> battleRecords)
	{
		//设置每个角色的血量
		foreach (Character c in this.myTeamCharList)
		{
			if(c != null)
			{
				c.hpInBattle = c.currentHp;
			}
		}
		
		foreach (Character c in this.enemyTeamCharList)
		{
			if(c != null)
			{
				c.hpInBattle = c.currentHp;
			}
		}
		
		for(int i = 0; i < 8; ++i)
		{
			if(this.myTeamCharList[i] != null)
			{
				if(this.isOpenAnim == true)
				{
					this.myTeam[i].init(this.myTeamCharList[i], true);
				}
				else
				{
					this.myTeam[i].init(this.myTeamCharList[i]);
				}
				
				// The unit prefab needs a child named Animation; its rotation and scale are
				// overwritten for every filled slot.
				Transform trans = this.myTeam[i].transform.FindChild("Animation");
				trans.localRotation = new Quaternion(0,0,0,0);
				trans.localScale = UnityEngine.Vector3.one;
				
			}
			else 
			{
				this.myTeam[i].init(null);
			}
		}
		
		for(int i = 0; i < 8; ++i)
		{
			if(this.enemyTeamCharList[i] != null)
			{
				if(this.isOpenAnim == true)
				{
					this.enemyTeam[i].init(this.enemyTeamCharList[i], true);
				}
				else
				{
					// Mission battles look up the enemy definition by the first four characters of
					// typeid, e.g. "10235" gives "1023", to pass its lv and rare; typeid "000" and
					// non-mission battles use enemyLeague, which stays null after the
					// Hashtable-only or mission init. The "000" check also keeps Substring(0, 4)
					// off that three-character id.
					if(lastStars != -1)
					{
						string id = enemyTeamCharList[i].typeid;
						if(id != "000")
						{
							EnemyCharDef e = EnemyCharDef.all[id.Substring(0, 4)] as EnemyCharDef;
							this.enemyTeam[i].init(this.enemyTeamCharList[i], e.lv, e.rare, mission);
						}
						else
						{
							this.enemyTeam[i].init(this.enemyTeamCharList[i], enemyLeague);
						}
					}
					else
					{
						this.enemyTeam[i].init(this.enemyTeamCharList[i], enemyLeague);
					}
				}
				
				Transform trans = this.enemyTeam[i].transform.FindChild("Animation");
				trans.localRotation = new Quaternion(0,0,0,0);
				trans.localScale = UnityEngine.Vector3.one;
				
			}
			else 
			{
				this.enemyTeam[i].init(null);
			}
		}
		
		StartCoroutine(playRecords(battleRecords));
	}

	public IEnumerator playRecords(List<BattleRecord> battleRecords)
	{
		
		// WaitForSeconds uses scaled time, so this pause and every delay below shrink with
		// Time.timeScale; at speed 1 (scale 2.5) these 5 s take 2 real seconds.
		yield return new WaitForSeconds(5f);
		
		Debug.Log("Battle Started!!!");
		
		for (int i=0; i<battleRecords.Count; ++i)
		{
			Debug.Log("Play a record!");
			
			this.roundLabel.text = battleRecords[i].curRound + "/" + battleRecords[i].maxRound;
			
			//每一次不同的结果
			StartCoroutine(this.playOneRecord(battleRecords[i]));
			
			// playOneRecord runs alongside this loop, so the wait here is what spaces records
			// apart. Skills wait a base plus half a second per rare step: base 3 for ids 39 and
			// 30, 1 for 29, 2 otherwise; e.g. skill 30 with rare as 2 waits 4 s. Id 0 waits 1.5 s,
			// and a nonzero id missing from TrumpDef.all throws.
			if (battleRecords[i].skillTypeId != 0)
			{
				Common.Rare rare = (TrumpDef.all[""+ battleRecords[i].skillTypeId] as TrumpDef).rare;
		
				float delayTime = 0;
				
				
				if(battleRecords[i].skillTypeId == 39 || battleRecords[i].skillTypeId == 30)
				{
					delayTime = 3 + (int)rare * 0.5f;
				}
				else if(battleRecords[i].skillTypeId == 29)
				{
					delayTime = 1 + (int)rare * 0.5f;
				}
				else
				{
					delayTime = 2 + (int)rare * 0.5f;
				}
				yield return new WaitForSeconds(delayTime);
			}
			else
			{
				yield return new WaitForSeconds(1.5f);
			}
		}
		
		// Started only after the final delay, so the last record has had its time before totals
		// are checked.
		StartCoroutine(this.checkBattleFinishd());
	}
	
	
	/// <summary>
	/// Half a second later, every active unit whose character still has hpInBattle above zero gets
	/// the record; the active test runs first, so bu.character is not read for inactive slots.
	/// </summary>
	private IEnumerator playOneRecord(BattleRecord record)
	{
		yield return new WaitForSeconds(0.5f);

		foreach (BattleUnit bu in myTeam)
		{
			if(bu.gameObject.active && bu.character.hpInBattle > 0)
			{
				StartCoroutine(bu.playARecord(record));
			}
		}
		foreach (BattleUnit bu in enemyTeam)
		{
			if(bu.gameObject.active && bu.character.hpInBattle > 0)
			{
				StartCoroutine(bu.playARecord(record));
			}
		}
	}
	
	
	/// <summary>
	/// Sums hpInBattle and currentSp of surviving units per side; e.g. survivors with 120 hp and 30
	/// sp give mySum 150. If both sides still have hp the battle continues in CompetitionDlg with
	/// those sums; otherwise an opening animation goes straight back and any other battle shows the
	/// result dialog.
	/// </summary>
	private IEnumerator checkBattleFinishd()
	{
		yield return new WaitForSeconds(1);
		
		int myTotalSp = 0;
		int myTotalHp = 0;
		
		int enemyTotalSp = 0;
		int enemyTotalHp = 0;
		
		foreach (BattleUnit bu in myTeam)
		{
			if(bu.character != null && bu.character.hpInBattle > 0)
			{
				myTotalHp += bu.character.hpInBattle;
				myTotalSp += bu.character.currentSp;
			}
		}
		
		foreach (BattleUnit bu in enemyTeam)
		{
			if(bu.character != null && bu.character.hpInBattle > 0)
			{
				enemyTotalHp += bu.character.hpInBattle;
				enemyTotalSp += bu.character.currentSp;
			}
		}
		
		
		int mySum = myTotalHp + myTotalSp;
		int enemySum = enemyTotalHp + enemyTotalSp;
		
		if(myTotalHp > 0 && enemyTotalHp > 0)
		{
			CompetitionDlg dlg = DlgManager.instance.showCompetitionDlg(isWin, battleBonus, records);
			StartCoroutine(dlg.playRecords(mySum, enemySum));
		}
		else
		{
			if(this.isOpenAnim == true)
			{
				OnBtnBackClicked();
			}
			else{
				skipBattleRecords();
			}
		}
	}
	

	/// <summary>
	/// StopAllCoroutines halts playRecords, playOneRecord and the playARecord coroutines, since
	/// this dialog started all of them; leftover indicators are cleared in skipBattleRecords.
	/// </summary>
	private void onSkipClicked()
	{
		this.StopAllCoroutines();
		
		skipBattleRecords(); 
	}
	
	
	/// <summary>
	/// The cap follows lastStars: -1 caps at 0 and 0 at 1, so speed stays 1; 1 cycles 1 and 2; 2 or
	/// more cycles 1, 2, 3, then wraps to 1.
	/// </summary>
	private void onChangeSpeed()
	{
		int maxSpeedIndex;
		if(this.lastStars < 2)
		{
			maxSpeedIndex = this.lastStars + 1;
		}
		else
		{
			maxSpeedIndex = 3;
		}
		
		this.speedIndex++;
		if(this.speedIndex > maxSpeedIndex)
		{
			this.speedIndex = 1;
		}
		this.initTimeScale();
	}

	/// <summary>
	/// Speeds 1, 2 and 3 give Time.timeScale 2.5, 3.5 and 4.5; the value is global, and
	/// BattleResultDlg.Start sets it back to 1.
	/// </summary>
	public void initTimeScale()
	{
		Time.timeScale = this.speedIndex + 1.5f;
		this.curSpeed.spriteName = "Battle_sp_" + this.speedIndex;
	}

	
	/// <summary>
	/// The early return keeps the skip button and the end-of-battle path from opening a second
	/// result dialog.
	/// </summary>
	private void skipBattleRecords()
	{
		if(GameObject.Find("BattleResultDlgPrefab(Clone)") != null)
		{
			return;
		}
		
		/*开始*/
		for(int i=0; i<myTeamObj.transform.childCount; ++i)
		{
			// Destroy is deferred to the end of the frame, so childCount stays stable while
			// BattleIndicator clones directly under each team object are removed.
			Transform child= myTeamObj.transform.GetChild(i);
			if(child.gameObject.name == "BattleIndicator(Clone)")
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		for(int i=0; i<enemyTeamObj.transform.childCount; ++i)
		{
			Transform child = enemyTeamObj.transform.GetChild(i);
			if(child.gameObject.name == "BattleIndicator(Clone)")
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		
		// Destroy on a component removes only the BattleIndicator script from any remaining
		// indicator, not its GameObject.
		BattleIndicator[] instances = FindObjectsOfType(typeof(BattleIndicator)) as BattleIndicator[];
		
		foreach (BattleIndicator i in instances)
		{
			GameObject.Destroy(i);
		}
		
		/*结束*/ 
		
		this.gameObject.SetActive(false);
		
		// Deactivating this object stops its coroutines; from here the result dialog drives the
		// flow through the two callbacks below.
		BattleResultDlg brp = DlgManager.instance.showBattleResultDlg(isWin, battleBonus);
		
		//点击回放按钮.
		brp.onReplay = delegate {
			// Replay reuses the stored records and rosters: play recopies currentHp, speed drops
			// to 1 and skipping is allowed whatever lastStars is. Start does not run again and no
			// new map is loaded.
			this.gameObject.SetActive(true);
			this.speedIndex = 1;
			this.initTimeScale();
			SkipBtn.isEnabled = true;
			
			this.PromptInfo_1.gameObject.SetActive(false);
			this.PromptInfo_2.gameObject.SetActive(false);
			this.PromptInfo_3.gameObject.SetActive(false);
			
			play(this.records);
		};
		
		//点击关闭按钮
		brp.onClose = delegate {
			
			// Re-shows every child of the DlgManager object before going back; GameObject.Find
			// only finds it while it is active.
			GameObject go = GameObject.Find("DlgManager");
			if(go.transform.childCount > 0)
			{
				for(int i = 0; i < go.transform.childCount; ++i)
				{
					go.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
			
			OnBtnBackClicked();
		};
	}
	
	
	/// <summary>
	/// Each call adds another map instance under mapPanel at its local origin; the prefab must
	/// exist under Resources/Maps.
	/// </summary>
	private void loadBattleMap(int mapIndex)
	{
		GameObject mapPrefab = Resources.Load("Maps/Map_" + mapIndex) as GameObject;
		GameObject go = Instantiate(mapPrefab) as GameObject;
		go.transform.parent = mapPanel.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}
}
