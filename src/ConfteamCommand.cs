/*
 * Saves the player's team lineup and refreshes local team data from the reply. The constructor
 * encodes the list as a JSON-style object that maps 1-based slot numbers to character seq values
 * and skips null slots. On success the league team is cleared and rebuilt from the returned "team"
 * table. The first entry of "out" is re-parsed into the passed character when both exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfteamCommand : Command
{
		public ConfteamCommand (string uid, List<Character> charList, Character character, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
		{
				actionName = "General/confteam";
				onError = errorDelegate;
		
				string team = string.Empty;
				for (int i=0; i<charList.Count; i++) {
						var c = charList [i];
						if (c != null) {
								if (team != string.Empty) {
										team += ",";
								}
								// For example, characters with seq 11, null and 12 produce
								// "1":11,"3":12, because the slot number comes from the list
								// index, not from a running count.
								team += "\"" + (i + 1) + "\":" + c.seq;
						}
				}
				team = "{" + team + "}";
		
				Debug.Log (" s = " + team);
		
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("t", team);
		
				onComplete = (Hashtable t) => {
						var result = t ["result"] as Hashtable;
						var h = result ["team"] as Hashtable;
						// The team is cleared first so that slots missing from the reply do not
						// keep stale characters.
						Singleton<GameData>.Instance.myLeague.team.Clear ();
						Parser.parseTeamFromHashtable (h, Singleton<GameData>.Instance.myLeague);
						var stamina = result ["out"] as ArrayList;
						if (stamina.Count > 0) {
								Hashtable renewCharHt = stamina [0] as Hashtable;
								if (renewCharHt != null && character != null) {
										Parser.parseCharacter (renewCharHt, character);
								}
						}
						completeDelege (t);
				};
		}
}
