/*
 * Runs the league ranking dialog, which has two tabs: enemy leagues to challenge and ranking
 * bonuses to exchange. Start asks the server for the rank list and the bonus list, fills the
 * player's labels from GameData.myLeague, and slides the dialog in from the right. Clicking an
 * enemy cell checks the daily challenge count, sends a ChallengeCommand and opens the battle
 * dialog. When the battle dialog closes, the lists are requested again and a won battle reports
 * the rank gain. Every server call shows CommonMask and hides it again in both its success and
 * error callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderBoardDlg : DlgBase 
{
	public DynamicGrid leaderGrid;
	public DynamicGrid exchangeGrid;
	
	public UISprite tag1;
	public UISprite tag1Border;
	public UISprite tag2;
	public UISprite tag2Border;
	
	public GameObject selfPointsContainer;
	
	public GameObject topExchange;
	public GameObject topLeader;
	
	public UILabel myRankText;
	public UILabel leftChallengeCountText;
	public UILabel myAdditionalPointsText;
	public UILabel curPointsInExchangeText;
	
	public GameObject challengePotionButton;
	
	public GameObject leaderGo;
	public GameObject exchangeGo;
	
	public UICheckbox exchangeCheckBox;
	
	/// <summary>
	/// Ranking seen at the last UpdateMyInfo call; the battle close handler subtracts the current
	/// ranking from it to get the rank gain.
	/// </summary>
	private int oldRanking;
	
	void Start()
	{
		onChallengeRefreshBtnClicked();
		UpdateMyInfo();
		
		showByMoveFrom(Direction.RIGHT);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies reputation from GameData every frame, so this label follows the stored value
		// without an explicit refresh.
		curPointsInExchangeText.text = Singleton<GameData>.Instance.myLeague.reputation.ToString();
	}
	
	public void init(List<EnemyLeague> enemyLeagus, List<PvpBonus> bonus)
	{
	}
	
	public void initEnemys(List<EnemyLeague> enemyLeagus)
	{
		leaderGrid.setData(enemyLeagus);
		// Jumps near the end of the list: 10 enemies gives index 8, and 0 to 2 enemies give index
		// 0.
		int n = Mathf.Max(0, enemyLeagus.Count - 2);
		// Runs as a coroutine because scrollTo waits 0.05 seconds before calling jumpTo.
		StartCoroutine(scrollTo(n));
	}
	
	public void initBonus(List<PvpBonus> bonus)
	{
		exchangeGrid.setData(bonus);
	}
	
	void UpdateMyInfo()
	{
		// Saved before the labels are filled so that a later battle can compare against it.
		oldRanking = Singleton<GameData>.Instance.myLeague.ranking;
		
		myRankText.text = Singleton<GameData>.Instance.myLeague.ranking.ToString();
		leftChallengeCountText.text = Singleton<GameData>.Instance.myLeague.liDailyChallengeCount.ToString();
		myAdditionalPointsText.text = StaticData.getRankingBonusPoint(Singleton<GameData>.Instance.myLeague.ranking).ToString();
		curPointsInExchangeText.text = Singleton<GameData>.Instance.myLeague.reputation.ToString();
		
		challengePotionButton.SetActive(true);
	}
	
	void useChallengePotion()
	{
		PotionSupplyDlg dlg = DlgManager.instance.showPotionSupplyDlg(FakeData.PotionType.CHALLENGE);
		dlg.onClose = delegate()
		{
			UpdateMyInfo();
		};
	}
	
	/// <summary>
	/// Tab toggle for the exchange side. The panels swap only on the checked event, so the tab
	/// being selected decides which panel is shown, while the tab being unchecked only greys its
	/// sprites.
	/// </summary>
	public void onClaimBtnClicked(bool isChecked)
	{
		SetTagCheck(tag2, tag2Border, isChecked);
		topExchange.SetActive(isChecked);
		topLeader.SetActive(!isChecked);
		
		if (isChecked)
		{
			leaderGo.gameObject.SetActive(false);
			exchangeGo.gameObject.SetActive(true);
		}
	}
	
	public void onLeaderBtnClicked(bool isChecked)
	{
		SetTagCheck(tag1, tag1Border, isChecked);
		topExchange.SetActive(!isChecked);
		topLeader.SetActive(isChecked);
		
		if (isChecked)
		{
			leaderGo.gameObject.SetActive(true);
			exchangeGo.gameObject.SetActive(false);
		}
	}
	
	public void onChallengeRefreshBtnClicked()
	{
		// The mask covers the dialog until the rank list reply or its error arrives.
		CommonMask.show();
		ListRankCommand rankCommand = new ListRankCommand(Account.instance.uid,
			delegate (Hashtable t) {
				Singleton<GameData>.Instance.myLeague.enemyLeagues.Clear();
				// Replaces the stored list with the one from the reply and redraws the grid from
				// it.
				Singleton<GameData>.Instance.myLeague.enemyLeagues = t["enemyLeagues"] as List<EnemyLeague>;
				initEnemys(Singleton<GameData>.Instance.myLeague.enemyLeagues);
				CommonMask.hide();
			}, delegate (string err_code, string err_msg, Hashtable t) {
				CommonMask.hide();
			}
		);
		// The bonus request and the reputation update go out right after this one, without waiting
		// for its reply.
		rankCommand.excute();
		
		// call getRankBonus
		callGetRankBonusCommand();
		
		Debug.Log("onChallengeRefreshBtnClicked");
		
		updateReputation();
	}
	
	IEnumerator scrollTo(int n)
	{
		yield return new WaitForSeconds(0.05f);
		
		Debug.Log("scrollTo");
		
		UICenterOnChild scroll = leaderGrid.gameObject.GetComponent<UICenterOnChild>();
		scroll.jumpTo(n);
	}
	
	public void OnSupplyChallengeTimesClicked()
	{
		// show 补充药剂包
		PotionSupplyDlg dlg = DlgManager.instance.showPotionSupplyDlg(FakeData.PotionType.CHALLENGE);
		dlg.onClose = delegate()
		{
			// do nothing
		};
	}
	
	public void cellClicked(EnemyLeague el)
	{
		// With no challenges left, a prompt is shown and no command is sent.
		if (Singleton<GameData>.Instance.myLeague.liDailyChallengeCount <= 0)
		{
			PotionPromptDlg dlg = DlgManager.instance.showPotionPromptDlg(Localization.Localize("Challenge"));
			dlg.onClose = delegate()
			{
				// do nothing
			};
			
			return;
		}
		
		CommonMask.show();
		ChallengeCommand command = new ChallengeCommand(Account.instance.uid, el.uid,
       		delegate (Hashtable t) {
				showBattleDlg(t, el);
				CommonMask.hide();
			}, delegate (string err_code, string err_msg, Hashtable t) {
				CommonMask.hide();
			}
		);
		command.excute();
	}
	
	/// <summary>
	/// Hides this dialog to the left and opens the battle. The home key stays locked until the
	/// battle dialog closes.
	/// </summary>
	void showBattleDlg(Hashtable t, EnemyLeague el)
	{
		DlgManager.instance.lockHomeKey = true;
		hideByMoveTo(false, Direction.LEFT);
        BattleDlg dlg = DlgManager.instance.showBattleDlg(t, el);
		
		dlg.onClose = delegate() {
			// refresh for ranking info
			//get the ranking list and my info again and refresh the view
			Debug.Log("refresh ranking info and my infy");
			// Requests both lists again and slides this dialog back in.
			onChallengeRefreshBtnClicked();
			
			showByMoveFrom(Direction.DEFUALT);
			
			if (dlg.isWin)
			{
				// show the success dlg
				int rankGain = oldRanking - Singleton<GameData>.Instance.myLeague.ranking;
				CommonDlg d = DlgManager.instance.showCommonDlg(
					Localization.Localize("Prompt"), 
					Localization.Localize("PvpSuccessDesc") + rankGain + Localization.Localize("PvpSuccessDesc2"), null);
				
				// A mystery box is offered only after a win, once the success prompt is closed,
				// and only if the challenge reply carried a BattleBonus that has one.
				d.onClose = delegate()
				{
					// check mysterybox
					if (t["bonus"] != null)
					{
						BattleBonus bb = t["bonus"] as BattleBonus;
						if (bb.mysteryBox != null)
						{
							// show missionRandomEventDlg
							MissionRandomEventDlg missionRandomEventDlg = DlgManager.instance.showMissionRandomEventDlg(
								Localization.Localize("MysteryBox_Title"),
								Localization.Localize("MysteryBox_Desc"));
							missionRandomEventDlg.onClose = delegate(){
							};
							missionRandomEventDlg.onGO = delegate(){
								// Clears the dialog stack before opening the backpack dialog.
								DlgManager.instance.clearStack();
								// show bpackDlg
								BpackDlg bpackDlg = DlgManager.instance.showBpackDlg(null);
								bpackDlg.onClose = delegate(){
								};
							};
						}
					}
				};
			}
			DlgManager.instance.lockHomeKey = false;
			
			UpdateMyInfo();
		};
	}
	
	public void callGetRankBonusCommand()
	{
		GetRankBonusListCommand command = new GetRankBonusListCommand(
			Account.instance.uid, delegate(Hashtable t) {
				// The bonus states are read from result.list. When the reply has no list, the
				// exchange tab's checkbox is hidden and the grid is left unchanged.
				Hashtable ht = t["result"] as Hashtable;
				Hashtable list = ht["list"] as Hashtable;
				if (list == null)
				{
					exchangeCheckBox.gameObject.SetActive(false);
					
					return;
				}
				else
				{
					exchangeCheckBox.gameObject.SetActive(true);
				}

				List<PvpBonus> lpb = new List<PvpBonus>();
				// The first six static bonuses are always listed. Entries 6 to 12 are then added,
				// in order, for the keys "1000" down to "1" whose check passes.
				for (int i = 0; i < 6; ++i)
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[i]);
				}
				if (check("1000", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[6]);
					PromptEventDlg dlg = null;
					// The first-meet prompt appears only while the achievement flag is "1" and no
					// PromptEventDlg clone exists. The flag is then set to "0" and saved, so the
					// prompt shows once.
					if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.LeaderBorderFirstMeetBonus, "1") 
						&& GameObject.Find("PromptEventDlg(Clone)") == null)
					{
						dlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("LeaderBorderFirstMeetBonus"), true, false);
						dlg.onClose = delegate()
						{
						};
						Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.LeaderBorderFirstMeetBonus, "0");
						Singleton<GameData>.Instance.save();
					}
				}
				if (check("500", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[7]);
				}
				if (check("200", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[8]);
				}
				if (check("100", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[9]);
				}
				if (check("50", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[10]);
				}
				if (check("10", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[11]);
				}
				if (check("1", list))
				{
					lpb.Add(Singleton<GameData>.Instance.staticPvpBonusList[12]);
				}
				initBonus(lpb);
				
			}, delegate(string err_code, string err_msg, Hashtable data) {
                // do nothing
            }
		);
		command.excute();
	}
	
	/// <summary>
	/// Reads the value as a double and truncates it to an int. The result is false only when the
	/// value equals 2: 2.0 gives false, and 1.0 gives true.
	/// </summary>
	bool check(string s, Hashtable t)
	{
		if ((int)(double)t[s] != 2)
		{
			return true;
		}
		return false;
	}
	
	public void updateReputation()
	{
		UpdateReputationCommand command = new UpdateReputationCommand(
			Account.instance.uid,
       		delegate (Hashtable t) {
			}, delegate (string err_code, string err_msg, Hashtable t) {
				
			}
		);
		command.excute();
	}
	
	/// <summary>
	/// Gives a tab its filled or grey sprite pair, depending on whether it is checked.
	/// </summary>
	void SetTagCheck(UISprite tag, UISprite tagBorder, bool check)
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
