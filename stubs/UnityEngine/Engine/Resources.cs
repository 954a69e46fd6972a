// Stand-in for the Unity engine's Resources, written from the game's calls. Assets come from the folder Resources/
// beside the program: a text file (.txt, .json, .lua, .bytes) gives a TextAsset, a view file (.view, see Views.cs)
// gives a prefab, and any other path gives a blank placeholder, as missing art is blank.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".lua", ".bytes", ".xml" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		public static string folder {
			get { return Path.Combine (AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load (string path) { return Load (path, null); }

		public static Object Load (string path, Type type)
		{
			Object asset;
			if (!loaded.TryGetValue (path, out asset)) {
				asset = Read (path);
				if (asset != null) loaded [path] = asset;
			}
			if (asset != null && (type == null || type.IsInstanceOfType (asset))) return asset;
			if (asset != null && asset is GameObject && typeof (Component).IsAssignableFrom (type))
				return ((GameObject)asset).GetComponent (type);
			return Placeholder (path, type);
		}

		public static void UnloadAsset (Object asset) { }

		static Object Read (string path)
		{
			string file = Path.Combine (folder, path);
			foreach (string ext in textExtensions)
				if (File.Exists (file + ext))
					return new TextAsset { name = Path.GetFileName (path), data = File.ReadAllBytes (file + ext) };
			if (File.Exists (file + ".view"))
				return Views.Load (path, File.ReadAllLines (file + ".view"));
			return null;
		}

		static Object Placeholder (string path, Type type)
		{
			string name = Path.GetFileName (path);
			if (type == typeof (GameObject)) {
				bool wasAsset = Runtime.creatingAsset;
				Runtime.creatingAsset = true;
				try { return new GameObject (name); } finally { Runtime.creatingAsset = wasAsset; }
			}
			if (type == null || type.IsAssignableFrom (typeof (Texture2D)))
				return new Texture2D (64, 64) { name = name };
			return null;
		}
	}
}
