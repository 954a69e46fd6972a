/*
 * Loads the player's collection and marks the matching guide book entries as owned. Character,
 * equipment and treasure ids are handled under the keys c, e and t.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadGuideBookCommand : Command {

	public LoadGuideBookCommand (string uid , CompleteDelegate completeDelegate , ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string> {
			{"u",uid}
		};
		actionName = "General/loadCollection";
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable itemsHashtable = resultHashtable["collection"] as Hashtable;
			if(itemsHashtable != null){
				// Keys other than c, e and t are ignored. Ownership is only ever set to true here,
				// never cleared, so entries owned before stay owned.
				foreach (DictionaryEntry entry in itemsHashtable) {
					string type = entry.Key as string;
					ArrayList itemIds = entry.Value as ArrayList;
					switch(type){
					case "c":
						foreach (object id in itemIds) {
							// Ids may arrive as numbers, so each is turned into a string before
							// the lookup; a double 1001 gives "1001".
							string defId = id.ToString();
							CharDef charDef = CharDef.all[defId] as CharDef;
							foreach (GuideBookItem item in Singleton<GameData>.Instance.guideBookItems) {
								// Definitions are matched with ==, and every guide book item is
								// scanned for each id, so the cost grows with ids times items.
								if(charDef == item.charDef){
									item.charDef.isOwned = true;
								}
							}
						}
						break;
					case "e":
						foreach (object id in itemIds) {
							string defId = id.ToString();
							EquipDef equipDef = EquipDef.all[defId] as EquipDef;
							foreach (GuideBookItem item in Singleton<GameData>.Instance.guideBookItems) {
								if(equipDef == item.equipDef){
									item.equipDef.isOwned = true;
								}
							}
						}
						break;
					case "t":
						foreach (object id in itemIds) {
							string defId = id.ToString();
							TrumpDef trumpDef = TrumpDef.all[defId] as TrumpDef;
							foreach (GuideBookItem item in Singleton<GameData>.Instance.guideBookItems) {
								if(trumpDef == item.trumpDef){
									item.trumpDef.isOwned = true;
								}
							}
						}
						break;
					default:
						break;
					}
				}
			}
			completeDelegate(t);
		};
		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
	}
}
