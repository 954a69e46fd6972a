/*
 * Signs in through GameRun, opens screens by sending handlers or clicking buttons, then compares
 * labels with the League read from GameData. GameRun.CellOf and ItemsShown map between a grid's
 * cells and the items behind them, so tests find a cell by its content rather than its index. Rook
 * builds a second player on the server alone, and Preview wraps the open, check and close of the
 * card preview. Each test that stops the server checks that the failed requests leave CommonMask
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The summon, store, cash, card preview, trump, raid, backpack and collection jobs, played on the known account (app id
// 1001, uid 10001) against a fresh server stand-in each. A second player, Rook (app id 7007), plays on the server directly.
public class SummonShopJobsTests
{
	/// <summary>
	/// Grid paths used below: the raid page's clip grid and the first rival cell of the rival list.
	/// </summary>
	const string Raid = "RaidDlg(Clone)/trumpClipsPage/grid", Rivals = "RaidChipListDlg(Clone)/grid/000/RaidChipDetaiCell(Clone)";
	/// <summary>
	/// Grid paths of the backpack, the collection book and the store goods.
	/// </summary>
	const string Bpack = "BpackDlg(Clone)/panel/grid", Book = "GuideBookDlg(Clone)/panel/grid", Store = "GameStoreDlg(Clone)/goodsPanel/grid";

	/// <summary>
	/// Read through the singleton on every use, so it always gives the league that the latest
	/// sign-in loaded.
	/// </summary>
	static League league { get { return Singleton<GameData>.Instance.myLeague; } }

	// Rook: a new player past the tutorial whose team is the rare A character of a free top summon.
	static string Rook ()
	{
		// The server call returns parsed JSON; the account's uid keys every later call.
		string uid = (string)GameRun.Server ("createAccount", "name=Rook&devid=d&passwd=7007&cpa=7007") ["account"] ["uid"];
		GameRun.Server ("createPlayer", "uid=" + uid + "&clan=1&cid=0");
		// Summons with t=c and p=0 and keeps the new character's uid for the team.
		string c = (string)GameRun.Server ("summon", "u=" + uid + "&t=c&p=0") ["char"] ["uid"];
		// The team JSON maps slot 1 to the summoned character and is escaped because it travels in
		// the query string.
		GameRun.Server ("confteam", "u=" + uid + "&t=" + Uri.EscapeDataString ("{\"1\":\"" + c + "\"}"));
		GameRun.Server ("saveProgress", "u=" + uid + "&d=0,0,0,0,0,0,0,0,0,2,14,0,0,0,0");
		return uid;
	}

	// The known account owns the first rare A character (tier c's first), so the free top summon gives it mind; the
	// next, paid at the Lua cost the button enables at, brings the second one into the league and a trump (TrumpData's first).
	[Fact]
	public void SummonsShowTheirLuaCostsAndGiveMindForAnOwnedCharacterOrANewOne ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send MainMenu onMenuSummonClicked true\nwait 1");
		// The junior, middle and senior cost labels read 8, 80 and 240.
		Assert.Equal (new[] { "8", "80", "240" }, new[] { "junior", "middle", "senior" }.Select (s => GameRun.Label ("SummonDlg(Clone)/" + s + "CostCash")));
		// The free marker is shown, so the first senior summon costs nothing.
		Assert.True (GameRun.IsShown ("SummonDlg(Clone)/seniorFreeObj"));
		Character sage = league.readonlyCharacterList.Single (c => c.name == "Aurora Sage");
		float mind = sage.mind;
		// Snapshots taken before summoning, so each change below is checked as a difference.
		int count = league.allCharacters.Count, cash = league.cash, trumps = league.trumpHashtable.Count;

		GameRun.Console ("click SummonDlg(Clone)/seniorBtn\nwait 3");
		Assert.Equal ("Aurora Sage", GameRun.Label ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)/nameText"));
		Assert.True (GameRun.IsShown ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)/isMindObj"));
		// Aurora Sage is already owned, so it is not added again: its mind rises by 200 and the
		// character count stays the same.
		Assert.Equal (mind + 200, sage.mind);
		Assert.Equal (count, league.allCharacters.Count);
		// The senior timer now counts down to the next free summon.
		Assert.EndsWith ("(until free)", GameRun.Label ("SummonDlg(Clone)/seniorTime"));

		// Closing the bonus and clicking again makes the paid senior summon.
		GameRun.Console ("send GameBonusDlg(Clone) OnOkBtnClicked\nclick SummonDlg(Clone)/seniorBtn\nwait 3");
		Assert.Equal ("Abyss Tyrant", GameRun.Label ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)/nameText"));
		Assert.Contains (league.readonlyCharacterList, c => c.name == "Abyss Tyrant");
		Assert.Equal (count + 1, league.allCharacters.Count);
		// The cash drops by 240, the senior cost shown earlier.
		Assert.Equal (cash - 240, league.cash);
		// The second bonus cell is the trump this summon also gives.
		Assert.Equal ("Iron Bark", GameRun.Label ("GameBonusDlg(Clone)/grid/001/GameBonusDetailCell(Clone)/nameText"));
		Assert.Equal (trumps + 1, league.trumpHashtable.Count);
	}

	// A potion (ids above 10) is bought in any number, set with + and - held down; the extra-shop equip (stock 1) goes
	// from the list and joins the league under its uid.
	[Fact]
	public void TheStoreSellsACountedPropAndTheLastOfAnExtraGood ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send MainMenu onMenuStoreClicked true\nwait 1");
		// CellOf finds the cell by its goods, so the test does not depend on the store's order.
		GameRun.Console ("click " + GameRun.CellOf<StoreGoods> (Store, g => g.name == "XP Potion") + "/purBtn\nwait 1");
		string add = "\nsend PurchasePropDlg(Clone)/btnAdd OnPress true\nsend PurchasePropDlg(Clone)/btnAdd OnPress false";
		// Two presses on + and one on - give a count of 2, so the count starts at 1.
		GameRun.Console (add + add + "\nsend PurchasePropDlg(Clone)/btnSubtract OnPress true\nsend PurchasePropDlg(Clone)/btnSubtract OnPress false");
		// Two potions cost 40, which is 20 cash each.
		Assert.Equal (new[] { "2", "40" }, new[] { GameRun.Label ("PurchasePropDlg(Clone)/countTxt"), GameRun.Label ("PurchasePropDlg(Clone)/price") });
		int cash = league.cash, potions = league.xpPotion, coins = league.coins;
		GameRun.Console ("click PurchasePropDlg(Clone)/okBtn\nwait 1");
		Assert.Equal ("Purchase complete!", GameRun.Label ("PromptEventDlg(Clone)/desc"));
		// The cash drops by the price shown and the potions rise by the count shown.
		Assert.Equal (new[] { cash - 40, potions + 2 }, new[] { league.cash, league.xpPotion });

		// Goods id 2 is the extra-shop equip with a stock of 1.
		string spear = GameRun.CellOf<StoreGoods> (Store, g => g.id == 2);
		string name = GameRun.Label (spear + "/name");
		int equips = league.readonlyEquipList.Count (e => e.name == name);
		GameRun.Console ("send PromptEventDlg(Clone) OnBgClicked\nclick " + spear + "/purBtn\nwait 1");
		// With one left in stock the + button is disabled.
		Assert.False (GameRun.Find<UIImageButton> ("PurchasePropDlg(Clone)/btnAdd").isEnabled);
		GameRun.Console ("click PurchasePropDlg(Clone)/okBtn\nwait 1");
		// Sold out, its cell is gone from the store grid.
		Assert.Null (GameRun.CellOf<StoreGoods> (Store, g => g.id == 2));
		// This good is paid in coins (500), not in cash.
		Assert.Equal (coins - 500, league.coins);
		Assert.Equal (equips + 1, league.readonlyEquipList.Count (e => e.name == name));
		// Every key in equipHashtable equals the uid of the equip stored under it, including the
		// new one.
		Assert.All (league.equipHashtable.Keys.Cast<string> (), uid => Assert.Equal (uid, ((Equip)league.equipHashtable [uid]).uid));
	}

	// With the server gone every request fails in transport and its error callback takes the loading mask down.
	[Fact]
	public void WithTheServerDownOpeningABoxSummoningAndBuyingTakeTheMaskDown ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu4\nwait 1");
		// The server stops only after the backpack is open, so only the actions below fail.
		GameRun.StopServer ();
		GameRun.Console ("click " + GameRun.CellOf<BpackItem> (Bpack, i => i.use == "Open") + "/openBtn\nwait 1");
		Assert.False (CommonMask.isShown);

		GameRun.Console ("send MainMenu onMenuSummonClicked true\nwait 1\nclick SummonDlg(Clone)/seniorBtn\nwait 1");
		Assert.False (CommonMask.isShown);

		// a potion (id above 10), then the extra-shop equip
		GameRun.Console ("send MainMenu onMenuStoreClicked true\nwait 1");
		GameRun.Console ("click " + GameRun.CellOf<StoreGoods> (Store, g => g.name == "XP Potion") + "/purBtn\nwait 1\nclick PurchasePropDlg(Clone)/okBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		GameRun.Console ("click " + GameRun.CellOf<StoreGoods> (Store, g => g.id == 2) + "/purBtn\nwait 1\nclick PurchasePropDlg(Clone)/okBtn\nwait 1");
		Assert.False (CommonMask.isShown);
	}

	[Fact]
	public void APackGoesToBillingWhichAnswersUnpaidSoOnlyAPaidOneAddsCash ()
	{
		GameRun.SignIn ();
		// The second cash pack cell; its text pairs 30 RMB with 300 cash.
		const string pack = "PurchaseDlg/grid/001/PurchaseDetailCell(Clone)";
		GameRun.Console ("send MainMenu onMenuStoreClicked true\nwait 1\nsend GameStoreDlg(Clone) OnPurchaseBtnClicked\nwait 1");
		Assert.Equal ("30 RMB = 300CH", GameRun.Label (pack + "/text"));
		int cash = league.cash;
		// AndroidJavaObject.paid is false here, so billing answers unpaid and the cash stays the
		// same.
		GameRun.Console ("send " + pack + " onPurchaseBtnClicked\nwait 3");
		Assert.Equal (cash, league.cash);

		// Set for this purchase only and reset in finally, so a failed step cannot leave later
		// tests paid.
		AndroidJavaObject.paid = true;
		try {
			GameRun.Console ("send " + pack + " onPurchaseBtnClicked\nwait 3");
		} finally {
			AndroidJavaObject.paid = false;
		}
		Assert.Equal (cash + 300, league.cash);
		// The top bar's cash label shows the new total as well.
		Assert.Equal ("" + (cash + 300), GameRun.Label ("LeagueInfo/cashText"));
	}

	// Opens the preview from a cell, checks which group of lines it shows and closes it; gives the name it shows.
	static string Preview (string cell, string handler, string group)
	{
		// handler is the cell's own handler name, which is sent rather than clicked.
		GameRun.Console ("send " + cell + " " + handler + "\nwait 1");
		// group names the attribute lines that must be visible: the character, trump or equip
		// group.
		Assert.True (GameRun.IsShown ("PreviewInfoDlg(Clone)/" + group));
		string name = GameRun.Label ("PreviewInfoDlg(Clone)/name");
		// The preview is closed before returning, so the caller goes on from the screen below it.
		GameRun.Console ("send PreviewInfoDlg(Clone) OnBackClicked\nwait 1");
		return name;
	}

	[Fact]
	public void EveryPlaceOpensThePreviewOfItsCard ()
	{
		GameRun.SignIn ();
		// The attribute groups the preview shows for characters, trumps and equips; the raid's
		// trump clips also use the trump group.
		string chars = "attributeObj/charAttributeObj", trumps = "ET_AttributeObj/trump_AttributeObj", equips = "ET_AttributeObj/equip_AttributeObj";
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu1\nwait 1");
		// In each list, the first item shown must be the card the preview names.
		Assert.Equal (GameRun.ItemsShown<Character> ("CharacterListDlg(Clone)/panel/grid") [0].name, Preview ("CharacterListDlg(Clone)/panel/grid/000/CharacterDetailCell(Clone)", "OnCharacterIconClicked", chars));
		GameRun.Console ("send CharacterListDlg(Clone) OnBtnBackClicked\nwait 1\nsend HomePageDlgPrefab(Clone) onMenu2\nwait 1");
		Assert.Equal (GameRun.ItemsShown<Trump> ("TrumpListDlg(Clone)/panel/grid") [0].name, Preview ("TrumpListDlg(Clone)/panel/grid/000/TrumpDetailCell(Clone)", "OnTrumpIconClicked", trumps));
		GameRun.Console ("send TrumpListDlg(Clone) OnBtnBackClicked\nwait 1\nsend HomePageDlgPrefab(Clone) onMenu3\nwait 1");
		Assert.Equal (GameRun.ItemsShown<Equip> ("EquipListDlgPrefab(Clone)/panel/grid") [0].name, Preview ("EquipListDlgPrefab(Clone)/panel/grid/000/EquipDetailCell(Clone)", "OnEquipIconClicked", equips));
		GameRun.Console ("send EquipListDlgPrefab(Clone) OnBtnBackClicked\nwait 1\nsend HomePageDlgPrefab(Clone) onBtn5\nwait 1");
		Assert.Equal (GameRun.ItemsShown<TrumpDef> (Raid) [0].name, Preview (Raid + "/000/RaidDetailCell(Clone)", "OnTrumpClipIconClicked", trumps));
		GameRun.Console ("send RaidDlg(Clone) OnBtnBackClicked\nwait 1\nsend HomePageDlgPrefab(Clone) onBtn2\nwait 1");
		Assert.Equal ("Aurora Sage", Preview (GameRun.CellOf<GuideBookItem> (Book, i => i.charDef.name == "Aurora Sage"), "OnIconClicked", chars));
		GameRun.Console ("click GuideBookDlg(Clone)/tabs/trump\nwait 1");
		Assert.Equal ("Sun Mirror", Preview (GameRun.CellOf<GuideBookItem> (Book, i => i.trumpDef.name == "Sun Mirror"), "OnIconClicked", trumps));
		GameRun.Console ("click GuideBookDlg(Clone)/tabs/equip\nwait 1");
		// The equip tab picks the first owned definition, since only owned ones show their name.
		string owned = GameRun.ItemsShown<GuideBookItem> (Book).First (i => i.equipDef.isOwned).equipDef.name;
		Assert.Equal (owned, Preview (GameRun.CellOf<GuideBookItem> (Book, i => i.equipDef.name == owned), "OnIconClicked", equips));
		GameRun.Console ("send MainMenu onMenuIzakayaClicked true\nwait 1");
		// The forge's first cell previews the equip it makes, and its equipName label must match.
		string forge = "IzakayaDlg(Clone)/eventsViewPanel/eventsViewGrid/3.CarpenterHome(Clone)/panel/grid/000/CarpenterDetailCell(Clone)";
		Assert.Equal (GameRun.Label (forge + "/equipName"), Preview (forge, "onTargetEquipClicked", equips));
		GameRun.Console ("send MainMenu onMenuStoreClicked true\nwait 1");
		// The extra-shop equip previews under the name its store cell shows.
		string spear = GameRun.CellOf<StoreGoods> (Store, g => g.id == 2);
		Assert.Equal (GameRun.Label (spear + "/name"), Preview (spear, "OnStoreGoodSpriteClicked", equips));
	}

	// Iron Bark (worn) is fed the two unworn Cinder Orbs, the only trumps the picker offers: 5 XP each take it to level 2.
	[Fact]
	public void TrumpsSortFilterAndFuseFreeTrumpsIntoATarget ()
	{
		GameRun.SignIn ();
		const string list = "TrumpListDlg(Clone)/panel/grid", pick = "TrumpSelectDlg(Clone)/panel/grid";
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu2\nwait 1");
		List<Trump> shown = GameRun.ItemsShown<Trump> (list);
		// The list shows every trump the league holds.
		Assert.Equal (league.trumpHashtable.Count, shown.Count);
		GameRun.Console ("send TrumpListDlg(Clone) onSortAs\nwait 1");
		// onSortAs reverses the order shown.
		Assert.Equal (Enumerable.Reverse (shown), GameRun.ItemsShown<Trump> (list));

		Trump bark = shown.Single (t => t.name == "Iron Bark");
		// Opens the fuse screen for Iron Bark, then the picker of trumps to feed it.
		GameRun.Console ("send " + GameRun.CellOf<Trump> (list, t => t == bark) + " OnBtnFuseClicked\nwait 1\nsend TrumpFuseDlg(Clone) OnTrumpSpriteClicked\nwait 1");
		List<Trump> fed = GameRun.ItemsShown<Trump> (pick);
		Assert.Equal (new[] { "Cinder Orb", "Cinder Orb" }, fed.Select (t => t.name));
		// None of the trumps offered is in use.
		Assert.DoesNotContain (fed, t => league.getUsingTrumpUidList ().Contains (t.uid));
		// Both cells are picked before OK, which puts them into the fuse.
		GameRun.Console ("send " + pick + "/000/TrumpDetailCell(Clone) cellClicked\nsend " + pick + "/001/TrumpDetailCell(Clone) cellClicked\n"
			+ "send TrumpSelectDlg(Clone) OnBtnOKClicked\nwait 1");
		// The provided-XP label sums the two picks to 10.
		Assert.Equal ("XP provided:10", GameRun.Label ("TrumpFuseDlg(Clone)/provideXp"));

		GameRun.Console ("click TrumpFuseDlg(Clone)/fuseBtn\nwait 3");
		Assert.Equal (new[] { "XP +10pts", "Level +1lv" }, new[] { GameRun.Label ("TrumpFuseDlg(Clone)/afterFuse/xp"), GameRun.Label ("TrumpFuseDlg(Clone)/afterFuse/lv") });
		// The Trump object taken from the list before fusing is now at level 2.
		Assert.Equal (2, bark.xplevel);
		// The fed trumps are used up and removed from the league.
		Assert.DoesNotContain (fed, t => league.trumpHashtable.ContainsKey (t.uid));
		GameRun.Console ("send TrumpFuseDlg(Clone) OnBtnBackClicked\nwait 1");
		// The list shrinks by the two trumps that were used up.
		Assert.Equal (shown.Count - 2, GameRun.ItemsShown<Trump> (list).Count);

		// Unticking the C box in the filter hides trumps of rarity C.
		GameRun.Console ("send TrumpListDlg(Clone) OnBtnFilterClicked\nwait 1\nclick FilterSettingDlg(Clone)/CRareGo/C/box\nsend FilterSettingDlg(Clone) onOKClicked\nwait 1");
		// Compared in the first order shown, what remains is every trump that is not rarity C and
		// was not fed.
		Assert.Equal (shown.Where (t => t.rare != Common.Rare.C && !fed.Contains (t)), GameRun.ItemsShown<Trump> (list).OrderBy (t => shown.IndexOf (t)));
	}

	// The known account holds the clips to merge Cinder Orb (typeid 3); Thunder Drum (7) is raided from a computer player.
	[Fact]
	public void ARaidWinsAClipAndEnoughClipsMergeIntoATrump ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn5\nwait 1");
		// All clip kinds fit on one page.
		Assert.Equal ("1 / 1", GameRun.Label ("RaidDlg(Clone)/pageLabel"));
		// Names are sorted before comparing, so the grid's order is not what is checked.
		Assert.Equal (new[] { "Cinder Orb", "Iron Bark", "Sun Mirror", "Thunder Drum" }, GameRun.ItemsShown<TrumpDef> (Raid).Select (d => d.name).OrderBy (n => n));
		// The button on Thunder Drum (typeid 7) opens its list of rivals, three of them.
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "7") + "/btnMsg\nwait 1");
		Assert.Equal ("Thunder Drum", GameRun.Label ("RaidChipListDlg(Clone)/titleName"));
		Assert.Equal (3, GameRun.ItemsShown<EnemyLeague> ("RaidChipListDlg(Clone)/grid").Count);

		// Raids the first rival, skips the battle and accepts the result.
		GameRun.Console ("send " + Rivals + " OnRaidClicked\nwait 2\nsend BattleDlgPrefab(Clone) onSkipClicked\nwait 3\nsend BattleResultDlgPrefab(Clone) OnBtnOkClicked\nwait 2");
		Assert.Equal ("Thunder Drum(Shard)", GameRun.Label ("RaidChipSuccessDlg(Clone)/trumpClipName"));
		// One Thunder Drum clip is gained, and rage stands at 9 after one raid.
		Assert.Equal (new[] { 1, 9 }, new[] { league.getTrumpClipCount ("7"), league.rage });

		int trumps = league.trumpHashtable.Count;
		GameRun.Console ("send RaidChipSuccessDlg(Clone) OnBtnOkClicked\nwait 1");
		// For Cinder Orb, where enough clips are held, the same button merges them instead of
		// listing rivals.
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "3") + "/btnMsg\nwait 1");
		Assert.Equal ("Cinder Orb", GameRun.Label ("RaidChipSuccessDlg(Clone)/trumpClipName"));
		// The merge adds one trump and uses up every Cinder Orb clip.
		Assert.Equal (new[] { trumps + 1, 0 }, new[] { league.trumpHashtable.Count, league.getTrumpClipCount ("3") });
	}

	// With the server down the raid list, a raid and a merge each take the mask down, and the raid gives back its click.
	[Fact]
	public void WithTheServerDownRaidingListingAndMergingTakeTheMaskDown ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn5\nwait 1");
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "7") + "/btnMsg\nwait 1");
		// The server stops once the rival list is open, so the raid request is the first one to
		// fail.
		GameRun.StopServer ();
		GameRun.Console ("click " + Rivals + "/raidBtn\nwait 1");
		Assert.False (CommonMask.isShown);
		// isClicked is cleared, so the raid button answers again.
		Assert.False (Singleton<GameData>.Instance.isClicked);

		GameRun.Console ("send RaidChipListDlg(Clone) OnBtnReturnClicked\nwait 1");
		// Lists the rivals again with the server down.
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "7") + "/btnMsg\nwait 1");
		Assert.False (CommonMask.isShown);
		// Merges Cinder Orb with the server down.
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "3") + "/btnMsg\nwait 1");
		Assert.False (CommonMask.isShown);
	}

	// Rage spent elsewhere (ten raids from another device): a raid only prompts; once rage is bought, the raid goes on.
	[Fact]
	public void WithoutRageARaidPromptsAndAfterARefillItGoesOn ()
	{
		GameRun.StartServer ();
		// u=10001 is the known account; these ten raids on the server use up its rage before the
		// game starts.
		for (int i = 0; i < 10; i++) GameRun.Server ("raid", "u=10001&s=npc_raid_1&t=7");
		GameRun.EnterGame ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn5\nwait 1");
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "7") + "/btnMsg\nwait 1\nsend " + Rivals + " OnRaidClicked\nwait 2");
		// Instead of a battle, the potion prompt names Rage.
		Assert.Equal ("Rage", GameRun.Label ("PotionPromptDlg(Clone)/potionName"));
		Assert.False (GameRun.IsShown ("BattleDlgPrefab(Clone)"));

		// Closes the prompt, refills rage from the top bar and confirms, then raids again.
		GameRun.Console ("send PotionPromptDlg(Clone) onOkBtnClicked\nsend LeagueInfo OnBtnSupplyRageClicked\nwait 1\nsend PotionSupplyDlg(Clone) OnBtnOkClicked\nwait 1\n"
			+ "send " + Rivals + " OnRaidClicked\nwait 2");
		Assert.True (GameRun.IsShown ("BattleDlgPrefab(Clone)"));
		// This raid leaves rage at 9 after the refill.
		Assert.Equal (9, league.rage);
	}

	// Rook holds five Cinder Orb clips when the known account (having merged its own) lists him, and merges them before
	// the raid: the won raid brings no clip, so RaidChipFailureDlg offers to raid him again.
	[Fact]
	public void AWonRaidWithoutAClipOffersToRaidAgain ()
	{
		GameRun.StartServer ();
		string rook = Rook ();
		// Rook's five Cinder Orb (typeid 3) raids on the server give him the clips.
		for (int i = 0; i < 5; i++) GameRun.Server ("raid", "u=" + rook + "&s=npc_raid_1&t=3");
		GameRun.EnterGame ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn5\nwait 1");
		// The known account first merges its own Cinder Orb clips. With none left, the next click
		// lists the rivals.
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "3") + "/btnMsg\nwait 1\nsend RaidChipSuccessDlg(Clone) OnBtnOkClicked\nwait 1");
		GameRun.Console ("click " + GameRun.CellOf<TrumpDef> (Raid, d => d.typeid == "3") + "/btnMsg\nwait 1");
		// Rook is the first rival listed.
		Assert.Equal ("Rook", GameRun.Label (Rivals + "/name"));

		// Rook merges his clips after being listed and before the raid, so he holds none when he
		// is raided.
		GameRun.Server ("merge", "u=" + rook + "&t=3");
		GameRun.Console ("send " + Rivals + " OnRaidClicked\nwait 2\nsend BattleDlgPrefab(Clone) onSkipClicked\nwait 3\nsend BattleResultDlgPrefab(Clone) OnBtnOkClicked\nwait 2");
		Assert.True (GameRun.IsShown ("RaidChipFailureDlg(Clone)"));
		// The won raid brought no clip.
		Assert.Equal (0, league.getTrumpClipCount ("3"));

		GameRun.Console ("send RaidChipFailureDlg(Clone) OnBtnContinueRaidClicked\nwait 2");
		Assert.True (GameRun.IsShown ("BattleDlgPrefab(Clone)"));
		// The raid against him starts again, and rage is at 8 after two raids.
		Assert.Equal (8, league.rage);
	}

	[Fact]
	public void TheBackpackListsWhatTheLeagueHoldsAndAKeyOpensTheBox ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu4\nwait 1");
		List<BpackItem> items = GameRun.ItemsShown<BpackItem> (Bpack);
		Assert.Equal (new[] { "potion_forge", "potion_passon", "potion_practice", "Icon_28", "key", "crystal_gray", "crystal_green", "crystal_blue", "crystal_purple" },
			items.Select (i => i.spriteId));
		// Sprite ids and counts are compared pairwise in grid order.
		Assert.Equal (new[] { 2, 3, 3, 1, 2, 10, 6, 4, 2 }, items.Select (i => i.count));

		// The box cell is found by its use, "Open"; with a key held, opening it gives the summon
		// bonus.
		GameRun.Console ("send " + GameRun.CellOf<BpackItem> (Bpack, i => i.use == "Open") + " OnOpenBtnClicked\nwait 1");
		Assert.Equal ("Summon rewards", GameRun.Label ("GameBonusDlg(Clone)/titleText"));
		string name = GameRun.Label ("GameBonusDlg(Clone)/grid/000/GameBonusDetailCell(Clone)/nameText");
		// The character won has rarity B or better.
		Assert.True (CharDef.all.Values.Cast<CharDef> ().Single (d => d.name == name).rare >= Common.Rare.B);
		// The box count drops to 0 and the key count to 1, and with no box left the "Open" item is
		// gone from the grid.
		Assert.Equal (new[] { 0, 1 }, new[] { league.mysteryBox, league.mysteryKey });
		Assert.DoesNotContain (GameRun.ItemsShown<BpackItem> (Bpack), i => i.use == "Open");
	}

	// Rook's third arena win brings a box, and he has no key.
	[Fact]
	public void ABoxWithoutAKeyAsksForOne ()
	{
		GameRun.StartServer ();
		string rook = Rook ();
		for (int i = 0; i < 3; i++) GameRun.Server ("challenge", "u=" + rook + "&s=npc_1000");
		// Enters the game with Rook's app id, 7007.
		GameRun.EnterGame ("7007");
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu4\nwait 1");
		GameRun.Console ("send " + GameRun.CellOf<BpackItem> (Bpack, i => i.use == "Open") + " OnOpenBtnClicked\nwait 1");
		// Without a key the key prompt opens and no bonus shows, so the box is kept.
		Assert.True (GameRun.IsShown ("KeyPromptDlg(Clone)"));
		Assert.False (GameRun.IsShown ("GameBonusDlg(Clone)"));
		Assert.Equal (1, league.mysteryBox);
	}

	// Each tab lists every definition of its kind, rarest first; an owned one is named and previews, the rest are "?".
	[Fact]
	public void TheCollectionBookListsEveryDefinitionByRarityAndNamesTheOwnedOnes ()
	{
		GameRun.SignIn ();
		GameRun.Console ("send HomePageDlgPrefab(Clone) onBtn2\nwait 1");
		foreach (string tab in new[] { "char", "trump", "equip" }) {
			GameRun.Console ("click GuideBookDlg(Clone)/tabs/" + tab + "\nwait 1");
			List<GuideBookItem> items = GameRun.ItemsShown<GuideBookItem> (Book);
			// Each tab reads rarity from its own kind of definition.
			Func<GuideBookItem, Common.Rare> rare = i => tab == "char" ? i.charDef.rare : tab == "trump" ? i.trumpDef.rare : i.equipDef.rare;
			// The expected cell text is the name when owned and "?" otherwise.
			Func<GuideBookItem, string> name = i => tab == "char" ? (i.charDef.isOwned ? i.charDef.name : "?")
				: tab == "trump" ? (i.trumpDef.isOwned ? i.trumpDef.name : "?") : (i.equipDef.isOwned ? i.equipDef.name : "?");
			// One item for each definition of that kind.
			Assert.Equal ((tab == "char" ? CharDef.all : tab == "trump" ? TrumpDef.all : EquipDef.all).Count, items.Count);
			// Rarities must already run in descending order.
			Assert.Equal (items.Select (rare).OrderByDescending (r => r), items.Select (rare));
			// Cells are addressed by three-digit index from 000, and each must show the expected
			// text.
			Assert.Equal (items.Select (name), Enumerable.Range (0, items.Count).Select (i => GameRun.Label (Book + "/" + i.ToString ("D3") + "/GuideBookDetailCell(Clone)/name")));
			// At least one definition in each tab is unowned.
			Assert.Contains ("?", items.Select (name));
		}
		GameRun.Console ("click GuideBookDlg(Clone)/tabs/char\nwait 1");
		// An unowned character opens no preview; an owned one does.
		GameRun.Console ("send " + GameRun.CellOf<GuideBookItem> (Book, i => !i.charDef.isOwned) + " OnIconClicked\nwait 1");
		Assert.False (GameRun.IsShown ("PreviewInfoDlg(Clone)"));
		GameRun.Console ("send " + GameRun.CellOf<GuideBookItem> (Book, i => i.charDef.isOwned) + " OnIconClicked\nwait 1");
		Assert.True (GameRun.IsShown ("PreviewInfoDlg(Clone)"));
	}
}
