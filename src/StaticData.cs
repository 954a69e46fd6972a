/*
 * Gives central access to static tables and formulas: level curves parsed from JSON into fixed
 * arrays, a pass-on rate table, character UV offsets, and many values computed by named functions
 * in a Lua script. Every Lua-backed getter calls a function on the static Lua state L, so loadLua
 * must run first; parseLevelDef must run before the level lookups. Lua returns numbers as double,
 * so each result is cast from double to int. LevelData carries a level index with its lower and
 * upper bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class StaticData : MonoBehaviour {


	public TextAsset luaText;

	static Lua L;

	/// <summary>
	/// Each curve holds at most 99 entries; extra JSON values are ignored and missing ones stay 0.
	/// </summary>
	static int[] leagueXpLvDef = new int[99];
	static int[] charXpLevelDef = new int[99];
	static int[] charMindLvDef = new int[99];

	/// <summary>
	/// Keys are built by getPassonRate.
	/// </summary>
	static Hashtable passonRateDef;

	public static void loadLua(string text){
		L = new Lua ();
		
		L.DoString(text);
	}


	/// <summary>
	/// Each curve copies the smaller of 99 and the JSON count; a missing key leaves arr null and
	/// the loop throws.
	/// </summary>
	public static void parseLevelDef(string text){
		Hashtable hash = MiniJsonExtensions.hashtableFromJson (text);
		ArrayList arr;

		arr = hash ["leagueXpLvDef"] as ArrayList;
		for (int i = 0; i < leagueXpLvDef.Length && i < arr.Count; i++) {
			leagueXpLvDef[i] = (int)(double)arr[i];		
		}

		arr = hash ["charXpLevelDef"] as ArrayList;
		for (int i = 0; i < charXpLevelDef.Length && i < arr.Count; i++) {
			charXpLevelDef [i] = (int)(double)arr [i];			
		}

		arr = hash ["charMindLvDef"] as ArrayList;
		for (int i = 0; i < charMindLvDef.Length && i < arr.Count; i++) {
			charMindLvDef[i] = (int)(double)arr[i];		
		}


		passonRateDef = hash ["passonRateDef"] as Hashtable;
	}

	public static void parseCharUvOffsetDef(string text){
		ArrayList arr = MiniJsonExtensions.arrayListFromJson(text);
		foreach (Hashtable h in arr) {
			// Needs CharDef.init first; an unknown cid gives null, and the next line throws.
			CharDef cd = CharDef.all[h["cid"] as string] as CharDef;


			cd.uv_x = float.Parse(h ["uv_x"].ToString ());

			// An empty uv_y keeps the field's existing value, 0 unless set earlier; uv_x has no
			// such check.
			if(h ["uv_y"].ToString () != string.Empty){
				cd.uv_y = float.Parse(h ["uv_y"].ToString ());
			}


		}
	}



	/// <summary>
	/// leagueXpLvDef holds the XP needed for each level, not running totals. acc is the total
	/// through level i, and prev the total before it. With entries 100 and 200, xp 150 gives level
	/// 1 with bounds 100 and 300. XP at or above the sum of all 99 entries returns null.
	/// </summary>
	public static LevelData getLeagueXpLvData(int xp){
		
		int prev = 0;
		int acc = 0;
		
		LevelData levelData = new LevelData();
		
		for (int i = 0; i < leagueXpLvDef.Length; i++) {
			
			acc += leagueXpLvDef [i];
			prev += ( i > 0 ) ? leagueXpLvDef[i-1] : 0;
			
			if(xp < acc){
				
				levelData.currentLv = i;
				levelData.thisLvMin = prev;
				levelData.thisLvMax = acc;
				return levelData;
				
			}
			
		}
		
		return null  ;
	}
	
	/// <summary>
	/// Same cumulative walk over charXpLevelDef; with entries 50 and 50, xp 0 gives level 0 with
	/// bounds 0 and 50, and xp 50 gives level 1 with bounds 50 and 100.
	/// </summary>
	public static LevelData getCharXpLvData(int xp){
		
		
		LevelData levelData = new LevelData();
		int max = 0;
		int min = 0;
		
		for (int i = 0; i < charXpLevelDef.Length; i++) {
			max += charXpLevelDef [i];
			
			min += (i > 0) ? charXpLevelDef [i - 1] : 0;
			
			if (xp < max) {
				
				levelData.currentLv = i;
				levelData.thisLvMin = min;
				levelData.thisLvMax = max;
				
				
				return levelData;
				
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Unlike the XP curves, charMindLvDef holds cumulative thresholds, and the level is the first
	/// index whose threshold exceeds mind. With 0, 10, 30, mind 12 gives level 2 with bounds 10 and
	/// 30. A mind below the first entry reads index -1 and throws.
	/// </summary>
	public static LevelData getCharMindLvData(float mind){
		
		
		LevelData levelData = new LevelData();
		
		for (int i = 0; i < charMindLvDef.Length; i++) {
		
			if (mind < charMindLvDef [i]) {
				
				levelData.currentLv = i;
				levelData.thisLvMin = charMindLvDef[i-1];
				levelData.thisLvMax = charMindLvDef[i];
				
				return levelData;
				
			}
		}
		
		return null;
	}
	

	public static float getPassonRate(Common.Rare targetCharRare,Common.Rare consumeCharRare, bool usePotion){
		
		// The key joins the two rarity enum names, plus "P" when a potion is used, and must exist
		// in passonRateDef; a missing key gives null and the cast throws.
		string key = targetCharRare.ToString () + consumeCharRare.ToString () +  (usePotion ? "P" : string.Empty);
		Debug.Log (key);
		float rate = (float)(double)passonRateDef[key];
		
		Debug.Log(":" + rate);
		
		return rate;


	}


	public static EquipClips getForgeCostEquipClips(Common.Rare rare){
		// The Lua function returns four numbers, passed in order as the EquipClips constructor
		// arguments.
		object[] ret = L.GetFunction ("getEquipForgeCostEquipClips").Call ((int)rare);
		
		dumpResult ("getEquipForgeCostEquipClips", ret);
		
		return new EquipClips ((int)(double)ret [0], (int)(double)ret [1], (int)(double)ret [2], (int)(double)ret [3]);
	}

	public static int getForgeCostCoins(Common.Rare rare, int lv){
		object[] ret = L.GetFunction ("getEquipForgeCostCoins").Call ((int)rare, lv);

		dumpResult ("getEquipForgeCostCoins", ret);
		
		return (int)((double)ret [0]);
	}

	/// <summary>
	/// Calls the Lua function once per equip with its rarity and forge level, and adds up the four
	/// clip counts; an empty list returns a fresh EquipClips.
	/// </summary>
	public static EquipClips getSellEarn(List<Equip>  equipsSell){

		EquipClips sum = new EquipClips ();

		foreach(Equip eq in equipsSell){

			object[] ret = L.GetFunction ("getEquipSellEarn").Call (  (int)eq.rare,eq.forgeLv);
			
			dumpResult ("getEquipSellEarn", ret);
			sum.add(new EquipClips ((int)(double)ret [0], (int)(double)ret [1], (int)(double)ret [2], (int)(double)ret [3]));

		}


		return sum;
	}
	
	/// <summary>
	/// Same per-equip Lua call as getSellEarn, adding up the single coin result; an empty list
	/// gives 0.
	/// </summary>
	public static int getSellCoin(List<Equip>  equipsSell){
		
	
		int sumCoin = 0;


		foreach(Equip eq in equipsSell){
			
			object[] ret = L.GetFunction ("getEquipSellCoin").Call (  (int)eq.rare,eq.forgeLv);
			
			dumpResult ("getEquipSellCoin", ret);
			
			sumCoin += (int)(double)ret[0];
		}

		
		return sumCoin;
	}

	/// <summary>
	/// Computed in C# rather than Lua: level i spans (i-1)²·clips to i²·clips. With clips 10, xp 35
	/// gives level 2 with bounds 10 and 40. Once xp reaches 99²·clips the loop ends, and level 99
	/// is returned anyway.
	/// </summary>
	public static LevelData getTrumpXpLvData(int xp,int mergeNeedClips){
		
		LevelData levelData = new LevelData();
		
		for (int i = 1; i < 100; i++) {
			
			
			levelData.currentLv = i;
			levelData.thisLvMin = (i-1) * (i-1) * mergeNeedClips ;
			levelData.thisLvMax = i * i * mergeNeedClips;
			
			if(xp < levelData.thisLvMax){
				
				return levelData;
				
			}
		}
		
		
		return levelData;
	}

	/// <summary>
	/// The practice limits, the forge level limit and the league skill level limit are all passed
	/// the player's current league level from GameData.
	/// </summary>
	public static int getPracticeLimitHp(){
		object[] ret = L.GetFunction ("getPracticeLimitHp").Call (Singleton<GameData>.Instance.myLeague.leagueXpLv);

		dumpResult ("getPracticeLimitHp", ret);
		
		return (int)(double)ret [0];
	}
	
	public static int getPracticeLimitAtk(){

		object[] ret = L.GetFunction ("getPracticeLimitAtk").Call (Singleton<GameData>.Instance.myLeague.leagueXpLv);

		dumpResult ("getPracticeLimitAtk", ret);
		
		return (int)(double)ret [0];

	}

	public static int getPracticeLimitDef(){

		object[] ret = L.GetFunction ("getPracticeLimitDef").Call (Singleton<GameData>.Instance.myLeague.leagueXpLv);

		dumpResult ("getPracticeLimitDef", ret);
		
		return (int)(double)ret [0];
	}
	
	public static int getPracticeLimitSp(){

		object[] ret = L.GetFunction ("getPracticeLimitSp").Call (Singleton<GameData>.Instance.myLeague.leagueXpLv);

		dumpResult ("getPracticeLimitSp", ret);
		
		return (int)(double)ret [0];
	}

	public static int getTrumpFuseProvideXp(Trump trump){

		object[] ret = L.GetFunction ("getTrumpFuseProvideXp").Call ((int)trump.rare ,trump.def.mergeNeedClips);
		
		dumpResult ("getTrumpFuseProvideXp", ret);
		
		return (int)((double)ret [0]);

	}

	public static int getEquipForgeLvLimit(){
		object[] ret = L.GetFunction ("getEquipForgeLvLimit").Call (Singleton<GameData>.Instance.myLeague.leagueXpLv);
		dumpResult ("getEquipForgeLvLimit", ret);
		return (int)((double)ret [0]);
	}

	public static int getSummonCostCash(string type){

		object[] ret;
		ret = L.GetFunction ("getSummonCostCash").Call (type);
		dumpResult ("getSummonCostCash", ret);
		return (int)((double)ret [0]);
	}

	private static void dumpResult(string funName,object[] v){
		string result = string.Empty;
		foreach(object o in v){
			result += o + "(" + o.GetType () + ") ";
		}
	
	}



	/// <summary>
	/// The league skill getters pass the given skill level straight to Lua and return its first
	/// result as an int.
	/// </summary>
	public static int getLeagueSkillHpAdd(int skillLv){

		object[] ret = L.GetFunction ("getLeagueSkillHpAdd").Call (skillLv);
		dumpResult ("getLeagueSkillHpAdd", ret);
		return (int)(double)ret [0];
	}

	public static int getLeagueSkillSpAdd(int skillLv){
		object[] ret = L.GetFunction ("getLeagueSkillSpAdd").Call (skillLv);
		dumpResult ("getLeagueSkillSpAdd", ret);
		return (int)(double)ret [0];

	}
	
	public static int getLeagueSkillAtkAdd(int skillLv){
		object[] ret = L.GetFunction ("getLeagueSkillAtkAdd").Call (skillLv);
		dumpResult ("getLeagueSkillAtkAdd", ret);
		return (int)(double)ret [0];

	}

	public static int getLeagueSkillDefAdd(int skillLv){
		object[] ret = L.GetFunction ("getLeagueSkillDefAdd").Call (skillLv);
		dumpResult ("getLeagueSkillDefAdd", ret);
		return (int)(double)ret [0];

	}

	public static int getLeagueSkillUpCost(int skillLv){
		object[] ret = L.GetFunction ("getLeagueSkillUpCost").Call (skillLv);
		dumpResult ("getLeagueSkillUpCost", ret);
		return (int)(double)ret [0];
	}

	public static int getLeagueSkillLvLimit(){
		object[] ret = L.GetFunction ("getLeagueSkillLvLimit").Call (Singleton<GameData>.Instance.myLeague.leagueXpLv);
		dumpResult ("getLeagueSkillLvLimit", ret);
		return (int)(double)ret [0];
	}
	
	public static int getRankingBonusPoint(int rank){
		object[] ret = L.GetFunction ("getRankingBonusPoint").Call (rank);
		dumpResult ("getRankingBonusPoint", ret);
		return (int)(double)ret [0];
	}
	
	

	/// <summary>
	/// Cooldowns shrink by 2 seconds per league level: level 10 gives 340 seconds for energy and
	/// 580 for rage.
	/// </summary>
	public static int getEnergyCDSeconds(){
		return 360 - Singleton<GameData>.Instance.myLeague.leagueXpLv * 2;
	}

	public static int getRageCDSeconds(){
		return 600 - Singleton<GameData>.Instance.myLeague.leagueXpLv * 2;
	}
	
	/// <summary>
	/// Summon cooldowns are fixed at 3 hours, 1 day and 4 days, in seconds.
	/// </summary>
	public static int getSummonACDSecconds() {
		return 3 * 3600;
	}
	
	public static int getSummonBCDSecconds() {
		return 24 * 3600;
	}
	
	
	public static int getSummonCCDSecconds() {
		return 4 * 24 * 3600;
	}
	
}

/// <summary>
/// For the XP lookups thisLvMax is exclusive, so xp equal to it belongs to the next level.
/// </summary>
public class LevelData{

	public int  currentLv;
	public int  thisLvMin;
	public int  thisLvMax;
	
	
	public override string ToString ()
	{
		return currentLv + "," + thisLvMin + "," + thisLvMax;
	}
}
