/*
 * Runs GameStart.Main on a scripted console against a running server, then checks that it quit and
 * loaded app version "1".
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheProgramsStartRunsTheStaticChainsFirstTaskAgainstTheServer ()
	{
		GameRun.StartServer ();
		Host.Reset ();
		Environment.SetEnvironmentVariable ("GAME_DATA", GameRun.NewFolder ());
		TextReader input = Console.In;
		Console.SetIn (new StringReader ("wait 1\ntree\nquit\n"));
		try {
			GameStart.Main (new string[0]);
		} finally {
			// Restored in finally, so a Main that throws still leaves later tests reading the real
			// input.
			Console.SetIn (input);
		}

		Assert.True (Host.quit);
		Assert.Equal ("1", Singleton<VersionManager>.Instance.AppVersion);
	}
}
