/*
 * Sends a skill upgrade request for one league stat and, on success, copies the returned coins,
 * stat values, levels and next upgrade costs into the shared league in GameData. Only after all
 * those fields are written does it report the new level of the upgraded stat through an event
 * named after that stat. It then passes the raw response to the caller. Failures go straight to
 * the given error delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeagueSkillUpCommand : Command {

	public LeagueSkillUpCommand (string uid,string type,CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
	{
		actionName = "General/skillup";
		onError = errorDelegate;
		param = new Dictionary<string, string>{
			{"u",uid},
			{"t",type}
		};
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			// Numbers arrive boxed as double, so each is unboxed as double and then truncated to
			// int (3.0 becomes 3). A value boxed as any other type throws InvalidCastException.
			Singleton<GameData>.Instance.myLeague.coins = (int)(double)resultHashtable["coin"];
			Singleton<GameData>.Instance.myLeague.leagueAtk =(int)(double)resultHashtable["leagueAtk"];
			Singleton<GameData>.Instance.myLeague.leagueAtkLv = (int)(double)resultHashtable["leagueAtkLv"];
			Singleton<GameData>.Instance.myLeague.leagueDef = (int)(double)resultHashtable["leagueDef"];
			Singleton<GameData>.Instance.myLeague.leagueDefLv = (int)(double)resultHashtable["leagueDefLv"];
			Singleton<GameData>.Instance.myLeague.leagueHp =(int)(double) resultHashtable["leagueHp"];
			Singleton<GameData>.Instance.myLeague.leagueHpLv = (int)(double)resultHashtable["leagueHpLv"];
			Singleton<GameData>.Instance.myLeague.leagueSp = (int)(double)resultHashtable["leagueSp"];
			Singleton<GameData>.Instance.myLeague.leagueSpLv = (int)(double)resultHashtable["leagueSpLv"];
			Singleton<GameData>.Instance.myLeague.skillUpCostAtk = (int)(double)resultHashtable["skillUpCostAtk"];
			Singleton<GameData>.Instance.myLeague.skillUpCostDef = (int)(double)resultHashtable["skillUpCostDef"];
			Singleton<GameData>.Instance.myLeague.skillUpCostHp = (int)(double)resultHashtable["skillUpCostHp"];
			Singleton<GameData>.Instance.myLeague.skillUpCostSp = (int)(double)resultHashtable["skillUpCostSp"];
			// This runs after every field is set, so getLeagueSkillLv reads the new level. A type
			// other than hp, sp, atk or def fires no event.
			if(type == "hp"){
				UM.instance.onEvent("LeagueHpLv",Singleton<GameData>.Instance.myLeague.getLeagueSkillLv(type));
			}
			else if(type == "sp"){
				UM.instance.onEvent("LeagueSpLv",Singleton<GameData>.Instance.myLeague.getLeagueSkillLv(type));
			}
			else if(type == "atk"){
				UM.instance.onEvent("LeagueAtkLv",Singleton<GameData>.Instance.myLeague.getLeagueSkillLv(type));
			}
			else if(type == "def"){
				UM.instance.onEvent("LeagueDefLv",Singleton<GameData>.Instance.myLeague.getLeagueSkillLv(type));
			}
			completeDelegate(t);
		};
	}
}
