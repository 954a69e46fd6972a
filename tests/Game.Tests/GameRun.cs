using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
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
	}

	// A fresh server stand-in, with its command-line options.
	public static void StartServer (params string[] options)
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
		AppDomain.CurrentDomain.ProcessExit += (s, e) => StopServer ();
		using (HttpClient client = new HttpClient ()) {
			for (int i = 0; i < 600 && !server.HasExited; i++) {
				try {
					client.GetStringAsync ("http://127.0.0.1:" + port + "/cardgame/def/serverVersion.txt").Wait ();
					return;
				} catch (AggregateException) {
					Thread.Sleep (100);
				}
			}
		}
		throw new InvalidOperationException ("the server stand-in did not start");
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
}
