/*
 * Builds the "General/practice" request for one character, keyed by uid, the character's seq and a
 * practice type. On completion it reads the returned stats into a fresh Character, which the
 * caller gets under "newchar"; the caller's error delegate is used unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PracticeCommand : Command
{
    public PracticeCommand (string uid, Character targetChar, string type, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/practice";
        this.onError = errorDelegate;
        param = new Dictionary<string, string> () {
            {"u", uid}, {"c", targetChar.seq}, {"t", type}
        };
        // If the result has no "char", only an error is logged and the delegate still receives an
        // empty table.
        this.onComplete = (t) => {
            Hashtable r =new Hashtable();
            Hashtable result = t["result"] as Hashtable;
            if (result["char"] == null) {
                Debug.LogError (" no char summoned");
            } else {
                Hashtable tChar = result["char"] as Hashtable;
                Character newChar = new Character();
                // Each number is unboxed as a double and then truncated to int, so 12.0 gives 12;
                // a missing key or a different boxed type throws here.
                newChar.baseHp = (int)(double)tChar["hp"];
                newChar.baseAtk = (int)(double)tChar["atk"];
                newChar.baseSp = (int)(double)tChar["sp"];
                newChar.baseDef = (int)(double)tChar["def"];
                newChar.curPraHp = (int)(double)tChar["praHp"];
                newChar.curPraSp = (int)(double)tChar["praSp"];
                newChar.curPraAtk = (int)(double)tChar["praAtk"];
                newChar.curPraDef = (int)(double)tChar["praDef"];
                r.Add("newchar",newChar);
            }
            completeDelege (r);
        };
    }
}
