/*
 * Handles the reply to an extra-shop purchase by adding each granted item to the shared league
 * state in Singleton<GameData>. The constructor fills the request fields that Command.excute
 * sends. The onComplete lambda walks the "result" table and dispatches on each key. Every key is
 * handled on its own, so the Hashtable's iteration order does not matter. The raw response is then
 * passed to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BuyRandomShopGoodCommand : Command
{
	public BuyRandomShopGoodCommand (string uid, string key, string count, CompleteDelegate completeDelegate, ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string> ();
		param.Add ("u", uid);
		param.Add ("g", key);
		param.Add ("c", count);
		actionName = "General/buyExtraShop";
		
		// Command.reqFinished has already deducted any "costs" before this runs. So this lambda
		// only adds what was gained.
		onComplete = (Hashtable t) => {
			Hashtable result = t ["result"] as Hashtable;
			foreach (DictionaryEntry e in result) {
				string cmd = e.Key as string;
				// The value is a [typeid, count] pair, and JSON numbers arrive as doubles, hence
				// the double-then-int casts. For example [2, 5] adds 5 to e2. A typeid outside 1–4
				// matches no case and changes nothing.
				if (cmd.Equals ("equipclips")) {
					var v = e.Value as ArrayList;
					var typeid = (int)((double)v [0]);
					switch (typeid) {
					case 1:
						Singleton<GameData>.Instance.myLeague.equipClips.e1 += (int)((double)v [1]);
						UM.instance.onEvent ("GotConsumeProp", EquipClips.getNameByType ("1"));
						break;
					case 2:
						Singleton<GameData>.Instance.myLeague.equipClips.e2 += (int)((double)v [1]);
						UM.instance.onEvent ("GotConsumeProp", EquipClips.getNameByType ("2"));
						break;
					case 3:
						Singleton<GameData>.Instance.myLeague.equipClips.e3 += (int)((double)v [1]);
						UM.instance.onEvent ("GotConsumeProp", EquipClips.getNameByType ("3"));
						break;
					case 4:
						Singleton<GameData>.Instance.myLeague.equipClips.e4 += (int)((double)v [1]);
						UM.instance.onEvent ("GotConsumeProp", EquipClips.getNameByType ("4"));
						break;
					}
				}

				// The value is a list of [typeid, clips] pairs, and each typeid is turned into a
				// string key. For [[7, 3]], key "7" gains 3 clips if it already exists; otherwise
				// a new TrumpClip with 3 clips is stored.
				if (cmd.Equals ("trumpclips")) {
					var list = e.Value as ArrayList;
					for (int i=0; i<list.Count; i++) {
						var arr = list [i] as ArrayList;
						TrumpClip trumpClip = new TrumpClip ();
						trumpClip.typeid = ((int)((double)arr [0])).ToString ();
						trumpClip.clips = (int)((double)arr [1]);
						if (Singleton<GameData>.Instance.myLeague.trumpClipHashtable.Contains (trumpClip.typeid)) {
							(Singleton<GameData>.Instance.myLeague.trumpClipHashtable [trumpClip.typeid] as TrumpClip).clips += trumpClip.clips;
						} else {
							Singleton<GameData>.Instance.myLeague.trumpClipHashtable.Add (trumpClip.typeid, trumpClip);
						}
					}
				}
				// Each equip is stored under its uid. Hashtable.Add throws if that uid is already
				// present.
				if (cmd.Equals ("equips")) {
					var list = e.Value as ArrayList;
					for (int i=0; i<list.Count; i++) {
						var ht = list [i] as Hashtable;
						var e1 = Parser.parseEquip (ht);
						Singleton<GameData>.Instance.myLeague.equipHashtable.Add (e1.uid, e1);
						// Any guide book entry whose equipDef is the same object as the new
						// equip's definition is flagged as owned.
						foreach (var t1 in Singleton<GameData>.Instance.guideBookItems) {
							if (EquipDef.all [e1.typeid] as EquipDef == t1.equipDef) {
								t1.equipDef.isOwned = true;
							}
						}
					}
				}

				if (cmd.Equals ("secretkey")) {
					var num = (int)((double)e.Value);
					Singleton<GameData>.Instance.myLeague.mysteryKey += num;
				}
			}
			completeDelegate (t);
		};

		onError = (string err_code, string err_msg, Hashtable data) => {
			errorDelegate (err_code, err_msg, data);
		};


	}
}
