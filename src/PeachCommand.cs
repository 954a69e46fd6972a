/*
 * Requests the peach action and stores the energy value from the response in the shared league. It
 * then calls the completion delegate with null, so callers get no response data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeachCommand : Command {
	public PeachCommand (string uid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		actionName = "General/peach";
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Singleton<GameData>.Instance.myLeague.energy  = (int)(double)resultHashtable["energy"];
			completeDelegate(null);
		};
		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code , err_msg , data);
		};
	}
}
