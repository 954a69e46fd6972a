/*
 * Asks "General/pray" for a prayer reward and folds it into the shared GameData league. A
 * character whose typeid is already owned adds 200 mind to the owned copy; a new character, and
 * every trump, is added and marked owned in the guide book. Then the continuous pray counter
 * rises, the pray time window moves to the next day, and the caller gets a BattleBonus under
 * "bonus".
 */
using System.Collections;
using System.Collections.Generic;

public class PrayCommand : Command
{
    public PrayCommand (string uid,  CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
    {
        param = new Dictionary<string, string> () {
            {"u", uid}
        };
        this.actionName = "General/pray";
        onComplete = (t) => {
            Hashtable result = t["result"] as Hashtable;
            Hashtable tBonus = result["bonus"] as Hashtable;
            BattleBonus bonus = new BattleBonus ();
            // With no "bonus" table the BattleBonus stays empty, but the counter and time window
            // below are still updated.
            if (tBonus!=null) {
                if (tBonus["char"] != null) {
                    ArrayList praChars = tBonus["char"] as ArrayList;
                    bonus.characters = new List<Character> ();
                    for (int i = 0; i < praChars.Count; i++) {
                        Hashtable tChar = praChars [i] as Hashtable;
                        // Entries that are not tables are skipped rather than failing.
                        if (tChar != null) {
                            Character c = Parser.parseCharacter (tChar);
                            bonus.characters.Add (c);
                        }
                    }
                    // add bonus chars to mylegue allchars
                    foreach (Character t1 in bonus.characters) {
                        // The duplicate check is by typeid, not uid. The first owned character of
                        // the same type gains 200 mind and charMind records that typeid with 1, so
                        // a second copy of a type is never stored as a separate character.
                        foreach (DictionaryEntry e in Singleton<GameData>.Instance.myLeague.allCharacters) {
                            Character c = e.Value as Character;
                            if (c.typeid.Equals (t1.typeid)) {
                                c.mind += 200;//conver to mind if exist
                                bonus.charMind[t1.typeid] = 1;
                                break;
                            }
                        }
                        // Only types not matched above are added, under their uid; Hashtable.Add
                        // throws if that uid is already a key.
                        if (bonus.charMind[t1.typeid] == null) {
                            Singleton<GameData>.Instance.myLeague.allCharacters.Add (t1.uid, t1);
                            foreach (GuideBookItem gbi in Singleton<GameData>.Instance.guideBookItems) {
                                if (CharDef.all[t1.typeid] as CharDef == gbi.charDef) {
                                    gbi.charDef.isOwned = true;
                                }
                            }
                        }
                    }
                }

                //trumps
                if (tBonus["trump"] != null) {
                    ArrayList praTrumps = tBonus["trump"] as ArrayList;
                    bonus.trumps = new List<Trump> ();
                    for (int i = 0; i < praTrumps.Count; i++) {
                        Hashtable tTrump = praTrumps [i] as Hashtable;
                        if (tTrump != null) {
                            Trump tr = Parser.parseTrump (tTrump); 
                            bonus.trumps.Add (tr);
                            //add bonus trumps to mylegue
                            Singleton<GameData>.Instance.myLeague.trumpHashtable.Add (tr.uid, tr);
                            foreach (GuideBookItem gbi in Singleton<GameData>.Instance.guideBookItems) {
                                if (TrumpDef.all[tr.typeid] as TrumpDef == gbi.trumpDef) {
                                    gbi.trumpDef.isOwned = true;
                                }
                            }
                        }
                    }
                }
            }
            // Runs once per successful response, whether or not any bonus came back.
            Singleton<GameData>.Instance.myLeague.liContiniousPrayCounter++;

            Singleton<PrayTimeWindow>.Instance.tomorrowTimeWindow();

            Hashtable r = new Hashtable ();
            r ["bonus"] = bonus;
            completeDelegate (r);
        };
        onError = (err_code, err_msg, data) => {
            errorDelegate (err_code, err_msg, data);
        };
    }
}
