/*
 * Sends each WebRequest as an HTTP GET through WWW and hands the finished request to its
 * finishedDelegate. A request with a fileUrl fetches that URL; any other goes to
 * serverUrl + action + "?" + its url-encoded params. serverUrl comes from the GAME_SERVER
 * environment variable and keeps the game's own address when that is unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HTTPClientManager : MonoBehaviour
{
	public static readonly string serverUrl = Environment.GetEnvironmentVariable ("GAME_SERVER") ?? "http://203.0.113.10/cardgame/";

	private static HTTPClientManager _instance;

	public static HTTPClientManager instance {
		get {
			if (_instance == null) {
				_instance = new GameObject ("HTTPClientManager").AddComponent<HTTPClientManager> ();
			}
			return _instance;
		}
	}

	public void commitRequest (WebRequest req)
	{
		StartCoroutine (send (req));
	}

	IEnumerator send (WebRequest req)
	{
		string url = req.fileUrl;
		if (string.IsNullOrEmpty (url)) {
			StringBuilder query = new StringBuilder ();
			if (req.param != null) {
				foreach (KeyValuePair<string, string> p in req.param) {
					if (query.Length > 0) {
						query.Append ("&");
					}
					query.Append (Uri.EscapeDataString (p.Key)).Append ("=").Append (Uri.EscapeDataString ("" + p.Value));
				}
			}
			url = serverUrl + req.action + "?" + query;
		}
		req.www = new WWW (url);
		yield return req.www;
		req.finishedDelegate (req);
	}
}
