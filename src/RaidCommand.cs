/*
 * Sends a raid on an enemy league, with a chosen trump clip type, to "General/raid". It then
 * parses the battle result with BattleCommand.parseBattleResult and settles the bonus by the win
 * flag before handing the parsed table to the caller.
 */
using System.Collections;
using System.Collections.Generic;

public class RaidCommand : BattleCommand
{
    public RaidCommand (string uid,string enemyLeagueUid,string  trumpClipTypeID,  CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
    {
        param = new Dictionary<string, string> () {
            {"u", uid},{"s", enemyLeagueUid},{"t", trumpClipTypeID}
        };
        this.actionName = "General/raid";

        onComplete = (t) => {
            Hashtable result = t["result"] as Hashtable;
            Hashtable r = BattleCommand.parseBattleResult (result);
            BattleBonus bonus = r["bonus"] as BattleBonus;
            // The unboxing throws if "isWin" is missing from the parsed table.
            bool isWin = (bool) r ["isWin"];
            this.settleBonus (isWin, bonus);
            completeDelegate (r);
        };
        onError = (err_code, err_msg, data) => {
            errorDelegate (err_code, err_msg, data);
        };
    }
}
