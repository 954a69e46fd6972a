// Stand-in for NGUI (the UI library): its Localization, written from the game's calls, with the Localize(key, arg) of
// the project's copy. On first use it reads the text table at Resources path "Localization": one "key = value" a line
// (split at the first '='; blank lines and lines without '=' are skipped; "\n" in a value becomes a line break).
// Localize gives the value, or the key itself when the table lacks it; Localize(key, arg) formats the value with arg.
using System.Collections.Generic;
using UnityEngine;

static public class Localization
{
	static Dictionary<string, string> mTable;

	static public string Localize (string key)
	{
		if (mTable == null) Load();
		string value;
		if (key != null && mTable.TryGetValue(key, out value)) return value;
		return key;
	}

	static public string Localize (string key, object arg)
	{
		return string.Format(Localize(key), arg);
	}

	static void Load ()
	{
		mTable = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("Localization: no table at Resources/Localization");
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			mTable[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}
}
