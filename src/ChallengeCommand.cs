/*
 * Sends a challenge against another player's uid and settles the outcome. On success it decrements
 * the local daily challenge count first. It then parses the reply through
 * BattleCommand.parseBattleResult and settles the bonus. The caller receives the parsed battle
 * table, not the raw response.
 */
using System.Collections;
using System.Collections.Generic;

public class  ChallengeCommand : BattleCommand
{
		public ChallengeCommand (string uid, string enemyUid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
		{
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("s", enemyUid);
				actionName = "General/challenge";

				onComplete = (Hashtable t) => {

						Singleton<GameData>.Instance.myLeague.liDailyChallengeCount--;
						Hashtable result = t ["result"] as Hashtable;
						Hashtable battleResult = BattleCommand.parseBattleResult (result);
						bool isWin = (bool)battleResult ["isWin"];
						BattleBonus bonus = battleResult ["bonus"] as BattleBonus;
						settleBonus (isWin, bonus);
						completeDelegate (battleResult);
				};

				onError = (string err_code, string err_msg, Hashtable data) => {
						errorDelegate (err_code, err_msg, data);
				};
		}
}
