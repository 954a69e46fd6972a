/*
 * Runs the battle for the mission at se and ep, sending "p" as "1" when paying with cash. It
 * updates that mission's counters and star record from the parsed battle result and settles the
 * bonus for a win or a loss. The caller gets the parsed result, not the raw response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionCommand : BattleCommand {

	public MissionCommand (string uid ,int se , int ep , bool useCash,CompleteDelegate completeDelegate ,ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u" , uid},
			{"s",se.ToString()},
			{"e",ep.ToString()},
			{"p",useCash ? "1" : "0"}
		};
		actionName = "General/mission";
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable battleHashtable = BattleCommand.parseBattleResult(resultHashtable);
			bool winFlag = (bool)battleHashtable["isWin"];
			BattleBonus bonus = battleHashtable["bonus"] as BattleBonus;
			Mission mission = MissionManager.instance.getMission(se , ep);
			// Every attempt counts as a challenge, while the win count and today's count rise only
			// on a win. Stars keep the best result: with 2 stored, earning 3 gives 3, but earning
			// 1 leaves 2.
			mission.totalChallengeCount ++;
			if(winFlag){
				UM.instance.onEvent("CompleteMission",se+"-"+ep);
				mission.totalWinCount++;
				mission.todayChallengeCount ++;
				if(bonus.stars > mission.stars){
					mission.stars = bonus.stars;
				}
			}
			settleBonus(winFlag,bonus);
			completeDelegate(battleHashtable);
		};
		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
	}
}
