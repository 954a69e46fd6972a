/*
 * Merges trumps of one type through "General/merge" and stores the resulting new trump in the
 * shared league by its uid. Each guide book item whose trump def matches the new trump's typeid is
 * marked owned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrumpMergeCommand : Command
{
    public TrumpMergeCommand (string uid, string trumpTypeId, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/merge";
        this.onError = errorDelegate;
        param = new Dictionary<string, string> () {
            {"u", uid}, {"t", trumpTypeId}
        };
        this.onComplete = (t) => {
            Hashtable r = new Hashtable();
            Hashtable result = t["result"] as Hashtable;
            // Without a returned trump, only an error is logged and the caller gets an empty
            // table.
            if (result["trump"] == null) {
                Debug.LogError (" no trump returned");
            } else {
                Trump mergedTrump = Parser.parseTrump (result["trump"] as Hashtable);
                // Hashtable.Add throws if this uid is already a key in the league's trump table.
                Singleton<GameData>.Instance.myLeague.trumpHashtable.Add (mergedTrump.uid, mergedTrump);
                foreach (GuideBookItem gbi in Singleton<GameData>.Instance.guideBookItems) {
                    if (TrumpDef.all[mergedTrump.typeid] as TrumpDef == gbi.trumpDef) {
                        gbi.trumpDef.isOwned = true;
                    }
                }
                r.Add ("trump", mergedTrump);
                Debug.Log ("merge result:" +mergedTrump);
            }
            completeDelege (r);
        };
    }
}
