// Stands in for the game's server, which is not in the repository; written from the client's calls.
// The static tables the rules read, taken from the game's own Resources/staticData at start (no id is fixed here),
// and the same Lua formulas the client runs (LuaData), so that costs and gains agree with what the client shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public static class Tables
{
	public static readonly string[] Keys = { "EquipData", "TrumpData", "CharData", "LuaData", "LvDefData", "MissionData",
		"StoreGoodsData", "PvpBonusData", "GameMsgData", "PurchaseItemsData" };
	public static List<JsonNode> Chars, Equips, Trumps, Missions, Goods, PvpBonus, Enemies;
	public static JsonNode LvDef;
	static string dir;
	static NLua.Lua lua;

	public static void Load (string staticDir)
	{
		dir = staticDir;
		Chars = List ("CharData");
		Equips = List ("EquipData");
		Trumps = List ("TrumpData");
		Missions = List ("MissionData");
		Goods = List ("StoreGoodsData");
		PvpBonus = List ("PvpBonusData");
		Enemies = List ("EnemyCharData");
		LvDef = JsonNode.Parse (File.ReadAllText (FilePath ("LvDefData")));
		lua = new NLua.Lua ();
		lua.DoString (File.ReadAllText (FilePath ("LuaData")));
	}

	public static string FilePath (string key) { return Path.Combine (dir, key + ".txt"); }

	static List<JsonNode> List (string key) { return new List<JsonNode> (JsonNode.Parse (File.ReadAllText (FilePath (key))).AsArray ()); }

	public static string S (JsonNode n, string key)
	{
		JsonNode v = n == null ? null : n [key];
		return v == null ? null : v.ToString ();
	}

	public static double D (JsonNode n, string key)
	{
		string s = S (n, key);
		return string.IsNullOrEmpty (s) ? 0 : double.Parse (s, CultureInfo.InvariantCulture);
	}

	public static int I (JsonNode n, string key) { return (int)D (n, key); }

	public static JsonNode Char (string cid) { return Chars.Find (n => S (n, "cid") == cid); }
	public static JsonNode Equip (string tid) { return Equips.Find (n => S (n, "tid") == tid); }
	public static JsonNode Trump (string tid) { return Trumps.Find (n => S (n, "tid") == tid); }
	public static JsonNode Mission (string id) { return Missions.Find (n => S (n, "id") == id); }

	// The numbers a LuaData function returns (Lua 5.4 may give integers: all become int).
	public static int[] LuaAll (string function, params object[] args)
	{
		object[] ret = (lua [function] as NLua.LuaFunction).Call (args);
		int[] values = new int[ret.Length];
		for (int i = 0; i < ret.Length; i++) values [i] = (int)Convert.ToDouble (ret [i], CultureInfo.InvariantCulture);
		return values;
	}

	public static int Lua (string function, params object[] args) { return LuaAll (function, args) [0]; }

	// The running sums of a LvDefData table (99 entries at most, as StaticData reads).
	static int[] Sums (string table)
	{
		int sum = 0;
		return LvDef [table].AsArray ().Take (99).Select (n => sum += (int)double.Parse (n.ToString (), CultureInfo.InvariantCulture)).ToArray ();
	}

	// As StaticData: the level is the first i where xp < the sum of the table's first i+1 increments.
	public static int Level (string table, int xp)
	{
		int[] sums = Sums (table);
		int i = Array.FindIndex (sums, sum => xp < sum);
		return i < 0 ? sums.Length - 1 : i;
	}

	// The highest xp the client can still place in its level table.
	public static int MaxXp (string table) { return Sums (table).Last () - 1; }

	public static float MaxMind ()
	{
		JsonArray levels = LvDef ["charMindLvDef"].AsArray ();
		return float.Parse (levels [Math.Min (levels.Count, 99) - 1].ToString (), CultureInfo.InvariantCulture) - 1;
	}

	public static float PassonRate (string key) { return (float)D (LvDef ["passonRateDef"], key); }

	public static string RareLetter (int rare) { return rare >= 4 ? "A" : rare == 3 ? "B" : rare == 2 ? "C" : "D"; }

	// The client's own rule (StoreGoodsDetailCell): a typeid under 3 digits is a weapon, 1xxx armor, 2xxx an amulet.
	public static int Use (string tid)
	{
		if (tid.Length == 4 && tid [0] == '1') return 2;
		if (tid.Length == 4 && tid [0] == '2') return 3;
		return 1;
	}

	// Mean starting hp, atk, def, sp of the characters of one rarity (of all of them when none has it).
	public static int[] MeanStats (int rare)
	{
		List<JsonNode> list = Chars.FindAll (n => I (n, "r") == rare);
		if (list.Count == 0) list = Chars;
		return new[] { "h", "a", "d", "s" }.Select (k => (int)list.Average (n => I (n, k))).ToArray ();
	}
}
