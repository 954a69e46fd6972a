/*
 * Redeems a ranking bonus through "General/redeemRankBonus", sending the ranking as "g". The
 * response is logged in full and passed to the caller unchanged, with no local state updated.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedeemRankBonusCommand : Command
{
    public RedeemRankBonusCommand (string uid,string ranking,  CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
    {
        param = new Dictionary<string, string> () {
            {"u", uid},{"g", ranking}
        };
        this.actionName = "General/redeemRankBonus";

        onComplete = (t) => {
            Debug.Log(Utils.dumpHashTable(t));

            completeDelegate (t);
        };
        onError = (err_code, err_msg, data) => {
            errorDelegate (err_code, err_msg, data);
        };
    }


}
