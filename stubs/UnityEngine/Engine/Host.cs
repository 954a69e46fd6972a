// Stand-in for the host program that ran the game (the Unity player on the device), written for this project: it runs
// the frame loop and reads the console of DESIGN.md on standard input, one command a line:
//   tree [path]                 the active objects with their label, input, sprite and checkbox state (the screen)
//   click <path>                a touch on that object (OnPress, OnClick), when its collider is on
//   drag <path> <dx> <dy>       a touch that presses that object, moves dx, dy pixels, holds a frame and lifts (no OnClick)
//   send <path> <method> [arg]  calls a handler by name, as a button wired in the scene would
//   type <path> <text>          sets a UIInput
//   key <KeyCode>               holds a key for one frame
//   wait <seconds>              runs that much game time
//   quit
// Log lines go to standard error, the console's answers to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Whether the game has quit (Application.Quit or the console's quit).</summary>
		public static bool quit { get { return Runtime.quitRequested; } }

		/// <summary>Empties the scene and restarts the clock, so that a new start begins from nothing.</summary>
		public static void Reset ()
		{
			Runtime.Reset ();
			Application.Reset ();
		}

		/// <summary>Gives a scene component's unset serialized reference fields children of their type, as the
		/// Inspector wiring of the missing scene did.</summary>
		public static void Fill (Component c) { Views.Fill (c, null, 0); }

		/// <summary>Runs the given game time in frames.</summary>
		public static void Wait (float seconds)
		{
			int frames = Math.Max (1, (int)Math.Ceiling (seconds / Time.step - 1e-4));
			for (int i = 0; i < frames && !quit; i++) Runtime.Frame ();
		}

		/// <summary>Reads console commands until quit or the end of the input.</summary>
		public static void Run (TextReader input, TextWriter output)
		{
			string line;
			while (!quit && (line = input.ReadLine ()) != null) {
				string answer = Execute (line);
				if (answer.Length > 0) output.Write (answer);
				output.Flush ();
			}
			if (!quit) Runtime.Quit ();
		}

		/// <summary>Carries out one console command and returns its answer.</summary>
		public static string Execute (string line)
		{
			string[] w = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w [0].StartsWith ("#")) return "";
			string rest = w.Length > 1 ? w [1].Trim () : "";
			GameObject g;
			switch (w [0]) {
			case "tree":
				StringBuilder sb = new StringBuilder ();
				if (rest.Length > 0) {
					if ((g = Resolve (rest)) == null) return "no object " + rest + "\n";
					Tree (g, 0, sb);
				} else {
					foreach (GameObject r in Runtime.roots.ToArray ())
						if (r.activeSelf) Tree (r, 0, sb);
				}
				return sb.ToString ();
			case "click":
				if ((g = Resolve (rest)) == null) return "no object " + rest + "\n";
				Collider col = g.GetComponent<Collider> ();
				if (col != null && !col.enabled) return "disabled " + rest + "\n";
				// A touch is held for one frame, then released.
				Input.mouseDown = true;
				g.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
				Wait (Time.step);
				if (!g.destroyed) {
					g.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
					g.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
				}
				Wait (Time.step);
				return "";
			case "drag":
				string[] d = rest.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (d.Length != 3 || (g = Resolve (d [0])) == null) return "drag <path> <dx> <dy>\n";
				// The touch is held for a frame after the move, then lifted.
				g.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
				g.SendMessage ("OnDrag", new Vector2 (float.Parse (d [1], System.Globalization.CultureInfo.InvariantCulture),
					float.Parse (d [2], System.Globalization.CultureInfo.InvariantCulture)), SendMessageOptions.DontRequireReceiver);
				Wait (Time.step);
				if (!g.destroyed) g.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
				Wait (Time.step);
				return "";
			case "send":
				string[] a = rest.Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (a.Length < 2) return "send <path> <method> [arg]\n";
				if ((g = Resolve (a [0])) == null) return "no object " + a [0] + "\n";
				bool found = false;
				foreach (Component c in g.components.ToArray ())
					if (c is MonoBehaviour && !c.destroyed)
						found |= Messages.Send (c, a [1], a.Length > 2 ? a [2] : null);
				Wait (Time.step);
				return found ? "" : "no method " + a [1] + " on " + a [0] + "\n";
			case "type":
				string[] t = rest.Split (new[] { ' ' }, 2);
				if ((g = Resolve (t [0])) == null) return "no object " + t [0] + "\n";
				Component input = g.GetComponent ("UIInput");
				if (input == null) return "no input on " + t [0] + "\n";
				SetText (input, t.Length > 1 ? t [1] : "");
				Wait (Time.step);
				return "";
			case "key":
				Input.key = (KeyCode)Enum.Parse (typeof (KeyCode), rest);
				Wait (Time.step);
				return "";
			case "wait":
				Wait (float.Parse (rest.Length > 0 ? rest : "1", System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "quit":
				Runtime.Quit ();
				return "";
			}
			return "unknown command " + w [0] + "\n";
		}

		/// <summary>An active object by path ("/Root/Child", or "Name/Child" from an object found by name).</summary>
		public static GameObject Resolve (string path)
		{
			GameObject g = Runtime.Find (path);
			if (g != null || !path.Contains ("/") || path.StartsWith ("/")) return g;
			int slash = path.IndexOf ('/');
			GameObject first = Runtime.Find (path.Substring (0, slash));
			if (first == null) return null;
			Transform t = first.transform.FindChild (path.Substring (slash + 1));
			return t != null && t.go.activeInHierarchy ? t.go : null;
		}

		static void Tree (GameObject g, int depth, StringBuilder sb)
		{
			sb.Append (' ', depth * 2).Append (g.name);
			foreach (Component c in g.components) {
				if (c is Transform || c.destroyed) continue;
				string state = State (c);
				if (state != null) sb.Append (' ').Append (state);
				else if (c.GetType ().Assembly != typeof (Object).Assembly) sb.Append (" [").Append (c.GetType ().Name).Append (']');
			}
			sb.Append ('\n');
			foreach (Transform t in g.transform.children)
				if (t.go.activeSelf && !t.destroyed) Tree (t.go, depth + 1, sb);
		}

		static string State (Component c)
		{
			switch (c.GetType ().Name) {
			case "UILabel":
				return "label=\"" + Get (c, "text") + "\"";
			case "SysFontText":
				return "label=\"" + Get (c, "Text") + "\"";
			case "UIInput":
				return "input=\"" + Get (c, "text") + "\"";
			case "UISprite":
			case "UISlicedSprite":
				return "sprite=" + Get (c, "spriteName");
			case "UICheckbox":
				return true.Equals (Get (c, "isChecked")) ? "checked" : "unchecked";
			case "UIImageButton":
			case "UIButton":
				return false.Equals (Get (c, "isEnabled")) ? "button(off)" : "button";
			}
			return null;
		}

		static object Get (Component c, string member)
		{
			for (Type t = c.GetType (); t != null; t = t.BaseType) {
				PropertyInfo p = t.GetProperty (member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (p != null) return p.GetValue (c, null);
				FieldInfo f = t.GetField (member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue (c);
			}
			return null;
		}

		static void SetText (Component c, string text)
		{
			for (Type t = c.GetType (); t != null; t = t.BaseType) {
				PropertyInfo p = t.GetProperty ("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (p != null) { p.SetValue (c, text, null); return; }
				FieldInfo f = t.GetField ("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue (c, text); return; }
			}
		}
	}
}
