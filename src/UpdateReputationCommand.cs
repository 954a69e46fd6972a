/*
 * Fetches the league's reputation from "General/updateReputation" and overwrites the local value
 * before passing the full response on. The value is unboxed as a double and truncated, so a
 * missing key throws.
 */
using System.Collections;
using System.Collections.Generic;

public class UpdateReputationCommand : Command
{
    public UpdateReputationCommand (string uid, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/updateReputation";
        this.onError = errorDelegate;
        param = new Dictionary<string, string> () {
            {"u", uid}
        };

        this.onComplete = (t) => {
            Hashtable result = t["result"] as Hashtable;
            Singleton<GameData>.Instance.myLeague.reputation = (int)(double)result["reputation"];

            completeDelege (t);
        };
    }
}
