/*
 * Equips or removes an equip or trump on a character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备
/// </summary>
public class EquipCommand : Command
{
		public EquipCommand (string uid, Character character, Equip equip, Trump trump, int position, Wear wear, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
		{
				actionName = "General/equip";
				onError = errorDelegate;
		
				// Amulate is the default. A non-null trump always wins, even when an equip is also
				// given. Otherwise equip.use picks the slot type, and a use not listed here leaves
				// Amulate.
				Type type = Type.Amulate;
				if (trump != null) {
						type = Type.Trump;
				} else {
						switch (equip.use) {
						case Equip.Use.AMULET:
								type = Type.Amulate;
								break;
						case Equip.Use.ARMOR:
								type = Type.Armor;
								break;
						case Equip.Use.WEAPON:
								type = Type.Weapon;
								break;
						}
				}
				Debug.Log ("type=" + type);
				param = new Dictionary<string, string> ();
				param.Add ("u", uid);
				param.Add ("c", character.seq);
				// The enum values are sent as numbers. For example, a weapon sends "1", and
				// position 0 sends slot "1".
				param.Add ("t", ((int)type).ToString ());
				param.Add ("e", type == Type.Trump ? trump.seq : equip.seq);
				param.Add ("s", (position + 1).ToString ());
				param.Add ("w", ((int)wear).ToString ());
		
				// The returned char table is parsed into the caller's own Character object, and
				// that object is returned under "character".
				onComplete = (Hashtable t) => {
						Hashtable ret = new Hashtable ();
						Hashtable result = t ["result"] as Hashtable;
						Hashtable charHt = result ["char"] as Hashtable;
						Parser.parseCharacter (charHt, character);
						ret.Add ("character", character);
						completeDelege (ret);
				};
		}

		public enum Wear
		{
				Off = 0,
				On = 1,
		}

		/// <summary>
		/// The integer values form the "t" request parameter, so changing them changes what the
		/// server receives.
		/// </summary>
		public enum Type
		{
				Weapon = 1,
				Armor = 2,
				Amulate = 3,
				Trump = 4,
		}
}
