/*
 * Loads the forge list and rebuilds GameData's carpenterList from it, then hands the raw response
 * to the caller. Old entries are cleared first, so a reload replaces the list rather than
 * appending to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadCarpenterCommand : Command {

	public LoadCarpenterCommand ( string uid , CompleteDelegate completeDelege , ErrorDelegate errorDelegate )
	{
		actionName = "General/getGodForgeList";
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		onError = errorDelegate;
		onComplete = (t)=>{
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable godForgeHashtable = resultHashtable["list"] as Hashtable;
			Singleton<GameData>.Instance.carpenterList.Clear();
			if(godForgeHashtable != null){
				foreach (DictionaryEntry entry in godForgeHashtable) {
					string carpenterDefId = entry.Key as string;
					ArrayList values = entry.Value as ArrayList;
					// Only element 1 of each entry's list is used: a numeric 3.0 becomes int 3 and
					// is passed on as "3". Entries for which the parser returns null are dropped.
					int targetEquipId = (int)(double)values[1];
					CarpenterDynamicData data = Parser.parseCarpenterDynamicData(carpenterDefId , targetEquipId.ToString());
					if(data != null){
						Singleton<GameData>.Instance.carpenterList.Add(data);
					}
				}
			}
			completeDelege(t);
		};
	}
}
