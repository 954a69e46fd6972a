/*
 * Drives the mission, ranking, exchange and rank-reward screens as a player would, through script
 * lines passed to GameRun.Console or GameRun.Sent (click a path, send a message to a named object,
 * wait some seconds, press a key). The tests then assert on labels, widgets, GameData state and
 * the requests that Sent returns. Each test starts with Open, which signs in and optionally opens
 * one screen. The small helpers build object paths from the constants below. Expected numbers such
 * as 26/30 energy or 495 cash follow from the fixed account the tests play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The mission, battle and PvP jobs, played by the known account: two missions of chapter 1 done, rank 950.
public class MissionBattleJobsTests
{
	/// <summary>
	/// Prefix of the mission grid. Cells are named "00" plus the index, so Cell(2) resolves to
	/// ".../grid/002/MissionCell(Clone)"; only indices 0 to 9 give well-formed names.
	/// </summary>
	const string Missions = "MissionDlgPrefab(Clone)/missionPanel/grid/";
	/// <summary>
	/// Challenge button of the first leaderboard row. With the account at rank 950 this row holds
	/// rank 945, so every challenge here targets the place just above the player.
	/// </summary>
	const string Ranking = "LeaderBoardDlg(Clone)/leaderGo/grid/000/LeaderBoardCell(Clone)/challengeBtn";
	/// <summary>
	/// Prefix of the exchange tab's reward grid, used for both point exchanges and rank rewards.
	/// </summary>
	const string Rewards = "LeaderBoardDlg(Clone)/exchangeGo/grid/";

	// A fresh server; the player takes the daily reward, reads the notices and opens the missions or the ranking (or stays home).
	static void Open (string screen)
	{
		// Sign-in has to come first, so the daily reward and notices are out of the way before any
		// screen script runs.
		GameRun.SignIn ();
		// Any value other than "missions" or "ranking" sends an empty script, so "home" just
		// leaves the player on the home page.
		GameRun.Console (screen == "missions" ? "send MainMenu onMenuMissionClicked true\nwait 2" : screen == "ranking" ? "send HomePageDlgPrefab(Clone) onBtn4\nwait 2" : "");
	}

	/// <summary>
	/// Find returns null for a path that does not exist, which the tests use to prove a cell is
	/// absent.
	/// </summary>
	static MissionCell Cell (int i) { return GameRun.Find<MissionCell> (Missions + "00" + i + "/MissionCell(Clone)"); }
	/// <summary>
	/// The battle button's message target. Tests compare it with "OnBattleBtnClicked" to show that
	/// after a prompt, a refusal or a failed request the button dispatches to the battle handler
	/// again.
	/// </summary>
	static string Handler (int i) { return Cell (i).battleBtn.GetComponent<UIButtonMessage> ().functionName; }
	/// <summary>
	/// Tests write to this league directly (energy, cash, team) to set up a case without going
	/// through the server.
	/// </summary>
	static League Me { get { return GameData.Instance.myLeague; } }

	// Battle of mission cell i, played to the end (or skipped), result closed with OK.
	static List<string> Fight (int i, bool skip = false)
	{
		// Returns the requests sent while the script ran. Without skip it waits 60 seconds for the
		// battle to play out. The bonus and random-event dialogs that follow are left open for the
		// caller to close.
		return GameRun.Sent ("click " + Missions + "00" + i + "/MissionCell(Clone)/battleBtn\nwait 1\n" + (skip ? "click BattleDlgPrefab(Clone)/SkipBtn\n" : "wait 60\n")
			+ "click BattleResultDlgPrefab(Clone)/okBtn\nwait 2");
	}

	static void Challenge ()
	{
		// Always skips, and closes only the result dialog. Any CommonDlg or event dialog that
		// follows stays for the caller.
		GameRun.Console ("click " + Ranking + "\nwait 1\nclick BattleDlgPrefab(Clone)/SkipBtn\nclick BattleResultDlgPrefab(Clone)/okBtn\nwait 1");
	}

	[Fact]
	public void TheMissionScreenShowsTheOpenChaptersAndTheMissionsReachedPlusOneLockedAndACellOpensToItsDetails ()
	{
		Open ("missions");
		SessonBarCell[] chapters = { GameRun.Find<SessonBarCell> ("MissionDlgPrefab(Clone)/sessonBar/grid/000/SessonBarCell(Clone)"),
			GameRun.Find<SessonBarCell> ("MissionDlgPrefab(Clone)/sessonBar/grid/001/SessonBarCell(Clone)") };
		// Tapping the third cell opens its details, which the tweenScale check below relies on.
		GameRun.Console ("send " + Missions + "002/MissionCell(Clone) cellClicked\nwait 1");

		Assert.True (chapters [0].sessonCellMsg.enabled);
		Assert.False (chapters [1].sessonCellMsg.enabled);		// chapter 1 has a mission without stars
		// Cell 0 has three stars, cell 1 two and cell 2 none: the two missions the account has
		// finished, then the next one.
		Assert.True (Cell (0).star3.enabled && Cell (1).star2.enabled && !Cell (1).star3.enabled && !Cell (2).star1.enabled);
		// The first unstarred mission is playable, the one after is shown locked, and no cell
		// exists beyond it.
		Assert.True (Cell (2).battleBtn.isEnabled);
		Assert.False (Cell (3).battleBtn.isEnabled);
		Assert.Null (GameRun.Find<MissionCell> (Missions + "004/MissionCell(Clone)"));
		Assert.True (Cell (2).tweenScale.activeSelf);
		// The detail texts of the opened cell: name, energy cost 4, level, bonus xp, and attempts
		// left out of three.
		Assert.Equal (new[] { "Knight of Gloom", "4", "3", "40", "3", "/ 3" }, new[] { Cell (2).nameText.Text, Cell (2).costEnergyText.Text,
			Cell (2).sugestedLv.Text, Cell (2).bonusXp.Text, Cell (2).remaiderCount.Text, Cell (2).dailyMax.Text });
	}

	[Fact]
	public void AStageFoughtUpdatesStarsAttemptsAndLeagueAndOpensTheNextMissionThenTheNextChapter ()
	{
		Open ("missions");
		// A first full win of the third mission.
		List<string> sent = Fight (2);
		// Closes the bonus and the random event so the mission list is in front again.
		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1\nsend MissionRandomEventDlg(Clone) OnBtnOkClicked\nwait 1");

		// e=3 is the third cell of chapter 1. In the daily-attempts test the same mission bought
		// with cash sends p=1.
		Assert.Contains (sent, s => s.StartsWith ("mission?") && s.Contains ("s=1&e=3&p=0"));
		Assert.Contains (sent, s => s.StartsWith ("loadPlayer?"));
		Assert.Equal (3, Cell (2).mission.stars);
		// Daily attempts drop from 3 to 2.
		Assert.Equal ("2", Cell (2).remaiderCount.Text);
		Assert.True (Cell (3).battleBtn.isEnabled);
		// 30 energy minus the cost of 4 shown on the cell gives 26/30.
		Assert.Equal ("26/30", GameRun.Label ("LeagueInfo/energyText"));

		// Winning the last mission of chapter 1 moves the screen to chapter 2, whose first cell is
		// open and second locked.
		Fight (3);
		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1\nsend MissionRandomEventDlg(Clone) OnBtnOkClicked\nwait 1");
		Assert.Equal (2, MissionDlg.currentSesson.se);
		Assert.True (GameRun.Find<SessonBarCell> ("MissionDlgPrefab(Clone)/sessonBar/grid/001/SessonBarCell(Clone)").sessonCellMsg.enabled);
		Assert.Equal ("Smoking Pass", Cell (0).nameText.Text);
		Assert.False (Cell (1).battleBtn.isEnabled);

		// a win in the last chapter while the first map's tip is still due: the rewards close and the tip shows
		Singleton<GameData>.Instance.setAchievement (GameData.FirstAchievement.CompleteFirstMap, "1");
		// The first mission of chapter 2 is fought after the achievement is marked due, so the tip
		// follows the bonus dialog.
		Fight (0);
		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1");
		Assert.False (GameRun.IsShown ("GameBonusDlg(Clone)"));
		Assert.Equal (Localization.Localize ("CompleteFirstMap"), GameRun.Label ("PromptEventDlg(Clone)/desc"));
	}

	[Fact]
	public void WithNoEnergyThePotionPromptAndWithAnEmptyTeamTheTeamPromptComeAndNothingIsSent ()
	{
		Open ("missions");
		// Zero energy should stop the battle before any request goes out.
		Me.energy = 0;
		List<string> sent = GameRun.Sent ("click " + Missions + "002/MissionCell(Clone)/battleBtn\nwait 1");
		Assert.Equal ("Energy", GameRun.Label ("PotionPromptDlg(Clone)/potionName"));

		GameRun.Console ("send PotionPromptDlg(Clone) onOkBtnClicked");
		Assert.Equal ("OnBattleBtnClicked", Handler (2));		// each prompt closed gives the button back
		// Energy is restored so that only the empty team can block the second try.
		Me.energy = 30;
		for (int i = 0; i < Me.team.Count; i++) Me.team [i] = null;
		// The list collects the requests of both tries, so the check below covers both.
		sent.AddRange (GameRun.Sent ("click " + Missions + "001/MissionCell(Clone)/battleBtn\nwait 1"));
		Assert.Equal (Localization.Localize ("TeamNull"), GameRun.Label ("PromptEventDlg(Clone)/desc"));
		Assert.DoesNotContain (sent, s => s.StartsWith ("mission?"));
		GameRun.Console ("send PromptEventDlg(Clone) OnBgClicked\nwait 1");
		Assert.Equal ("OnBattleBtnClicked", Handler (1));
	}

	[Fact]
	public void AHeaderMissionOutOfDailyAttemptsAsksForCashAndOkIsOffWhenCashIsShort ()
	{
		Open ("missions");
		// Three fights use up the three daily attempts. The first is played out and the next two
		// are skipped to save time.
		for (int i = 0; i < 3; i++) {
			Fight (2, i > 0);
			GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1\nsend MissionRandomEventDlg(Clone) OnBtnOkClicked\nwait 1");
		}
		Assert.Equal ("0", Cell (2).remaiderCount.Text);
		// At zero attempts the battle button asks for cash (5) instead of starting.
		GameRun.Console ("click " + Missions + "002/MissionCell(Clone)/battleBtn\nwait 1");
		Assert.Equal ("5", GameRun.Label ("MissionCostCashPromptDlg(Clone)/cashValue"));

		// OK on the cash prompt starts the battle directly, with no second click on the cell.
		List<string> sent = GameRun.Sent ("click MissionCostCashPromptDlg(Clone)/okBtn\nwait 1\nclick BattleDlgPrefab(Clone)/SkipBtn\nclick BattleResultDlgPrefab(Clone)/okBtn\nwait 2\n"
			+ "send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1");
		Assert.Contains (sent, s => s.StartsWith ("mission?") && s.Contains ("s=1&e=3&p=1"));
		// 500 cash minus the 5 paid gives 495.
		Assert.Equal ("495", GameRun.Label ("LeagueInfo/cashText"));

		// One below the cost of 5, so the prompt's OK is disabled.
		Me.cash = 4;
		GameRun.Console ("click " + Missions + "002/MissionCell(Clone)/battleBtn\nwait 1");
		Assert.False (GameRun.Find<MissionCostCashPromptDlg> ("MissionCostCashPromptDlg(Clone)").okBtn.isEnabled);
		GameRun.Console ("key Escape\nwait 1");		// the prompt left: the button is back
		Assert.False (GameRun.IsShown ("MissionCostCashPromptDlg(Clone)"));
		Assert.Equal ("OnBattleBtnClicked", Handler (2));
	}

	[Fact]
	public void InTheTutorialsMissionStepAnotherMissionsBattleStartsNothingAndKeepsItsButton ()
	{
		Open ("home");
		// Marking the tutorial unseen and saving makes the next EnterGame replay it from the
		// start.
		GameData.Instance.setAchievement (GameData.FirstAchievement.SeenTutorial, "0");
		GameData.Instance.save ();
		GameRun.Console ("wait 1");
		GameRun.EnterGame ();
		// Steps 1 to 5 are clicked through, and Tab1 then brings up Step7, the missions step.
		for (int n = 1; n <= 5; n++) GameRun.Console ("click Step" + n + "(Clone)\nwait 1.5");
		GameRun.Console ("click Tab1\nwait 1");
		Assert.True (GameRun.IsShown ("Step7(Clone)"));

		// The third cell is not the tutorial's mission, so its battle button must neither send nor
		// lose its handler.
		List<string> sent = GameRun.Sent ("click " + Missions + "002/MissionCell(Clone)/battleBtn\nwait 1");
		Assert.DoesNotContain (sent, s => s.StartsWith ("mission?"));
		Assert.Equal ("OnBattleBtnClicked", Handler (2));
	}

	[Fact]
	public void WithTheServerGoneABattleOrItsOkLeavesNoMaskAndGivesItsButtonBack ()
	{
		Open ("missions");
		GameRun.StopServer ();
		// The battle request fails with the server stopped; the loading mask must not stay and no
		// battle opens.
		GameRun.Console ("click " + Missions + "000/MissionCell(Clone)/battleBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		Assert.Null (GameRun.Find<BattleDlg> ("BattleDlgPrefab(Clone)"));
		Assert.Equal ("OnBattleBtnClicked", Handler (0));

		// with the server back (the same seed) the battle starts; with it gone again the result's OK fails
		GameRun.StartServer ();
		// The battle is started and skipped while the server is up; it is stopped only before the
		// result's OK.
		GameRun.Console ("click " + Missions + "000/MissionCell(Clone)/battleBtn\nwait 1\nclick BattleDlgPrefab(Clone)/SkipBtn");
		GameRun.StopServer ();
		GameRun.Console ("click BattleResultDlgPrefab(Clone)/okBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		// OK keeps its handler, so the player can press it again once the server answers.
		Assert.Equal ("OnBtnOkClicked", GameRun.Find<UIButtonMessage> ("BattleResultDlgPrefab(Clone)/okBtn").functionName);
	}

	[Fact]
	public void AfterTheBattleTheBonusTheEventsAndEachFirstTimeTipShowOnceAndAreSaved ()
	{
		Open ("missions");
		// Marking these achievements "1" makes their first-time tips due after this win.
		GameData.Instance.setAchievement (GameData.FirstAchievement.FirstGrayCrystal, "1");
		GameData.Instance.setAchievement (GameData.FirstAchievement.FirstCharacter, "1");
		Fight (2);
		Assert.False (GameRun.Find<GameBonusDetailCell> ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)").isMindObj.activeSelf);		// a new one
		Assert.Equal ("Gloom Knight", GameRun.Label ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)/nameText"));
		Assert.Equal ("Gray Crystal", GameRun.Label ("GameBonusDlg(Clone)/grid/001/GameBonusDetailCell(Clone)/nameText"));

		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1");
		Assert.Equal ("A travelling merchant", GameRun.Label ("MissionRandomEventDlg(Clone)/title"));
		List<string> tips = new List<string> ();
		List<string> sent = GameRun.Sent ("send MissionRandomEventDlg(Clone) OnBtnOkClicked\nwait 1");
		// Closes tips one after another until none is left, collecting their text and the requests
		// each close sends.
		for (PromptEventDlg tip; (tip = GameRun.Find<PromptEventDlg> ("PromptEventDlg(Clone)")) != null; ) {
			tips.Add (tip.desc.text);
			sent.AddRange (GameRun.Sent ("send PromptEventDlg(Clone) OnBgClicked\nwait 1"));
		}
		Assert.Equal (new[] { Localization.Localize ("FirstGrayCrystal"), Localization.Localize ("FirstGetCharacter") }, tips);
		// The last request after the tips must be the progress save for this account, compared
		// unescaped.
		Assert.Equal ("saveProgress?u=" + Account.instance.uid + "&d=0,0,0,0,0,0,0,0,0,3,14,0,0,0,0", Uri.UnescapeDataString (sent [sent.Count - 1]));

		Fight (3);		// a boss's first win brings a god-forge blueprint: the carpenter, whose GO leads to the tavern
		// GO on the carpenter event opens the tavern and moves the main menu to Tab4.
		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1\nsend MissionRandomEventDlg(Clone) OnBtnGoClicked\nwait 1");
		Assert.NotNull (GameRun.Find<IzakayaDlg> ("IzakayaDlg(Clone)"));
		Assert.True (GameRun.Find<UICheckbox> ("MainMenu/Grid/Tab4").isChecked);
	}

	[Fact]
	public void TheViewerChangesSpeedSkipsReplaysAndItsOkReloadsThePlayerAndReturns ()
	{
		Open ("missions");
		GameRun.Console ("click " + Missions + "000/MissionCell(Clone)/battleBtn\nwait 1");
		BattleDlg battle = GameRun.Find<BattleDlg> ("BattleDlgPrefab(Clone)");
		List<string> speeds = new List<string> ();
		// Four presses run round the three speeds and back: sprite 2 at time scale 3.5, then 3 at
		// 4.5, then 1 at 2.5, then 2 again, so the cycle length is three.
		for (int i = 0; i < 4; i++) {
			GameRun.Console ("send BattleDlgPrefab(Clone) onChangeSpeed");
			speeds.Add (battle.curSpeed.spriteName + " " + Time.timeScale);
		}
		Assert.Equal (new[] { "Battle_sp_2 3.5", "Battle_sp_3 4.5", "Battle_sp_1 2.5", "Battle_sp_2 3.5" }, speeds);

		GameRun.Console ("click BattleDlgPrefab(Clone)/SkipBtn");
		BattleResultDlg result = GameRun.Find<BattleResultDlg> ("BattleResultDlgPrefab(Clone)");
		// The skipped battle still yields the win title, 100 coins, 20 xp and three stars.
		Assert.Equal (new[] { "Icon_Battle_Win_Title", "100", "20" }, new[] { result.Title.spriteName, result.coin.text, result.xp.text });
		Assert.True (result.star_3.activeSelf);

		// Replay hides the result and shows the same battle object again.
		GameRun.Console ("send BattleResultDlgPrefab(Clone) onReplayClicked\nwait 1");
		Assert.True (battle.gameObject.activeSelf);
		Assert.Null (GameRun.Find<BattleResultDlg> ("BattleResultDlgPrefab(Clone)"));
		// Thirty seconds let the replay end and the result come back; its OK reloads the player
		// and returns to the missions.
		List<string> sent = GameRun.Sent ("wait 30\nclick BattleResultDlgPrefab(Clone)/okBtn\nwait 2");
		Assert.Contains (sent, s => s.StartsWith ("loadPlayer?"));
		Assert.NotNull (GameRun.Find<MissionDlg> ("MissionDlgPrefab(Clone)"));
		Assert.Null (GameRun.Find<BattleDlg> ("BattleDlgPrefab(Clone)"));
		Assert.Equal ("5400", GameRun.Label ("LeagueInfo/coinsText"));
	}

	[Fact]
	public void TheRankingShowsMyPlaceChallengesAndPointsAndAWonChallengeShowsTheGain ()
	{
		Open ("ranking");
		// Rank 950, five challenges left, 306 exchange points.
		Assert.Equal (new[] { "950", "5", "306" }, new[] { GameRun.Label ("LeaderBoardDlg(Clone)/myRankText"),
			GameRun.Label ("LeaderBoardDlg(Clone)/leftChallengeCountText"), GameRun.Label ("LeaderBoardDlg(Clone)/curPointsInExchangeText") });
		Assert.Equal ("945", GameRun.Label ("LeaderBoardDlg(Clone)/leaderGo/grid/000/LeaderBoardCell(Clone)/rankingText"));

		List<string> sent = GameRun.Sent ("click " + Ranking + "\nwait 1");
		// The challenge request names the opponent of the first row.
		Assert.Contains (sent, s => s.StartsWith ("challenge?") && s.EndsWith ("&s=npc_945"));
		Assert.NotNull (GameRun.Find<BattleDlg> ("BattleDlgPrefab(Clone)"));
		GameRun.Console ("click BattleDlgPrefab(Clone)/SkipBtn\nclick BattleResultDlgPrefab(Clone)/okBtn\nwait 1");

		// The gain dialog reports the five places won, from 950 to 945.
		Assert.Contains ("(5)", GameRun.Label ("CommonDlg(Clone)/descLab"));
		Assert.Equal ("945", GameRun.Label ("LeaderBoardDlg(Clone)/myRankText"));
		Assert.Equal ("4", GameRun.Label ("LeaderBoardDlg(Clone)/leftChallengeCountText"));

		// one member left: the next challenge is lost, the place stays and the back key works again
		GameRun.Server ("confteam", "u=" + Account.instance.uid + "&t=" + Uri.EscapeDataString ("{\"1\":\"" + Me.team [2].uid + "\"}"));
		// The team has just been cut to one member through the server, so the next challenge is
		// lost.
		GameRun.Console ("send CommonDlg(Clone) onOkBtnClicked\nwait 1");
		Challenge ();
		Assert.False (GameRun.IsShown ("CommonDlg(Clone)"));		// no gain to tell
		Assert.Equal ("945", GameRun.Label ("LeaderBoardDlg(Clone)/myRankText"));
		// After a lost challenge the home key must be unlocked again.
		Assert.False (DlgManager.instance.lockHomeKey);
	}

	[Fact]
	public void WithNoChallengesLeftTheyAreBoughtBackAndTheNextLongFightEndsInTheTally ()
	{
		Open ("ranking");
		// Five challenges use up the daily count. Each one closes the gain dialog and any random
		// event.
		for (int i = 0; i < 5; i++) {
			Challenge ();
			GameRun.Console ("send CommonDlg(Clone) onOkBtnClicked\nwait 1\nsend MissionRandomEventDlg(Clone) OnBtnOkClicked");
		}
		// A sixth try opens the challenge potion prompt and sends no challenge.
		List<string> sent = GameRun.Sent ("click " + Ranking + "\nwait 1");
		Assert.Equal ("Challenge", GameRun.Label ("PotionPromptDlg(Clone)/potionName"));
		Assert.DoesNotContain (sent, s => s.StartsWith ("challenge?"));

		// The prompt's OK, then the refill button and its supply OK.
		sent = GameRun.Sent ("send PotionPromptDlg(Clone) onOkBtnClicked\nclick LeaderBoardDlg(Clone)/challengePotionButton\nwait 1\n"
			+ "click PotionSupplyDlg(Clone)/okBtn\nwait 1");
		Assert.Contains (sent, s => s.StartsWith ("use?") && s.EndsWith ("&t=0"));
		Assert.Equal (5, Me.liDailyChallengeCount);
		Assert.Equal ("5", GameRun.Label ("LeaderBoardDlg(Clone)/leftChallengeCountText"));
		// 20 below the 500 the account starts with, the cost of the refill.
		Assert.Equal (480, Me.cash);

		GameRun.Console ("click " + Ranking);		// rank 920: ten rounds, and both sides stand
		CompetitionDlg tally = null;
		// Polls once a second, for up to 120 seconds, until the round tally appears.
		for (int s = 0; s < 120 && (tally = GameRun.Find<CompetitionDlg> ("CompetitionDlg(Clone)")) == null; s++) GameRun.Console ("wait 1");
		Assert.True (int.Parse (tally.mySumText.Text) > 0 && int.Parse (tally.enemySumText.Text) > 0);
		// The tally closes by itself and the win result follows.
		GameRun.Console ("wait 20");
		Assert.Null (GameRun.Find<CompetitionDlg> ("CompetitionDlg(Clone)"));
		Assert.Equal ("Icon_Battle_Win_Title", GameRun.Find<BattleResultDlg> ("BattleResultDlgPrefab(Clone)").Title.spriteName);
	}

	[Fact]
	public void AnExchangeWithinReachAddsItsRewardAndTheClaimDialogRepeatsIt ()
	{
		Open ("ranking");
		GameRun.Console ("click LeaderBoardDlg(Clone)/tabs/exchange\nwait 1");
		Assert.False (GameRun.Find<ExchangeRewardsCell> (Rewards + "005/ExchangeRewardsCell(Clone)").exchangeBtn.isEnabled);		// 500 points

		// The third reward is within 306 points.
		List<string> sent = GameRun.Sent ("click " + Rewards + "002/ExchangeRewardsCell(Clone)/exchangeBtn\nwait 1");
		Assert.Contains (sent, s => s.StartsWith ("redeemReputation?") && s.EndsWith ("&g=3"));
		// The exchange costs 80 points: 306 to 226.
		Assert.Equal (new[] { "Gray Crystal", "15", "226" }, new[] { GameRun.Label ("ClaimRewardsDlg(Clone)/nameText"),
			GameRun.Label ("ClaimRewardsDlg(Clone)/countText"), GameRun.Label ("LeaderBoardDlg(Clone)/curPointsInExchangeText") });

		// Exchanging again takes another 80: 226 to 146.
		GameRun.Console ("send ClaimRewardsDlg(Clone) onContinueExchangeBtnClicked\nwait 1");
		Assert.Equal (new[] { "20", "146" }, new[] { GameRun.Label ("ClaimRewardsDlg(Clone)/countText"), GameRun.Label ("LeaderBoardDlg(Clone)/curPointsInExchangeText") });

		GameRun.Console ("send ClaimRewardsDlg(Clone) OnBtnBackClicked\nwait 1\nclick " + Rewards + "001/ExchangeRewardsCell(Clone)/exchangeBtn\nwait 1");
		// The second reward costs 140: 146 to 6.
		Assert.Equal (new[] { "Practice Potion", "5", "6" }, new[] { GameRun.Label ("ClaimRewardsDlg(Clone)/nameText"),		// 2 practice potions
			GameRun.Label ("ClaimRewardsDlg(Clone)/countText"), GameRun.Label ("LeaderBoardDlg(Clone)/curPointsInExchangeText") });
	}

	[Fact]
	public void ARankRewardWithinMyRankAddsItsPotionsAndCashAndLeavesTheList ()
	{
		Open ("home");
		// Marking the first-visit bonus due before the ranking opens makes its tip show.
		GameData.Instance.setAchievement (GameData.FirstAchievement.LeaderBorderFirstMeetBonus, "1");
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn4\nwait 2");
		Assert.Equal (Localization.Localize ("LeaderBorderFirstMeetBonus"), GameRun.Label ("PromptEventDlg(Clone)/desc"));
		GameRun.Console ("send PromptEventDlg(Clone) OnBgClicked\nwait 1");		// it leads to the exchange tab
		Assert.True (GameRun.Find<LeaderBoardDlg> ("LeaderBoardDlg(Clone)").exchangeGo.activeSelf);

		// Rank 950 is within the top 1000, so this reward can be claimed.
		Assert.Equal ("Top 1000 Reward", GameRun.Label (Rewards + "006/ExchangeRewardsCell(Clone)/nameText"));
		Assert.False (GameRun.Find<ExchangeRewardsCell> (Rewards + "007/ExchangeRewardsCell(Clone)").clainBtn.isEnabled);		// rank 500
		List<string> sent = GameRun.Sent ("click " + Rewards + "006/ExchangeRewardsCell(Clone)/clainBtn\nwait 1");

		// The claim names the rank bound, and the reward list is then fetched again.
		Assert.Contains (sent, s => s.StartsWith ("redeemRankBonus?") && s.EndsWith ("&g=1000"));
		Assert.Contains (sent, s => s.StartsWith ("getRankBonusList?"));
		Assert.Equal (4, Me.practicePotion);
		// The claimed reward leaves the list, and the next one moves into its slot.
		Assert.Equal ("Top 500 Reward", GameRun.Label (Rewards + "006/ExchangeRewardsCell(Clone)/nameText"));
	}

	[Fact]
	public void WithTheServerGoneEveryRankingRequestLeavesNoMask ()
	{
		Open ("ranking");
		// One exchange is made while the server is up, so the claim dialog is open when it stops.
		GameRun.Console ("click LeaderBoardDlg(Clone)/tabs/exchange\nwait 1\nclick " + Rewards + "002/ExchangeRewardsCell(Clone)/exchangeBtn\nwait 1");
		GameRun.StopServer ();

		GameRun.Console ("send ClaimRewardsDlg(Clone) onContinueExchangeBtnClicked\nwait 1");		// the exchange again
		Assert.False (CommonMask.isShown);
		GameRun.Console ("send ClaimRewardsDlg(Clone) OnBtnBackClicked\nwait 1\nclick " + Rewards + "002/ExchangeRewardsCell(Clone)/exchangeBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		// A failed exchange opens no claim dialog.
		Assert.False (GameRun.IsShown ("ClaimRewardsDlg(Clone)"));
		GameRun.Console ("click " + Rewards + "006/ExchangeRewardsCell(Clone)/clainBtn\nwait 1");		// the rank reward
		Assert.False (CommonMask.isShown);

		// The challenge fails without the mask and without a battle.
		GameRun.Console ("click LeaderBoardDlg(Clone)/tabs/leader\nwait 1\nclick " + Ranking + "\nwait 1");		// a challenge
		Assert.False (CommonMask.isShown);
		Assert.Null (GameRun.Find<BattleDlg> ("BattleDlgPrefab(Clone)"));
		GameRun.Console ("click LeaderBoardDlg(Clone)/challengePotionButton\nwait 1\nclick PotionSupplyDlg(Clone)/okBtn\nwait 1");		// the refill
		Assert.False (CommonMask.isShown);

		// the ranking opened again asks for its list
		GameRun.Console ("send LeaderBoardDlg(Clone) OnBtnBackClicked\nwait 1\nsend HomePageDlgPrefab(Clone) onBtn4\nwait 1");
		// Reopening the ranking asks again for its list, and even with that request failing the
		// dialog shows and no mask is left.
		Assert.True (GameRun.IsShown ("LeaderBoardDlg(Clone)"));
		Assert.False (CommonMask.isShown);
	}
}
