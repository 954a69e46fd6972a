/*
 * Sends the uid, clan and cid to the createPlayer action. The reply and any error are forwarded
 * unchanged. Concatenating clan with "" sends a null clan as an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  CreateLeagueCommand : Command
{
		public CreateLeagueCommand (string uid, string clan, string cid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
		{
				onComplete = (Hashtable t) => {						
						completeDelegate (t);
				};

				onError = (string err_code, string err_msg, Hashtable data) => {
						errorDelegate (err_code, err_msg, data);
				};

				param = new Dictionary<string, string> ();
				param.Add ("uid", uid);
				param.Add ("clan", "" + clan);
				param.Add ("cid", cid);

				actionName = "General/createPlayer";
		}
}
