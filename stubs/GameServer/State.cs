// Stands in for the game's server, which is not in the repository; written from the client's calls.
// The in-memory state (accounts, each with its player), the JSON shapes the client's Parser reads, and the seeded account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public class Account
{
	public string Uid, Name, AppId, DevId, Ip;
	public Player Player;
}

public class Char
{
	public string Uid, Typeid;
	public int Xp;
	public float Mind;							// a float, as the client keeps it
	public int[] Pra = new int[4];				// practice totals: hp, atk, def, sp
	public int[] Proposal;						// a practice not yet confirmed
	public string[] Gear = new string[4];		// equip uid by use: 1 weapon, 2 armor, 3 amulet
	public string[] Trumps = new string[3];
}

public class Equip
{
	public string Uid, Typeid;
	public int Level;
	public int Use { get { return Tables.Use (Typeid); } }
	public int Rare { get { return Tables.I (Tables.Equip (Typeid), "rare"); } }
	// baseAtk, plus a tenth of it (1 at least) a forge level
	public int Base { get { int b = Tables.I (Tables.Equip (Typeid), "baseAtk"); return b + Level * Math.Max (1, b / 10); } }
}

public class Trump
{
	public string Uid, Typeid;
	public int Xp;
	public JsonNode Def { get { return Tables.Trump (Typeid); } }
	// As StaticData.getTrumpXpLvData: level i while xp < i*i*c.
	public int Level {
		get {
			int c = Tables.I (Def, "c"), i = 1;
			while (i < 99 && Xp >= i * i * c) i++;
			return i;
		}
	}
	// An active skill's power: p, plus a tenth of it (1 at least) a level.
	public int Power { get { int p = Tables.I (Def, "p"); return p == 0 ? 0 : p + (Level - 1) * Math.Max (1, p / 10); } }
}

public class MissionRecord
{
	public int W, C, D, R;
	public long T;
}

public class Player
{
	public string Uid;
	public int Clan, MaxEnergy = 30, MaxRage = 10, Xp, Rank;
	public int[] Skill = { 1, 1, 1, 1 };		// league skill levels: hp, atk, def, sp
	// cash, coin, energy, rage, reputation, the potions, secretkey (keys), purplechests (boxes), e1..e4 (crystals)
	public Dictionary<string, int> R = new Dictionary<string, int> ();
	public Dictionary<string, int> Clips = new Dictionary<string, int> ();
	public Dictionary<string, Char> Chars = new Dictionary<string, Char> ();
	public Dictionary<string, Equip> Equips = new Dictionary<string, Equip> ();
	public Dictionary<string, Trump> Trumps = new Dictionary<string, Trump> ();
	public string[] Team = new string[8];
	public Dictionary<string, MissionRecord> Missions = new Dictionary<string, MissionRecord> ();
	public Dictionary<string, string> Forges = new Dictionary<string, string> ();		// blueprint uid -> target equip typeid
	public Dictionary<string, string[]> Shop = new Dictionary<string, string[]> ();		// goods uid -> [goods id, typeid]
	public HashSet<string> SeenChars = new HashSet<string> (), SeenEquips = new HashSet<string> (), SeenTrumps = new HashSet<string> ();
	public HashSet<string> RankBonusClaimed = new HashSet<string> ();
	public string Progress, PeachEaten;
	public long Day, LoginDay, PrayDay, ReputationDay, NextEnergy, NextRage;
	public long[] SummonReady = new long[3];
	public int LoginCount, PrayCount, ChallengesLeft = 5, ChallengeWins, MissionWins;
	public Dictionary<string, int> Turn = new Dictionary<string, int> ();		// "next in turn" counters of the fixed rules
}

public static class State
{
	public static List<Account> Accounts = new List<Account> ();
	public static Obj Notify = new Obj ();		// ticker lines of every player: type -> [name, message]
	public static readonly string[] Stat = { "Hp", "Atk", "Def", "Sp" };		// as in the Lua and JSON names
	static int lastUid = 10000;

	public static string NewUid () { return (++lastUid).ToString (); }
	public static long Shift;		// how far the server's clock runs ahead of this machine's (--time)
	public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds () + Shift; } }
	public static long Today { get { return Now - Now % 86400; } }		// the server's day is the UTC day
	public static int Level (Player p) { return Tables.Level ("leagueXpLvDef", p.Xp); }

	// Team slots open with the league level as TeamBarCell2 shows: two, then at 3, 5, 10, 15, 20, 30.
	public static int TeamMax (Player p) { return 2 + new[] { 3, 5, 10, 15, 20, 30 }.Count (lv => lv <= Level (p)); }

	public static Player NewPlayer (string uid, int clan)
	{
		Player p = new Player { Uid = uid, Clan = clan, Day = Today };
		foreach (string r in new[] { "reputation", "forgePotion", "hpPotion", "practicePotion", "xpPotion", "secretkey", "purplechests", "e1", "e2", "e3", "e4" })
			p.R [r] = 0;
		p.R ["cash"] = 100;
		p.R ["coin"] = 1000;
		p.R ["energy"] = p.MaxEnergy;
		p.R ["rage"] = p.MaxRage;
		p.Rank = 1001 + Accounts.Count (a => a.Player != null && a.Player.Rank > 1000);
		return p;
	}

	// A new character; when its typeid is owned already the owned one gains 200 mind instead (as the client does).
	public static Char Give (Player p, string cid, out bool duplicate)
	{
		Char owned = p.Chars.Values.FirstOrDefault (x => x.Typeid == cid);
		Char c = new Char { Uid = NewUid (), Typeid = cid };
		duplicate = owned != null;
		if (duplicate) owned.Mind = Math.Min (owned.Mind + 200, Tables.MaxMind ());
		else p.Chars [c.Uid] = c;
		p.SeenChars.Add (cid);
		return c;
	}

	public static Char Give (Player p, JsonNode def)
	{
		bool duplicate;
		return Give (p, Tables.S (def, "cid"), out duplicate);
	}

	public static Equip AddEquip (Player p, string tid)
	{
		Equip e = new Equip { Uid = NewUid (), Typeid = tid };
		p.SeenEquips.Add (tid);
		return p.Equips [e.Uid] = e;
	}

	public static Trump AddTrump (Player p, string tid)
	{
		Trump t = new Trump { Uid = NewUid (), Typeid = tid };
		p.SeenTrumps.Add (tid);
		return p.Trumps [t.Uid] = t;
	}

	// Takes an equip or a trump off whoever wears it.
	public static void TakeOff (Player p, string uid)
	{
		foreach (Char c in p.Chars.Values) {
			for (int i = 0; i < c.Gear.Length; i++) if (c.Gear [i] == uid) c.Gear [i] = null;
			for (int i = 0; i < c.Trumps.Length; i++) if (c.Trumps [i] == uid) c.Trumps [i] = null;
		}
	}

	public static Char Wearer (Player p, string uid) { return p.Chars.Values.FirstOrDefault (c => c.Gear.Contains (uid) || c.Trumps.Contains (uid)); }

	// The next entry of a list in turn, one counter per rule (the whole table when the list is empty).
	public static JsonNode Next (Player p, string rule, List<JsonNode> list, List<JsonNode> otherwise)
	{
		if (list.Count == 0) list = otherwise;
		int n = p.Turn.GetValueOrDefault (rule);
		p.Turn [rule] = n + 1;
		return list [n % list.Count];
	}

	// The next extra-shop goods, [id, typeid]: ids 1..10 in turn; 1 a key, 2 an equip of rare D or C, 3 one of rare B
	// or A, 4..6 clips of a trump, 7..10 a crystal bag (gray .. purple); the typeids in turn through their tables.
	public static string[] ShopGoods (Player p)
	{
		int id = p.Turn.GetValueOrDefault ("shop") % 10 + 1;
		p.Turn ["shop"] = id;
		List<JsonNode> equips = Tables.Equips.FindAll (e => id == 2 ? Tables.I (e, "rare") <= 2 : Tables.I (e, "rare") >= 3);
		string typeid = id == 1 ? "1" : id <= 3 ? Tables.S (Next (p, "shopEquip", equips, Tables.Equips), "tid")
			: id <= 6 ? Tables.S (Next (p, "shopTrump", Tables.Trumps, Tables.Trumps), "tid") : (id - 6).ToString ();
		return new[] { id.ToString (), typeid };
	}

	// Energy and rage come back one point per 360-2*lv and 600-2*lv seconds (StaticData's cooldowns).
	public static void Regen (Player p)
	{
		Tick (p, "energy", p.MaxEnergy, ref p.NextEnergy, 360 - 2 * Level (p));
		Tick (p, "rage", p.MaxRage, ref p.NextRage, 600 - 2 * Level (p));
	}

	static void Tick (Player p, string key, int max, ref long next, int cooldown)
	{
		if (p.R [key] < max && next == 0) next = Now + cooldown;
		for (; p.R [key] < max && next <= Now; next += cooldown) p.R [key]++;
		if (p.R [key] >= max) next = 0;
	}

	// A new server day: challenges, today's mission tries; the prayer streak breaks after a day without prayer.
	public static void Rollover (Player p)
	{
		if (p.Day == Today) return;
		p.Day = Today;
		p.ChallengesLeft = 5;
		foreach (MissionRecord m in p.Missions.Values) m.D = 0;
		if (p.PrayDay < Today - 86400) p.PrayCount = 0;
	}

	// Base stats: CharData's h, a, d, s growing 10% a character level, plus practice: hp, atk, def, sp.
	public static int[] BaseStats (Char c, int[] pra)
	{
		JsonNode d = Tables.Char (c.Typeid);
		int grow = 9 + Tables.Level ("charXpLevelDef", c.Xp);
		return new[] { "h", "a", "d", "s" }.Select ((k, i) => Tables.I (d, k) * grow / 10 + pra [i]).ToArray ();
	}

	// Current stats: base, plus the league skills, plus the gear (weapon atk, armor def, amulet hp).
	public static int[] Stats (Player p, Char c)
	{
		int[] s = BaseStats (c, c.Pra);
		for (int i = 0; i < 4; i++) s [i] += Tables.Lua ("getLeagueSkill" + Stat [i] + "Add", p.Skill [i]);
		int[] statOfUse = { 0, 1, 2, 0 };
		for (int use = 1; use <= 3; use++) if (c.Gear [use] != null) s [statOfUse [use]] += p.Equips [c.Gear [use]].Base;
		return s;
	}

	public static Obj CharJson (Player p, Char c)
	{
		int[] s = Stats (p, c);
		Obj trumps = new Obj ();
		for (int i = 0; i < 3; i++) if (c.Trumps [i] != null) trumps [(i + 1).ToString ()] = c.Trumps [i];
		return new Obj { { "uid", c.Uid }, { "typeid", c.Typeid }, { "seq", c.Uid }, { "mind", c.Mind }, { "xp", c.Xp },
			{ "hp", s [0] }, { "atk", s [1] }, { "def", s [2] }, { "sp", s [3] }, { "praHp", c.Pra [0] }, { "praAtk", c.Pra [1] },
			{ "praDef", c.Pra [2] }, { "praSp", c.Pra [3] }, { "equips", c.Gear.Where (g => g != null).ToList () }, { "trumps", trumps } };
	}

	public static Obj EquipJson (Equip e)
	{
		return new Obj { { "uid", e.Uid }, { "seq", e.Uid }, { "typeid", e.Typeid }, { "level", e.Level }, { "base", e.Base }, { "use", e.Use } };
	}

	public static Obj TrumpJson (Trump t)
	{
		return new Obj { { "uid", t.Uid }, { "seq", t.Uid }, { "typeid", t.Typeid }, { "xp", t.Xp }, { "count", 1 }, { "power", t.Power } };
	}

	public static Obj Crystals (int[] e) { return new Obj { { "1", e [0] }, { "2", e [1] }, { "3", e [2] }, { "4", e [3] } }; }

	public static Obj TeamJson (Player p)
	{
		Obj team = new Obj ();
		for (int i = 0; i < 8; i++) if (p.Team [i] != null) team [(i + 1).ToString ()] = new Arr { p.Team [i], p.Team [i] };
		return team;
	}

	// The 13 values skillup answers, which the player object carries too: league<Stat>, league<Stat>Lv, skillUpCost<Stat>.
	public static Obj SkillJson (Player p)
	{
		Obj o = new Obj { { "coin", p.R ["coin"] } };
		for (int i = 0; i < 4; i++) {
			o ["league" + Stat [i]] = Tables.Lua ("getLeagueSkill" + Stat [i] + "Add", p.Skill [i]);
			o ["league" + Stat [i] + "Lv"] = p.Skill [i];
			o ["skillUpCost" + Stat [i]] = Tables.Lua ("getLeagueSkillUpCost", p.Skill [i]);
		}
		return o;
	}

	// The peach windows of PeachTimeWindow (11-13h, 19-21h): [window now or next, 1 once the current window's peach is
	// eaten]. The client then shows the next window.
	public static Arr Peach (Player p, out bool open)
	{
		int hour = (int)((Now - Today) / 3600), window = hour < 13 ? 1 : hour < 21 ? 2 : 3;
		open = ((hour >= 11 && hour < 13) || (hour >= 19 && hour < 21)) && p.PeachEaten != Today + ":" + window;
		return new Arr { window, open ? 0 : 1 };
	}

	public static Obj PlayerJson (Player p)
	{
		long now = Now;
		bool open;
		Obj player = SkillJson (p);
		foreach (string r in new[] { "cash", "energy", "rage", "forgePotion", "hpPotion", "practicePotion", "xpPotion", "reputation", "purplechests", "secretkey" })
			player [r] = p.R [r];
		player ["uid"] = p.Uid;
		player ["zid"] = 1;
		player ["clan"] = p.Clan;
		player ["maxEnergy"] = p.MaxEnergy;
		player ["maxRage"] = p.MaxRage;
		player ["leagueXp"] = p.Xp;
		player ["leagueXpLv"] = Level (p);
		player ["teamMax"] = TeamMax (p);
		player ["rank"] = p.Rank;
		player ["trumpclips"] = p.Clips.ToDictionary (kv => kv.Key, kv => (object)kv.Value);
		player ["equipclips"] = Crystals (new[] { p.R ["e1"], p.R ["e2"], p.R ["e3"], p.R ["e4"] });
		player ["chars"] = p.Chars.Values.Select (c => CharJson (p, c)).ToList ();
		player ["team"] = TeamJson (p);
		player ["logininfo"] = new Obj { { "cc", p.ChallengesLeft }, { "lc", p.LoginCount }, { "praycount", p.PrayCount },
			{ "rageleft", p.NextRage == 0 ? 0 : Math.Max (1, p.NextRage - now) }, { "energyleft", p.NextEnergy == 0 ? 0 : Math.Max (1, p.NextEnergy - now) },
			{ "now", now }, { "today", Today }, { "peach", Peach (p, out open) }, { "prayedtoday", p.PrayDay == Today ? 1 : 0 } };
		player ["summoninfo"] = new Obj { { "a", Math.Max (0, p.SummonReady [0] - now) }, { "b", Math.Max (0, p.SummonReady [1] - now) },
			{ "c", Math.Max (0, p.SummonReady [2] - now) } };
		return player;
	}

	// An opponent as the client's parseEnemyLeague reads it: a real player's team slots become char1..char8.
	public static Obj RivalJson (Account a)
	{
		Player r = a.Player;
		Obj o = new Obj { { "uid", r.Uid }, { "name", a.Name }, { "xplv", Level (r) }, { "rank", r.Rank }, { "reputation", r.R ["reputation"] } };
		for (int i = 0; i < 8; i++)
			if (r.Team [i] != null) o ["char" + (i + 1)] = new Arr { r.Team [i], r.Chars [r.Team [i]].Typeid, Tables.Level ("charXpLevelDef", r.Chars [r.Team [i]].Xp) };
		return o;
	}

	// A computer opponent: the uid holds "npc", each of its three characters is "n" + zero-padded level.
	public static Obj NpcJson (string uid, int rank, int lv)
	{
		Obj o = new Obj { { "uid", uid }, { "rank", rank } };
		for (int i = 1; i <= 3; i++) o ["char" + i] = "n" + lv.ToString ("D4");
		return o;
	}

	// The known account (app id 1001): a player past the tutorial (progress flags), three in the team and two on the
	// bench with gear and trumps, two missions done, potions, crystals, keys, a box, trump clips enough to merge, a
	// god-forge blueprint with its material equips, two extra-shop goods and ticker notices. Its last login and
	// prayer were yesterday, so today brings the daily bonus and the prayer gift.
	public static void Seed ()
	{
		Account acc = new Account { Uid = NewUid (), Name = "Alder", AppId = "1001", DevId = "seed-device", Ip = "127.0.0.1" };
		Player p = acc.Player = NewPlayer (acc.Uid, 1);
		Accounts.Add (acc);
		List<JsonNode> clan = Tables.Chars.FindAll (n => Tables.I (n, "clan") == 1);
		for (int i = 0; i < Math.Min (5, clan.Count); i++) {
			Char c = Give (p, clan [i]);
			c.Xp = 150;
			if (i < 3) p.Team [i] = c.Uid;
		}
		for (int use = 1; use <= 3; use++) {
			List<JsonNode> gear = Tables.Equips.FindAll (n => Tables.Use (Tables.S (n, "tid")) == use && n ["mat"] == null);
			for (int i = 0; i < 3 && p.Team [i] != null && gear.Count > 0; i++)
				p.Chars [p.Team [i]].Gear [use] = AddEquip (p, Tables.S (gear [i % gear.Count], "tid")).Uid;
			if (use == 3 && gear.Count > 0) AddEquip (p, Tables.S (gear [0], "tid"));
		}
		List<JsonNode> actives = Tables.Trumps.FindAll (n => Tables.I (n, "st") == 0), passives = Tables.Trumps.FindAll (n => Tables.I (n, "st") != 0);
		for (int i = 0; i < 3 && p.Team [i] != null && actives.Count > 0; i++)
			p.Chars [p.Team [i]].Trumps [0] = AddTrump (p, Tables.S (actives [i % actives.Count], "tid")).Uid;
		if (passives.Count > 0) p.Chars [p.Team [0]].Trumps [1] = AddTrump (p, Tables.S (passives [0], "tid")).Uid;
		if (actives.Count > 0) {
			AddTrump (p, Tables.S (actives [0], "tid"));
			AddTrump (p, Tables.S (actives [0], "tid"));
			p.Clips [Tables.S (actives [0], "tid")] = Tables.I (actives [0], "c");
		}
		JsonNode target = Tables.Equips.Find (n => n ["mat"] != null);
		if (target != null) {
			p.Forges [NewUid ()] = Tables.S (target, "tid");
			foreach (JsonNode w in target ["mat"] ["weapon"]?.AsArray () ?? new JsonArray ()) AddEquip (p, Tables.S (w, "id"));
			Notify ["GF"] = new Arr { acc.Name, Tables.S (target, "name") };
		}
		Notify ["QGC"] = new Arr { acc.Name, Tables.S (clan.Count > 0 ? clan [0] : Tables.Chars [0], "n") };
		int[] amounts = { 500, 5000, 300, 3, 2, 3, 2, 1, 10, 6, 4, 2 };
		string[] names = { "cash", "coin", "reputation", "xpPotion", "forgePotion", "practicePotion", "secretkey", "purplechests", "e1", "e2", "e3", "e4" };
		for (int i = 0; i < names.Length; i++) p.R [names [i]] = amounts [i];
		p.Xp = 350;
		p.Rank = 950;
		for (int i = 0; i < 2 && i < Tables.Missions.Count; i++)
			p.Missions [Tables.S (Tables.Missions [i], "id")] = new MissionRecord { W = 1, C = 1, R = 3 - i, T = Today - 86400 };
		p.MissionWins = 2;
		p.LoginDay = p.PrayDay = Today - 86400;
		p.LoginCount = p.PrayCount = 2;
		p.Progress = "0,0,0,0,0,0,0,0,0," + TeamMax (p) + ",14,0,0,0,0";
		p.Shop [NewUid ()] = ShopGoods (p);
		p.Shop [NewUid ()] = ShopGoods (p);
	}
}
