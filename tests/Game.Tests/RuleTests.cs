using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches under the jobs that no job test takes: level tables at their thresholds, the paused event
// queue, the name rule's edges, the fuse picker's limit, sorting by rarity and by level, the tutorial's spotlight, and
// rewards and refreshes the server stand-in never sends (two of one owned character, a character wearing an equip the
// league doesn't hold yet).
public class RuleTests
{
	static League Me { get { return Singleton<GameData>.Instance.myLeague; } }

	// The package's level table: each level begins at its threshold; the passon rate is the target's and the fed
	// character's rarity, raised by a potion.
	[Fact]
	public void LevelsTurnExactlyAtTheirThresholdsAndAPotionRaisesThePassonRate ()
	{
		StaticData.parseLevelDef (((TextAsset)Resources.Load ("staticData/LvDefData", typeof (TextAsset))).text);

		Assert.Equal (new[] { "1,0,100", "2,100,300" }, new[] { 99, 100 }.Select (xp => StaticData.getLeagueXpLvData (xp).ToString ()));
		Assert.Equal (new[] { "1,0,20", "2,20,100" }, new[] { 19, 20 }.Select (xp => StaticData.getCharXpLvData (xp).ToString ()));
		Assert.Equal (new[] { "1,0,200", "2,200,600" }, new[] { 199.5f, 200f }.Select (m => StaticData.getCharMindLvData (m).ToString ()));
		Assert.Equal (new[] { 0.3f, 0.6f }, new[] { false, true }.Select (p => StaticData.getPassonRate (Common.Rare.A, Common.Rare.B, p)));
	}

	// 595 xp from missions fought elsewhere; Broken Bridge's 25 reach level 4 (600) in the middle of a battle.
	[Fact]
	public void ALeagueLevelUpWaitsInThePausedQueueTillTheBattleCloses ()
	{
		GameRun.StartServer ();
		foreach (string e in new[] { "3", "3", "3", "2", "2", "2", "2", "2" })
			GameRun.Server ("mission", "u=10001&s=1&e=" + e + "&p=0");
		GameRun.EnterGame ();
		GameRun.Console ("send MainMenu onMenuMissionClicked true\nwait 2\nclick MissionDlgPrefab(Clone)/missionPanel/grid/001/MissionCell(Clone)/battleBtn\nwait 1");
		Assert.True (GameRun.IsShown ("BattleDlgPrefab(Clone)"));
		GameRun.Console ("wait 90");
		Assert.True (GameRun.IsShown ("BattleResultDlgPrefab(Clone)"));
		Assert.False (GameRun.IsShown ("LeagueSkillupRewardDlg(Clone)"));

		GameRun.Console ("click BattleResultDlgPrefab(Clone)/okBtn\nwait 2");
		Assert.Equal ("4", GameRun.Label ("LeagueSkillupRewardDlg(Clone)/lv"));
	}

	// A capital or a Han character counts two, any other one; sixteen at most.
	[Fact]
	public void TheNameRuleTakesSixteenCountingCapitalsAndHanAsTwo ()
	{
		GameRun.StartServer ();
		GameRun.Start ("2002");
		GameRun.Console ("wait 4");
		BootDlg boot = GameRun.Find<BootDlg> ("BootDlg(Clone)");
		string[] names = { "ABCDEFGH", "abcdefghijklmnop", "壹贰叁肆伍陆柒捌", "abcdefghijklmnopq", "壹贰叁肆伍陆柒捌a" };
		Assert.Equal (new[] { true, true, true, false, false }, names.Select (n => {
			boot.accountInput.text = n;
			return boot.checkName ();
		}));
	}

	// With the league's trumps all taken off, the fuse picker offers five: it takes four, refuses the fifth, and takes
	// it once a picked one is tapped again.
	[Fact]
	public void TheFusePickerTakesFourAndAFifthOnlyAfterOneIsDropped ()
	{
		GameRun.SignIn ();
		foreach (Character c in Me.team.Where (c => c != null))
			for (int i = 0; i < c.trumpsUidList.Count; i++) c.trumpsUidList [i] = null;
		const string list = "TrumpListDlg(Clone)/panel/grid", pick = "TrumpSelectDlg(Clone)/panel/grid/";
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu2\nwait 1\nsend " + list + "/000/TrumpDetailCell(Clone) OnBtnFuseClicked\nwait 1\n"
			+ "send TrumpFuseDlg(Clone) OnTrumpSpriteClicked\nwait 1");
		List<Trump> offered = GameRun.ItemsShown<Trump> (pick.TrimEnd ('/'));
		TrumpSelectDlg picker = GameRun.Find<TrumpSelectDlg> ("TrumpSelectDlg(Clone)");
		Assert.Equal (5, offered.Count);
		for (int i = 0; i < 5; i++) GameRun.Console ("send " + pick + "00" + i + "/TrumpDetailCell(Clone) cellClicked");

		Assert.Equal (offered.Take (4), picker.GetSelectedTrumps ());
		Assert.False (GameRun.Find<TrumpDetailCell> (pick + "004/TrumpDetailCell(Clone)").checkSprite.enabled);
		GameRun.Console ("send " + pick + "000/TrumpDetailCell(Clone) cellClicked\nsend " + pick + "004/TrumpDetailCell(Clone) cellClicked");
		Assert.Equal (offered.Skip (1), picker.GetSelectedTrumps ());
		Assert.False (GameRun.Find<TrumpDetailCell> (pick + "000/TrumpDetailCell(Clone)").checkSprite.enabled);
	}

	// Rarity first (high or low), the worn before the rest, a higher forge level first among the same rarity.
	[Fact]
	public void SortingByRarityKeepsTheWornFirstAndTheHigherForgeLevelFirst ()
	{
		GameRun.SignIn ();
		List<Equip> all = Me.readonlyEquipList;
		for (int i = 0; i < all.Count; i++) all [i].forgeLv = i % 3;
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu3\nwait 1");
		foreach (string sort in new[] { "RareDs", "RareAs" }) {
			GameRun.Console ("send EquipListDlgPrefab(Clone) OnBtnFilterClicked\nwait 1\nclick FilterSettingDlg(Clone)/CSortingGo/" + sort + "/box\n"
				+ "send FilterSettingDlg(Clone) onOKClicked\nwait 1");
			List<Equip> shown = GameRun.ItemsShown<Equip> ("EquipListDlgPrefab(Clone)/panel/grid");
			int high = sort == "RareDs" ? 1 : -1;
			Func<Equip, string> key = e => e.isEquiped + " " + e.rare + " " + e.forgeLv;
			Assert.Equal (all.Count, shown.Count);
			Assert.Equal (shown.OrderBy (e => !e.isEquiped).ThenByDescending (e => high * (int)e.rare).ThenByDescending (e => e.forgeLv).Select (key), shown.Select (key));
		}
	}

	// Level, low first: the lower forge level or trump level first, the worn still before the rest.
	[Fact]
	public void LevelLowFirstPutsTheLowerEquipAndTrumpLevelsFirst ()
	{
		GameRun.SignIn ();
		for (int i = 0; i < Me.readonlyEquipList.Count; i++) Me.readonlyEquipList [i].forgeLv = i % 3;
		for (int i = 0; i < Me.readonlyTrumpList.Count; i++) Me.readonlyTrumpList [i].xp = i % 3 * Me.readonlyTrumpList [i].def.mergeNeedClips;
		const string lowFirst = "wait 1\nclick FilterSettingDlg(Clone)/CSortingGo/LvAs/box\nsend FilterSettingDlg(Clone) onOKClicked\nwait 1";
		GameRun.Console ("send HomePageDlgPrefab(Clone) onMenu3\nwait 1\nsend EquipListDlgPrefab(Clone) OnBtnFilterClicked\n" + lowFirst);
		List<string> equips = GameRun.ItemsShown<Equip> ("EquipListDlgPrefab(Clone)/panel/grid").ConvertAll (e => !e.isEquiped + " " + e.forgeLv);
		GameRun.Console ("send EquipListDlgPrefab(Clone) OnBtnBackClicked\nwait 1\nsend HomePageDlgPrefab(Clone) onMenu2\nwait 1\nsend TrumpListDlg(Clone) OnBtnFilterClicked\n" + lowFirst);
		List<string> trumps = GameRun.ItemsShown<Trump> ("TrumpListDlg(Clone)/panel/grid").ConvertAll (t => !t.isEquiped + " " + t.xplevel);

		Assert.Equal (Me.readonlyEquipList.Count, equips.Count);
		Assert.Equal (equips.OrderBy (s => s, StringComparer.Ordinal), equips);
		Assert.Equal (Me.readonlyTrumpList.Count, trumps.Count);
		Assert.Equal (trumps.OrderBy (s => s, StringComparer.Ordinal), trumps);
		Assert.Contains ("False 1", trumps);
	}

	// Two of an owned character in one reward, from a battle or a prayer: each turns into mind, and the reward goes on.
	[Fact]
	public void TwoOfAnOwnedCharacterInOneRewardBothTurnIntoMind ()
	{
		GameRun.SignIn ();
		Character owned = Me.readonlyCharacterList [0];
		float mind = owned.mind;
		BattleBonus bonus = new BattleBonus ();
		bonus.characters.Add (new Character { uid = "won1", typeid = owned.typeid });
		bonus.characters.Add (new Character { uid = "won2", typeid = owned.typeid });
		bonus.equipClips = new EquipClips (1, 0, 0, 0);
		int crystals = Me.equipClips.e1;
		new BattleCommand ().settleBonus (true, bonus);
		Assert.Equal (mind + 400, owned.mind);
		Assert.Equal (crystals + 1, Me.equipClips.e1);

		Hashtable json = MiniJsonExtensions.hashtableFromJson (GameRun.Server ("loadPlayer", "u=" + Account.instance.uid) ["player"] ["chars"] [0].ToJsonString ());
		Character prayed = Me.allCharacters [json ["uid"]] as Character;
		mind = prayed.mind;
		Hashtable answer = null;
		new PrayCommand (Account.instance.uid, t => answer = t, null).onComplete (new Hashtable { { "result", new Hashtable {
			{ "bonus", new Hashtable { { "char", new ArrayList { json, json } } } } } } });
		Assert.Equal (mind + 400, prayed.mind);
		Assert.Equal (2, (answer ["bonus"] as BattleBonus).characters.Count);
	}

	// A refreshed character may wear an equip the league has not loaded yet: the rest of it is still read.
	[Fact]
	public void ACharacterRefreshedWithAnEquipNotYetLoadedKeepsTheRest ()
	{
		GameRun.SignIn ();
		Hashtable json = MiniJsonExtensions.hashtableFromJson (GameRun.Server ("loadPlayer", "u=" + Account.instance.uid) ["player"] ["chars"] [0].ToJsonString ());
		Character c = Me.allCharacters [json ["uid"]] as Character;
		json ["xp"] = (double)c.xp + 5;
		json ["equips"] = new ArrayList { "not-loaded-yet" };
		Parser.parseCharacter (json, c);
		Assert.Equal ((int)(double)json ["xp"], c.xp);
		Assert.Null (c.equipWeaponUid);
	}

	// The tutorial's mask: the hole quad (the whole texture) at maskPos, four dark quads over the rest of the screen;
	// moved, it is rebuilt at the next frame.
	[Fact]
	public void TheSpotlightMaskHasItsHoleAtMaskPosAndFollowsItsMoves ()
	{
		Host.Reset ();
		new GameObject ("2D Camera").AddComponent<Camera> ();
		GameObject step = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Step4"));
		step.SetActive (true);
		MaskScreen mask = step.transform.FindChild ("Block").GetComponent<MaskScreen> ();
		mask.maskSizeW = 80;
		mask.maskSizeH = 60;
		foreach (Vector2 at in new[] { new Vector2 (300, 500), new Vector2 (100, 200) }) {
			mask.changeMaskPositon (at.x, at.y);
			Host.Wait (0.1f);
			Mesh m = mask.GetComponent<MeshFilter> ().mesh;
			Assert.Equal (new Vector2 (1, 1), m.uv [3]);
			for (float x = 5; x < Screen.width; x += 10)
				for (float y = 5; y < Screen.height; y += 10) {
					bool inHole = Math.Abs (x - at.x) < 40 && Math.Abs (y - at.y) < 30;
					List<int> quads = Covering (m, x - Screen.width / 2f, y - Screen.height / 2f);
					Assert.True (quads.Count == 1 && (quads [0] == 0) == inHole, x + "," + y);
				}
		}
	}

	// The quads (triangle pairs) of the mesh over a point.
	static List<int> Covering (Mesh m, float x, float y)
	{
		List<int> quads = new List<int> ();
		for (int t = 0; t < m.triangles.Length; t += 3) {
			float[] s = new float[3];
			for (int k = 0; k < 3; k++) {
				Vector3 a = m.vertices [m.triangles [t + k]], b = m.vertices [m.triangles [t + (k + 1) % 3]];
				s [k] = (b.x - a.x) * (y - a.y) - (b.y - a.y) * (x - a.x);
			}
			if ((s.All (v => v >= 0) || s.All (v => v <= 0)) && !quads.Contains (t / 6)) quads.Add (t / 6);
		}
		return quads;
	}
}
