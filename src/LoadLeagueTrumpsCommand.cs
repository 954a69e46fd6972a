/*
 * Loads the player's treasures into the league's trump table keyed by uid, then passes the raw
 * response on. A missing trumps table adds nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadLeagueTrumpsCommand : Command {

	public LoadLeagueTrumpsCommand (string uid , CompleteDelegate completeDelegate , ErrorDelegate errorDelegate)
	{
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable trumpsHashtable = resultHashtable["trumps"] as Hashtable;
			if(trumpsHashtable != null){
				foreach (Hashtable item in trumpsHashtable.Values) {
					Trump trump = Parser.parseTrump(item);
					// Hashtable.Add throws ArgumentException on a uid already in the table, so
					// each treasure can be added only once.
					Singleton<GameData>.Instance.myLeague.trumpHashtable.Add(trump.uid ,trump);
				}
			}
			completeDelegate(t);
		};
		onError= delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
		param = new Dictionary<string, string>{
			{"uid",uid}
		};
		actionName = "General/loadPlayerTrumps";
	}
}
