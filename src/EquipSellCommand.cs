/*
 * Sells the equips listed in eqs. The returned coin amount is added to league coins and also
 * reported under "coin". Equip clips in the reply are parsed and reported under "earn" but not
 * added to league state here. A missing entry is logged and left out of the caller's table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  EquipSellCommand : Command
{
		public EquipSellCommand (string uid, string eqs, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
		{
				actionName = "General/sell2";
				onError = errorDelegate;
		
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("e", eqs);
		
				onComplete = (Hashtable t) => {
						Hashtable ret = new Hashtable ();
						Hashtable result = t ["result"] as Hashtable;
						if (result ["coin"] == null) {
								Debug.LogError ("no coin");
						} else {
								int coin = (int)(double)result ["coin"];
								Singleton<GameData>.Instance.myLeague.coins += coin;
								ret.Add ("coin", coin);
						}
		
						if (result ["equipclips"] == null) {
								Debug.LogError (" no equipclips");
						} else {
								Hashtable ec = result ["equipclips"] as Hashtable;
								EquipClips equipClips = Parser.parseEquipClips (ec);
								ret.Add ("earn", equipClips);
						}

						completeDelege (ret);
				};
		}
}
