/*
 * Parses mission definitions from one JSON array and, along the way, builds the season table
 * SessonDef.all, keyed by the season number as text. Each mission id has the form
 * "season-episode", and the first mission seen with a higher season number creates that season's
 * entry, so entries are expected in ascending season order. MissionManager later walks both tables
 * by consecutive numbers to build its runtime lists.
 */
using System;
using System.Collections;
using UnityEngine;




/// <summary>
/// Holds the name and finishing text of one season; MissionDef.init creates and fills these.
/// </summary>
public class SessonDef{
	
	public static Hashtable all = new Hashtable();
	
	public int se;
	public string name;
	public string finishDesc;
	
	
	public override string ToString ()
	{
		return this.name + "   |   " + this.finishDesc;
	}
}

public class MissionDef {
	
	/// <summary>
	/// The numeric "type" in the JSON maps by position: 0 is Normal, 1 HEADER and 2 BOSS.
	/// </summary>
	public enum Type{
		Normal,
		HEADER,
		BOSS
	}
	
	public static Hashtable all = new Hashtable();
	
	public int se;
	public int ep;
	public string name;
	public string headerId;
	public string bossId;
	public int costEnergy;
    public int dailyMax;

	public int sugestedLv;
	public int bonusXp;
	public int bonusCoin;
	public string desc;

    public int costCash;

    public Type type;
	
	
	public static void init(string jsonString){
		
		SessonDef.all.Clear ();
		all.Clear ();
		
		ArrayList arr = MiniJsonExtensions.arrayListFromJson(jsonString);
		int t_se = 0;

		foreach(Hashtable h in arr){
			
			MissionDef missionDef =  new MissionDef();
			
			string id = h["id"] as string;
			// An id such as "3-5" splits into season 3 and episode 5; an id without a dash makes
			// s[1] throw further down.
			string[] s = id.Split('-');
			
			missionDef.se = int.Parse(s[0]);

			// Any mission of a season above 20 ends parsing at once, so every later entry is
			// skipped, even one of a lower season.
			if( missionDef.se > 20 ){
				return;
			}

			// t_se tracks the highest season seen so far; ids "1-1", "1-2", "2-1" create season 1
			// on the first and season 2 on the third.
			if(missionDef.se > t_se){
				t_se = missionDef.se;

				SessonDef ssonDef = new SessonDef();
				ssonDef.se = missionDef.se;
				ssonDef.name = h["sn"] as string;
				SessonDef.all.Add(missionDef.se.ToString ()  ,ssonDef);
			}
			





			missionDef.ep = int.Parse(s[1]);
			missionDef.name = h["en"] as string;
			missionDef.desc = h["desc"] as string;

			// A non-empty "fn" on any mission sets its season's finish text, and a later one in
			// the same season overwrites it.
			if(h["fn"] != null && h ["fn"] != (string.Empty)){
				SessonDef ssonDef = SessonDef.all[missionDef.se.ToString()] as SessonDef;
				ssonDef.finishDesc = h["fn"] as string;
			}

			if(h["headerId"] != null ){
				missionDef.headerId = h["headerId"] as string;
			}
			
			if(h["bossId"] != null ){
				missionDef.bossId = h["bossId"] as string;
			}


			missionDef.sugestedLv = (int)((double)h["safeLv"]);

			missionDef.bonusCoin = (int)((double)h["coinBonus"]);
			missionDef.bonusXp = (int)((double)h["xpBonus"]);

			missionDef.type = (Type)(int)((double)h["type"]);
			missionDef.dailyMax = (int)((double)h["dailyMax"]);
            missionDef.costCash = (int)((double)h["costCash"]);

            missionDef.costEnergy = (int)((double)h["costEnergy"]);

			all.Add(id,missionDef);
		}
		
	}
	
	
	public override string ToString ()
	{
		return this.se + "_" + this.ep + "_" + this.name ;
	}
}
