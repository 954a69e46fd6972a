/*
 * Handles the reply to a regular shop purchase. The lambda adds the returned coin amount to the
 * league unconditionally, so the reply must contain "coin". It then adds any xpPotion or
 * forgePotion counts and reports each one to UM as a gained consumable. Finally it passes the raw
 * response on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BuyShopGoodCommand : Command
{
	public BuyShopGoodCommand (string uid, string key, string count, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string> ();
		param.Add ("u", uid);
		param.Add ("g", key);
		param.Add ("c", count);
		actionName = "General/buyShopItem";

		onComplete = (Hashtable t) => {
			Hashtable result = t ["result"] as Hashtable;
			// The JSON number arrives as a double and must be unboxed as double before it is
			// narrowed to int.
			int coin = (int)(double)result ["coin"];
			Singleton<GameData>.Instance.myLeague.coins += coin;

			foreach (DictionaryEntry e in result) {
				string s = e.Key as string;
				if (s.Equals ("xpPotion")) {
					Singleton<GameData>.Instance.myLeague.xpPotion += (int)(double)e.Value;
					UM.instance.onEvent ("GotConsumeProp", "xpPotion");
				}
				if (s.Equals ("forgePotion")) {
					Singleton<GameData>.Instance.myLeague.forgePotion += (int)(double)e.Value;
					UM.instance.onEvent ("GotConsumeProp", "forgePotion");
				}
			}

			completeDelegate (t);
		};

		onError = (string err_code, string err_msg, Hashtable data) => {
			errorDelegate (err_code, err_msg, data);
		};
	}
}
