/*
 * Requests the rank bonus list with the player's uid. It logs a dump of the reply and passes it on
 * unchanged, and errors are forwarded as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GetRankBonusListCommand : Command
{
	public GetRankBonusListCommand(string uid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>();
		param.Add("u",uid);
		actionName = "General/getRankBonusList";
		onComplete = (Hashtable t) => {
			Debug.Log ("dump rankList:" + Utils.dumpHashTable (t));
			completeDelegate(t);
		};
		onError = (string err_code,string err_msg,Hashtable data) =>
		{
			errorDelegate(err_code,err_msg,data);
		};
	}
}
