/*
 * Loads server notifications and appends one localized line per known notification type to
 * GameData's notifyMsgList, then passes the raw response on. Each entry's value is a list whose
 * first two items are a name and a message. Both are written with hex character references, which
 * unicodeUrlDecode turns back into text.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;

public class LoadNotifyMsgCommand : Command {

	public LoadNotifyMsgCommand (string uid , CompleteDelegate completeDelegate , ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		actionName = "General/loadNotify";
		onComplete = delegate(Hashtable t) {
			Hashtable result = t["result"] as Hashtable;
			Hashtable notifys = result["notify"] as Hashtable ?? new Hashtable();
			// Hashtable iteration order is unspecified, so messages are appended in no fixed
			// order. Existing entries in notifyMsgList are kept.
			foreach (DictionaryEntry entry in notifys) {
				string type = entry.Key as string;
				string name = string.Empty;
				string msg = string.Empty;
				
				if(type != null){
					ArrayList args = entry.Value as ArrayList;
					// Entries whose value is not a list are skipped.
					if(args == null){
						continue;
					}
					name = unicodeUrlDecode(args[0] as string);
					msg = unicodeUrlDecode(args[1] as string);
					// Each line is the "Congratulation" text, then the name, then the text
					// localized for the type key, then the message. Unrecognised types add
					// nothing.
					switch(type){
					case "QGC":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("QGC") + msg);
						break;
					case "QGE":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("QGE") + msg);
						break;
					case "GF":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("GF") + msg);
						break;
					case "SMC":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("SMC") + msg);
						break;
					case "OPC":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("OPC") + msg);
						break;
					case "MT":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("MT") + msg);
						break;
					case "PRT":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("PRT") + msg);
						break;
					case "PRC":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("PRC") + msg);
						break;
					case "RNK1":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("RNK1") + msg);
						break;
					case "RNK2":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("RNK2") + msg);
						break;
					case "RNK3":
						Singleton<GameData>.Instance.notifyMsgList.Add(Localization.Localize("Congratulation") + name + Localization.Localize("RNK3") + msg);
						break;
					default:
						break;
					}
				}
			}
			completeDelegate(t);
		};
		onError= delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
	}

	public static string unicodeUrlDecode(string s)
	{
		s = s.Replace("&#x", @"\u").Replace(";", string.Empty);
		Regex r = new Regex(@"(?i)\\[uU]([0-9a-f]{4})");
		return r.Replace(s, delegate (Match m) {
			return ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString();
		});
	}

}
