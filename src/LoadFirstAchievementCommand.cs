/*
 * Requests the player's progress data and passes the raw response or error straight to the caller,
 * without changing local state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadFirstAchievementCommand : Command {

	public LoadFirstAchievementCommand (string uid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		actionName = "General/loadProgress";
		onComplete = delegate(Hashtable t) {
			completeDelegate(t);
		};
		
		onError= delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
	}
}
