/*
 * Requests base data for one character, identified by its seq, and passes the raw response to the
 * caller without changing the character or GameData.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadCharBaseCommand : Command {

	public LoadCharBaseCommand (string uid , Character targetChar , CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
	{
		actionName = "General/loadCharBase";
		
		onError = errorDelegate;
		param = new Dictionary<string, string>{
			{"u",uid},
			{"s",targetChar.seq}
		};
		
		onComplete = (t)=> {
			completeDelege(t);
		};
	}
}
