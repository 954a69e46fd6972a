/*
 * Sends keys as "d" to the saveProgress action. Both the reply and any error pass to the caller
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;

public class  FirstAchievementCommand : Command
{
		public FirstAchievementCommand (string uid, string keys, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
		{
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("d", keys);
				actionName = "General/saveProgress";
			
				onComplete = (Hashtable t) => {
						completeDelegate (t);
				};
				
				onError = (string err_code, string err_msg, Hashtable data) => {
						errorDelegate (err_code, err_msg, data);
				};
		}
}
