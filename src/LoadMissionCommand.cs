/*
 * Loads the player's mission records and hands each one, keyed by its mission seq, to
 * MissionManager to update, then passes the raw response to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadMissionCommand : Command {

	public LoadMissionCommand (string uid , CompleteDelegate completeDelegate , ErrorDelegate errorDelegate)
	{
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable missionHashtable = resultHashtable["mission"] as Hashtable;
			if(missionHashtable != null){
				foreach (DictionaryEntry item in missionHashtable) {
					// The key is converted to a string because it may not arrive as one. A missing
					// mission table skips all updates.
					string missionSeq = item.Key.ToString();
					Hashtable data = item.Value as Hashtable;
					MissionManager.instance.updateAMission(missionSeq,data);
				}
			}
			completeDelegate(t);
		};
		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
		param = new Dictionary<string, string>{
			{"u" , uid}
		};
		actionName = "General/loadPlayerMission";
	}
}
