/*
 * Loads the player record and fills the shared league in GameData in place from the whole
 * response, before passing that response to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadLeagueCommand : Command {

	public LoadLeagueCommand (string uid, CompleteDelegate completeDelegate,ErrorDelegate errorDelegate)
	{
		onComplete = delegate(Hashtable t) {
			Parser.parseLeague (t , Singleton<GameData>.Instance.myLeague);
			completeDelegate(t);
		};
		onError= delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
		
		// The id is sent under "uid", unlike the commands here keyed "u".
		param = new Dictionary<string, string>{
			{"uid",uid}
		};
		actionName = "General/loadPlayer";
	}
}
