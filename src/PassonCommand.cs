/*
 * Sends the seqs of consumeChar and targetChar with a type, then parses the returned character
 * into targetChar in place and returns it under "character".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PassonCommand : Command
{
	
	public PassonCommand (string uid , Character consumeChar , Character targetChar , string type , CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
	{
		actionName = "General/passon";
		
		onError = errorDelegate;
		param = new Dictionary<string, string>{
			{"u",uid},
			{"f",consumeChar.seq},
			{"c",targetChar.seq},
			{"t",type}
		};
		
		onComplete = delegate(Hashtable t) {
			Hashtable returnHashtable=new Hashtable();
			Hashtable resultHashtable=t["result"] as Hashtable;
			// With no taker in the result, only an error is logged and the caller gets an empty
			// table, so callers must check for the "character" key.
			if(resultHashtable["taker"] == null) {
				Debug.LogError(" no char returned");
			} else {
				Parser.parseCharacter(resultHashtable["taker"] as Hashtable,targetChar);
				returnHashtable.Add("character", targetChar);
			}
			
			completeDelege(returnHashtable);
		};
	}
}
