/*
 * Forges the equip identified by seq with the given type. The returned equip is parsed first. If
 * no equip is returned, onError receives "Null Equip" with the raw response and completion is
 * skipped. When a "char" table is present, it is parsed into the character returned by
 * getEquipChar. The caller receives "equip" and, when present, "char".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  ForgeCommand : Command
{
		public ForgeCommand (string uid, Equip equ, string type, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
		{
				actionName = "General/forge";
				onError = errorDelegate;
		
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("e", equ.seq);
				param.Add ("t", type);
		
				onComplete = (Hashtable t) => {
						Hashtable ret = new Hashtable ();
						Hashtable result = t ["result"] as Hashtable;
						Equip e = Parser.parseEquip (result ["equip"] as Hashtable);
						if (e == null) {
								Debug.LogError (" no equip returned");
								onError ("Null Equip", "Null Equip", t);
								return;
						} else {
								Debug.Log ("forge result:" + e);
								ret.Add ("equip", e);
						}
						if (result ["char"] != null) {
								Hashtable charHt = result ["char"] as Hashtable;
								Character c = e.getEquipChar ();
								Parser.parseCharacter (charHt, c);
								ret.Add ("char", c);
						}

						completeDelege (ret);
				};
		}
}
