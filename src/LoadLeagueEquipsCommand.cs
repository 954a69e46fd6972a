/*
 * Loads the player's equipment, parses each entry and adds it to the league's equipment table
 * keyed by uid, then passes the raw response on. A missing equips table adds nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadLeagueEquipsCommand : Command {

	public LoadLeagueEquipsCommand (string uid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate )
	{
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable equipsHashtable = resultHashtable["equips"] as Hashtable;
			if(equipsHashtable != null){
				foreach (Hashtable item in equipsHashtable.Values) {
					Equip newEquip = Parser.parseEquip(item);
					// Hashtable.Add throws ArgumentException when the uid is already a key, so
					// each equipment uid must be new to the table.
					Singleton<GameData>.Instance.myLeague.equipHashtable.Add(newEquip.uid ,newEquip);
				}
			}
			Debug.LogError("feast = " + resultHashtable["feast"]);
			completeDelegate(t);
		};
		onError= delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
		
		param = new Dictionary<string, string>{
			{"uid",uid}
		};
		actionName = "General/loadPlayerEquips";
	}

}
