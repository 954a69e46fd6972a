/*
 * Holds shared game state as a singleton: data lists, timer flags, and an array of first-time
 * achievement flags stored as strings. The flags round-trip through a comma-joined string: read
 * loads it through LoadFirstAchievementCommand, and save sends dump's output through
 * FirstAchievementCommand. Initialize only calls read, so getAchievement returns false for any
 * non-null value until read's success callback has filled the slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameData : Singleton<GameData>
{
	public enum FirstAchievement:int
	{
		FirstWeapon = 0,
		FirstArmor,
		FirstAmulet,
		FirstCharacter,
		FirstTrumpClip,
		FirstCanMerge,
		LeaderBorderFirstMeetBonus,
		FirstPracticePotion,
		CompleteFirstMap,
		LastTeamMax,
		SeenTutorial,
		FirstSummonB,
		FirstSummonA,
		FirstGrayCrystal,
		FirstLeagueLvUp,
		/// <summary>
		/// Count is not a flag; it sizes the array, so new flags must be added before it.
		/// </summary>
		Count
	}

	public League myLeague = new League();
	public List<CarpenterDynamicData> carpenterList = new List<CarpenterDynamicData>();
	public List<StoreGoods> storeGoodsList = new List<StoreGoods>();
	public List<PvpBonus> staticPvpBonusList = new List<PvpBonus>();
	public List<string> notifyMsgList = new List<string>();
	public List<GameMessage> gameMsgList = new List<GameMessage>();
	public List<string> circleAdList = new List<string>();
	public List<GuideBookItem> guideBookItems = new List<GuideBookItem>();
	public List<PurchaseItem> purchaseItems = new List<PurchaseItem>();
	public bool prayTimeReach;
	public bool peachTimeReach;
	public bool summonTimeReach;
	public bool firstPrayTimeReach = true;
	public bool firstPeachTimeReach = true;
	public bool firstSummonTimeReach = true;
	public bool isEnterGame;
	public bool isClicked;

	/// <summary>
	/// One slot per flag, indexed by the enum value. setAchievement changes only memory until save
	/// is called.
	/// </summary>
	private string[] firstAchievement = new string[(int)FirstAchievement.Count];

	public GameData(){
	}

	public void setAchievement(FirstAchievement a,string setValue)
	{
		firstAchievement[(int)a] = setValue;
	}

	public bool getAchievement(FirstAchievement a,string getValue)
	{
		return firstAchievement[(int)a] == getValue;
	}

	public string dump()
	{
		string dumpStr = null;
		// Joins all slots with commas and no trailing comma, so three slots holding "1", "2" and
		// "0" give "1,2,0". dumpStr starts null, and concatenating onto null yields just the
		// appended text.
		for(int i = 0;i<firstAchievement.Length;i++)
		{
			if(dumpStr != string.Empty && i != firstAchievement.Length - 1)
				dumpStr += firstAchievement[i] + ",";

			if(i == firstAchievement.Length - 1)
				dumpStr += firstAchievement[i];
		}
		return dumpStr;
	}

	public void parseFromString(string s)
	{
		// Values fill the slots in order from index 0. A shorter string leaves the later slots
		// unchanged.
		string[] values = s.Split(',');
		int index = 0;
		foreach(string value in values)
		{
			firstAchievement[index] = value;
			index ++;
		}
		return;
	}

	public void save()
	{
		FirstAchievementCommand fac = new FirstAchievementCommand(Account.instance.uid, dump(), delegate(Hashtable t) {
			UnityEngine.Debug.Log("SaveFirstAchievement:" + dump());
			}, delegate(string err_code, string err_msg, Hashtable data) {
			});
		fac.excute();
	}

	public void read()
	{
		LoadFirstAchievementCommand lac = new LoadFirstAchievementCommand(Account.instance.uid, delegate(Hashtable t) {
			Hashtable ht = t["result"] as Hashtable;
			// With no stored progress, a fixed default string is parsed instead. It is not sent
			// back until save runs.
			if(ht["progress"] == null)
			{
				parseFromString("1,1,1,1,1,1,1,1,1,2,0,1,1,1,1");
				UnityEngine.Debug.Log("initFirstAchievementData:" + dump());
			}
			else
			{
				parseFromString(ht["progress"] as string);
				UnityEngine.Debug.Log("LoadFirstAchievement:" + ht["progress"]);
			}
			}, delegate(string err_code, string err_msg, Hashtable data) {
			});
		lac.excute();
	}

	public void Initialize()
	{
		read();
	}
}
