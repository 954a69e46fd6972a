/*
 * Completes a forge entry. The equip in the reply's nested result is added to the league's equip
 * table, and matching guide book entries are marked owned. The first carpenter entry whose cp.uid
 * equals key is then removed from GameData. The caller receives a new table that holds only that
 * equip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoCarpenterCommand : Command
{
		public DoCarpenterCommand (string uid, string key, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
		{
				actionName = "General/doGodForge";
				onError = errorDelegate;
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("g", key);
		
				onComplete = (Hashtable t) => {
						var result = t ["result"] as Hashtable;
						Equip equip = Parser.parseEquip (result ["result"] as Hashtable);
						Singleton<GameData>.Instance.myLeague.equipHashtable.Add (equip.uid, equip);
						foreach (GuideBookItem item in Singleton<GameData>.Instance.guideBookItems) {
							if (EquipDef.all[equip.typeid] as EquipDef == item.equipDef)
							{
								item.equipDef.isOwned = true;
								
							}
						}
						
						// Indexing list[0] requires at least one matching entry; otherwise it
						// throws.
						List<CarpenterDynamicData> list = Singleton<GameData>.Instance.carpenterList.FindAll ((CarpenterDynamicData data) => {
								return data.cp.uid == key;
						});
		
						Singleton<GameData>.Instance.carpenterList.Remove (list [0]);
						Hashtable ret = new Hashtable ();
						ret ["equip"] = equip;
						completeDelege (ret);
				};
		}
}
