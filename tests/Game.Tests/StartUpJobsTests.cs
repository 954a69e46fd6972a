/*
 * Drives the game from a cold start through GameRun, against a server each test starts first. It
 * feeds console scripts (wait, type, send, click, key) and then reads labels, resolved objects and
 * the GameData singleton. GameRun.Requests and GameRun.Logged return the URLs or log lines a
 * script caused, so a test can assert what was fetched and what was not. Two Start calls that
 * share a folder from GameRun.NewFolder see the tables and the server choice that the first run
 * stored. Some tests call StopServer in mid-script to make the next request fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start-up jobs: static tables, app update, sign-in, exit, the boot screen, the opening and the first player.
public class StartUpJobsTests
{
	// A new app id reaches the boot screen, and the name typed there makes the account.
	static void CreateAccount (string appId, string name)
	{
		GameRun.Start (appId);
		// The four-second wait lets the boot screen appear before the name is typed. The last
		// second lets the account request finish, so the caller carries on from the screen that
		// follows.
		GameRun.Console ("wait 4\ntype BootDlg(Clone)/accountInput " + name + "\nsend BootDlg(Clone) onLoginBtnClicked\nwait 1");
	}

	[Fact]
	public void TablesComeFromTheServerWhenItsVersionsDifferAndFromTheLocalCopyAtTheNextStart ()
	{
		// --new-tables has the server announce table versions that differ from the local ones, so
		// the first start downloads them.
		GameRun.StartServer ("--new-tables");
		string data = GameRun.NewFolder ();
		// Both starts share this data folder, which is where the downloaded copy is written and
		// then read back.
		GameRun.Start ("1001", data);
		List<string> first = GameRun.Requests ("wait 8");
		GameRun.Start ("1001", data);
		List<string> next = GameRun.Requests ("wait 8");

		// On the first start the versioned file EquipData_1.txt is fetched, and it is stored
		// without the version under persistentData.
		Assert.Contains (first, url => url.EndsWith ("def/EquipData_1.txt"));
		Assert.True (File.Exists (Path.Combine (data, "persistentData", "EquipData.txt")));
		// The second start makes no Data_ request at all, yet the league name still shows, so
		// sign-in ran on the local tables.
		Assert.DoesNotContain (next, url => url.Contains ("Data_"));
		Assert.Equal ("Alder", GameRun.Label ("LeagueInfo/NameText"));
	}

	[Fact]
	public void ALocalTableThatFailsItsMd5IsLoadedFromTheServerAgain ()
	{
		// With a plain server the versions match, so even the first start fetches no tables.
		GameRun.StartServer ();
		string data = GameRun.NewFolder ();
		GameRun.Start ("1001", data);
		Assert.DoesNotContain (GameRun.Requests ("wait 8"), url => url.Contains ("Data_"));
		// Overwrites the local CharData with an encrypted empty array, so the file still decrypts
		// but no longer matches its MD5.
		SaveManager.EncryptAndSave (Path.Combine (data, "persistentData", "CharData.txt"), "[]");
		GameRun.Start ("1001", data);

		// Only CharData_1.txt is fetched again; the other tables pass their check and stay local.
		Assert.Equal (new[] { "CharData_1.txt" }, GameRun.Requests ("wait 8").FindAll (url => url.Contains ("Data_")).ConvertAll (Path.GetFileName));
		// The fetched content has replaced the empty array on disk.
		Assert.NotEqual ("[]", SaveManager.DecryptAndRead (Path.Combine (data, "persistentData", "CharData.txt")));
	}

	[Fact]
	public void ANewerAppOnTheServerOpensTheUpdateScreenWithTheDownloadProgress ()
	{
		// The server offers app version 2, which is newer than the game's own "1".
		GameRun.StartServer ("--app", "2");
		GameRun.Start ("1001");
		// After 3.5 seconds the update screen is up and the download is under way.
		GameRun.Console ("wait 3.5");

		Assert.Equal ("2", GameRun.Label ("VersionUpdateDlg(Clone)/version"));
		// The progress text is a whole percentage above zero, such as "37%", so some of the
		// download has arrived.
		Assert.Matches ("^[1-9][0-9]*%$", GameRun.Label ("VersionUpdateDlg(Clone)/updatePromptBar/valueText"));
		// Twelve more seconds finish the download and close the update screen.
		GameRun.Console ("wait 12");
		Assert.Null (Host.Resolve ("VersionUpdateDlg(Clone)"));
		Assert.Null (Host.Resolve ("/UIRoot/Panel"));		// no sign-in during an update
	}

	[Fact]
	public void TheKnownAccountSignsInAndReachesTheMainMenuWithItsPlayerLoaded ()
	{
		GameRun.StartServer ();
		GameRun.Start ("1001");
		// App id 1001 is the account the server already knows. The login reward dialog is
		// dismissed so the main menu can be read.
		GameRun.Console ("wait 8\nsend ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nwait 1");

		GameData game = Singleton<GameData>.Instance;
		Assert.Equal ("Alder", GameRun.Label ("LeagueInfo/NameText"));
		Assert.Equal ("Lumen Squire", GameRun.Label ("HomePageDlgPrefab(Clone)/teamBarPanel/teamBar/000/TeamBarCell2(Clone)/nameText"));
		// Three team slots are filled; empty slots are null in the team list.
		Assert.Equal (3, game.myLeague.team.FindAll (c => c != null).Count);
		Assert.NotEmpty (game.myLeague.equipHashtable);
		Assert.NotEmpty (game.myLeague.trumpHashtable);
		// The mission at (1, 1) carries three stars, so mission progress came down with the
		// player.
		Assert.Equal (3, MissionManager.instance.getMission (1, 1).stars);
		Assert.Single (game.carpenterList);
		Assert.Equal (2, game.storeGoodsList.FindAll (g => g.uid != null).Count);		// the extra shop's goods
		Assert.NotEmpty (game.notifyMsgList);
		// After sign-in, the definition under key "001" is flagged as owned.
		Assert.True ((CharDef.all ["001"] as CharDef).isOwned);
		Assert.NotNull (Host.Resolve ("AnnouncementDlg(Clone)"));
	}

	[Fact]
	public void LeavingThePlatformsSignInPageQuitsThroughItsExitCallback ()
	{
		GameRun.StartServer ();
		GameRun.Start ("1001");
		// After one second the platform's sign-in page message is sent through DlgManager with the
		// argument as written; the game must not quit yet.
		GameRun.Console ("wait 1\nsend DlgManager showCallbackMsg 101|other");
		Assert.False (Host.quit);
		// Only the Escape key on that page runs the exit callback that sets Host.quit.
		GameRun.Console ("key Escape");
		Assert.True (Host.quit);
	}

	[Fact]
	public void ANewPlayerNamesTheAccountOnTheBootScreen ()
	{
		GameRun.StartServer ();
		// App id 2002 has no account on the server, so the boot screen asks for a name.
		GameRun.Start ("2002");
		GameRun.Console ("wait 4");
		Assert.NotNull (GameRun.Find<BootDlg> ("BootDlg(Clone)"));

		// a space, then nine capitals (each counts two): the rule's dialog, and nothing is sent
		foreach (string name in new[] { "my name", "ABCDEFGHI" }) {
			// Requests returns the URLs the script caused. An empty list means the name was turned
			// down before any request was sent.
			List<string> sent = GameRun.Requests ("type BootDlg(Clone)/accountInput " + name + "\nsend BootDlg(Clone) onLoginBtnClicked");
			Assert.Empty (sent);
			Assert.Equal (Localization.Localize ("UserNameRule"), GameRun.Label ("CommonDlg(Clone)/descLab"));
			// The rule dialog is dismissed after each name so the next one can be typed.
			GameRun.Console ("send CommonDlg(Clone) onOkBtnClicked\nwait 0.1");
		}

		GameRun.Console ("type BootDlg(Clone)/accountInput Alder\nsend BootDlg(Clone) onLoginBtnClicked\nwait 1");
		// Alder is already taken, so the duplicate-name text shows.
		Assert.Equal (Localization.Localize ("ExistUserNameDesc"), GameRun.Label ("CommonDlg(Clone)/descLab"));
		GameRun.Console ("send CommonDlg(Clone) onOkBtnClicked\nwait 0.1");
		// Once the dialog closes, the boot screen's local x is back at 0.
		Assert.Equal (0f, GameRun.Find<BootDlg> ("BootDlg(Clone)").transform.localPosition.x);

		// Clicking loginBtn, rather than sending its handler, checks that the button is wired. The
		// request carries the name as a query parameter, and the opening battle follows.
		List<string> created = GameRun.Requests ("type BootDlg(Clone)/accountInput Birch\nclick BootDlg(Clone)/loginBtn\nwait 1");
		Assert.Contains (created, url => url.Contains ("General/createAccount?name=Birch&"));
		Assert.NotNull (GameRun.Find<OpenBattleAnimDlg> ("OpenBattleAnimDlg(Clone)"));
	}

	[Fact]
	public void ThePickedServerShowsOnTheBootScreenAndIsRememberedAtTheNextStart ()
	{
		GameRun.StartServer ();
		string data = GameRun.NewFolder ();
		GameRun.Start ("2002", data);
		GameRun.Console ("wait 4\nclick BootDlg(Clone)/serverBtn\nwait 0.1");
		// With a fresh app id and folder no server has been picked yet, so the list has no
		// curServer entry.
		Assert.Null (Host.Resolve ("SelectServerDlg(Clone)/curServer"));
		GameRun.Console ("click SelectServerDlg(Clone)/grid/000/ServerCell(Clone)/btn\nwait 0.1");

		Assert.Null (Host.Resolve ("SelectServerDlg(Clone)"));
		Assert.Equal (FakeData.Instance.servers [0], GameRun.Label ("BootDlg(Clone)/serverArea/serverName"));
		// Restarting on the same folder, the list now marks the picked server as the current one.
		GameRun.Start ("2002", data);
		GameRun.Console ("wait 4\nsend BootDlg(Clone) onServerSelectedBtnClicked\nwait 0.1");
		Assert.Equal (FakeData.Instance.servers [0], GameRun.Label ("SelectServerDlg(Clone)/curServer/serverName"));
	}

	[Fact]
	public void AnAccountWithoutAPlayerWatchesTheOpeningBattleAndTheIntroAtTheNextStart ()
	{
		GameRun.StartServer ();
		CreateAccount ("3003", "Cedar");
		// The account is made under 3003, then the game restarts, so the account exists but has no
		// player yet.
		GameRun.Start ("3003");
		GameRun.Console ("wait 4");

		Assert.Equal (Localization.Localize ("BattleDesc"), GameRun.Label ("OpenBattleAnimDlg(Clone)/startText"));
		GameRun.Console ("wait 3");
		// Console answers the click with a "disabled" line, so the opening battle cannot be
		// skipped.
		Assert.Equal ("disabled BattleDlgPrefab(Clone)/SkipBtn\n", GameRun.Console ("click BattleDlgPrefab(Clone)/SkipBtn"));
		// Forty seconds let the battle play out and hand over to the intro.
		GameRun.Console ("wait 40");
		Assert.Null (Host.Resolve ("BattleDlgPrefab(Clone)"));
		Assert.NotNull (GameRun.Find<GameIntroductionDlg> ("GameIntroductionDlg(Clone)"));
		GameRun.Console ("wait 65");		// the text scrolls to its end, and the clan choice follows
		Assert.Null (Host.Resolve ("GameIntroductionDlg(Clone)"));
		Assert.True (GameRun.Find<UICheckbox> ("SelectClanDlg(Clone)/clans/god").isChecked);		// a clan from the start
		GameRun.Console ("click SelectClanDlg(Clone)/okBtn\nwait 1");
		// The clan that was ticked at the start (god) decides which group of first characters
		// shows.
		Assert.True (GameRun.IsShown ("FirstCharacterSelectedDlg(Clone)/godGo") && !GameRun.IsShown ("FirstCharacterSelectedDlg(Clone)/devilsGo"));
	}

	[Fact]
	public void TheFirstCharacterPickedFoundsThePlayerAndTheMainMenuShowsItInTheTeam ()
	{
		GameRun.StartServer ();
		CreateAccount ("2002", "Birch");
		// CreateAccount runs straight into the opening. After 40 seconds the intro is skipped,
		// devils is chosen and the first cell is picked, then the reward dialog is dismissed.
		GameRun.Console ("wait 40\nclick GameIntroductionDlg(Clone)/skipBtn\nclick SelectClanDlg(Clone)/clans/devils\n"
			+ "click SelectClanDlg(Clone)/okBtn\nclick FirstCharacterSelectedDlg(Clone)/devilsGo/cell1\n"
			+ "click FirstCharacterSelectedDlg(Clone)/okBtn\nwait 3\nsend ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nwait 1");

		Assert.Equal ("Birch", GameRun.Label ("LeagueInfo/NameText"));
		// The clan picked on SelectClanDlg is stored on the league.
		Assert.Equal (Common.Clan.DEVILS, Singleton<GameData>.Instance.myLeague.clan);
		// Cell 1 of the devils group founds the team, so Mire Stalker fills slot 000.
		Assert.Equal ("Mire Stalker", GameRun.Label ("HomePageDlgPrefab(Clone)/teamBarPanel/teamBar/000/TeamBarCell2(Clone)/nameText"));
	}

	[Fact]
	public void FirstTimeFlagsAreLoadedAtStartAndSavedWhenTheyChange ()
	{
		GameRun.StartServer ();
		// The account and its player are made on the server directly. cpa=4004 ties them to the
		// app id the game then starts with.
		string uid = (string)GameRun.Server ("createAccount", "name=Fir&cpa=4004") ["account"] ["uid"];
		GameRun.Server ("createPlayer", "uid=" + uid + "&clan=1&cid=0");
		GameRun.Start ("4004");
		GameRun.Console ("wait 8\nsend ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nwait 1");
		// The first-time flag starts at "0", as the server stored it.
		Assert.True (Singleton<GameData>.Instance.getAchievement (GameData.FirstAchievement.SeenTutorial, "0"));
		// Closing the announcement shows the tutorial's Step1 and saves the changed flag through
		// saveProgress.
		List<string> sent = GameRun.Requests ("send AnnouncementDlg(Clone) onCloseClicked\nwait 1");
		Assert.NotNull (Host.Resolve ("Step1(Clone)"));
		Assert.Contains (sent, url => url.Contains ("General/saveProgress"));

		// The next start on 4004 loads the saved "1", so Step1 does not appear again.
		GameRun.Start ("4004");
		GameRun.Console ("wait 8\nsend AnnouncementDlg(Clone) onCloseClicked\nwait 1");
		Assert.True (Singleton<GameData>.Instance.getAchievement (GameData.FirstAchievement.SeenTutorial, "1"));
		Assert.Null (Host.Resolve ("Step1(Clone)"));
	}

	[Fact]
	public void ATableTheServerCannotServeEndsTheStaticLoadInError ()
	{
		GameRun.StartServer ("--app", "1.5", "--new-tables");		// tables announced for an app it has no files for
		GameRun.Start ("1001");
		// Logged passes every log line through the identity selector, so the list holds the raw
		// text.
		List<string> logged = GameRun.Logged ("wait 8", text => text);
		// The game asks for the version-suffixed EquipData_1.5.txt, which the server cannot serve.
		Assert.Contains (logged, text => text.StartsWith ("WWW GET ") && text.EndsWith ("def/EquipData_1.5.txt"));
		// The static load ends with loadStaticError in the log.
		Assert.Contains ("loadStaticError", logged);
	}

	[Fact]
	public void WithTheServerGoneTheBootScreenAndTheFirstCharacterComeBackWithoutTheMask ()
	{
		GameRun.StartServer ();
		GameRun.Start ("2002");
		GameRun.Console ("wait 4\ntype BootDlg(Clone)/accountInput Birch");
		// The name is typed while the server runs. The server then stops before the click, so the
		// account request fails in transport.
		GameRun.StopServer ();
		GameRun.Console ("click BootDlg(Clone)/loginBtn\nwait 1");
		// The failure path hides the loading mask and puts the boot screen back at x 0 for another
		// try.
		Assert.False (CommonMask.isShown);
		Assert.Equal (0f, GameRun.Find<BootDlg> ("BootDlg(Clone)").transform.localPosition.x);

		// the server back, the name makes the account; gone again at the first character
		GameRun.StartServer ();
		// The typed name is reused. Forty seconds cover the opening, then the intro is skipped and
		// the ticked clan is confirmed.
		GameRun.Console ("click BootDlg(Clone)/loginBtn\nwait 40\nclick GameIntroductionDlg(Clone)/skipBtn\nclick SelectClanDlg(Clone)/okBtn\n"
			+ "click FirstCharacterSelectedDlg(Clone)/godGo/cell1");
		GameRun.StopServer ();
		// The server is gone when the first character is confirmed, so that request fails; the
		// mask is down and the character choice stays open.
		GameRun.Console ("click FirstCharacterSelectedDlg(Clone)/okBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		Assert.True (GameRun.IsShown ("FirstCharacterSelectedDlg(Clone)"));
	}
}
