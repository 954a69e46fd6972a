/*
 * Asks the server to open a chest and passes the raw response or error straight to the caller; no
 * local state is changed here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpenMysteryBoxCommand : Command {

	public OpenMysteryBoxCommand (string uid , CompleteDelegate completeDelegate , ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		actionName = "General/openChest";
		onComplete = delegate(Hashtable t) {
			completeDelegate(t);
		};

		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
	}

}
