/*
 * Plays the league, character and team screens through GameRun's console as the known account,
 * checking labels, League state and the requests sent. Play either signs in on a fresh server or,
 * with reload, enters the game again against the same server. Many tests end with Play("", true)
 * and repeat a check to show the server kept the change. GameRun.Sent collects the requests a
 * command string makes, and tests check their names and query parts. Team reads the first three
 * team slots, and Pick builds the commands that choose a picker cell and confirm it. The last
 * tests stop the server and check that CommonMask is down again after each failed request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The league, character and team jobs, played through the console by the known account: Lumen Squire, Brook Archer and
// Dawn Acolyte (each with gear and a trump) in a team of three, Aurora Sage and Skyward Paladin on the bench.
public class LeagueTeamJobsTests
{
	/// <summary>
	/// Paths to the team view's bar cells, the single-character picker and the layout positions,
	/// used with a three-digit cell index or a position name appended.
	/// </summary>
	const string Bar = "TeamInfoDlg(Clone)/teamBarPanel/teamBar/";
	const string Picker = "CharacterSingleSelectDlgPrefab(Clone)";
	const string Layout = "TeamLayoutDlg(Clone)/positions/";

	/// <summary>
	/// Read through the singleton on each access, so the value after a reload is the one checked.
	/// </summary>
	static League Me { get { return Singleton<GameData>.Instance.myLeague; } }

	// Signs in (on a fresh server unless reloading), takes the daily reward and closes the notices, then runs commands.
	static void Play (string commands = "", bool reload = false)
	{
		// A reload keeps the server running, so what the server stored is what the game loads.
		if (reload) GameRun.EnterGame ();
		else GameRun.SignIn ();
		GameRun.Console (commands);
	}

	/// <summary>
	/// Empty slots stay null rather than being dropped. GetRange throws if the team holds fewer
	/// than three entries.
	/// </summary>
	static List<string> Team () { return Me.team.ConvertAll (c => c == null ? null : c.name).GetRange (0, 3); }

	/// <summary>
	/// Picker cells are numbered "00" + cell, so only 0 to 9 form a valid path; the cell is
	/// selected first and then confirmed with onOK.
	/// </summary>
	static string Pick (int cell) { return "send " + Picker + "/panel/grid/00" + cell + "/CharacterDetailCell(Clone) cellClicked\nsend " + Picker + " onOK\nwait 1"; }

	[Fact]
	public void TheLeagueProfileShowsThePlayerAndItsSkillsAndTheTabsSwitch ()
	{
		Play ("send HomePageDlgPrefab(Clone) onBtn1\nwait 1");
		string[] labels = { "uid", "accountName", "titleName", "lv", "xp", "cash", "coins", "energy", "engRestoreTime", "rage", "charactersInBattle" };
		// The labels pair in order with the expected values; engRestoreTime shows zero while
		// energy is full.
		Assert.Equal (new[] { Account.instance.uid, "Alder", "Gods", "3", "350", "500", "5300", "30/30", "00:00:00", "10/10", "3/3" },
			Array.ConvertAll (labels, l => GameRun.Label ("LeagueDlg(Clone)/" + l)));
		// The hp skill starts at level 1 with +20; after one level-up it shows level 2 with +40.
		Assert.Equal ("1", GameRun.Label ("LeagueDlg(Clone)/leagueHpLv"));
		Assert.Equal ("+20", GameRun.Label ("LeagueDlg(Clone)/leagueHp"));

		GameRun.Console ("click LeagueDlg(Clone)/tabs/msg");
		Assert.True (GameRun.IsShown ("LeagueDlg(Clone)/msgDlg") && !GameRun.IsShown ("LeagueDlg(Clone)/skillDlg"));
		// The message tab's marker takes the filled sprite when that tab is selected.
		Assert.Equal ("Border_fill1", GameRun.Find<UISprite> ("LeagueDlg(Clone)/tag2").spriteName);
		GameRun.Console ("click LeagueDlg(Clone)/tabs/skill");
		Assert.True (GameRun.IsShown ("LeagueDlg(Clone)/skillDlg") && !GameRun.IsShown ("LeagueDlg(Clone)/msgDlg"));
	}

	[Fact]
	public void ASkillLevelUpCostsItsCoinsAndRaisesLevelAndBonusWhichAReloadKeeps ()
	{
		Play ("send HomePageDlgPrefab(Clone) onBtn1\nwait 1\nclick LeagueDlg(Clone)/hpLvUpBtn\nwait 1");
		// The level-up costs 100 coins, which takes coins from 5300 to 5200 below.
		Assert.Equal ("100", GameRun.Label ("LeagueSkillLevelUpDlg(Clone)/castCoinsText"));
		List<string> sent = GameRun.Sent ("click LeagueSkillLevelUpDlg(Clone)/okBtn\nwait 2");

		// The request names the skill in its query as t=hp.
		Assert.Contains (sent, s => s.StartsWith ("skillup?") && s.Contains ("t=hp"));
		Assert.False (GameRun.IsShown ("LeagueSkillLevelUpDlg(Clone)"));
		Assert.Equal (new[] { "5200", "2", "+40" }, new[] { GameRun.Label ("LeagueDlg(Clone)/coins"),
			GameRun.Label ("LeagueDlg(Clone)/leagueHpLv"), GameRun.Label ("LeagueDlg(Clone)/leagueHp") });
		// Reloading against the same server shows that the level and the coins were stored.
		Play ("send HomePageDlgPrefab(Clone) onBtn1\nwait 1", true);
		Assert.Equal ("2", GameRun.Label ("LeagueDlg(Clone)/leagueHpLv"));
		Assert.Equal ("5200", GameRun.Label ("LeagueDlg(Clone)/coins"));
	}

	[Fact]
	public void AtTheLevelLimitTheSkillButtonIsOffAndShortOfCoinsOkIsOff ()
	{
		Play ("send HomePageDlgPrefab(Clone) onBtn1\nwait 1");
		// Six level-ups take hp from 1 to 7, the limit of league level 3 plus 4.
		for (int lv = 1; lv < 7; lv++)		// the limit is the league level (3) + 4
			GameRun.Console ("click LeagueDlg(Clone)/hpLvUpBtn\nwait 1\nclick LeagueSkillLevelUpDlg(Clone)/okBtn\nwait 2");
		Assert.Equal (7, Me.leagueHpLv);
		// At the limit the button is disabled; the console answers with exactly this line.
		Assert.Equal ("disabled LeagueDlg(Clone)/hpLvUpBtn\n", GameRun.Console ("click LeagueDlg(Clone)/hpLvUpBtn"));

		// Coins are lowered directly, so the atk dialog opens but its OK is disabled.
		Me.coins = 99;
		GameRun.Console ("click LeagueDlg(Clone)/atkLvUpBtn\nwait 1");
		Assert.Equal ("disabled LeagueSkillLevelUpDlg(Clone)/okBtn\n", GameRun.Console ("click LeagueSkillLevelUpDlg(Clone)/okBtn"));
	}

	[Fact]
	public void ALeagueLevelUpEarnedInAMissionShowsItsRewardWhenTheQueueResumesAndOkAddsCoinsAndCash ()
	{
		// 350 xp; level 4 at 600: three Knight of Gloom (40 xp) and six Broken Bridge (25 xp), all the energy
		Play ("click MainMenu/Grid/Tab1\nwait 1");
		// Cell 2 is Knight of Gloom (40 xp) three times and cell 1 is Broken Bridge (25 xp) six
		// times: 350 + 120 + 150 = 620, past the 600 for level 4. Each pass closes the result,
		// bonus and random event dialogs.
		foreach (int cell in new[] { 2, 2, 2, 1, 1, 1, 1, 1, 1 })
			GameRun.Console ("click MissionDlgPrefab(Clone)/missionPanel/grid/00" + cell + "/MissionCell(Clone)/battleBtn\nwait 90\n"
				+ "click BattleResultDlgPrefab(Clone)/okBtn\nwait 2\nsend GameBonusDlg(Clone) OnOkBtnClicked\nwait 1\nsend MissionRandomEventDlg(Clone) OnBtnOkClicked\nwait 1");

		// The level-up reward shows level 4, 400 coins and 10 cash.
		Assert.Equal (new[] { "4", "400", "10" }, new[] { GameRun.Label ("LeagueSkillupRewardDlg(Clone)/lv"),
			GameRun.Label ("LeagueSkillupRewardDlg(Clone)/coin"), GameRun.Label ("LeagueSkillupRewardDlg(Clone)/cash") });
		// Taken before OK, so the gain can be checked as a difference from any coins the missions
		// brought.
		int coins = Me.coins, cash = Me.cash;
		GameRun.Console ("send LeagueSkillupRewardDlg(Clone) onOkBtnClicked\nwait 1");
		Assert.False (GameRun.IsShown ("LeagueSkillupRewardDlg(Clone)"));
		Assert.Equal (new[] { coins + 400, cash + 10 }, new[] { Me.coins, Me.cash });
		Play ("", true);
		// After the reload the league is still level 4.
		Assert.Equal (4, Me.leagueXpLv);
	}

	[Fact]
	public void TheCharacterListPutsTheTeamFirstSortsBothWaysAndFiltersByRarity ()
	{
		Play ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1");
		// Names in the grid's child order, which is the order shown on screen.
		Func<List<string>> shown = () => {
			List<string> names = new List<string> ();
			foreach (CharacterDetailCell c in GameRun.Find<DynamicGrid> ("CharacterListDlg(Clone)/panel/grid").GetComponentsInChildren<CharacterDetailCell> ())
				names.Add (c.charactor.name);
			return names;
		};
		List<string> ds = shown ();
		// The team's three are sorted before comparing, so only their being first is checked, not
		// their order among themselves.
		Assert.Equal (new[] { "Brook Archer", "Dawn Acolyte", "Lumen Squire" }, ds.GetRange (0, 3).OrderBy (n => n));	// the team first
		Assert.Equal (new[] { "Aurora Sage", "Skyward Paladin" }, ds.GetRange (3, 2));		// the same level: rarity A first
		// onSortAs reverses the whole list, so the reversed copy must match exactly.
		GameRun.Console ("send CharacterListDlg(Clone) onSortAs");
		ds.Reverse ();
		Assert.Equal (ds, shown ());

		GameRun.Console ("send CharacterListDlg(Clone) onBtnFilterClicked\nwait 1");
		// The D rarity box starts unchecked because no D character is owned.
		Assert.False (GameRun.Find<UICheckbox> ("FilterSettingDlg(Clone)/CRareGo/D/box").isChecked);	// none owned
		// Checking C and the rarity-descending sort leaves only the two bench characters.
		GameRun.Console ("click FilterSettingDlg(Clone)/CRareGo/C/box\nclick FilterSettingDlg(Clone)/CSortingGo/RareDs/box\n"
			+ "send FilterSettingDlg(Clone) onOKClicked\nwait 1");
		Assert.Equal (new[] { "Aurora Sage", "Skyward Paladin" }, shown ());
		// Aurora Sage, first in the grid at this point, gets enough xp to rise above Skyward
		// Paladin's level.
		GameRun.Find<CharacterDetailCell> ("CharacterListDlg(Clone)/panel/grid/000/CharacterDetailCell(Clone)").charactor.xp = 5000;
		GameRun.Console ("send CharacterListDlg(Clone) onBtnFilterClicked\nwait 1\nclick FilterSettingDlg(Clone)/CSortingGo/LvAs/box\n"
			+ "send FilterSettingDlg(Clone) onOKClicked\nwait 1");
		Assert.Equal (new[] { "Skyward Paladin", "Aurora Sage" }, shown ());		// level, low first
	}

	[Fact]
	public void AMembersCardChangesItForAPickedCharacterOrRemovesItAndAReloadKeepsTheTeam ()
	{
		// The centre card starts on the first team member.
		Play ("click MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onCenterCardClicked\nwait 1");
		Assert.Equal ("Lumen Squire", GameRun.Label ("CharacterInfoDlgPrefab(Clone)/nameText"));
		Assert.Equal ("554", GameRun.Label ("CharacterInfoDlgPrefab(Clone)/hpText"));
		// Cell 0 is the first bench character, since the picker lists only the bench.
		List<string> sent = GameRun.Sent ("send CharacterInfoDlgPrefab(Clone) OnChangeCharacterClicked\nwait 1\n" + Pick (0));

		Assert.Contains (sent, s => s.StartsWith ("confteam?"));
		Assert.False (GameRun.IsShown ("CharacterInfoDlgPrefab(Clone)"));
		// Aurora Sage takes slot 0; the others keep their places.
		Assert.Equal (new[] { "Aurora Sage", "Brook Archer", "Dawn Acolyte" }, Team ());
		Assert.Equal ("Aurora Sage", GameRun.Label ("TeamInfoDlg(Clone)/cNameText"));

		// Slot 1 is selected, and unequipping its member leaves that slot null.
		GameRun.Console ("click " + Bar + "001/TeamBarCell(Clone)/bgBtn\nsend TeamInfoDlg(Clone) onCenterCardClicked\nwait 1\n"
			+ "send CharacterInfoDlgPrefab(Clone) OnBtnUnequipedClicked\nwait 1");
		Assert.Equal (new[] { "Aurora Sage", null, "Dawn Acolyte" }, Team ());
		Play ("", true);
		// The reload keeps the gap in slot 1 rather than closing it up.
		Assert.Equal (new[] { "Aurora Sage", null, "Dawn Acolyte" }, Team ());
	}

	[Fact]
	public void PassingOnWithAPotionFeedsThePickedCharacterIntoTheOtherWhichAReloadKeeps ()
	{
		Play ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1\nsend CharacterListDlg(Clone)/panel/grid/000/CharacterDetailCell(Clone) OnBtnPassonClicked\nwait 1");
		// With no second character chosen, the passon button is disabled.
		Assert.Equal ("disabled CharacterPassonDlgPrefab(Clone)/btnPasson\n", GameRun.Console ("click CharacterPassonDlgPrefab(Clone)/btnPasson"));
		// Aurora Sage is picked as the character to be fed, and then an xp potion is chosen for
		// the passon.
		GameRun.Console ("send CharacterPassonDlgPrefab(Clone) onSelectCharacterClicked\nwait 1\n" + Pick (0)
			+ "\nclick CharacterPassonDlgPrefab(Clone)/toggleSelectBtn\nwait 1\nsend PotionSelectDlg(Clone) OnBtnUseClicked\nwait 1");
		CharacterPassonDlg dlg = GameRun.Find<CharacterPassonDlg> ("CharacterPassonDlgPrefab(Clone)");
		// characterB is the one fed and removed; characterA takes the xp.
		Character fed = dlg.characterB, taker = dlg.characterA;
		Assert.Equal ("Aurora Sage", fed.name);
		// The preview xp labels are kept so the result dialog can be checked against them.
		string xp = GameRun.Label ("CharacterPassonDlgPrefab(Clone)/exp_add"), mind = GameRun.Label ("CharacterPassonDlgPrefab(Clone)/mindExp_add");

		List<string> sent = GameRun.Sent ("click CharacterPassonDlgPrefab(Clone)/btnPasson\nwait 10");
		// The request names the fed character by its seq in f and ends with t=b.
		Assert.Contains (sent, s => s.StartsWith ("passon?") && s.Contains ("f=" + fed.seq) && s.EndsWith ("t=b"));
		Assert.Equal (new[] { xp, mind }, new[] { GameRun.Label ("PassonResultDlg(Clone)/xpText"), GameRun.Label ("PassonResultDlg(Clone)/mindXpText") });
		GameRun.Console ("send PassonResultDlg(Clone) onOkBtnClicked\nwait 1");
		// 150 + 135 = 285 xp, which is level 4.
		Assert.Equal ("4", GameRun.Label ("CharacterPassonDlgPrefab(Clone)/AXpLvText"));		// 150 + 135 xp
		Assert.False (Me.allCharacters.ContainsKey (fed.uid));
		// One xp potion is used, leaving 2.
		Assert.Equal (2, Me.xpPotion);
		Play ("", true);
		// Five characters minus the one fed leaves four after the reload.
		Assert.Equal (4, Me.readonlyCharacterList.Count);
		// Worked value: 150 before and 135 gained, so 285.
		Assert.Equal (285, ((Character)Me.allCharacters [taker.uid]).xp);
	}

	[Fact]
	public void ThePickerListsNoForbiddenCharacterAndCancelReturnsNothing ()
	{
		Play ("click MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onCenterCardClicked\nwait 1\nsend CharacterInfoDlgPrefab(Clone) OnChangeCharacterClicked\nwait 1");
		// Team members are left out, so only the two bench characters are listed.
		Assert.Equal (2, GameRun.Find<DynamicGrid> (Picker + "/panel/grid").GetComponentsInChildren<CharacterDetailCell> ().Length);	// the bench only
		// A selection followed by onCancel sends no request and leaves the team as it was.
		List<string> sent = GameRun.Sent ("send " + Picker + "/panel/grid/000/CharacterDetailCell(Clone) cellClicked\nsend " + Picker + " onCancel\nwait 1");

		Assert.False (GameRun.IsShown (Picker));
		Assert.True (GameRun.IsShown ("CharacterInfoDlgPrefab(Clone)"));
		Assert.Empty (sent);
		Assert.Equal ("Lumen Squire", Me.team [0].name);
	}

	[Fact]
	public void PractiseProposesNewStatsByPotionOrCashThatAreKeptOrDropped ()
	{
		// The current base hp label in the practice dialog; the proposal is shown separately in
		// PracticeConfirmDlg.
		const string Dlg = "CharacterPracticeDlg(Clone)/attributesModel/baseHpText";
		// The cell is found by name each time, since list order is not fixed across a reload.
		Func<string> dawn = () => GameRun.CellOf<Character> ("CharacterListDlg(Clone)/panel/grid", c => c.name == "Dawn Acolyte");
		Play ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1");
		// Opening practice loads the character's base stats; a potion practice then proposes new
		// ones.
		List<string> sent = GameRun.Sent ("send " + dawn () + " OnBtnPracticeClicked\nwait 1\nclick CharacterPracticeDlg(Clone)/practiceBtn\nwait 1");
		Assert.Equal ("488", GameRun.Label ("PracticeConfirmDlg(Clone)/newAttributes/baseHpText"));		// hp +8
		Assert.Equal ("480", GameRun.Label (Dlg));
		sent.AddRange (GameRun.Sent ("send PracticeConfirmDlg(Clone) onAcceptBtnClicked\nwait 1"));
		// Accepting makes the 488 current; the limit label shows (8), and 2 practice potions are
		// left.
		Assert.Equal (new[] { "488", "(8)", "2" }, new[] { GameRun.Label (Dlg), GameRun.Label ("CharacterPracticeDlg(Clone)/limitHp"),
			GameRun.Label ("CharacterPracticeDlg(Clone)/practicePotionText") });

		sent.AddRange (GameRun.Sent ("click CharacterPracticeDlg(Clone)/mode/byCash\nclick CharacterPracticeDlg(Clone)/practiceBtn\nwait 1\n"
			+ "send PracticeConfirmDlg(Clone) onCancelBtnClicked\nwait 1"));
		// The cancelled cash proposal leaves hp at 488 but still costs cash: 500 becomes 490.
		Assert.Equal (new[] { "488", "490" }, new[] { GameRun.Label (Dlg), GameRun.Label ("CharacterPracticeDlg(Clone)/curCashText") });
		Assert.Equal (new[] { "loadCharBase", "practice", "practiceConfirm", "practice", "practiceConfirm" }, sent.ConvertAll (s => s.Split ('?') [0]));
		// t=a marks a potion practice and t=b a cash one; a=1 accepts and a=0 drops the proposal.
		Assert.True (sent [1].EndsWith ("t=a") && sent [2].EndsWith ("a=1") && sent [3].EndsWith ("t=b") && sent [4].EndsWith ("a=0"));

		Play ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1", true);
		GameRun.Console ("send " + dawn () + " OnBtnPracticeClicked\nwait 1");
		// The accepted 488 survives the reload.
		Assert.Equal ("488", GameRun.Label (Dlg));
	}

	[Fact]
	public void TheTeamViewShowsTheSelectedMemberAndItsItemsAndFollowsTheBar ()
	{
		Play ("click MainMenu/Grid/Tab2\nwait 1");
		// Label names pair in order with Lumen Squire's values, including the weapon in equips0
		// and a trump in trumps1.
		string[] labels = { "cNameText", "cLvText", "cHpText", "cAtkText", "cDefText", "cSpText", "charLvBar/valueText", "equips0/label", "trumps1/label" };
		Assert.Equal (new[] { "Lumen Squire", "3", "554", "113", "87", "50", "50/180", "Reed Spear", "Iron Bark" },
			Array.ConvertAll (labels, l => GameRun.Label ("TeamInfoDlg(Clone)/" + l)));
		// A hidden label means that trump slot is empty.
		Assert.False (GameRun.IsShown ("TeamInfoDlg(Clone)/trumps2/label"));

		// Selecting the second bar cell switches the view to that member.
		GameRun.Console ("click " + Bar + "001/TeamBarCell(Clone)/bgBtn");
		Assert.Equal ("Brook Archer", GameRun.Label ("TeamInfoDlg(Clone)/cNameText"));
		Assert.Equal ("Ember Blade", GameRun.Label ("TeamInfoDlg(Clone)/equips0/label"));
		Assert.False (GameRun.IsShown ("TeamInfoDlg(Clone)/trumps1/label"));
	}

	[Fact]
	public void AnEmptySlotOpensThePickerWhosePickJoinsTheTeamAndALockedSlotDoesNothing ()
	{
		// Brook Archer is removed from slot 1; the click on bar cell 005 then opens nothing.
		Play ("click MainMenu/Grid/Tab2\nwait 1\nclick " + Bar + "001/TeamBarCell(Clone)/bgBtn\nsend TeamInfoDlg(Clone) onCenterCardClicked\nwait 1\n"
			+ "send CharacterInfoDlgPrefab(Clone) OnBtnUnequipedClicked\nwait 1\nclick " + Bar + "005/TeamBarCell(Clone)/bgBtn\nwait 1");
		Assert.False (GameRun.IsShown (Picker));
		GameRun.Console ("click " + Bar + "001/TeamBarCell(Clone)/bgBtn\nwait 1");
		// Three choices: the two bench characters plus Brook Archer, just removed.
		Assert.Equal (3, GameRun.Find<DynamicGrid> (Picker + "/panel/grid").GetComponentsInChildren<CharacterDetailCell> ().Length);
		List<string> sent = GameRun.Sent (Pick (0));

		Assert.Contains (sent, s => s.StartsWith ("confteam?"));
		Assert.Equal (new[] { "Lumen Squire", "Aurora Sage", "Dawn Acolyte" }, Team ());
		// The bar's avatar sprite changes along with the team.
		Assert.Equal ("c005", GameRun.Find<UISprite> (Bar + "001/TeamBarCell(Clone)/avatarSp").spriteName);
		Play ("", true);
		Assert.Equal (new[] { "Lumen Squire", "Aurora Sage", "Dawn Acolyte" }, Team ());
	}

	[Fact]
	public void AnEmptyGearSlotOpensThePickerWhoseEquipIsWornAndTakenOffItsLastWearer ()
	{
		Play ("click MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onEquip0Clicked\nwait 1");
		Assert.Equal ("Reed Spear", GameRun.Label ("EquipInfoDlg(Clone)/nameText"));
		// Unequipping empties slot 0; clicking it then opens the equip picker instead of the info
		// dialog.
		GameRun.Console ("send EquipInfoDlg(Clone) OnBtnUnequipedClicked\nwait 1\nsend TeamInfoDlg(Clone) onEquip0Clicked\nwait 1");
		Assert.False (GameRun.IsShown ("TeamInfoDlg(Clone)/equips0/label"));
		// The blade is located by the uid of the second member's weapon, not by its position in
		// the grid.
		string cell = GameRun.CellOf<Equip> ("EquipSelectDlg(Clone)/panel/grid", e => e.uid == Me.team [1].equipWeaponUid);
		Equip blade = GameRun.Find<EquipDetailCell> (cell).equip;
		List<string> sent = GameRun.Sent ("send " + cell + " cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 1");

		// Two equip requests are sent for this one pick.
		Assert.Equal (new[] { "equip", "equip" }, sent.ConvertAll (s => s.Split ('?') [0]));
		Assert.Equal ("Ember Blade", GameRun.Label ("TeamInfoDlg(Clone)/equips0/label"));
		Play ("", true);
		// After the reload, the blade is on the first member and the second member's weapon slot
		// is null.
		Assert.Equal (new[] { blade.uid, null }, new[] { Me.team [0].equipWeaponUid, Me.team [1].equipWeaponUid });
	}

	[Fact]
	public void AnEmptyTrumpSlotTakesAPickedTrumpAndTheTrumpCardChangesOrUnequipsIt ()
	{
		Play ("click MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onTrump2Clicked\nwait 1");
		const string First = "TrumpSelectDlg(Clone)/panel/grid/000/TrumpDetailCell(Clone)";
		// The picker lists a trump already worn by another member.
		Assert.Equal ("Sun Mirror", GameRun.Find<TrumpDetailCell> (First).trump.name);		// worn by Dawn Acolyte
		GameRun.Console ("send " + First + " cellClicked\nsend TrumpSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.Equal ("Sun Mirror", GameRun.Label ("TeamInfoDlg(Clone)/trumps2/label"));

		GameRun.Console ("send TeamInfoDlg(Clone) onTrump0Clicked\nwait 1");
		Assert.Equal ("Cinder Orb", GameRun.Label ("TrumpInfoDlg(Clone)/nameText"));
		// Changing the first trump through its info dialog puts the picker's first cell in slot 0.
		GameRun.Console ("send TrumpInfoDlg(Clone) OnBtnChangeClicked\nwait 1\nsend " + First + " cellClicked\nsend TrumpSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.Equal ("Thunder Drum", GameRun.Label ("TeamInfoDlg(Clone)/trumps0/label"));
		List<string> sent = GameRun.Sent ("send TeamInfoDlg(Clone) onTrump1Clicked\nwait 1\nsend TrumpInfoDlg(Clone) OnBtnUnequipedClicked\nwait 1");

		// Taking off the slot 1 trump sends one request, with t=4 and ending in w=0.
		Assert.True (sent.Count == 1 && sent [0].Contains ("t=4") && sent [0].EndsWith ("w=0"));
		Assert.False (GameRun.IsShown ("TeamInfoDlg(Clone)/trumps1/label"));
		Play ("", true);
		// Trump uids are mapped to names through trumpHashtable after the reload; the null slot
		// stays null.
		Assert.Equal (new[] { "Thunder Drum", null, "Sun Mirror" }, Me.team [0].trumpsUidList.ConvertAll (t => t == null ? null : ((Trump)Me.trumpHashtable [t]).name));
		// The other two members are left with no trumps.
		Assert.True (Me.team [1].trumpsUidList.TrueForAll (t => t == null) && Me.team [2].trumpsUidList.TrueForAll (t => t == null));
	}

	[Fact]
	public void DraggingAMemberOntoAnotherSwapsThemAndOkSendsTheNewOrder ()
	{
		Play ("click MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onLayOutBtnClick\nwait 1");
		string cell = Layout + "pos0/TeamLayoutCell(Clone)";
		// A ten-pixel drag is too short and leaves the order unchanged.
		GameRun.Console ("drag " + cell + "/btnPressed 10 0\nwait 1");
		Assert.Equal ("Lumen Squire", GameRun.Find<TeamLayoutCell> (Layout + "pos0/TeamLayoutCell(Clone)").character.name);	// too short a move
		// A drag of 190 to the right onto the next position swaps the two members.
		GameRun.Console ("drag " + cell + "/btnPressed 190 -10\nwait 1");
		Assert.Equal ("Brook Archer", GameRun.Find<TeamLayoutCell> (Layout + "pos0/TeamLayoutCell(Clone)").character.name);
		// The swap stays local until OK sends confteam.
		List<string> sent = GameRun.Sent ("send TeamLayoutDlg(Clone) OnOkBtnClicked\nwait 1");

		Assert.Contains (sent, s => s.StartsWith ("confteam?"));
		Assert.Equal (new[] { "Brook Archer", "Lumen Squire", "Dawn Acolyte" }, Team ());
		// The first bar cell shows the new first member's avatar.
		Assert.Equal ("c002", GameRun.Find<UISprite> (Bar + "000/TeamBarCell(Clone)/avatarSp").spriteName);
		Play ("", true);
		Assert.Equal (new[] { "Brook Archer", "Lumen Squire", "Dawn Acolyte" }, Team ());
	}

	[Fact]
	public void ASkillDialogClosedWithTheServerDownTakesTheMaskDownAfterTheFailedReload ()
	{
		Play ("send HomePageDlgPrefab(Clone) onBtn1\nwait 1\nclick LeagueDlg(Clone)/hpLvUpBtn\nwait 1");
		GameRun.StopServer ();
		// The reload fails, yet the dialog closes and the mask comes down.
		GameRun.Console ("key Escape\nwait 1");		// the dialog's close reloads the league under the mask
		Assert.False (GameRun.IsShown ("LeagueSkillLevelUpDlg(Clone)"));
		Assert.False (CommonMask.isShown);
	}

	[Fact]
	public void WithTheServerDownAFailedTeamChangeTakesTheMaskDownAndTheBarsShowTheTeamAgain ()
	{
		const string Home = "HomePageDlgPrefab(Clone)/teamBarPanel/teamBar/001/TeamBarCell2(Clone)/";
		// Brook Archer leaves while the server is up: the second slot is empty
		Play ("click MainMenu/Grid/Tab2\nwait 1\nclick " + Bar + "001/TeamBarCell(Clone)/bgBtn\nsend TeamInfoDlg(Clone) onCenterCardClicked\nwait 1\n"
			+ "send CharacterInfoDlgPrefab(Clone) OnBtnUnequipedClicked\nwait 1");
		GameRun.StopServer ();

		// The pick cannot be sent: the mask comes down, and the slot shows neither an avatar nor a
		// card.
		GameRun.Console ("click " + Bar + "001/TeamBarCell(Clone)/bgBtn\nwait 1\n" + Pick (0));		// the team view's empty slot
		Assert.False (CommonMask.isShown);
		Assert.False (GameRun.IsShown (Bar + "001/TeamBarCell(Clone)/avatarSp"));
		Assert.False (GameRun.IsShown ("TeamInfoDlg(Clone)/cardInfo"));		// nor the card
		// A member's change through its card fails the same way.
		GameRun.Console ("click " + Bar + "000/TeamBarCell(Clone)/bgBtn\nsend TeamInfoDlg(Clone) onCenterCardClicked\nwait 1\n"
			+ "send CharacterInfoDlgPrefab(Clone) OnChangeCharacterClicked\nwait 1\n" + Pick (0));		// a member's card
		Assert.False (CommonMask.isShown);
		// The layout's OK with the server down also brings the mask down.
		GameRun.Console ("send CharacterInfoDlgPrefab(Clone) OnBtnBackClicked\nwait 1\nsend TeamInfoDlg(Clone) onLayOutBtnClick\nwait 1\n"
			+ "send TeamLayoutDlg(Clone) OnOkBtnClicked\nwait 1");		// the layout's OK
		Assert.False (CommonMask.isShown);
		// The home page's bar has its own empty-slot path, checked as well.
		GameRun.Console ("click MainMenu/Grid/Tab0\nwait 1\nclick " + Home + "bgBtn\nwait 1\n" + Pick (0));		// the home page's empty slot
		Assert.False (CommonMask.isShown);
		// The home slot's name label is left empty.
		Assert.Equal ("", GameRun.Label (Home + "nameText"));
	}

	[Fact]
	public void WithTheServerDownFailedGearAndTrumpRequestsTakeTheMaskDownAndFuseIsFreeAgain ()
	{
		// The first cell of each picker, whichever item it holds.
		const string Equips = "EquipSelectDlg(Clone)/panel/grid/000/EquipDetailCell(Clone)", Trumps = "TrumpSelectDlg(Clone)/panel/grid/000/TrumpDetailCell(Clone)";
		// Lumen Squire's weapon comes off while the server is up: its slot is empty
		Play ("click MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onEquip0Clicked\nwait 1\nsend EquipInfoDlg(Clone) OnBtnUnequipedClicked\nwait 1");
		GameRun.StopServer ();

		// an equip picked for the empty slot, the armour changed
		GameRun.Console ("send TeamInfoDlg(Clone) onEquip0Clicked\nwait 1\nsend " + Equips + " cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("send TeamInfoDlg(Clone) onEquip1Clicked\nwait 1\nsend EquipInfoDlg(Clone) OnBtnChangeClicked\nwait 1\n"
			+ "send " + Equips + " cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		// a trump picked for the empty slot, the first changed, the second taken off
		GameRun.Console ("send TeamInfoDlg(Clone) onTrump2Clicked\nwait 1\nsend " + Trumps + " cellClicked\nsend TrumpSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("send TeamInfoDlg(Clone) onTrump0Clicked\nwait 1\nsend TrumpInfoDlg(Clone) OnBtnChangeClicked\nwait 1\n"
			+ "send " + Trumps + " cellClicked\nsend TrumpSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("send TeamInfoDlg(Clone) onTrump1Clicked\nwait 1\nsend TrumpInfoDlg(Clone) OnBtnUnequipedClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		// that trump fed another
		GameRun.Console ("send TrumpInfoDlg(Clone) OnBtnFuseClicked\nwait 1\nsend TrumpFuseDlg(Clone) OnTrumpSpriteClicked\nwait 1\n"
			+ "send " + Trumps + " cellClicked\nsend TrumpSelectDlg(Clone) OnBtnOKClicked\nwait 1\nclick TrumpFuseDlg(Clone)/fuseBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		// After the failed fuse the button's collider is enabled again, so fusing can be tried
		// again.
		Assert.True (GameRun.Find<BoxCollider> ("TrumpFuseDlg(Clone)/fuseBtn").enabled);
	}

	[Fact]
	public void CashPractiseNeedsNoPotionsAndWithTheServerDownFailedPractiseRequestsTakeTheMaskDown ()
	{
		const string Dlg = "CharacterPracticeDlg(Clone)/";
		Play ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1");
		string dawn = GameRun.CellOf<Character> ("CharacterListDlg(Clone)/panel/grid", c => c.name == "Dawn Acolyte");
		// No practice potions, so the practice button is disabled in potion mode.
		Me.practicePotion = 0;
		GameRun.Console ("send " + dawn + " OnBtnPracticeClicked\nwait 1");
		Assert.Equal ("disabled " + Dlg + "practiceBtn\n", GameRun.Console ("click " + Dlg + "practiceBtn"));
		// cash mode frees the button and a cash practice leaves it free; potion mode takes it again
		GameRun.Console ("click " + Dlg + "mode/byCash\nclick " + Dlg + "practiceBtn\nwait 1");
		// Cash mode enables the button, and it stays enabled after a cash practice.
		Assert.True (GameRun.IsShown ("PracticeConfirmDlg(Clone)") && GameRun.Find<UIImageButton> (Dlg + "practiceBtn").isEnabled);
		GameRun.Console ("click " + Dlg + "mode/byPracticePotion");
		// Going back to potion mode disables it again.
		Assert.False (GameRun.Find<UIImageButton> (Dlg + "practiceBtn").isEnabled);

		// with the server down: the proposal kept, a practice, the dialog opened again
		GameRun.StopServer ();
		// Accepting the proposal, a new cash practice and reopening the dialog each fail without
		// leaving the mask up.
		GameRun.Console ("send PracticeConfirmDlg(Clone) onAcceptBtnClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("click " + Dlg + "mode/byCash\nclick " + Dlg + "practiceBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("send CharacterPracticeDlg(Clone) onCancelBtnClicked\nwait 1\nsend " + dawn + " OnBtnPracticeClicked\nwait 1");
		Assert.False (CommonMask.isShown);
	}

	[Fact]
	public void APotionPickedOrClearedBeforeTheSecondCharacterIsTakenAndAFailedPassonTakesTheMaskDown ()
	{
		const string Dlg = "CharacterPassonDlgPrefab(Clone)";
		Play ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1\nsend CharacterListDlg(Clone)/panel/grid/000/CharacterDetailCell(Clone) OnBtnPassonClicked\nwait 1");
		// no second character yet: the potion picked closes its dialog, cleared it throws nothing
		GameRun.Console ("click " + Dlg + "/toggleSelectBtn\nwait 1\nsend PotionSelectDlg(Clone) OnBtnUseClicked\nwait 1");
		Assert.False (GameRun.IsShown ("PotionSelectDlg(Clone)"));
		List<string> errors = new List<string> ();
		// Only entries of kind "Exception" are collected.
		Action<string, string> log = (kind, text) => { if (kind == "Exception") errors.Add (text); };
		UnityEngine.Debug.logged += log;
		// The second toggle clears the potion; the handler is unhooked right after, before the
		// check.
		GameRun.Console ("click " + Dlg + "/toggleSelectBtn\nwait 1");
		UnityEngine.Debug.logged -= log;
		Assert.Empty (errors);

		// With a second character chosen, the passon is tried with the server stopped.
		GameRun.Console ("send " + Dlg + " onSelectCharacterClicked\nwait 1\n" + Pick (0));
		GameRun.StopServer ();
		GameRun.Console ("click " + Dlg + "/btnPasson\nwait 1");		// the passon
		Assert.False (CommonMask.isShown);
	}
}
