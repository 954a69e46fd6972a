/*
 * Sends the forge entry key as "g" to delGodForge and forwards the raw response or error
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  DeleteCarpenterCommand : Command
{
		public DeleteCarpenterCommand (string uid, string key, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
		{
				actionName = "General/delGodForge";
				onError = errorDelegate;
		
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("g", key);
				
		
				onComplete = (Hashtable t) => {
						completeDelege (t);
				};
		}
}
