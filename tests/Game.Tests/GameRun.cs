using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

// Runs the server stand-in and the game's own start as a player does, and drives the console of the engine stand-in.
public static class GameRun
{
	public static readonly int port = 20000 + Environment.ProcessId % 20000;
	static Process server;

	[ModuleInitializer]
	internal static void PointAtTheServer ()
	{
		Environment.SetEnvironmentVariable ("GAME_SERVER", "http://127.0.0.1:" + port + "/cardgame/");
		AppDomain.CurrentDomain.ProcessExit += (s, e) => StopServer ();
	}

	// A fresh server stand-in, with its command-line options.
	public static void StartServer (params string[] options)
	{
		// A server that exits at once (its port not yet free) is started again.
		for (int attempt = 0; attempt < 3; attempt++)
			if (TryStartServer (options)) return;
		throw new InvalidOperationException ("the server stand-in did not start");
	}

	static bool TryStartServer (string[] options)
	{
		StopServer ();
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo info = new ProcessStartInfo ("dotnet") { RedirectStandardError = true, UseShellExecute = false };
		info.ArgumentList.Add (Path.Combine (dir, "GameServer.dll"));
		info.ArgumentList.Add (port.ToString ());
		info.ArgumentList.Add ("--resources");
		info.ArgumentList.Add (Path.Combine (dir, "Resources"));
		foreach (string o in options) info.ArgumentList.Add (o);
		server = Process.Start (info);
		server.ErrorDataReceived += (s, e) => { };
		server.BeginErrorReadLine ();
		using (HttpClient client = new HttpClient ()) {
			for (int i = 0; i < 600 && !server.HasExited; i++) {
				try {
					client.GetStringAsync ("http://127.0.0.1:" + port + "/cardgame/def/serverVersion.txt").Wait ();
					return true;
				} catch (AggregateException) {
					Thread.Sleep (100);
				}
			}
		}
		Thread.Sleep (500);
		return false;
	}

	// An action sent to the server stand-in directly, as another client would; the answer's result.
	public static JsonNode Server (string action, string query)
	{
		using (HttpClient client = new HttpClient ())
			return JsonNode.Parse (client.GetStringAsync ("http://127.0.0.1:" + port + "/cardgame/General/" + action + "?" + query).Result) ["result"];
	}

	public static void StopServer ()
	{
		if (server != null && !server.HasExited) {
			server.Kill ();
			server.WaitForExit ();
		}
		server = null;
	}

	// Starts the game from nothing with the platform's app id; data lies in a new folder unless one is given.
	public static void Start (string appId, string dataFolder = null)
	{
		Host.Reset ();
		Environment.SetEnvironmentVariable ("GAME_APPID", appId);
		Environment.SetEnvironmentVariable ("GAME_DATA", dataFolder ?? NewFolder ());
		LocalData.load ();		// a static: read afresh from this data folder, as a new process would
		// the missions' progress and the chosen chapter are statics too: a new process starts without them
		typeof (MissionManager).GetField ("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue (null, null);
		MissionDlg.currentSesson = null;
		GameStart.createScene ();
	}

	// A fresh server stand-in with its options, and the account signed in as EnterGame does.
	public static void SignIn (string appId = "1001", params string[] serverOptions)
	{
		StartServer (serverOptions);
		EnterGame (appId);
	}

	// On the running server the account signs in, takes the daily reward and closes the notices: the home page.
	public static void EnterGame (string appId = "1001")
	{
		Start (appId);
		Console ("wait 8\nsend ContinueLoginRewardDlg(Clone) OnBtnReceivedClicked\nwait 1\nsend AnnouncementDlg(Clone) onCloseClicked\nwait 1");
	}

	public static string NewFolder ()
	{
		string dir = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	// Carries out console commands, one a line, and returns their answers.
	public static string Console (string commands)
	{
		StringBuilder answers = new StringBuilder ();
		foreach (string line in commands.Split ('\n'))
			answers.Append (Host.Execute (line));
		return answers.ToString ();
	}

	public static T Find<T> (string path) where T : Component
	{
		GameObject go = Host.Resolve (path);
		return go == null ? null : go.GetComponent<T> ();
	}

	// The actions the game sends during the commands (what follows /General/ in its log).
	public static List<string> Sent (string commands)
	{
		return Logged (commands, text => text.Contains ("/General/") ? text.Substring (text.IndexOf ("/General/") + 9) : null);
	}

	// The URLs the game fetches during the commands, from its log.
	public static List<string> Requests (string commands)
	{
		return Logged (commands, text => text.StartsWith ("WWW GET ") ? text.Substring (8) : null);
	}

	// What the pick takes (null: nothing) from each line the game logs during the commands.
	public static List<string> Logged (string commands, Func<string, string> pick)
	{
		List<string> taken = new List<string> ();
		Action<string, string> log = (kind, text) => { string t = pick (text); if (t != null) taken.Add (t); };
		UnityEngine.Debug.logged += log;
		try {
			Console (commands);
		} finally {
			UnityEngine.Debug.logged -= log;
		}
		return taken;
	}

	// The text of a UILabel or, where there is none, of a SysFontText.
	public static string Label (string path)
	{
		UILabel label = Find<UILabel> (path);
		return label != null ? label.text : Find<SysFontText> (path).Text;
	}

	public static bool IsShown (string path) { return Host.Resolve (path) != null; }

	// The items a DynamicGrid shows, in its order.
	public static List<T> ItemsShown<T> (string grid)
	{
		Transform t = Find<DynamicGrid> (grid).transform;
		return Enumerable.Range (0, t.childCount).Select (i => (T)t.GetChild (i).GetComponent<DynamicCell> ().data).ToList ();
	}

	// The path of the first cell of a DynamicGrid whose item matches (null when none does).
	public static string CellOf<T> (string grid, Func<T, bool> match)
	{
		Transform t = Find<DynamicGrid> (grid).transform;
		for (int i = 0; i < t.childCount; i++)
			if (match ((T)t.GetChild (i).GetComponent<DynamicCell> ().data))
				return grid + "/" + t.GetChild (i).name + "/" + t.GetChild (i).GetChild (0).name;
		return null;
	}
}
