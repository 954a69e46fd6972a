/*
 * Plays the home page, main menu, tutorial and settings through GameRun's text console, one
 * command per line (wait, send, click, key, type), and then checks the dialogs shown, label texts
 * and GameData state. Most tests start the server and then call EnterGame, which takes the daily
 * reward and closes the announcements to reach the home page. TakePrompt reads and closes one
 * queued prompt per call. Each check on Data runs after the console commands that change it. Some
 * tests stop the server partway through to check how a failed reload behaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The home, main menu, tutorial and settings jobs, played through the console as the known player (or a new one).
public class HomeJobsTests
{
	/// <summary>
	/// A property rather than a cached field, so each read goes to
	/// Singleton&lt;GameData&gt;.Instance as it is at that moment, including after GameRun.Start
	/// signs in again.
	/// </summary>
	static GameData Data { get { return Singleton<GameData>.Instance; } }

	// The known player signs in, takes the daily reward and closes the announcements at once (GameRun.EnterGame waits a
	// second between): the home page.
	static void EnterGame (string dataFolder = null)
	{
		// Only the account id is passed; dataFolder lets a test reuse saved settings across two
		// calls.
		GameRun.Start ("1001", dataFolder);
		// The eight-second wait gives sign-in time to show the reward dialog; the final wait lets
		// the home page appear before the caller's checks.
		GameRun.Console ("wait 8\nsend ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nsend AnnouncementDlg(Clone) onCloseClicked\nwait 1");
	}

	// The prompt shown now (null when none) after closing it.
	static string TakePrompt ()
	{
		// The dialog is found before it is closed, so its desc label can still be read afterwards;
		// calling this again reaches the next prompt in turn.
		PromptEventDlg prompt = GameRun.Find<PromptEventDlg> ("PromptEventDlg(Clone)");
		if (prompt == null) return null;
		GameRun.Console ("send PromptEventDlg(Clone) OnBgClicked\nwait 1");
		return prompt.desc.text;
	}

	[Fact]
	public void TheDailyRewardShowsTheDayInARowAndReceivingItOpensTheAnnouncements ()
	{
		GameRun.StartServer ();
		GameRun.Start ("1001");
		GameRun.Console ("wait 8");

		ContinueLoginRewardDlg reward = GameRun.Find<ContinueLoginRewardDlg> ("ContinueLoginRewardDlg(Clone)");
		// Five lights, one per day of the run; only the third is on for a third day in a row.
		Assert.Equal (new[] { false, false, true, false, false }, reward.lightList.ConvertAll (l => l.activeSelf));	// the third day
		// The main menu stays hidden until the reward is taken.
		Assert.False (GameRun.IsShown ("MainMenu"));
		GameRun.Console ("send ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nwait 1");
		Assert.True (GameRun.IsShown ("AnnouncementDlg(Clone)"));
		Assert.True (GameRun.IsShown ("HomePageDlgPrefab(Clone)"));
		// 5000 + 3 × 100 = 5300 for the third day.
		Assert.Equal ("5300", GameRun.Label ("LeagueInfo/coinsText"));	// 5000, and 100 for each day in a row
	}

	[Fact]
	public void ClosingTheAnnouncementsEntersTheGameAndStartsTheTutorialOnlyWhenItWasNeverSeen ()
	{
		GameRun.StartServer ();
		EnterGame ();
		Assert.True (Data.isEnterGame);
		Assert.False (GameRun.IsShown ("Step1(Clone)"));
		// The tutorial progress is set back to "0" and saved, so the next sign-in finds the
		// tutorial unseen.
		Data.setAchievement (GameData.FirstAchievement.SeenTutorial, "0");
		Data.save ();
		// Waits so the save completes before the restart below.
		GameRun.Console ("wait 1");

		GameRun.Start ("1001");
		GameRun.Console ("wait 8");
		// The announcement grid holds one child per entry of gameMsgList.
		Assert.Equal (Data.gameMsgList.Count, GameRun.Find<DynamicGrid> ("AnnouncementDlg(Clone)/grid").transform.childCount);
		Assert.Equal ("Welcome", GameRun.Find<AnnouncementDetailCell> ("AnnouncementDetailCell(Clone)").msgTitle.Text);
		// isEnterGame stays false while the announcements are open and turns true only when they
		// close.
		Assert.False (Data.isEnterGame);
		GameRun.Console ("send AnnouncementDlg(Clone) onCloseClicked\nwait 1");
		Assert.True (Data.isEnterGame);
		Assert.True (GameRun.IsShown ("Step1(Clone)"));
	}

	[Fact]
	public void EachHomeButtonOpensItsScreenThatReturnsHomeAndATeamMemberOpensItsInfo ()
	{
		GameRun.StartServer ();
		EnterGame ();
		// Each row pairs a home page handler with the dialog name it opens; that name also labels
		// a failing assert.
		string[,] buttons = { { "onBtn1", "LeagueDlg" }, { "onBtn2", "GuideBookDlg" }, { "onBtn3", "SetDlg" }, { "onBtn4", "LeaderBoardDlg" },
			{ "onBtn5", "RaidDlg" }, { "onMenu1", "CharacterListDlg" }, { "onMenu2", "TrumpListDlg" }, { "onMenu3", "EquipListDlgPrefab" },
			{ "onMenu4", "BpackDlg" } };
		// Each pass opens a screen, checks that the home page is hidden, then goes back through
		// the screen's OnBtnBackClicked.
		for (int i = 0; i < buttons.GetLength (0); i++) {
			GameRun.Console ("send HomePageDlgPrefab(Clone) " + buttons [i, 0] + "\nwait 1");
			Assert.True (GameRun.IsShown (buttons [i, 1] + "(Clone)"), buttons [i, 1]);
			Assert.False (GameRun.IsShown ("HomePageDlgPrefab(Clone)"));
			GameRun.Console ("send " + buttons [i, 1] + "(Clone) OnBtnBackClicked\nwait 1");
			Assert.True (GameRun.IsShown ("HomePageDlgPrefab(Clone)"), buttons [i, 1]);
		}

		for (int i = 1; i >= 0; i--) {	// the bar is filled again with the same callback when the info closes
			// The cell index is appended to "00", so it only forms a valid path for indices 0 to
			// 9.
			GameRun.Console ("click HomePageDlgPrefab(Clone)/teamBarPanel/teamBar/00" + i + "/TeamBarCell2(Clone)/bgBtn\nwait 1");
			Assert.Equal (Data.myLeague.team [i].name, GameRun.Label ("CharacterInfoDlgPrefab(Clone)/nameText"));
			// Escape closes the info dialog; the home bar is then refilled, and the next pass
			// clicks the refilled bar.
			GameRun.Console ("key Escape\nwait 1");
			Assert.False (GameRun.IsShown ("CharacterInfoDlgPrefab(Clone)"));
		}
	}

	[Fact]
	public void TheBackKeyClosesTheTopDialogOnceInTheGameToTheHomePageButNotWhileLocked ()
	{
		GameRun.StartServer ();
		GameRun.Start ("1001");
		// Escape is pressed while the announcements are up, before entering the game, and is
		// ignored.
		GameRun.Console ("wait 8\nsend ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nkey Escape\nwait 1");
		Assert.True (GameRun.IsShown ("AnnouncementDlg(Clone)"));	// not in the game yet
		// Home opens nothing new and closes LeagueDlg back to the home page.
		GameRun.Console ("send AnnouncementDlg(Clone) onCloseClicked\nsend HomePageDlgPrefab(Clone) onBtn1\nwait 1\nkey Home\nwait 1");
		Assert.False (GameRun.IsShown ("LeagueDlg(Clone)"));
		Assert.True (GameRun.IsShown ("HomePageDlgPrefab(Clone)"));
		// nothing above the home page: it stays; a tab's screen, or the settings shown again after the messages, close to it
		foreach (string screen in new[] { "", "click Tab1", "send HomePageDlgPrefab(Clone) onBtn3\nwait 1\nsend SetDlg(Clone) OnBtnMessageClicked\nwait 1\nkey Escape" }) {
			GameRun.Console (screen + "\nwait 1\nkey Escape\nwait 1");
			Assert.True (GameRun.IsShown ("HomePageDlgPrefab(Clone)"), screen);
			// Closing back to the home page checks the Tab0 box; the empty case skips this check.
			Assert.True (screen == "" || GameRun.Find<UICheckbox> ("Tab0").isChecked, screen);
		}

		// The battle button starts a mission. The Escape that follows is ignored because
		// lockHomeKey is set, so the battle dialog stays.
		GameRun.Console ("click Tab1\nwait 1\nclick MissionCell(Clone)/battleBtn\nwait 2\nkey Escape\nwait 1");
		Assert.True (DlgManager.instance.lockHomeKey);	// during a mission battle
		Assert.True (GameRun.IsShown ("BattleDlgPrefab(Clone)"));
	}

	[Fact]
	public void FifteenMinutesWithoutATouchReloadTheMissionsAndReturnHome ()
	{
		GameRun.StartServer ();
		EnterGame ();
		// 895 seconds counted from the click on Tab1, just under the 900 that make fifteen
		// minutes.
		GameRun.Console ("click Tab1\nwait 895");
		Assert.True (GameRun.IsShown ("MissionDlgPrefab(Clone)"));
		// The extra ten seconds pass 900, so the missions reload and the game returns home with
		// Tab0 checked.
		GameRun.Console ("wait 10");
		Assert.False (GameRun.IsShown ("MissionDlgPrefab(Clone)"));
		Assert.True (GameRun.IsShown ("HomePageDlgPrefab(Clone)"));
		Assert.True (GameRun.Find<UICheckbox> ("Tab0").isChecked);

		// with the server gone the reload fails: the missions stay, without the mask
		GameRun.StopServer ();
		// 905 seconds is past the limit, but the reload cannot reach the server.
		GameRun.Console ("click Tab1\nwait 905");
		Assert.True (GameRun.IsShown ("MissionDlgPrefab(Clone)"));
		Assert.False (CommonMask.isShown);
	}

	[Fact]
	public void FreeSummonPrayAndPeachRemindersShowOnceEachWhenTheyComeDue ()
	{
		GameRun.StartServer ();
		EnterGame ();
		Assert.True (Data.isEnterGame);
		// Every reminder is already due at sign-in, so none is shown.
		Assert.Null (TakePrompt ());	// all due at sign-in: no reminder
		// the three free summons used, today's prayer made, no peach window open
		League league = Data.myLeague;
		// Summon A falls due again three seconds from now; B and C stay far off.
		league.siNextSummonARealtime = Time.realtimeSinceStartup + 3;
		league.siNextSummonBRealtime = league.siNextSummonCRealtime = Time.realtimeSinceStartup + 9999;
		Singleton<PrayTimeWindow>.Instance.tomorrowTimeWindow ();
		GameRun.Console ("wait 1");
		Assert.Null (TakePrompt ());

		// The three-second wait passes summon A's time; the prayer window is then refreshed for
		// today and the peach window opened.
		GameRun.Console ("wait 3");	// summon a is free again, the next day comes and a peach window opens
		Singleton<PrayTimeWindow>.Instance.refreshTodayTimeWindow ();
		Singleton<PeachTimeWindow>.Instance.isAvailable = true;
		GameRun.Console ("wait 1");
		// The array initializer runs the three TakePrompt calls left to right. Each call closes
		// one prompt and so reveals the next, which makes the order summon, pray, peach.
		Assert.Equal (Array.ConvertAll (new[] { "SummonTimeReach", "PrayTimeReach", "PeachTimeReach" }, Localization.Localize),
			new[] { TakePrompt (), TakePrompt (), TakePrompt () });
		// A fourth call finds nothing, so each reminder was shown only once.
		Assert.Null (TakePrompt ());
	}

	[Fact]
	public void TheResourceBarShowsTheLeagueAndItsAddButtonsBuyEnergyOrRageForCash ()
	{
		GameRun.StartServer ();
		EnterGame ();
		// The labels read coins, cash, level, xp and energy, then rage; the energy add button
		// stays hidden while energy is full.
		Assert.Equal (new[] { "5300", "500", "3", "50/300", "30/30", "10/10" }, new[] { GameRun.Label ("LeagueInfo/coinsText"), GameRun.Label ("LeagueInfo/cashText"),
			GameRun.Label ("LeagueInfo/lvText"), GameRun.Label ("LeagueInfo/xpBar/valueText"), GameRun.Label ("LeagueInfo/energyText"), GameRun.Label ("LeagueInfo/rageText") });
		Assert.False (GameRun.IsShown ("LeagueInfo/energyAddBtn"));

		// One mission and its result take energy from 30 to 27, which brings up the add button.
		GameRun.Console ("click Tab1\nwait 1\nclick MissionCell(Clone)/battleBtn\nwait 60\nclick BattleResultDlgPrefab(Clone)/okBtn\nwait 2");
		Assert.Equal ("27/30", GameRun.Label ("LeagueInfo/energyText"));
		Assert.True (GameRun.IsShown ("LeagueInfo/energyAddBtn"));
		GameRun.Console ("click LeagueInfo/energyAddBtn\nwait 1");
		Assert.True (GameRun.IsShown ("PotionSupplyDlg(Clone)/energyObj"));
		GameRun.Console ("click PotionSupplyDlg(Clone)/okBtn\nwait 1");
		Assert.Equal ("30/30", GameRun.Label ("LeagueInfo/energyText"));
		// The refill took cash from 500 to 480.
		Assert.Equal ("480", GameRun.Label ("LeagueInfo/cashText"));

		// Both values are set directly on the league; the wait lets the bar show them before the
		// rage add button is clicked.
		Data.myLeague.cash = 19;	// rage spent, short of cash: OK stays off
		Data.myLeague.rage = 5;
		GameRun.Console ("wait 1\nclick LeagueInfo/rageAddBtn\nwait 1");
		Assert.True (GameRun.IsShown ("PotionSupplyDlg(Clone)/rageObj"));
		// The console answers a click on a disabled control with a line starting "disabled".
		Assert.StartsWith ("disabled", GameRun.Console ("click PotionSupplyDlg(Clone)/okBtn"));
	}

	[Fact]
	public void EachMainMenuTabOpensItsScreenAlone ()
	{
		GameRun.StartServer ();
		EnterGame ();
		string[] screens = { "HomePageDlgPrefab", "MissionDlgPrefab", "TeamInfoDlg", "SummonDlg", "IzakayaDlg", "GameStoreDlg" };
		// Tab0 comes last, so the check also covers going back home from Store.
		foreach (int tab in new[] { 1, 2, 3, 4, 5, 0 }) {
			// Indexed by tab number, not by visiting order.
			Assert.Equal (new[] { "Home", "Missions", "Team", "Summon", "Tavern", "Store" } [tab], GameRun.Label ("Tab" + tab + "/Animation/Label"));
			GameRun.Console ("click Tab" + tab + "\nwait 1");
			foreach (string screen in screens)
				Assert.Equal (screen == screens [tab], GameRun.IsShown (screen + "(Clone)"));
		}
	}

	[Fact]
	public void ANewPlayersTutorialRunsItsFifteenStepsAndSavesEach ()
	{
		GameRun.StartServer ();
		// Account 3001 goes through the new-player path: name entry, intro, clan and first
		// character, then the reward and announcements.
		GameRun.Start ("3001");
		// Each step n must be on screen with progress n already saved, so the saving is checked as
		// the tutorial goes.
		Action<int> step = n => {
			Assert.True (GameRun.IsShown ("Step" + n + "(Clone)"), "step " + n);
			Assert.True (Data.getAchievement (GameData.FirstAchievement.SeenTutorial, n.ToString ()), "saved " + n);
		};
		GameRun.Console ("wait 8\ntype BootDlg(Clone)/accountInput Rookie\nsend BootDlg(Clone) onLoginBtnClicked\nwait 60\n" +
			"send GameIntroductionDlg(Clone) onBtnSkipClicked\nwait 1\nsend SelectClanDlg(Clone) onOkBtnClicked\nwait 1\n" +
			"send FirstCharacterSelectedDlg(Clone) onCell1Clicked true\nsend FirstCharacterSelectedDlg(Clone) onOkBtnClicked\nwait 5\n" +
			"send ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nsend AnnouncementDlg(Clone) onCloseClicked\nwait 2");
		// Steps 1 to 5 each advance with a tap on the step overlay, 1.5 seconds apart.
		for (int n = 1; n <= 5; n++) {	// a tap a step
			step (n);
			GameRun.Console ("click Step" + n + "(Clone)\nwait 1.5");
		}
		step (6);
		// At step 6 only the missions tab works; Tab0 answers disabled.
		Assert.StartsWith ("disabled", GameRun.Console ("click Tab0"));	// only the missions
		GameRun.Console ("click Tab1\nwait 1");
		step (7);
		GameRun.Console ("click MissionCell(Clone)/battleBtn\nwait 60");
		step (8);
		GameRun.Console ("click BattleResultDlgPrefab(Clone)/okBtn\nwait 3");
		step (9);
		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1");
		Assert.StartsWith ("disabled", GameRun.Console ("click Tab1"));	// only the summons
		GameRun.Console ("click Tab3\nwait 1");
		step (10);
		// A junior summon, its bonus and the prompt that follows lead to step 11.
		GameRun.Console ("click SummonDlg(Clone)/juniorBtn\nwait 3\nsend GameBonusDlg(Clone) OnOkBtnClicked\nwait 1\nsend PromptEventDlg(Clone) OnBgClicked\nwait 1");
		step (11);
		Assert.StartsWith ("disabled", GameRun.Console ("click Tab3"));	// only home
		GameRun.Console ("click Tab0\nwait 1");
		step (12);
		// Picking a character for team slot 1 through the picker leads to step 13.
		GameRun.Console ("click HomePageDlgPrefab(Clone)/teamBarPanel/teamBar/001/TeamBarCell2(Clone)/bgBtn\nwait 1\n" +
			"send CharacterDetailCell(Clone) cellClicked\nsend CharacterSingleSelectDlgPrefab(Clone) onOK\nwait 2");
		step (13);
		GameRun.Console ("click Step13(Clone)\nwait 1");
		step (14);
		GameRun.Console ("click Tab1\nwait 1");
		// Opening the missions tab ends step 14 without showing a step 15.
		Assert.False (GameRun.IsShown ("Step14(Clone)"));
		Assert.True (GameRun.IsShown ("MissionDlgPrefab(Clone)"));

		GameRun.Start ("3001");
		GameRun.Console ("wait 8");
		// After a restart, the saved progress still reads step 14.
		Assert.True (Data.getAchievement (GameData.FirstAchievement.SeenTutorial, "14"));
	}

	[Fact]
	public void SettingsMuteAcrossARestartShowTheMessagesByTabOpenThePasswordPageAndQuit ()
	{
		GameRun.StartServer ();
		// A fresh data folder shared by both sign-ins, so the muted settings saved by the first
		// are read by the second.
		string data = GameRun.NewFolder ();
		EnterGame (data);
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn3\nwait 1\nsend SetDlg(Clone) onMusicOffBtnClicked\nsend SetDlg(Clone) onSoundOffBtnClicked");
		List<string> log = new List<string> ();
		Action<string, string> logged = (kind, text) => log.Add (text);
		// Every log line is collected until the finally block unhooks the handler, even when an
		// assert fails.
		Debug.logged += logged;
		try {
			EnterGame (data);
			GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn3\nwait 1");
			// On buttons shown and off buttons hidden mean both settings stayed off after signing
			// in again.
			Assert.True (GameRun.IsShown ("SetDlg(Clone)/musicOnBtn") && GameRun.IsShown ("SetDlg(Clone)/soundOnBtn"));
			Assert.False (GameRun.IsShown ("SetDlg(Clone)/musicOffBtn") || GameRun.IsShown ("SetDlg(Clone)/soundOffBtn"));
			// Muted music logs no playMusic line.
			Assert.DoesNotContain (log, line => line.StartsWith ("playMusic"));

			string[] tabs = { "Notice", "Battle", "Reward" };
			GameRun.Console ("send SetDlg(Clone) OnBtnMessageClicked\nwait 1");
			foreach (string tab in tabs) {
				// Each tab shows a message whose use equals the tab's name.
				GameRun.Console ("send MessageSystemDlg(Clone) OnCheckbox" + tab + "Checked true");
				GameMessage message = GameRun.Find<MessageDetailCell> ("MessageDetailCell(Clone)").message;
				Assert.Equal (tab, message.use.ToString ());
			}
			GameRun.Console ("key Escape\nwait 1\nsend SetDlg(Clone) OnBtnEditPwdClicked");
			// The password page is reached only through a logged Java call, so the log is what is
			// checked.
			Assert.Contains ("Java: password page opened", log);
		} finally {
			Debug.logged -= logged;
		}
		GameRun.Console ("send SetDlg(Clone) OnBtnQuitClicked\nwait 1");
		Assert.Equal (Localization.Localize ("Quit"), GameRun.Label ("PromptEvent2Dlg(Clone)/desc"));
		GameRun.Console ("send PromptEvent2Dlg(Clone) OnBtnOkClicked");
		// OK in the quit prompt sets Host.quit.
		Assert.True (Host.quit);
	}
}
