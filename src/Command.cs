/*
 * Base class for one server call. A subclass constructor sets actionName, param, onComplete and
 * onError. The caller then invokes excute, which builds a WebRequest and commits it to
 * HTTPClientManager with reqFinished as its callback. When the reply arrives, reqFinished routes
 * transport errors, unparsable bodies and non-zero err_code values to onError. Otherwise it first
 * subtracts "costs" from the shared league state, then queues server events, and only then calls
 * onComplete. Subclass handlers therefore see balances that already have costs applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Command
{
	protected WebRequest req;
	public CompleteDelegate onComplete;
	public TextCompleteDelegate onTextComplete;
	public ErrorDelegate onError;
	public Dictionary<string, string> param;
	public String actionName;

	public Command ()
	{

	}

	public virtual void excute ()
	{
		if (actionName == null) {
			Debug.LogError ("actionName is null");
		}
		WebRequest req = WebRequest.GenerateRequest (actionName, param);

		if (req == null) {
			Debug.LogError ("null req");
			return;
		}
		req.finishedDelegate = new WebRequest.WebRequestFinishedDelegate (reqFinished);
		HTTPClientManager.instance.commitRequest (req);
	}

	/// <summary>
	/// All failure paths call onError. This means a subclass must have set onError before the
	/// request finishes.
	/// </summary>
	public virtual void reqFinished (WebRequest req)
	{
		if (req.www.error != null) {
			Debug.LogError (" req error:" + req.action);
			onError (req.www.error, req.www.error, null);
		} else {
			Hashtable table = MiniJsonExtensions.hashtableFromJson (req.www.text);
			if (table == null) {
				Debug.LogError ("http call return empty");
				onError ("Null HashTable", "Null HashTable", null);
				return;
			}
			// Concatenating with "" turns a missing key into an empty string, so a reply without
			// err_code counts as success, as does "0".
			string err_code = "" + table ["err_code"];
			string err_msg = "" + table ["err_msg"];
			if (err_code != null && err_code != "0" && err_code != string.Empty) {
				Debug.LogError ("err_code=" + err_code + " err_msg=" + err_msg);
				onError (err_code, err_msg, table);
			} else {
				// This runs before processEvent and onComplete, so spending is reflected before
				// any handler reads league values.
				if (table ["costs"] != null) {
					processCost (table ["costs"] as Hashtable);
				}
				processEvent (table);
				onComplete (table);
			}
		}
	}

	/// <summary>
	/// Each key names a resource the server charged. Numeric values are read by string conversion
	/// plus int.Parse. Keys listed with no body are recognised but leave state unchanged, and
	/// unknown keys are ignored.
	/// </summary>
	void processCost (Hashtable t)
	{
		foreach (DictionaryEntry e in t) {
			string key = e.Key as string;
			string val = "" + e.Value;
			switch (key) {
			case "energy":
				Singleton<GameData>.Instance.myLeague.energy -= int.Parse (val);
				break;
			case "rage":
				Singleton<GameData>.Instance.myLeague.rage -= int.Parse (val);
				break;
			case "coin":
			case "coins":
				Singleton<GameData>.Instance.myLeague.coins -= int.Parse (val);
				break;
			case "cash":
				Singleton<GameData>.Instance.myLeague.cash -= int.Parse (val);
				break;
			case "reputation":
				Singleton<GameData>.Instance.myLeague.reputation -= int.Parse (val);
				break;
			case "challengePotion":
				break;
			case "xpPotion":
				Singleton<GameData>.Instance.myLeague.xpPotion -= int.Parse (val);
				UM.instance.onEvent ("UsedConsumeProp", "xpPotion");
				break;
			case "forgePotion":
				Singleton<GameData>.Instance.myLeague.forgePotion -= int.Parse (val);
				UM.instance.onEvent ("UsedConsumeProp", "forgePotion");
				break;
			case "practicePotion":
				Singleton<GameData>.Instance.myLeague.practicePotion -= int.Parse (val);
				UM.instance.onEvent ("UsedConsumeProp", "practicePotion");
				break;
			case "hpPotion":
				Singleton<GameData>.Instance.myLeague.hpPotion -= int.Parse (val);
				break;

			case "secretkey":
				Singleton<GameData>.Instance.myLeague.mysteryKey -= int.Parse (val);
				break;
			case "purplechests":
				Singleton<GameData>.Instance.myLeague.mysteryBox -= int.Parse (val);
				break;

			case "ragePotion":
				break;
			case "energyPotion":
				break;
			case "trumpclips":
				// The value is a table with typeid and count. The TrumpClip for that typeid must
				// already exist in trumpClipHashtable.
				Hashtable tct = e.Value as Hashtable;
				var tc = Singleton<GameData>.Instance.myLeague.trumpClipHashtable [tct ["typeid"]] as TrumpClip;
				tc.clips -= (int)(double)tct ["count"];
				break;
			case "equipclips":
			case "eclips":
				Hashtable ec = e.Value as Hashtable;
				EquipClips equipClips = Parser.parseEquipClips (ec);
				Singleton<GameData>.Instance.myLeague.equipClips.sub (equipClips);
				break;
			case "trumps":
				// Trumps and equips are consumed by uid and removed from their tables. Removing a
				// uid that is absent does nothing.
				ArrayList tl = e.Value as ArrayList;
				foreach (string tuid in tl) {
					Debug.Log ("tuid:" + tuid);
					Singleton<GameData>.Instance.myLeague.trumpHashtable.Remove (tuid);
				}
				break;
			case "equip":
				Singleton<GameData>.Instance.myLeague.equipHashtable.Remove (val);
				break;
			case "equips":
				ArrayList el = e.Value as ArrayList;
				foreach (string euid in el) {
					Debug.Log ("tuid:" + euid);
					Singleton<GameData>.Instance.myLeague.equipHashtable.Remove (euid);
				}
				break;
			case "char":
				Singleton<GameData>.Instance.myLeague.allCharacters.Remove (val);
				break;
			}
		}
	}

	/// <summary>
	/// Reads the names in the reply's "event" list and turns each one into a queued task, using the
	/// matching entry under "result".
	/// </summary>
	void processEvent (Hashtable t)
	{
		if (t ["event"] != null) {
			Hashtable result = t ["result"] as Hashtable;
			ArrayList events = t ["event"] as ArrayList;
			foreach (object obj in events) {
				string eventName = obj as String;
				Hashtable eventData = null;
				switch (eventName) {
				case "leagueLevelup":
					eventData = result ["leagueLevelup"] as Hashtable;
					UM.instance.onEvent ("PlayerLv", eventData ["level"].ToString ());
					// A new GameObject hosts the level-up handler, which carries the level and the
					// bonus coins and cash. The task queue is paused after it is added.
					var led = new GameObject ("LeagueSkillUpEventHandler").AddComponent<LeagueSkillUpEventHandler> ();
					led.lv = (int)(double)eventData ["level"];
					led.bonus_coins = (int)(double)eventData ["coin"];
					led.bonus_cash = (int)(double)eventData ["cash"];
					Singleton<TaskQueue>.Instance.addTaskQueue (led);
					Singleton<TaskQueue>.Instance.pause ();
					break;
				case "dailybonus":
					eventData = result ["dailybonus"] as Hashtable;
					var dbd = new GameObject ("DailyBonusEventHandler").AddComponent<DailyBonusEventHandler> ();
					// The queue is cleared before the daily bonus task is added, so that task
					// replaces anything still pending.
					Singleton<TaskQueue>.Instance.clear ();
					Singleton<TaskQueue>.Instance.addTaskQueue (dbd);
					break;
				case "charXpLevelup":
					Debug.Log ("charXpLevelup event.......");
					break;
				case "charMindLevelup":
					Debug.Log ("charMindLevelup event......");
					break;
				}
			}
		}
	}

	public delegate void CompleteDelegate (Hashtable data);

	public delegate void TextCompleteDelegate (string text);

	public delegate void ErrorDelegate (string err_code, string err_msg, Hashtable data);

}
