/*
 * Sends the accept or reject choice for targetChar's practice result to "General/practiceConfirm",
 * as "a" = "1" or "0". On accept, the returned character data is parsed onto targetChar itself;
 * the raw response is always passed on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PracticeConfirmCommand : Command
{
    public PracticeConfirmCommand (string uid, Character targetChar, bool accept, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/practiceConfirm";
        this.onError = errorDelegate;
        param = new Dictionary<string, string> () {
            {"u", uid}, {"c", targetChar.seq}, {"a", accept?"1":"0"}
        };
        this.onComplete = (t) => {
            Hashtable result = t["result"] as Hashtable;
            // A rejection skips parsing, so targetChar keeps its current values.
            if(accept){
                if (result["char"] == null) {
                    Debug.LogError (" no char practice");
                } else {
                    Hashtable tChar = result["char"] as Hashtable;
                    Parser.parseCharacter(tChar,targetChar);
                }
                Debug.Log("PracticeConfirmCommand complete, dump allchars:"+Utils.dumpHashTable(Singleton<GameData>.Instance.myLeague.allCharacters));
            }
            completeDelege (t);
        };
    }
}
