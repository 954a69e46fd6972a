/*
 * Fuses materials into targetTrump through "General/fuse", sending the trump's seq and the
 * materials string as given. The returned trump data is parsed onto targetTrump, and any returned
 * character onto the trump's own character from getTrumpChar. These existing objects are updated
 * in place and also returned under "trump" and "char".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrumpFuseCommand : Command
{
    public TrumpFuseCommand (string uid, Trump targetTrump, string matrials, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/fuse";
        this.onError = errorDelegate;
        param = new Dictionary<string, string> () {
            {"u", uid}, {"t", targetTrump.seq}, {"m", matrials}
        };
        this.onComplete = (t) => {
            Hashtable result = t["result"] as Hashtable;
            Hashtable r = new Hashtable ();
            if (result["trump"] == null) {
                Debug.LogError (" no trump returned");
            } else {
                Parser.parseTrump (result["trump"] as Hashtable, targetTrump);
                r.Add ("trump", targetTrump);
                Debug.Log ("Trump data update:"+ targetTrump);
            }
            if (result["char"] != null) {
                Character c = targetTrump.getTrumpChar ();
                Parser.parseCharacter (result["char"] as Hashtable, c);
                r.Add ("char", c);
            }
            completeDelege (r);
        };
    }
}
