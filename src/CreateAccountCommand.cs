/*
 * Registers a new account, sending appid under "cpa". On success it replaces Account.instance with
 * a fresh object filled from the returned "account" table. Each field is concatenated with "" so
 * that a missing value becomes an empty string. The name is URL-decoded through
 * Utils.unicodeUrlDecode before the raw response is passed on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateAccountCommand : Command
{
		public CreateAccountCommand (string name, string devid, string passwd, string appid, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
		{
				onComplete = (Hashtable t) => {
						Debug.Log ("CreateAccountComplete");
						var result = t ["result"] as Hashtable;
						var account = result ["account"] as Hashtable;
						Account.instance = new Account ();
						Account.instance.signkey = "" + account ["signkey"];
						Account.instance.did = "" + account ["did"];
						Account.instance.uid = "" + account ["uid"];
						Account.instance.name = Utils.unicodeUrlDecode (account ["name"] as string);
						Account.instance.lastloginip = "" + account ["lastloginip"];

						completeDelegate (t);
				};
		
				onError = errorDelegate;
		
				param = new Dictionary<string, string> ();
				param.Add ("name", name);
				param.Add ("devid", devid);
				param.Add ("passwd", passwd);
				param.Add ("cpa", appid);
				actionName = "General/createAccount";

		}
}
