/*
 * Compares the data versions on the server, on the device and in the app package.
 * initWithServerVersion must be called first, because every other member reads the server table.
 * needUpdate(key) chooses where to load each data set from. saveLocalVersion records a download by
 * copying the server's value into the local file.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class VersionManager : Singleton<VersionManager> {
	
	public enum LoadFrom
	{
		PACKAGE,
		LOCAL,
		SERVER
	}
	
	private Hashtable localVersion;
	private Hashtable serverVersion;
	private Hashtable packageVersion;
    private string s_path = SaveManager.basePath + "/localVersion.txt";
	private string versionText = string.Empty;
	
	public void initWithServerVersion(Hashtable sv)
	{
		serverVersion = sv;
		
		// Without a saved file, localVersion stays null and needUpdate(key) skips the local check.
		if (File.Exists(s_path))
		{
			StreamReader reader = new StreamReader(s_path);
			localVersion = MiniJsonExtensions.hashtableFromJson(reader.ReadToEnd());
			reader.Close();
		}
		
		packageVersion = MiniJsonExtensions.hashtableFromJson((Resources.Load("staticData/version") as TextAsset).text);
	}
	
	public string AppVersion
	{
		get {
			return serverVersion["app"] as string;
		}
	}
	
	public LoadFrom needUpdate(string key)
	{
		// The local copy is checked first. For example, with server "a1", local "a0" and package
		// "a1", the result is PACKAGE.
		if (localVersion != null && (serverVersion[key] as string == localVersion[key] as string))
			return LoadFrom.LOCAL;
		if (serverVersion[key] as string == packageVersion[key] as string)
			return LoadFrom.PACKAGE;
		return LoadFrom.SERVER;
	}
	
	public string getMd5(string key)
	{
		return serverVersion[key] as string;
	}
	
	public bool needUpdate()
	{
		int sv = 0;
		int pv = 0;
		try {
			// If parsing fails, any value not yet parsed stays 0.
			sv = int.Parse(string.Empty + serverVersion["app"]);
			pv = int.Parse(string.Empty + packageVersion["app"]);
		} catch {
			Debug.LogError("error version format : " + serverVersion["app"] + "," + packageVersion["app"]);
		}
		return sv > pv;
	}
	
	public void saveLocalVersion(string key)
	{
		if (localVersion == null)
			localVersion = new Hashtable();
		// Only this key changes; the whole table is then written back.
		localVersion[key] = serverVersion[key];
		
		versionText = MiniJsonExtensions.toJson(localVersion);
        SaveManager.saveData(s_path, versionText);
	}
	
	public string AppUrl
	{
		get
		{
			return serverVersion["appurl"] as string;
		}
	}
}
