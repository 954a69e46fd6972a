using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The equipment and tavern jobs, played on the known account (app id 1001) against a fresh server stand-in each.
// The tavern's pray and peach windows follow the server's clock (logininfo "now" and "today"), so those tests set it.
public class EquipTavernJobsTests
{
	/// <summary>
	/// Tavern ends in a slash so that page and cell names can be added to it directly; at 520 the
	/// slash is trimmed off to name the grid object itself.
	/// </summary>
	const string List = "EquipListDlgPrefab(Clone)", Tavern = "IzakayaDlg(Clone)/eventsViewPanel/eventsViewGrid/";

	/// <summary>
	/// A property rather than a field, so it reads the singleton again on each use instead of
	/// keeping a league from an earlier sign-in.
	/// </summary>
	static League league { get { return Singleton<GameData>.Instance.myLeague; } }

	/// <summary>
	/// Find gives null when the path resolves to nothing, so reading isEnabled then throws instead
	/// of returning false.
	/// </summary>
	static bool On (string button) { return GameRun.Find<UIImageButton> (button).isEnabled; }

	[Fact]
	public void TheEquipmentListShowsATabSortsBothWaysAndFilters ()
	{
		GameRun.SignIn ();
		// With no tab chosen yet, the list must show every owned item, as many as equipHashtable
		// holds.
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu3\nwait 1");
		Assert.Equal (league.equipHashtable.Count, GameRun.ItemsShown<Equip> (List + "/panel/grid").Count);

		GameRun.Console ("click " + List + "/tags/tagWeapon\nwait 1");
		List<Equip> weapons = GameRun.ItemsShown<Equip> (List + "/panel/grid");
		// Counts are taken from the league's own list, so the check holds whatever equipment the
		// account is seeded with.
		Assert.Equal (league.readonlyEquipList.Count (e => e.use == Equip.Use.WEAPON), weapons.Count);
		Assert.All (weapons, e => Assert.Equal (Equip.Use.WEAPON, e.use));
		// Choosing the weapon tab must set tag2's sprite to Border_fill1.
		Assert.Equal ("Border_fill1", GameRun.Find<UISprite> (List + "/tag2").spriteName);

		GameRun.Console ("send " + List + " onSortAs\nwait 1");
		// Enumerable.Reverse is written out because weapons.Reverse() would call List's in-place
		// void method; the grid must hold the same weapons in exactly the opposite order.
		Assert.Equal (Enumerable.Reverse (weapons), GameRun.ItemsShown<Equip> (List + "/panel/grid"));

		// Switches to amulets, opens the filter dialog, ticks the rare C box and confirms, so the
		// grid must hold exactly the league's rare C amulets.
		GameRun.Console ("click " + List + "/tags/tagAmulet\nwait 1\nsend " + List + " OnBtnFilterClicked\nwait 1\n"
			+ "click FilterSettingDlg(Clone)/CRareGo/D/box\nsend FilterSettingDlg(Clone) onOKClicked\nwait 1");
		List<Equip> amulets = GameRun.ItemsShown<Equip> (List + "/panel/grid");
		Assert.Equal (league.readonlyEquipList.Count (e => e.use == Equip.Use.AMULET && e.rare == Common.Rare.C), amulets.Count);
		Assert.All (amulets, e => Assert.Equal (Common.Rare.C, e.rare));
	}

	// A rare B vest: 300 coins a level and crystals 2, 2, 1 (of 10, 6, 4). The server fails every third level without a
	// forge potion. After three forges the crystals are short and the button is off.
	[Fact]
	public void ForgingUpdatesTheItemInPlaceWithOrWithoutAPotionUntilCrystalsRunShort ()
	{
		GameRun.SignIn ();
		// The forge opens on the first cell of the list, so the checks below depend on that item
		// being the seeded vest.
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu3\nwait 1\nsend " + List + "/panel/grid/000/EquipDetailCell(Clone) OnBtnForgeClicked\nwait 1");
		Equip vest = GameRun.ItemsShown<Equip> (List + "/panel/grid") [0];
		// Taken before any forge, so that later totals are measured from the starting amounts.
		int coins = league.coins, potions = league.forgePotion;
		Assert.Equal (Common.Rare.B, vest.rare);
		Assert.Equal ("300", GameRun.Label ("EquipForgeDlg(Clone)/forgeNeedCoinsText"));
		// The second crystal reads as held over needed: 6 held, 2 needed per level.
		Assert.Equal ("(6/2)", GameRun.Label ("EquipForgeDlg(Clone)/clip2/equipClip2"));

		GameRun.Console ("click EquipForgeDlg(Clone)/forgeBtn\nwait 2");
		// The result dialog shows the level before and after the forge: 0, then 1.
		Assert.Equal (new[] { "0", "1" }, new[] { GameRun.Label ("ForgeResultDlg(Clone)/lastLv"), GameRun.Label ("ForgeResultDlg(Clone)/curLvObj/curLv") });
		// Assert.Same compares references: the forge must change the Equip object already in
		// equipHashtable, not put a new object there.
		Assert.Same (vest, league.equipHashtable [vest.uid]);
		Assert.Equal (1, vest.forgeLv);

		// The second forge uses a potion picked in PotionSelectDlg, and onClearBtnClicked is sent
		// before the third forge, which has to run without one.
		GameRun.Console ("send ForgeResultDlg(Clone) hide\nsend EquipForgeDlg(Clone) onSelectBtnClicked\nwait 1\nsend PotionSelectDlg(Clone) OnBtnUseClicked\n"
			+ "click EquipForgeDlg(Clone)/forgeBtn\nwait 2\nsend ForgeResultDlg(Clone) hide\nsend EquipForgeDlg(Clone) onClearBtnClicked\nwait 1");
		Assert.Equal (2, vest.forgeLv);
		Assert.Equal (potions - 1, league.forgePotion);
		// Two forges leave 6 − 2 − 2 = 2 of the second crystal, still enough for a third.
		Assert.True (On ("EquipForgeDlg(Clone)/forgeBtn"));

		GameRun.Console ("click EquipForgeDlg(Clone)/forgeBtn\nwait 2");
		Assert.True (GameRun.Find<UILabel> ("ForgeResultDlg(Clone)/defeatLab").gameObject.activeSelf);
		// A failed forge shows defeatLab and has no current-level label, so Find gives null.
		Assert.Null (GameRun.Find<UILabel> ("ForgeResultDlg(Clone)/curLvObj/curLv"));
		Assert.Equal (2, vest.forgeLv);
		// Coins go even on the failed forge: 300 times the target level for levels 1, 2 and the
		// failed 3 is 300 + 600 + 900 = 1800.
		Assert.Equal (coins - 300 - 600 - 900, league.coins);
		// After three forges the second crystal is at 6 − 2 × 3 = 0, below the 2 a fourth forge
		// needs.
		Assert.False (On ("EquipForgeDlg(Clone)/forgeBtn"));
	}

	[Fact]
	public void SellingTakesThePickedItemsOffTheListAndPaysTheirCoins ()
	{
		GameRun.SignIn ();
		// The sell dialog offers only items that no character wears; the seeded account has three
		// such items.
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu3\nwait 1\nsend " + List + " OnBtnSellClicked\nwait 1");
		List<Equip> offered = GameRun.ItemsShown<Equip> ("EquipSellDlg(Clone)/panel/grid");
		Assert.Equal (3, offered.Count);
		Assert.All (offered, e => Assert.DoesNotContain (e.uid, league.getUsingEquipUidList ()));

		GameRun.Console ("send EquipSellDlg(Clone)/panel/grid/000/EquipDetailCell(Clone) cellClicked\n"
			+ "send EquipSellDlg(Clone)/panel/grid/001/EquipDetailCell(Clone) cellClicked\nsend EquipSellDlg(Clone) OnBtnOKClicked\nwait 1");
		// Coins are read after the picks but before the confirm, so the payment must come with
		// OnBtnOkClicked. For example, two items whose Rare values are 2 and 3 give 100 + 150 =
		// 250.
		int coins = league.coins, sold = offered.Take (2).Sum (e => 50 * (int)e.rare);		// getEquipSellCoin at level 0
		Assert.Equal (sold.ToString (), GameRun.Label ("EquipSellConfirmDlg(Clone)/coinText"));

		GameRun.Console ("send EquipSellConfirmDlg(Clone) OnBtnOkClicked\nwait 2");
		Assert.Equal (coins + sold, league.coins);
		// A finished sale closes the sell dialog, and the list is rebuilt without the sold items,
		// with its count matching the league's table again.
		Assert.Null (GameRun.Find<EquipSellDlg> ("EquipSellDlg(Clone)"));
		List<string> left = GameRun.ItemsShown<Equip> (List + "/panel/grid").Select (e => e.uid).ToList ();
		Assert.Equal (league.equipHashtable.Count, left.Count);
		Assert.DoesNotContain (offered [0].uid, left);
		Assert.DoesNotContain (offered [1].uid, left);
	}

	[Fact]
	public void AWornItemIsShownChangedUnequippedAndForged ()
	{
		GameRun.SignIn ();
		Character first = league.team [0];
		// The first team member's weapon, looked up by uid. Tab2 opens the team dialog, and
		// onEquip0Clicked opens the info for slot 0, the weapon.
		Equip weapon = (Equip)league.equipHashtable [first.equipWeaponUid];
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onEquip0Clicked\nwait 1");
		Assert.Equal (weapon.name, GameRun.Label ("EquipInfoDlg(Clone)/nameText"));
		// Power is shown with a leading plus sign.
		Assert.Equal ("+" + weapon.power, GameRun.Label ("EquipInfoDlg(Clone)/powerText"));

		GameRun.Console ("send EquipInfoDlg(Clone) OnBtnChangeClicked\nwait 1");
		List<Equip> offered = GameRun.ItemsShown<Equip> ("EquipSelectDlg(Clone)/panel/grid");
		// The change list leaves out the item already worn in that slot.
		Assert.DoesNotContain (weapon, offered);
		GameRun.Console ("send EquipSelectDlg(Clone)/panel/grid/000/EquipDetailCell(Clone) cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 2");
		// Confirming the first offer puts its uid in the weapon slot, renames the team dialog's
		// slot and closes the info dialog.
		Assert.Equal (offered [0].uid, first.equipWeaponUid);
		Assert.Equal (offered [0].name, GameRun.Label ("TeamInfoDlg(Clone)/equips0/label"));
		Assert.Null (GameRun.Find<EquipInfoDlg> ("EquipInfoDlg(Clone)"));

		// The attack text is saved before unequipping, so a change can be seen without knowing how
		// attack is worked out.
		string atk = GameRun.Label ("TeamInfoDlg(Clone)/cAtkText");
		GameRun.Console ("send TeamInfoDlg(Clone) onEquip0Clicked\nwait 1\nsend EquipInfoDlg(Clone) OnBtnUnequipedClicked\nwait 2");
		// Unequipping clears the uid to null and hides the label of the slot's Thumbnail.
		Assert.Null (first.equipWeaponUid);
		Assert.False (GameRun.Find<Thumbnail> ("TeamInfoDlg(Clone)/equips0").label.gameObject.activeSelf);
		Assert.NotEqual (atk, GameRun.Label ("TeamInfoDlg(Clone)/cAtkText"));

		// Slot 1 holds the armour: forging from its info dialog opens the forge on that item and
		// closes the info dialog.
		GameRun.Console ("send TeamInfoDlg(Clone) onEquip1Clicked\nwait 1\nsend EquipInfoDlg(Clone) OnBtnForgeClicked\nwait 1");
		Assert.Equal (((Equip)league.equipHashtable [first.equipArmorUid]).name, GameRun.Label ("EquipForgeDlg(Clone)/nameText"));
		Assert.Null (GameRun.Find<EquipInfoDlg> ("EquipInfoDlg(Clone)"));
	}

	// With the server gone every request fails in transport and its error callback takes the loading mask down.
	[Fact]
	public void WithTheServerDownForgingSellingAndUnequippingTakeTheMaskDown ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu3\nwait 1\nsend " + List + "/panel/grid/000/EquipDetailCell(Clone) OnBtnForgeClicked\nwait 1");
		// The server is stopped only after the forge dialog has opened, so that only the forge
		// request itself fails.
		GameRun.StopServer ();
		GameRun.Console ("click EquipForgeDlg(Clone)/forgeBtn\nwait 1");
		Assert.False (CommonMask.isShown);

		// Goes back to the list and runs a full sale of the first offer, whose confirm request
		// fails in the same way.
		GameRun.Console ("send EquipForgeDlg(Clone) OnBtnBackClicked\nwait 1\nsend " + List + " OnBtnSellClicked\nwait 1\n"
			+ "send EquipSellDlg(Clone)/panel/grid/000/EquipDetailCell(Clone) cellClicked\nsend EquipSellDlg(Clone) OnBtnOKClicked\nwait 1\n"
			+ "send EquipSellConfirmDlg(Clone) OnBtnOkClicked\nwait 1");
		Assert.False (CommonMask.isShown);

		// The last failing request is the unequip from the team dialog.
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab2\nwait 1\nsend TeamInfoDlg(Clone) onEquip0Clicked\nwait 1\nsend EquipInfoDlg(Clone) OnBtnUnequipedClicked\nwait 1");
		Assert.False (CommonMask.isShown);
	}

	[Fact]
	public void TheTavernShowsItsEventPagesAndTappingAnEventOrSwipingMovesToItsPage ()
	{
		GameRun.SignIn ();
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1");
		UICenterOnChild pages = GameRun.Find<UICenterOnChild> (Tavern.TrimEnd ('/'));
		DailyEventBar bar = GameRun.Find<DailyEventBar> ("IzakayaDlg(Clone)/dailyEventBar");
		// The page names carry their order; only the carpenter page is a prefab clone.
		Assert.Equal (new[] { "1.Pray", "2.Peach", "3.CarpenterHome(Clone)" }, Enumerable.Range (0, 3).Select (i => pages.transform.GetChild (i).name));
		Assert.Equal ("Icon_Izakaya_3", GameRun.Find<UISprite> ("IzakayaDlg(Clone)/dailyEventBar/grid/002/DailyEventBarCell(Clone)/icon").spriteName);
		// The tavern opens on the third page, and the bar's index counts from 0, so it reads 2.
		Assert.Equal ("3.CarpenterHome(Clone)", pages.hotCellGo.name);
		Assert.Equal (2, bar.GetSelectedIndex ());
		Assert.Equal ("Stormcleaver", GameRun.Label (Tavern + "3.CarpenterHome(Clone)/panel/grid/000/CarpenterDetailCell(Clone)/equipName"));

		// Tapping the first bar cell must move hotCellGo and the bar's selection together, and the
		// swipe below must do the same.
		GameRun.Console ("send IzakayaDlg(Clone)/dailyEventBar/grid/000/DailyEventBarCell(Clone) OnClicked\nwait 1");
		Assert.Equal ("1.Pray", pages.hotCellGo.name);
		Assert.Equal (0, bar.GetSelectedIndex ());
		GameRun.Console ("drag " + Tavern + "1.Pray -1037 0\nwait 1");		// a swipe to the next page
		Assert.Equal ("2.Peach", pages.hotCellGo.name);
		Assert.Equal (1, bar.GetSelectedIndex ());
	}

	// The seeded blueprint takes a Reed Spear, an Ember Blade and 2 blue crystals (of 4).
	[Fact]
	public void GodForgeBuildsTheBlueprintOnceBothMaterialsArePicked ()
	{
		GameRun.SignIn ();
		string cell = Tavern + "3.CarpenterHome(Clone)/panel/grid/000/CarpenterDetailCell(Clone)";
		// Building uses up two owned materials and adds the product, so the table ends at owned −
		// 2 + 1 = owned − 1.
		int owned = league.equipHashtable.Count;
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1\nsend " + cell + " OnBuildMaterialSprite1Clicked\nwait 1");
		// The first material slot lists only Reed Spears.
		Assert.All (GameRun.ItemsShown<Equip> ("EquipSelectDlg(Clone)/panel/grid"), e => Assert.Equal ("Reed Spear", e.name));
		GameRun.Console ("send EquipSelectDlg(Clone)/panel/grid/000/EquipDetailCell(Clone) cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		// With only one material picked, the build button stays off.
		Assert.False (On (cell + "/Btn"));

		GameRun.Console ("send " + cell + " OnBuildMaterialSprite2Clicked\nwait 1\n"
			+ "send EquipSelectDlg(Clone)/panel/grid/000/EquipDetailCell(Clone) cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		Assert.True (On (cell + "/Btn"));

		GameRun.Console ("click " + cell + "/Btn\nwait 2");
		// The bonus dialog carries the localized success title and the built item.
		Assert.Equal (Localization.Localize ("CarpenterSuccess"), GameRun.Label ("GameBonusDlg(Clone)/titleText"));
		Assert.Equal ("Stormcleaver", GameRun.Label ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)/nameText"));
		// The built blueprint leaves carpenterList; once the bonus dialog is closed, the carpenter
		// grid has no cells left.
		Assert.Empty (Singleton<GameData>.Instance.carpenterList);
		Assert.Equal (owned - 1, league.equipHashtable.Count);
		Assert.Contains (league.readonlyEquipList, e => e.name == "Stormcleaver");

		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nwait 1");
		Assert.Equal (0, GameRun.Find<DynamicGrid> (Tavern + "3.CarpenterHome(Clone)/panel/grid").transform.childCount);
	}

	[Fact]
	public void DeletingABlueprintAsksFirstAndKeepsItOnCancel ()
	{
		GameRun.SignIn ();
		string cell = Tavern + "3.CarpenterHome(Clone)/panel/grid/000/CarpenterDetailCell(Clone)";
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1\nsend " + cell + " onDeleteBtnClicked\nwait 1");
		// Deleting first asks in PromptEvent2Dlg with the localized question.
		Assert.Equal (Localization.Localize ("DeleteCarpenterCell"), GameRun.Label ("PromptEvent2Dlg(Clone)/desc"));
		GameRun.Console ("send PromptEvent2Dlg(Clone) OnBtnCancleClicked\nwait 1");
		// Cancelling keeps the one seeded blueprint.
		Assert.Single (Singleton<GameData>.Instance.carpenterList);

		// Confirming removes it from the data and from the grid.
		GameRun.Console ("send " + cell + " onDeleteBtnClicked\nwait 1\nsend PromptEvent2Dlg(Clone) OnBtnOkClicked\nwait 2");
		Assert.Empty (Singleton<GameData>.Instance.carpenterList);
		Assert.Equal (0, GameRun.Find<DynamicGrid> (Tavern + "3.CarpenterHome(Clone)/panel/grid").transform.childCount);
	}

	// A boss mission won from another device brings a second Stormcleaver blueprint, of the same recipe as the first: an
	// equip picked in one cell leaves the other. With the server gone then, building and deleting a blueprint, praying and
	// the peach take the mask down (at 12:00 the pray and peach windows are open).
	[Fact]
	public void TwoBlueprintsOfOneRecipeShareNoEquipAndWithTheServerDownTheTavernTakesTheMaskDown ()
	{
		// The server is started on its own rather than through SignIn, so that the mission can be
		// posted before the game loads the account.
		GameRun.StartServer ("--time", "12:00");
		// Posted straight to the server as another client would, so that EnterGame then loads the
		// account with the second blueprint.
		GameRun.Server ("mission", "u=10001&s=1&e=4");
		GameRun.EnterGame ();
		string cells = Tavern + "3.CarpenterHome(Clone)/panel/grid/", first = cells + "000/CarpenterDetailCell(Clone)", second = cells + "001/CarpenterDetailCell(Clone)";
		// The pick step waits for the select dialog, takes its first item, confirms, and ends in a
		// newline so that another command can follow it.
		string pick = "\nwait 1\nsend EquipSelectDlg(Clone)/panel/grid/000/EquipDetailCell(Clone) cellClicked\nsend EquipSelectDlg(Clone) OnBtnOKClicked\nwait 1\n";
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1\nsend " + first + " OnBuildMaterialSprite1Clicked\nwait 1\nsend EquipSelectDlg(Clone) onSortAs");
		List<Equip> spears = GameRun.ItemsShown<Equip> ("EquipSelectDlg(Clone)/panel/grid");		// the list by typeid sorts
		// The sorted list must still hold exactly the league's Reed Spears.
		Assert.Equal (league.readonlyEquipList.Count (e => e.name == "Reed Spear"), spears.Count);
		Assert.All (spears, e => Assert.Equal ("Reed Spear", e.name));
		GameRun.Console (pick + "send " + first + " OnBuildMaterialSprite2Clicked" + pick);
		Assert.True (On (first + "/Btn"));
		GameRun.Console ("send " + second + " OnBuildMaterialSprite1Clicked" + pick + "send " + second + " OnBuildMaterialSprite2Clicked" + pick);
		// Filling the second cell takes the picks the first cell held, so the first cell's button
		// turns off again.
		Assert.False (On (first + "/Btn"));
		Assert.True (On (second + "/Btn"));

		GameRun.StopServer ();
		// Each action is checked on its own after the stop, so a step that leaves the mask up is
		// the one whose assert fails.
		GameRun.Console ("click " + second + "/Btn\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("send " + first + " onDeleteBtnClicked\nwait 1\nsend PromptEvent2Dlg(Clone) OnBtnOkClicked\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("click " + Tavern + "1.Pray/prayImgBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("click " + Tavern + "2.Peach/peachImgBtn\nwait 1");
		Assert.False (CommonMask.isShown);
	}

	// The known account prayed yesterday: today's window is open, and its third day in a row brings a character.
	[Fact]
	public void PrayingInTheDaysWindowBringsTheBonusAndShutsTheShrineTillTomorrow ()
	{
		// Signed in as the known account with the server clock at 12:00.
		GameRun.SignIn ("1001", "--time", "12:00");
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1");
		Assert.True (On (Tavern + "1.Pray/prayImgBtn"));
		// While the window is open, dayLeftLabel shows the localized text for today's bonus.
		Assert.Equal (Localization.Localize ("PrayBonusToday"), GameRun.Label (Tavern + "1.Pray/dayLeftLabel"));

		GameRun.Console ("click " + Tavern + "1.Pray/prayImgBtn\nwait 2");
		Assert.Equal (Localization.Localize ("PraySuccess"), GameRun.Label ("GameBonusDlg(Clone)/titleText"));
		Assert.NotNull (GameRun.Find<GameBonusDetailCell> ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)"));
		// A streak of two days before today plus today's prayer makes 3.
		Assert.Equal (3, league.liContiniousPrayCounter);
		Assert.False (On (Tavern + "1.Pray/prayImgBtn"));
		// From 12:00 the next day is 12 hours away; the seconds the test has taken leave 11:59 and
		// some seconds.
		Assert.Contains (" 11:59:", GameRun.Label (Tavern + "1.Pray/timeLeftLabel"));
	}

	// 11:00 opens the first peach window (till 13:00); the next one opens at 19:00.
	[Fact]
	public void APeachInItsWindowSetsTheEnergyAndTheNextWindowFollows ()
	{
		GameRun.SignIn ("1001", "--time", "11:00");
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1");
		Assert.True (On (Tavern + "2.Peach/peachImgBtn"));
		// The window runs from 11:00 to 13:00, so just after 11:00 the countdown reads 01:59 and
		// some seconds.
		Assert.StartsWith ("01:59:", GameRun.Label (Tavern + "2.Peach/peachRemaindTime"));
		int energy = league.energy;

		GameRun.Console ("click " + Tavern + "2.Peach/peachImgBtn\nwait 2");
		Assert.NotNull (GameRun.Find<PeachConfirmDlg> ("PeachConfirmDlg(Clone)"));
		// Energy has already risen by 20 while the confirm dialog is still open.
		Assert.Equal (energy + 20, league.energy);

		GameRun.Console ("send PeachConfirmDlg(Clone) onOkBtnClicked\nwait 1");
		Assert.False (On (Tavern + "2.Peach/peachImgBtn"));
		Assert.Equal (Localization.Localize ("PeachTimeWindow_notin"), GameRun.Label (Tavern + "2.Peach/peachRemaindLabel"));
		// The next window opens at 19:00, which from just after 11:00 leaves 07:59 and some
		// seconds.
		Assert.StartsWith ("07:59:", GameRun.Label (Tavern + "2.Peach/peachRemaindTime"));

		// signed in again in the same window, the eaten peach is not offered again
		GameRun.EnterGame ();
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1");
		// The peach button stays off after a fresh start in the same window.
		Assert.False (On (Tavern + "2.Peach/peachImgBtn"));
	}

	// A new player owns no equipment, and its first prayer brings nothing.
	[Fact]
	public void ANewPlayerSeesTheEmptyListPromptAndAPrayerWithNothingPrompts ()
	{
		GameRun.StartServer ();
		// App id 7001 is not the known account, so the game goes through account creation.
		GameRun.Start ("7001");
		// The sign-up types a name in the boot dialog, skips the intro, picks a clan and a first
		// character, then takes the daily reward, closes the notices and opens the equipment list.
		GameRun.Console ("wait 8\ntype BootDlg(Clone)/accountInput Rowan\nsend BootDlg(Clone) onLoginBtnClicked\nwait 20\n"
			+ "send GameIntroductionDlg(Clone) onBtnSkipClicked\nwait 1\nsend SelectClanDlg(Clone) onGodClanSelected true\nsend SelectClanDlg(Clone) onOkBtnClicked\nwait 1\n"
			+ "send FirstCharacterSelectedDlg(Clone) onCell0Clicked true\nsend FirstCharacterSelectedDlg(Clone) onOkBtnClicked\nwait 8\n"
			+ "send ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nwait 1\nsend AnnouncementDlg(Clone) onCloseClicked\nsend HomePageDlgPrefab(Clone) onMenu3\nwait 1");
		// An empty list shows the localized prompt instead of cells.
		Assert.Equal (Localization.Localize ("EquipListDlg_NULL"), GameRun.Label (List + "/promptText"));

		// OnPrayBtnClicked is sent to the pray page directly rather than clicking its button.
		GameRun.Console ("click /UIRoot/Panel/MainMenu/Grid/Tab4\nwait 1\nsend " + Tavern + "1.Pray OnPrayBtnClicked\nwait 2");
		// (the reminders of DlgManager.FixedUpdate show PromptEventDlg too)
		Assert.Contains (Object.FindObjectsOfType (typeof (PromptEventDlg)), d => ((PromptEventDlg)d).desc.text == Localization.Localize ("PrayPrompt"));
		// A prayer that brings nothing opens no bonus dialog.
		Assert.Null (GameRun.Find<GameBonusDlg> ("GameBonusDlg(Clone)"));
	}
}
