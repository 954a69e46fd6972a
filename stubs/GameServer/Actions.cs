// Stands in for the game's server, which is not in the repository; written from the client's calls.
// Every General/<action> the client sends (a method of the same name here), answered from the state in the shapes
// its commands parse. Where the game's server would roll dice a fixed rule decides (told at each); errors go out as
// err_code (HTTP 200 still).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

public class Fail : Exception
{
	public string Code;
	public Fail (string code, string message) : base (message) { Code = code; }
}

public static class Actions
{
	static Dictionary<string, string> param;
	static string remote;
	static Obj costs;
	static Arr events;

	// The envelope: err_code, err_msg, result, and costs / event when there are some.
	public static Obj Run (string name, Dictionary<string, string> p, string ip)
	{
		param = p;
		remote = ip;
		costs = new Obj ();
		events = new Arr ();
		MethodInfo action = typeof (Actions).GetMethod (name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.IgnoreCase, Type.EmptyTypes);
		if (action == null || action.ReturnType != typeof (object)) {
			Console.Error.WriteLine ("GameServer: unknown action General/" + name);
			return new Obj { { "err_code", "1" }, { "err_msg", "unknown action " + name } };
		}
		try {
			Obj answer = new Obj { { "err_code", 0 }, { "err_msg", string.Empty }, { "result", action.Invoke (null, null) } };
			if (costs.Count > 0) answer ["costs"] = costs;
			if (events.Count > 0) answer ["event"] = events;
			return answer;
		} catch (TargetInvocationException e) when (e.InnerException is Fail) {
			Fail f = (Fail)e.InnerException;
			Console.Error.WriteLine ("GameServer: General/" + name + " fails: " + f.Code + " " + f.Message);
			return new Obj { { "err_code", f.Code }, { "err_msg", f.Message } };
		}
	}

	static string Arg (string key) { return param.GetValueOrDefault (key); }

	static int IntArg (string key, int otherwise)
	{
		int v;
		return int.TryParse (Arg (key), out v) ? v : otherwise;
	}

	static void Need (bool ok, string code, string message) { if (!ok) throw new Fail (code, message); }

	// The player of "u" (or "uid"), brought up to now: a new day, energy and rage regained.
	static Player Me ()
	{
		string uid = Arg ("u") ?? Arg ("uid");
		Account a = State.Accounts.Find (x => x.Uid == uid);
		Need (a != null && a.Player != null, "134", "no player for " + uid);
		State.Rollover (a.Player);
		State.Regen (a.Player);
		return a.Player;
	}

	static string NameOf (Player p) { return State.Accounts.Find (a => a.Player == p).Name; }

	static T Mine<T> (Dictionary<string, T> owned, string uid) where T : class
	{
		T x = uid == null ? null : owned.GetValueOrDefault (uid);
		Need (x != null, "30", "no " + typeof (T).Name.ToLowerInvariant () + " " + uid);
		return x;
	}

	static List<T> MineAll<T> (Dictionary<string, T> owned, string list) where T : class
	{
		return Regex.Matches (list ?? string.Empty, @"\d+").Select (m => m.Value).Distinct ().Select (uid => Mine (owned, uid)).ToList ();
	}

	static int Rare (Char c) { return Tables.I (Tables.Char (c.Typeid), "r"); }

	// Pay (p, "cash", 20, ...): checks every amount, then takes them all and reports them in costs (the crystals
	// e1..e4 as "eclips" {"1".."4"}).
	static void Pay (Player p, params object[] amounts)
	{
		for (int i = 0; i < amounts.Length; i += 2) Need (p.R [(string)amounts [i]] >= (int)amounts [i + 1], "11", "not enough " + amounts [i]);
		for (int i = 0; i < amounts.Length; i += 2) {
			string key = (string)amounts [i];
			int n = (int)amounts [i + 1];
			if (n <= 0) continue;
			p.R [key] -= n;
			if (Regex.IsMatch (key, "^e[1-4]$")) {
				if (!costs.ContainsKey ("eclips")) costs ["eclips"] = new Obj ();
				((Obj)costs ["eclips"]) [key.Substring (1)] = n;
			} else costs [key] = n;
		}
		State.Regen (p);
	}

	// Account and start-up

	static Obj AccountJson (Account a)
	{
		return new Obj { { "uid", a.Uid }, { "name", a.Name }, { "signkey", Program.Md5 (Encoding.UTF8.GetBytes (a.Uid + a.AppId)).Substring (0, 16) },
			{ "did", a.DevId ?? string.Empty }, { "lastloginip", a.Ip ?? string.Empty } };
	}

	// AccountLoginCommand: name (empty), devid, passwd and cpa = the platform app id. An unknown app id is "20".
	static object Login ()
	{
		string appid = Arg ("passwd") ?? Arg ("cpa");
		Account a = State.Accounts.Find (x => x.AppId != null && x.AppId == appid);
		Need (a != null, "20", "no account for app id " + appid);
		a.DevId = Arg ("devid") ?? a.DevId;
		Obj answer = new Obj { { "account", AccountJson (a) } };
		a.Ip = remote;
		return answer;
	}

	// A new account bound to the app id (cpa); a name taken is "6".
	static object CreateAccount ()
	{
		string name = Arg ("name") ?? string.Empty, appid = Arg ("cpa") ?? Arg ("passwd");
		Need (!State.Accounts.Exists (x => x.Name == name), "6", "name taken: " + name);
		foreach (Account other in State.Accounts) if (other.AppId == appid) other.AppId = null;
		Account a = new Account { Uid = State.NewUid (), Name = name, AppId = appid, DevId = Arg ("devid"), Ip = remote };
		State.Accounts.Add (a);
		return new Obj { { "account", AccountJson (a) } };
	}

	// The player, its team holding the starter picked: cid 0..2 = the first three characters of the clan in CharData.
	static object CreatePlayer ()
	{
		Account a = State.Accounts.Find (x => x.Uid == Arg ("uid"));
		Need (a != null, "134", "no account " + Arg ("uid"));
		Need (a.Player == null, "7", "the account has a player");
		int clan = Arg ("clan") == "2" ? 2 : 1;
		List<JsonNode> starters = Tables.Chars.FindAll (n => Tables.I (n, "clan") == clan);
		if (starters.Count == 0) starters = Tables.Chars;
		Player p = State.NewPlayer (a.Uid, clan);
		p.Team [0] = State.Give (p, starters [Math.Abs (IntArg ("cid", 0)) % Math.Min (3, starters.Count)]).Uid;
		a.Player = p;
		return new Obj ();
	}

	static object LoadPlayerEquips () { return new Obj { { "equips", Me ().Equips.Values.ToDictionary (e => e.Uid, e => (object)State.EquipJson (e)) } }; }

	static object LoadPlayerTrumps () { return new Obj { { "trumps", Me ().Trumps.Values.ToDictionary (t => t.Uid, t => (object)State.TrumpJson (t)) } }; }

	// The first load of a server day counts the days in a row and gives 100 coins a day (5 days at most): "dailybonus".
	static object LoadPlayer ()
	{
		Player p = Me ();
		Obj result = new Obj ();
		if (p.LoginDay != State.Today) {
			p.LoginCount = p.LoginDay == State.Today - 86400 ? p.LoginCount + 1 : 1;
			p.LoginDay = State.Today;
			int coin = 100 * Math.Min (p.LoginCount, 5);
			p.R ["coin"] += coin;
			result ["dailybonus"] = new Obj { { "lc", p.LoginCount }, { "coin", coin } };
			events.Add ("dailybonus");
		}
		result ["player"] = State.PlayerJson (p);
		return result;
	}

	static object LoadPlayerMission ()
	{
		return new Obj { { "mission", Me ().Missions.ToDictionary (kv => kv.Key, kv => (object)new Obj { { "w", kv.Value.W }, { "c", kv.Value.C },
			{ "d", kv.Value.D }, { "r", kv.Value.R }, { "t", kv.Value.T } }) } };
	}

	static object GetGodForgeList () { return new Obj { { "list", Me ().Forges.ToDictionary (kv => kv.Key, kv => (object)new Arr { 0, int.Parse (kv.Value) }) } }; }

	static Obj ShopJson (string[] goods) { return new Obj { { "id", int.Parse (goods [0]) }, { "typeid", goods [0] == "1" ? goods [1] : int.Parse (goods [1]) } }; }

	static object GetExtraShopList () { return new Obj { { "list", Me ().Shop.ToDictionary (kv => kv.Key, kv => (object)ShopJson (kv.Value)) } }; }

	static object LoadNotify () { Me (); return new Obj { { "notify", State.Notify } }; }

	static object LoadCollection ()
	{
		Player p = Me ();
		return new Obj { { "collection", new Obj { { "c", p.SeenChars.ToList () }, { "e", p.SeenEquips.ToList () }, { "t", p.SeenTrumps.ToList () } } } };
	}

	static object LoadProgress () { string d = Me ().Progress; return d == null ? new Obj () : new Obj { { "progress", d } }; }

	static object SaveProgress () { Me ().Progress = Arg ("d"); return new Obj (); }

	// Team and equipment

	// t = {"slot":seq,...}, the whole new team. "out" holds the characters that joined it (the client refreshes the
	// character it passed from out[0]: every caller passes the one it puts in, or one it takes out, which never joins).
	static object Confteam ()
	{
		Player p = Me ();
		string[] team = new string[8];
		foreach (KeyValuePair<string, JsonNode> kv in JsonNode.Parse (Arg ("t") ?? "{}").AsObject ()) {
			int slot;
			Need (int.TryParse (kv.Key, out slot) && slot >= 1 && slot <= 8, "31", "no team slot " + kv.Key);
			team [slot - 1] = Mine (p.Chars, kv.Value.ToString ()).Uid;
		}
		Arr joined = new Arr (team.Where (uid => uid != null && !p.Team.Contains (uid)).Select (uid => State.CharJson (p, p.Chars [uid])));
		p.Team = team;
		return new Obj { { "team", State.TeamJson (p) }, { "out", joined } };
	}

	// Put on (w=1) or take off (w=0) an equip (t=1..3, into the slot of its use) or a trump (t=4, slot s=1..3).
	// An item is worn by one character at a time: putting it on takes it off its last wearer.
	static object Equip ()
	{
		Player p = Me ();
		Char c = Mine (p.Chars, Arg ("c"));
		string item = Arg ("e");
		bool on = Arg ("w") == "1";
		if (Arg ("t") == "4") {
			Mine (p.Trumps, item);
			int slot = on ? IntArg ("s", 0) : Array.IndexOf (c.Trumps, item) + 1;
			Need (!on || (slot >= 1 && slot <= 3), "31", "no trump slot " + Arg ("s"));
			if (on) State.TakeOff (p, item);
			if (slot > 0) c.Trumps [slot - 1] = on ? item : null;
		} else {
			int use = Mine (p.Equips, item).Use;
			if (on) State.TakeOff (p, item);
			if (on || c.Gear [use] == item) c.Gear [use] = on ? item : null;
		}
		return new Obj { { "char", State.CharJson (p, c) } };
	}

	// Costs from LuaData as the client shows them. Rule: with a forge potion (t=b) the forge succeeds; without one every
	// third level fails (the level stays). Answers the wearer ("char") when the equip is worn.
	static object Forge ()
	{
		Player p = Me ();
		Equip e = Mine (p.Equips, Arg ("e"));
		bool potion = Arg ("t") == "b";
		Need (e.Level < Tables.Lua ("getEquipForgeLvLimit", State.Level (p)), "15", "forge level limit");
		int[] clips = Tables.LuaAll ("getEquipForgeCostEquipClips", e.Rare);
		Pay (p, "coin", Tables.Lua ("getEquipForgeCostCoins", e.Rare, e.Level), "e1", clips [0], "e2", clips [1], "e3", clips [2], "e4", clips [3],
			"forgePotion", potion ? 1 : 0);
		if (potion || (e.Level + 1) % 3 != 0) e.Level++;
		return WithWearer (p, e.Uid, new Obj { { "equip", State.EquipJson (e) } });
	}

	static Obj WithWearer (Player p, string uid, Obj result)
	{
		Char wearer = State.Wearer (p, uid);
		if (wearer != null) result ["char"] = State.CharJson (p, wearer);
		return result;
	}

	// e = "[seq,...]": coins and crystals from LuaData (getEquipSellCoin / getEquipSellEarn), the equips gone.
	static object Sell2 ()
	{
		Player p = Me ();
		int coin = 0;
		int[] earn = new int[4];
		foreach (Equip e in MineAll (p.Equips, Arg ("e"))) {
			coin += Tables.Lua ("getEquipSellCoin", e.Rare, e.Level);
			int[] c = Tables.LuaAll ("getEquipSellEarn", e.Rare, e.Level);
			for (int i = 0; i < 4; i++) earn [i] += c [i];
			State.TakeOff (p, e.Uid);
			p.Equips.Remove (e.Uid);
		}
		p.R ["coin"] += coin;
		for (int i = 0; i < 4; i++) p.R ["e" + (i + 1)] += earn [i];
		return new Obj { { "coin", coin }, { "equipclips", State.Crystals (earn) } };
	}

	// Characters

	// Free (p=0) once per cooldown (3 h, 24 h, 4 days), or for getSummonCostCash(t) cash. Rule: tier a gives the C and
	// D characters of CharData in turn, b the B ones, c the A ones; a top summon paid in cash (t=c, p=1) also brings a
	// trump, TrumpData in turn.
	static object Summon ()
	{
		Player p = Me ();
		string type = Arg ("t") ?? string.Empty;
		int tier = "abc".IndexOf (type);
		Need (type.Length == 1 && tier >= 0, "32", "no summon type " + type);
		if (Arg ("p") == "1") Pay (p, "cash", Tables.Lua ("getSummonCostCash", type));
		else {
			Need (p.SummonReady [tier] <= State.Now, "12", "the free summon is not ready");
			p.SummonReady [tier] = State.Now + new[] { 3 * 3600, 24 * 3600, 4 * 24 * 3600 } [tier];
		}
		JsonNode def = State.Next (p, "summon" + type, Tables.Chars.FindAll (n => tier == 0 ? Tables.I (n, "r") <= 2 : Tables.I (n, "r") == tier + 2), Tables.Chars);
		bool duplicate;
		Char c = State.Give (p, Tables.S (def, "cid"), out duplicate);
		if (Tables.I (def, "r") >= 4) State.Notify ["SMC"] = new Arr { NameOf (p), Tables.S (def, "n") };
		Obj result = new Obj { { "isdup", duplicate }, { "char", State.CharJson (p, c) } };
		if (tier == 2 && Arg ("p") == "1") result ["trump"] = State.TrumpJson (State.AddTrump (p, Tables.S (State.Next (p, "summonTrump", Tables.Trumps, Tables.Trumps), "tid")));
		return result;
	}

	static Obj BaseJson (int[] b) { return new Obj { { "hp", b [0] }, { "atk", b [1] }, { "def", b [2] }, { "sp", b [3] } }; }

	static object LoadCharBase ()
	{
		Char c = Mine (Me ().Chars, Arg ("s"));
		return new Obj { { "char", BaseJson (State.BaseStats (c, c.Pra)) } };
	}

	// A practice potion (t=a) or 10 cash (t=b). Rule: practice proposes hp +8, atk +2, def +2, sp +1 (twice that for
	// cash), up to the getPracticeLimit* of the league level; practiceConfirm a=1 keeps it, a=0 drops it.
	static object Practice ()
	{
		Player p = Me ();
		Char c = Mine (p.Chars, Arg ("c"));
		int k = Arg ("t") == "b" ? 2 : 1;
		Pay (p, k == 2 ? "cash" : "practicePotion", k == 2 ? 10 : 1);
		int[] step = { 8, 2, 2, 1 };
		c.Proposal = Enumerable.Range (0, 4).Select (i => Math.Min (Tables.Lua ("getPracticeLimit" + State.Stat [i], State.Level (p)), c.Pra [i] + step [i] * k)).ToArray ();
		Obj proposed = BaseJson (State.BaseStats (c, c.Proposal));
		for (int i = 0; i < 4; i++) proposed ["pra" + State.Stat [i]] = c.Proposal [i];
		return new Obj { { "char", proposed } };
	}

	static object PracticeConfirm ()
	{
		Player p = Me ();
		Char c = Mine (p.Chars, Arg ("c"));
		bool accept = Arg ("a") == "1";
		if (accept && c.Proposal != null) c.Pra = c.Proposal;
		c.Proposal = null;
		return accept ? new Obj { { "char", State.CharJson (p, c) } } : new Obj ();
	}

	// f is fed into c: c gains rate x f's xp and rate x f's mind (rate x 100 when f has none), rate from LvDefData's
	// passonRateDef (target rare + fed rare + "P" with an xp potion, t=b), as CharacterPassonDlg shows it.
	static object Passon ()
	{
		Player p = Me ();
		Char fed = Mine (p.Chars, Arg ("f")), taker = Mine (p.Chars, Arg ("c"));
		Need (fed != taker, "33", "a character cannot feed itself");
		bool potion = Arg ("t") == "b";
		float rate = Tables.PassonRate (Tables.RareLetter (Rare (taker)) + Tables.RareLetter (Rare (fed)) + (potion ? "P" : string.Empty));
		if (potion) Pay (p, "xpPotion", 1);
		float xp = rate * fed.Xp, mind = fed.Mind == 0 ? rate * 100 : rate * fed.Mind;
		taker.Xp = Math.Min (taker.Xp + (int)Math.Floor (xp), Tables.MaxXp ("charXpLevelDef"));
		taker.Mind = Math.Min (taker.Mind + mind, Tables.MaxMind ());
		for (int i = 0; i < 8; i++) if (p.Team [i] == fed.Uid) p.Team [i] = null;
		p.Chars.Remove (fed.Uid);
		costs ["char"] = fed.Uid;
		return new Obj { { "taker", State.CharJson (p, taker) } };
	}

	// Trumps

	// m = "seq,seq": the target gains getTrumpFuseProvideXp(rare, clips) of each material, which is used up.
	static object Fuse ()
	{
		Player p = Me ();
		Trump target = Mine (p.Trumps, Arg ("t"));
		List<Trump> materials = MineAll (p.Trumps, Arg ("m"));
		Need (materials.Count > 0 && !materials.Contains (target), "34", "no materials to fuse");
		foreach (Trump m in materials) {
			target.Xp += Tables.Lua ("getTrumpFuseProvideXp", Tables.I (m.Def, "r"), Tables.I (m.Def, "c"));
			State.TakeOff (p, m.Uid);
			p.Trumps.Remove (m.Uid);
		}
		target.Xp = Math.Min (target.Xp, 99 * 99 * Tables.I (target.Def, "c") - 1);
		costs ["trumps"] = materials.Select (m => m.Uid).ToList ();
		return WithWearer (p, target.Uid, new Obj { { "trump", State.TrumpJson (target) } });
	}

	// The clips of a trump typeid (TrumpData c of them) become a new trump.
	static object Merge ()
	{
		Player p = Me ();
		string tid = Arg ("t");
		JsonNode def = Tables.Trump (tid);
		Need (def != null, "35", "no trump " + tid);
		int need = Tables.I (def, "c"), have = p.Clips.GetValueOrDefault (tid);
		Need (have >= need, "11", "not enough clips of " + tid);
		p.Clips [tid] = have - need;
		costs ["trumpclips"] = new Obj { { "typeid", tid }, { "count", need } };
		State.Notify ["MT"] = new Arr { NameOf (p), Tables.S (def, "n") };
		return new Obj { { "trump", State.TrumpJson (State.AddTrump (p, tid)) } };
	}

	// The other players holding clips of t, then three computer players from the league level up.
	static object Raidlist ()
	{
		Player p = Me ();
		Arr list = new Arr (State.Accounts.Where (a => a.Player != null && a.Player != p && a.Player.Clips.GetValueOrDefault (Arg ("t")) > 0).Select (State.RivalJson));
		for (int i = 0, lv = State.Level (p); i < 3; i++) list.Add (State.NpcJson ("npc_raid_" + (lv + i), 0, Math.Min (99, lv + i)));
		return list;
	}

	// One rage; a win takes one clip of t (from the player raided, when that is a player who still has one).
	static object Raid ()
	{
		Player p = Me ();
		string tid = Arg ("t");
		Need (Tables.Trump (tid) != null, "35", "no trump " + tid);
		Account rival;
		List<Unit> foes = Foes (p, Arg ("s"), true, out rival);
		Pay (p, "rage", 1);
		Obj fight = Fight (Units (p, 1), foes), b = new Obj ();
		if (Won (fight) && (rival == null || rival.Player.Clips.GetValueOrDefault (tid) > 0)) {
			if (rival != null) rival.Player.Clips [tid]--;
			p.Clips [tid] = p.Clips.GetValueOrDefault (tid) + 1;
			b ["trumpClips"] = new Obj { { tid, 1 } };
		}
		return Settle (p, fight, b, 0, 5);
	}

	// Arena

	// An arena place not held by a player is held by a computer player of level (1000 - rank) / 10 + 1.
	static int NpcLevel (int rank) { return Math.Max (1, Math.Min (99, (1000 - rank) / 10 + 1)); }

	// The five places above mine (the first five when I am near the top).
	static object ListRank ()
	{
		Player p = Me ();
		Arr list = new Arr ();
		for (int r = Math.Max (1, p.Rank - 5); list.Count < 5; r++) {
			Account a = State.Accounts.Find (x => x.Player != null && x.Player.Rank == r);
			if (r != p.Rank) list.Add (a != null ? State.RivalJson (a) : State.NpcJson ("npc_" + r, r, NpcLevel (r)));
		}
		return new Obj { { "list", list } };
	}

	// One of today's challenges. A win over a better place swaps places; +10 reputation; every third win a mystery box.
	static object Challenge ()
	{
		Player p = Me ();
		Need (p.ChallengesLeft > 0, "17", "no challenges left today");
		Account rival;
		List<Unit> foes = Foes (p, Arg ("s"), false, out rival);
		int theirs = rival != null ? rival.Player.Rank : int.Parse (Arg ("s").Substring (4));
		p.ChallengesLeft--;
		Obj fight = Fight (Units (p, 1), foes), b = new Obj ();
		if (Won (fight)) {
			if (theirs < p.Rank) {
				if (rival != null) rival.Player.Rank = p.Rank;
				p.Rank = theirs;
			}
			p.R ["reputation"] += 10;
			if (++p.ChallengeWins % 3 == 0) {
				p.R ["purplechests"]++;
				b ["purplechest"] = "1";
			}
			if (p.Rank <= 3) State.Notify ["RNK" + p.Rank] = new Arr { NameOf (p), p.Rank.ToString () };
		}
		return Settle (p, fight, b, 50, 10);
	}

	// Per rank step: 2 = claimed, 1 = my rank reaches it, 0 = not yet.
	static object GetRankBonusList ()
	{
		Player p = Me ();
		return new Obj { { "list", new[] { "1000", "500", "200", "100", "50", "10", "1" }.ToDictionary (step => step,
			step => (object)(p.RankBonusClaimed.Contains (step) ? 2 : p.Rank <= int.Parse (step) ? 1 : 0)) } };
	}

	static void Gain (Player p, JsonNode bonus)
	{
		foreach (string k in new[] { "cash", "practicePotion", "forgePotion", "e1", "e2", "e3", "e4" }) p.R [k] += Tables.I (bonus, k);
	}

	// g = the required rank of one of PvpBonusData's rank rewards (entries 7..13): claimed once, all it lists added.
	static object RedeemRankBonus ()
	{
		Player p = Me ();
		string g = Arg ("g");
		JsonNode bonus = Tables.PvpBonus.Skip (6).FirstOrDefault (n => Tables.S (n, "ranking") == g);
		Need (bonus != null && !p.RankBonusClaimed.Contains (g) && p.Rank <= int.Parse (g), "42", "no rank reward " + g + " to claim");
		p.RankBonusClaimed.Add (g);
		Gain (p, bonus);
		return new Obj ();
	}

	// g = a PvpBonusData tid: its cp in reputation for all it lists.
	static object RedeemReputation ()
	{
		Player p = Me ();
		JsonNode bonus = Tables.PvpBonus.Find (n => Tables.S (n, "tid") == Arg ("g"));
		Need (bonus != null, "43", "no exchange " + Arg ("g"));
		Pay (p, "reputation", Tables.I (bonus, "cp"));
		Gain (p, bonus);
		return new Obj ();
	}

	// Once a server day the arena pays the points of the player's rank (getRankingBonusPoint).
	static object UpdateReputation ()
	{
		Player p = Me ();
		if (p.ReputationDay != State.Today) p.R ["reputation"] += Tables.Lua ("getRankingBonusPoint", p.Rank);
		p.ReputationDay = State.Today;
		return new Obj { { "reputation", p.R ["reputation"] } };
	}

	// Missions, league, misc

	// s-e of MissionData, for its energy (at most what is left) or with p=1 its cash. A win: the mission's coins and xp,
	// 3 stars with no loss, 2 with one, else 1, a gray crystal; the first win of a header mission gives its header
	// character, of a boss mission a god-forge blueprint (EquipData entries with mat, in turn) and a mystery box;
	// every third mission win opens an extra-shop item.
	static object Mission ()
	{
		Player p = Me ();
		int se = IntArg ("s", 0), ep = IntArg ("e", 0);
		string id = se + "-" + ep;
		JsonNode md = Tables.Mission (id);
		Need (md != null, "37", "no mission " + id);
		MissionRecord rec = p.Missions.GetValueOrDefault (id) ?? new MissionRecord ();
		int type = Tables.I (md, "type"), dailyMax = Tables.I (md, "dailyMax");
		if (Arg ("p") == "1") Pay (p, "cash", Tables.I (md, "costCash"));
		else {
			Need (dailyMax == 0 || rec.D < dailyMax, "16", "no more tries of " + id + " today");
			Need (p.R ["energy"] >= 1, "11", "not enough energy");
			Pay (p, "energy", Math.Min (p.R ["energy"], Tables.I (md, "costEnergy")));
		}
		p.Missions [id] = rec;
		List<Unit> mine = Units (p, 1);
		Obj fight = Fight (mine, MissionFoes (se, ep, md)), b = new Obj ();
		rec.C++;
		if (Won (fight)) {
			int lost = mine.Count (u => u.Hp <= 0), stars = lost == 0 ? 3 : lost == 1 ? 2 : 1;
			bool first = rec.W++ == 0;
			rec.D++;
			rec.R = Math.Max (rec.R, stars);
			rec.T = State.Now;
			b ["stars"] = stars;
			p.R ["e1"]++;
			b ["equipClips"] = new Obj { { "1", 1 } };
			if (first && type == 1 && Tables.Char (Tables.S (md, "headerId")) != null)
				b ["chars"] = new Arr { State.CharJson (p, State.Give (p, Tables.Char (Tables.S (md, "headerId")))) };
			List<JsonNode> blueprints = Tables.Equips.FindAll (n => n ["mat"] != null);
			if (first && type == 2 && blueprints.Count > 0) {
				string forge = State.NewUid (), tid = Tables.S (State.Next (p, "blueprint", blueprints, blueprints), "tid");
				p.Forges [forge] = tid;
				b ["godForge"] = new Obj { { forge, new Arr { 0, int.Parse (tid) } } };
				p.R ["purplechests"]++;
				b ["purplechest"] = "1";
			}
			if (++p.MissionWins % 3 == 0) {
				string goods = State.NewUid ();
				p.Shop [goods] = State.ShopGoods (p);
				b ["extraItem"] = new Obj { { goods, ShopJson (p.Shop [goods]) } };
			}
		}
		return Settle (p, fight, b, Tables.I (md, "coinBonus"), Tables.I (md, "xpBonus"));
	}

	// t = hp, atk, def or sp: one league skill level for getLeagueSkillUpCost(level) coins, up to getLeagueSkillLvLimit.
	static object Skillup ()
	{
		Player p = Me ();
		string t = Arg ("t") ?? string.Empty;
		int i = Array.IndexOf (State.Stat, t.Length > 0 ? char.ToUpperInvariant (t [0]) + t.Substring (1) : t);
		Need (i >= 0, "38", "no league skill " + t);
		Need (p.Skill [i] < Tables.Lua ("getLeagueSkillLvLimit", State.Level (p)), "15", "league skill level limit");
		int cost = Tables.Lua ("getLeagueSkillUpCost", p.Skill [i]);
		Need (p.R ["coin"] >= cost, "11", "not enough coin");
		p.R ["coin"] -= cost;
		p.Skill [i]++;
		return State.SkillJson (p);
	}

	// 20 cash: t=0 today's challenges back to 5, t=1 rage full, t=2 energy full.
	static object Use ()
	{
		Player p = Me ();
		string t = Arg ("t");
		Need (t == "0" || t == "1" || t == "2", "39", "nothing to use for " + t);
		Pay (p, "cash", 20);
		if (t == "0") return new Obj { { "challengeChance", p.ChallengesLeft = 5 } };
		string key = t == "1" ? "rage" : "energy";
		p.R [key] = Math.Max (p.R [key], t == "1" ? p.MaxRage : p.MaxEnergy);
		State.Regen (p);
		return new Obj { { key, p.R [key] } };
	}

	// One peach per window (11-13h, 19-21h server time): 20 energy.
	static object Peach ()
	{
		Player p = Me ();
		bool open;
		Arr window = State.Peach (p, out open);
		Need (open, "18", "no peach now");
		p.PeachEaten = State.Today + ":" + window [0];
		p.R ["energy"] += 20;
		State.Regen (p);
		return new Obj { { "energy", p.R ["energy"] } };
	}

	// Once a day. Rule: on the third day in a row a character (of rare B or A, in turn), then every second day a trump
	// (TrumpData in turn).
	static object Pray ()
	{
		Player p = Me ();
		Need (p.PrayDay != State.Today, "19", "prayed today");
		p.PrayCount = p.PrayDay == State.Today - 86400 ? p.PrayCount + 1 : 1;
		p.PrayDay = State.Today;
		Obj bonus = new Obj ();
		if (p.PrayCount == 3) {
			Char c = State.Give (p, State.Next (p, "pray", Tables.Chars.FindAll (n => Tables.I (n, "r") >= 3), Tables.Chars));
			bonus ["char"] = new Arr { State.CharJson (p, c) };
			State.Notify ["PRC"] = new Arr { NameOf (p), Tables.S (Tables.Char (c.Typeid), "n") };
		} else if (p.PrayCount > 3 && (p.PrayCount - 3) % 2 == 0) {
			Trump t = State.AddTrump (p, Tables.S (State.Next (p, "prayTrump", Tables.Trumps, Tables.Trumps), "tid"));
			bonus ["trump"] = new Arr { State.TrumpJson (t) };
			State.Notify ["PRT"] = new Arr { NameOf (p), Tables.S (t.Def, "n") };
		}
		return new Obj { { "bonus", bonus } };
	}

	// A key and a box for a character (rare B or A, in turn), which the client shows and loads at the next loadPlayer.
	static object OpenChest ()
	{
		Player p = Me ();
		Pay (p, "secretkey", 1, "purplechests", 1);
		Char c = State.Give (p, State.Next (p, "chest", Tables.Chars.FindAll (n => Tables.I (n, "r") >= 3), Tables.Chars));
		State.Notify ["OPC"] = new Arr { NameOf (p), Tables.S (Tables.Char (c.Typeid), "n") };
		return new Obj { { "char", State.CharJson (p, c) } };
	}

	// g = a StoreGoodsData id above 10 less its first digit. Its icon (isn) says what it is: forge, passon (xp) potions
	// or coins; each bought gives the number its description names (1 when it names none).
	static object BuyShopItem ()
	{
		Player p = Me ();
		string g = Arg ("g") ?? string.Empty;
		JsonNode goods = Tables.Goods.Find (n => Tables.I (n, "id") > 10 && Tables.S (n, "id").Substring (1) == g);
		Need (goods != null, "203", "no goods " + g);
		string isn = Tables.S (goods, "isn") ?? string.Empty;
		string gain = isn.Contains ("forge") ? "forgePotion" : isn.Contains ("passon") || isn.Contains ("xp") ? "xpPotion" : isn.Contains ("coin") ? "coin" : null;
		Need (gain != null, "203", "goods " + g + " are not sold");
		int count = Math.Max (1, IntArg ("c", 1));
		Pay (p, Tables.I (goods, "useCash") == 0 ? "coin" : "cash", Tables.I (goods, "p") * count);
		Match number = Regex.Match (Tables.S (goods, "d") ?? string.Empty, @"\d+");
		int amount = (number.Success ? int.Parse (number.Value) : 1) * count;
		p.R [gain] += amount;
		Obj result = new Obj { { "coin", gain == "coin" ? amount : 0 } };
		if (gain != "coin") result [gain] = amount;
		return result;
	}

	// g = an extra-shop goods uid; c of the goods of its id go (g first). A key, an equip, 3 (id 4, 5) or 1 (id 6)
	// clips, or a crystal bag of 5, 4, 3, 2 (ids 7..10, as their descriptions say).
	static object BuyExtraShop ()
	{
		Player p = Me ();
		string g = Arg ("g") ?? string.Empty;
		string[] first = p.Shop.GetValueOrDefault (g);
		Need (first != null, "203", "no shop goods " + g);
		int count = Math.Max (1, IntArg ("c", 1)), id = int.Parse (first [0]);
		List<string> uids = new[] { g }.Concat (p.Shop.Where (kv => kv.Key != g && kv.Value [0] == first [0]).Select (kv => kv.Key)).Take (count).ToList ();
		Need (uids.Count == count, "203", "only " + uids.Count + " of goods " + id + " left");
		JsonNode def = Tables.Goods.Find (n => Tables.I (n, "id") == id);
		Pay (p, Tables.I (def, "useCash") == 0 ? "coin" : "cash", Tables.I (def, "p") * count);
		Obj result = new Obj ();
		Arr equips = new Arr (), clips = new Arr ();
		foreach (string uid in uids) {
			string tid = p.Shop [uid] [1];
			p.Shop.Remove (uid);
			if (id == 1) p.R ["secretkey"]++;
			else if (id <= 3) equips.Add (State.EquipJson (State.AddEquip (p, tid)));
			else if (id <= 6) {
				p.Clips [tid] = p.Clips.GetValueOrDefault (tid) + (id == 6 ? 1 : 3);
				clips.Add (new Arr { int.Parse (tid), id == 6 ? 1 : 3 });
			} else p.R ["e" + (id - 6)] += 12 - id;
		}
		if (id == 1) result ["secretkey"] = count;
		if (equips.Count > 0) result ["equips"] = equips;
		if (clips.Count > 0) result ["trumpclips"] = clips;
		if (id >= 7) result ["equipclips"] = new Arr { id - 6, (12 - id) * count };
		return result;
	}

	// The blueprint's target equip for its recipe (EquipData mat): the crystals and the material equips (owned ones of
	// those typeids, unworn ones first), which go out in costs since the client removes them from there.
	static object DoGodForge ()
	{
		Player p = Me ();
		string g = Arg ("g") ?? string.Empty, tid = p.Forges.GetValueOrDefault (g);
		Need (tid != null, "40", "no blueprint " + g);
		JsonNode recipe = Tables.Equip (tid) ["mat"];
		List<Equip> used = new List<Equip> ();
		foreach (JsonNode w in recipe ["weapon"]?.AsArray () ?? new JsonArray ()) {
			Equip e = p.Equips.Values.Where (x => x.Typeid == Tables.S (w, "id") && !used.Contains (x)).OrderBy (x => State.Wearer (p, x.Uid) != null).FirstOrDefault ();
			Need (e != null, "41", "no equip " + Tables.S (w, "id") + " to forge with");
			used.Add (e);
		}
		Pay (p, (recipe ["mat"]?.AsObject () ?? new JsonObject ()).SelectMany (kv => new object[] { "e" + kv.Key, Tables.I (recipe ["mat"], kv.Key) }).ToArray ());
		foreach (Equip e in used) {
			State.TakeOff (p, e.Uid);
			p.Equips.Remove (e.Uid);
		}
		if (used.Count > 0) costs ["equips"] = used.Select (e => e.Uid).ToList ();
		p.Forges.Remove (g);
		State.Notify ["GF"] = new Arr { NameOf (p), Tables.S (Tables.Equip (tid), "name") };
		return new Obj { { "result", State.EquipJson (State.AddEquip (p, tid)) } };
	}

	static object DelGodForge () { Need (Me ().Forges.Remove (Arg ("g") ?? string.Empty), "40", "no blueprint " + Arg ("g")); return new Obj (); }

	// Battles: a fixed fight between the two teams, answered as BattleCommand.parseBattleResult reads it.

	class Unit
	{
		public string Key, Tid, Skill;
		public int Side, Pos, Hp, Max, Atk, Def, Sp, Aoe, Power;
	}

	// A player's team at its slots; a unit's skill is the first active trump it wears.
	static List<Unit> Units (Player p, int side)
	{
		List<Unit> units = new List<Unit> ();
		for (int i = 0; i < 8; i++) {
			if (p.Team [i] == null) continue;
			Char c = p.Chars [p.Team [i]];
			int[] s = State.Stats (p, c);
			Unit u = new Unit { Key = c.Uid, Tid = side == 2 ? c.Typeid : null, Side = side, Pos = i + 1, Hp = s [0], Max = s [0], Atk = s [1], Def = s [2], Sp = s [3] };
			Trump skill = c.Trumps.Where (x => x != null).Select (x => p.Trumps [x]).FirstOrDefault (x => Tables.I (x.Def, "st") == 0);
			if (skill != null) {
				u.Skill = skill.Typeid;
				u.Aoe = Tables.I (skill.Def, "aoe");
				u.Power = skill.Power;
			}
			units.Add (u);
		}
		return units;
	}

	// Computer units: the mean stats of a rarity grown to the level (10% a level), times a factor (the first unit, the
	// leader, times lead too).
	static List<Unit> Npcs (string key, int count, int lv, int rare, double factor, string tid, double lead = 1)
	{
		int[] m = Tables.MeanStats (rare);
		return Enumerable.Range (1, count).Select (i => {
			double f = factor * (9 + lv) / 10 * (i == 1 ? lead : 1);
			return new Unit { Key = key + i, Tid = tid, Side = 2, Pos = i, Hp = (int)(m [0] * f), Max = (int)(m [0] * f), Atk = (int)(m [1] * f), Def = (int)(m [2] * f), Sp = (int)(m [3] * f) };
		}).ToList ();
	}

	// The soldiers of EnemyCharData L00n, n = (chapter + 1) / 2 as MissionCell's icons (else the list in turn), at half
	// strength: one, one more every second episode, one more for a header and two for a boss mission, whose leader
	// (place 1) is 1.5 / 2 times as strong.
	static List<Unit> MissionFoes (int se, int ep, JsonNode md)
	{
		JsonNode e = Tables.Enemies.Find (n => Tables.S (n, "id") == "L" + ((se + 1) / 2).ToString ("D3")) ?? Tables.Enemies [(se - 1) % Tables.Enemies.Count];
		int type = Tables.I (md, "type");
		return Npcs ("e", Math.Min (8, 1 + (ep - 1) / 2 + type), Tables.I (e, "lv"), Tables.I (e, "rare"), 0.5, Tables.S (e, "id"), type == 2 ? 2 : type == 1 ? 1.5 : 1);
	}

	// s: "npc_<rank>" (arena) or "npc_raid_<level>" (raid) is a computer player of three B (A from level 70)
	// characters at half strength; otherwise the uid of another player, whose team fights.
	static List<Unit> Foes (Player p, string s, bool raid, out Account rival)
	{
		rival = null;
		Match npc = Regex.Match (s ?? string.Empty, raid ? @"^npc_raid_(\d+)$" : @"^npc_(\d+)$");
		if (npc.Success) {
			int n = int.Parse (npc.Groups [1].Value), lv = raid ? Math.Max (1, Math.Min (99, n)) : NpcLevel (n);
			return Npcs (s + "_", 3, lv, lv >= 70 ? 4 : 3, 0.5, null);
		}
		rival = State.Accounts.Find (a => a.Uid == s && a.Player != null && a.Player != p);
		Need (rival != null, "36", "no opponent " + s);
		return Units (rival.Player, 2);
	}

	static bool Alive (Unit u) { return u.Hp > 0; }

	static bool Won (Obj fight) { return (bool)((Obj)fight ["r"]) ["win"]; }

	// Up to ten rounds; in each, place by place, my unit then the enemy's act. A normal hit does atk - def/2 (1 at least)
	// to the first enemy standing. Every third round a unit with an active trump uses it instead, as its aoe says:
	// one enemy (atk + power), all enemies (half that), or heals the most hurt ally (power + atk/2) or all hurt allies
	// (power). When both sides stand after ten rounds the one with more hp + sp left wins.
	static Obj Fight (List<Unit> mine, List<Unit> foes)
	{
		List<Unit> units = mine.Concat (foes).ToList ();
		Arr turns = new Arr ();
		for (int round = 1; round <= 10 && mine.Any (Alive) && foes.Any (Alive); round++) {
			Arr actions = new Arr ();
			for (int pos = 1; pos <= 8; pos++)
				foreach (Unit u in units)
					if (u.Pos == pos && Alive (u) && mine.Any (Alive) && foes.Any (Alive))
						actions.Add (Act (u, u.Side == 1 ? mine : foes, u.Side == 1 ? foes : mine, round));
			turns.Add (actions);
		}
		bool win = mine.Any (Alive) && (!foes.Any (Alive) || mine.Where (Alive).Sum (u => u.Hp + u.Sp) > foes.Where (Alive).Sum (u => u.Hp + u.Sp));
		Obj m = new Obj ();
		foreach (Unit u in units) {
			Obj unit = new Obj { { "t", u.Side }, { "pos", u.Pos }, { "data", new Obj { { "maxHp", u.Max }, { "maxAtk", u.Atk }, { "maxDef", u.Def }, { "maxSp", u.Sp } } } };
			if (u.Tid != null) unit ["tid"] = u.Tid;
			m [u.Key] = unit;
		}
		return new Obj { { "m", m }, { "r", new Obj { { "win", win }, { "turns", turns } } } };
	}

	static Obj Act (Unit u, List<Unit> own, List<Unit> other, int round)
	{
		Arr hits = new Arr ();
		if (u.Skill != null && round % 3 == 0) {
			if (u.Aoe <= 1)
				foreach (Unit x in other.Where (Alive).Take (u.Aoe == 0 ? 1 : 8).ToList ())
					hits.Add (Hit (x, (u.Aoe == 0 ? u.Atk + u.Power : (u.Atk + u.Power) / 2) - x.Def / 2));
			else
				foreach (Unit x in own.Where (y => Alive (y) && y.Hp < y.Max).OrderBy (y => y.Hp * 100 / y.Max).Take (u.Aoe == 2 ? 1 : 8).ToList ()) {
					int heal = Math.Min (u.Aoe == 2 ? u.Power + u.Atk / 2 : u.Power, x.Max - x.Hp);
					x.Hp += heal;
					if (heal > 0) hits.Add (new Obj { { "v", x.Key }, { "d", -heal } });
				}
			if (hits.Count > 0) return new Obj { { "a", u.Key }, { "t", "skill" }, { "s", u.Skill }, { "v", hits } };
		}
		Unit target = other.First (Alive);
		hits.Add (Hit (target, u.Atk - target.Def / 2));
		return new Obj { { "a", u.Key }, { "t", "normal" }, { "v", hits } };
	}

	static Obj Hit (Unit x, int damage)
	{
		damage = Math.Max (1, damage);
		x.Hp = Math.Max (0, x.Hp - damage);
		return new Obj { { "v", x.Key }, { "d", damage } };
	}

	// A won battle pays its coins and xp (league and each team member, as the client counts them) and answers b with
	// the rank and reputation the client then sets; a new league level adds "leagueLevelup": 100 coins a level and
	// 10 cash (which the client adds when its dialog closes) and full energy.
	static object Settle (Player p, Obj fight, Obj b, int coin, int xp)
	{
		if (!Won (fight)) return fight;
		int before = State.Level (p);
		p.R ["coin"] += coin;
		p.Xp = Math.Min (p.Xp + xp, Tables.MaxXp ("leagueXpLvDef"));
		foreach (string uid in p.Team.Where (uid => uid != null)) p.Chars [uid].Xp = Math.Min (p.Chars [uid].Xp + xp, Tables.MaxXp ("charXpLevelDef"));
		b ["coin"] = coin;
		b ["xp"] = xp;
		b ["rank"] = p.Rank;
		b ["reputation"] = p.R ["reputation"];
		fight ["b"] = b;
		int after = State.Level (p);
		if (after > before) {
			p.R ["coin"] += 100 * after;
			p.R ["cash"] += 10;
			p.R ["energy"] = Math.Max (p.R ["energy"], p.MaxEnergy);
			State.Regen (p);
			fight ["leagueLevelup"] = new Obj { { "level", after }, { "coin", 100 * after }, { "cash", 10 } };
			events.Add ("leagueLevelup");
		}
		return fight;
	}
}
