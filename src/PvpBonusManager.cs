/*
 * Rebuilds the shared GameData PvP bonus list from a JSON array, one PvpBonus per entry in file
 * order. cp and ranking are required and read as doubles. cash, the two potion counts and e1 to e4
 * are read only when present, and otherwise keep whatever PvpBonus sets by default.
 */
using System.Collections;

public class PvpBonusManager{

	public static void init(string jsonString){
		
		ArrayList arr = MiniJsonExtensions.arrayListFromJson(jsonString);

		Singleton<GameData>.Instance.staticPvpBonusList.Clear ();
		foreach (Hashtable h in arr) {

			PvpBonus pvpBonus = new PvpBonus();

			pvpBonus.typeid = h["tid"].ToString ();
			pvpBonus.name = h["name"] as string;
			pvpBonus.desc = h["desc"] as string;
			
			if(h["cash"] != null){
				pvpBonus.cash = (int)(double)h ["cash"];
			}

			pvpBonus.costPoints = (int)(double)h ["cp"];

			if(h ["practicePotion"] != null){
				pvpBonus.practicePotion = (int)(double)h ["practicePotion"];
			}
			
			if(h ["forgePotion"] != null){
				pvpBonus.forgePotion = (int)(double)h ["forgePotion"];
			}

			pvpBonus.requiredRanking = (int)(double)h ["ranking"];
			
			if(h ["e1"] != null)
				pvpBonus.e1 = (int)((double)h ["e1"]);
			if(h ["e2"] != null)
				pvpBonus.e2 = (int)((double)h ["e2"]);
			if(h ["e3"] != null)
				pvpBonus.e3 = (int)((double)h ["e3"]);
			if(h ["e4"] != null)
				pvpBonus.e4 = (int)((double)h ["e4"]);

			Singleton<GameData>.Instance.staticPvpBonusList.Add(pvpBonus);
		}
		
	}


}
