/*
 * Asks "General/summon" for a summon of a given type, paid with cash when the "p" flag is "1", and
 * applies the returned character and trump to the shared league. A character whose typeid is
 * already owned adds 200 mind to that copy instead of being stored; otherwise it is added and its
 * guide book entry marked owned. A returned trump is always stored and marked owned. The result
 * table holds "character" with "isMind", and "trump", only for the parts the server sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonCommand : Command
{
    public SummonCommand (string uid,string type, bool cash,  CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
    {
        param = new Dictionary<string, string> () {
            {"u", uid},{"t", type},{"p", cash?"1":"0"}
        };
        this.actionName = "General/summon";

        onComplete = (t) => {
            Hashtable r = new Hashtable();
            Hashtable result = t["result"] as Hashtable ;
            // The unboxing throws if "isdup" is absent; the value is only logged.
            bool isdup =(bool)result["isdup"];
            Debug.Log("isdup="+isdup);
            //Summon Char
            if (result["char"] == null) {
                Debug.Log (" no char summoned");
            } else {
                bool isMind = false;
                // The loop below stops at the first owned character of the same type. So isMind
                // ends true on a match and false otherwise, including when nothing is owned yet.
                Character newChar = Parser.parseCharacter (result["char"] as Hashtable);
                UM.instance.onEvent("GotChar" , newChar.name);
                UM.instance.onEvent("GotChar_Rare" , newChar.rare.ToString());
                //convert the newChar if has has been in mylegue
                foreach (DictionaryEntry e in Singleton<GameData>.Instance.myLeague.allCharacters) {
                    Character c = e.Value as Character;
                    if (c.typeid.Equals (newChar.typeid)) {
                        c.mind += 200;//convert to mind if exist;
                        isMind = true;
                        break;
                    } else {
                        isMind = false;
                    }
                }
                if (!isMind) {
                    // Hashtable.Add throws if newChar.uid is already a key.
                    Singleton<GameData>.Instance.myLeague.allCharacters.Add (newChar.uid, newChar);
                    foreach (GuideBookItem gbi in Singleton<GameData>.Instance.guideBookItems) {
                        if (CharDef.all[newChar.typeid] as CharDef == gbi.charDef) {
                            gbi.charDef.isOwned = true;
                        }
                    }
                }
                r.Add("character",newChar);
                r.Add("isMind",isMind);
            }
            //Summon Trump
            if (result["trump"] == null) {
                Debug.Log (" no trump summoned");
            } else {
                Trump newTrump = Parser.parseTrump (result["trump"] as Hashtable);
                // As with characters, a trump uid that is already present makes Add throw.
                Singleton<GameData>.Instance.myLeague.trumpHashtable.Add (newTrump.uid, newTrump);
                foreach (GuideBookItem gbi in Singleton<GameData>.Instance.guideBookItems) {
                    if (TrumpDef.all[newTrump.typeid] as TrumpDef == gbi.trumpDef) {
                        gbi.trumpDef.isOwned = true;
                    }
                }
                r.Add("trump",newTrump);
                UM.instance.onEvent("GotTrump" ,newTrump.name);
                UM.instance.onEvent("GotTrump_Rare" , newTrump.rare.ToString());
            }
            completeDelegate (r);
        };
        onError = (err_code, err_msg, data) => {
            errorDelegate (err_code, err_msg, data);
        };
    }


}
