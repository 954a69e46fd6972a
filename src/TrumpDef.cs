/*
 * Builds the in-memory card catalogue from two JSON arrays. init parses the main definitions into
 * the static all table, keyed by card id. It also adds a guide book entry for every card to the
 * shared GameData list. initDesc then fills in description text on cards already in that table, so
 * it has to run after init.
 */
using UnityEngine;
using System.Collections;

public class TrumpDef {
	public string typeid;
	public string name;
	public Common.Rare rare;
	public int mergeNeedClips;
	public string desc = string.Empty;
	public string skillName;
	public string desc_skill = string.Empty;
	public Trump.SkillType skillType;
	public Trump.AOE aoe;
	public string skillAddDesc;
	public int initialPower;
	public int pricePara;
	public float probability;
	public Hashtable skill_add;
	public bool isOwned;
	
	/// <summary>
	/// Maps each card id string to its TrumpDef.
	/// </summary>
	public static Hashtable all = new Hashtable();
	
	public override string ToString ()
	{
		return name;
	}
	
	public static void init(string jsonString)
	{
		// Clears only this table; the guide book list in GameData is appended to below.
		all.Clear();
		ArrayList json = MiniJsonExtensions.arrayListFromJson(jsonString);
		foreach (Hashtable tds in json) {
			TrumpDef td = new TrumpDef();
			td.typeid = tds["tid"].ToString();
			td.name = tds["n"] as string;
			// MiniJSON gives numbers as double, so each one is cast to double before being
			// narrowed to int.
			td.rare = (Common.Rare)(int)((double)tds["r"]);
			td.mergeNeedClips = (int)((double)tds["c"]);
			if (tds["sad"] != null)
				td.skillAddDesc = tds["sad"] as string;
			
				td.skillName = tds["sn"] as string;
				// An st of 0 gives ACTIVE; any other value gives PASSIVE.
				td.skillType = (int)((double)tds["st"])== 0 ? Trump.SkillType.ACTIVE : Trump.SkillType.PASSIVE;
				// When p, pa or pr is missing, the field becomes 0.
				td.initialPower = tds["p"] == null ? 0 : (int)((double)tds["p"]);
				td.pricePara = tds["pa"] == null ? 0 : (int)((double)tds["pa"]);
				td.probability = tds["pr"] == null ? 0 : (float)((double)tds["pr"]);
				td.skill_add = tds["se"] as Hashtable;
			
				// A code outside 0 to 3 matches no case, so aoe keeps its default enum value.
				switch ((int)((double)tds["aoe"]))
				{
				case 0:
					td.aoe = Trump.AOE.OPPONENT_SINGLE;
					break;
				case 1:
					td.aoe = Trump.AOE.OPPONENT_ALL;
					break;
				case 2:
					td.aoe = Trump.AOE.SELF_SINGLE;
					break;
				case 3:
					td.aoe = Trump.AOE.SELF_ALL;
					break;
				}
			
			// Hashtable.Add throws on a duplicate tid, which stops the load partway.
			all.Add(td.typeid, td);
			GuideBookItem gb = new GuideBookItem();
			gb.trumpDef = td;
			gb.type = GuideBookItem.Type.Trump;
			Singleton<GameData>.Instance.guideBookItems.Add(gb);
		}
	}
	
	public static void initDesc(string jsonString) {
		ArrayList json = MiniJsonExtensions.arrayListFromJson(jsonString);
		foreach (Hashtable tds in json) {
			string k = tds["tid"].ToString();
			// The lookup uses the ids that init stored.
			TrumpDef td = all[k] as TrumpDef;
			td.desc = tds["desc"] as string;
			if (tds["desc_skill"] != null)
				td.desc_skill = tds["desc_skill"] as string;
		}
	}
}
