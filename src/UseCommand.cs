/*
 * Spends an item of the chosen kind through "General/use". It copies back whichever of rage,
 * challenge chance and energy the server returns into the shared league, leaving any that are
 * absent unchanged.
 */
using System.Collections;
using System.Collections.Generic;

public class UseCommand : Command
{
    public enum Type
    {
        Challenge = 0,
        Rage,
        Energy
    }

    public UseCommand (string uid, Type type, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/use";
        this.onError = errorDelegate;
        // The enum is sent as its integer value, so Type.Rage gives "1" and Type.Energy gives "2".
        param = new Dictionary<string, string> () {
            {"u", uid}, {"t", ((int)type).ToString()}
        };

        this.onComplete = (t) => {
            Hashtable result = t["result"] as Hashtable;
            if(result["rage"]!=null){
                Singleton<GameData>.Instance.myLeague.rage = (int)(double)result["rage"];
            }
            if(result["challengeChance"]!=null){
                Singleton<GameData>.Instance.myLeague.liDailyChallengeCount = (int)(double)result["challengeChance"];
            }
            if(result["energy"]!=null){
                Singleton<GameData>.Instance.myLeague.energy = (int)(double)result["energy"];
            }
            completeDelege (t);
        };
    }
}
