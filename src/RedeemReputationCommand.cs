/*
 * Redeems a reputation bonus of the given type through "General/redeemReputation", sending its
 * typeid as "g". The whole response is logged and forwarded untouched, and local league data stays
 * as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedeemReputationCommand : Command
{
    public RedeemReputationCommand (string uid,string bonusTypeid,  CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
    {
        param = new Dictionary<string, string> () {
            {"u", uid},{"g", bonusTypeid}
        };
        this.actionName = "General/redeemReputation";

        onComplete = (t) => {
            Debug.Log(Utils.dumpHashTable(t));
            completeDelegate (t);
        };
        onError = (err_code, err_msg, data) => {
            errorDelegate (err_code, err_msg, data);
        };
    }


}
