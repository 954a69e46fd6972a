// Stand-in for the Unity engine's services (Time, Input, Screen, Application, Debug, SystemInfo, GUI) and its plain
// component and asset types, written from the game's calls. It renders nothing and plays no sound.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// One frame is a fixed step of game time, so that runs repeat.
		public const float step = 1f / 30f;
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Advance ()
		{
			frameCount++;
			deltaTime = step * scale;
			time += deltaTime;
			// Advances by one step per frame instead of by the wall clock as in Unity. It does not
			// use timeScale, as in Unity.
			realtimeSinceStartup += step;
		}

		internal static void Reset ()
		{
			scale = 1f;
			time = 0;
			deltaTime = 0;
			realtimeSinceStartup = 0;
		}
	}

	public enum KeyCode { None = 0, Escape = 27, Home = 278 }

	public static class Input
	{
		internal static bool mouseDown;
		internal static KeyCode key;
		/// <summary>
		/// Only button 0 reads as down, and only while the console has set mouseDown and EndFrame
		/// has not cleared it. Unity reads the device instead.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseDown; }
		public static bool GetKey (KeyCode code) { return code != KeyCode.None && key == code; }
		internal static void EndFrame () { mouseDown = false; key = KeyCode.None; }
		internal static void Reset () { EndFrame (); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 screen, unlike Unity, which reports the display's size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		static string root;
		// The game ran on Android: it reaches the platform through AndroidJavaClass.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return Folder ("Data"); } }
		public static string persistentDataPath { get { return Folder ("persistentData"); } }
		public static int targetFrameRate { get; set; }
		public static void Quit () { Runtime.Quit (); }

		// The folders lie under the run directory (GAME_DATA, or the current directory) and exist when the game starts.
		static string Folder (string name)
		{
			if (root == null) {
				string r = Environment.GetEnvironmentVariable ("GAME_DATA");
				root = Path.GetFullPath (string.IsNullOrEmpty (r) ? "." : r);
			}
			string p = Path.Combine (root, name);
			Directory.CreateDirectory (p);
			return p;
		}
		internal static void Reset () { root = null; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Built from the machine name, unlike Unity's identifier, which comes from the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public static class Debug
	{
		public static void Log (object message) { Write ("Log", message); }
		public static void Log (object message, Object context) { Write ("Log", message); }
		public static void LogWarning (object message) { Write ("Warning", message); }
		public static void LogWarning (object message, Object context) { Write ("Warning", message); }
		public static void LogError (object message) { Write ("Error", message); }
		public static void LogError (object message, Object context) { Write ("Error", message); }
		public static void LogException (Exception e) { Write ("Exception", e); }
		public static void Break () { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		// Log lines go to standard error; the console's answers go to standard output.
		public static Action<string, string> logged;
		static void Write (string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString ();
			if (logged != null) logged (kind, text);
			Console.Error.WriteLine ("[" + kind + "] " + text);
		}
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		/// <summary>
		/// Never reports a click and draws nothing, unlike Unity, which returns true when the
		/// button is pressed.
		/// </summary>
		public static bool Button (Rect position, string text) { return false; }
		public static void Label (Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static bool Button (string text, params GUILayoutOption[] options) { return false; }
		public static void Label (string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Width (float width) { return new GUILayoutOption (); }
		public static GUILayoutOption Height (float height) { return new GUILayoutOption (); }
		public static void BeginHorizontal (params GUILayoutOption[] options) { }
		public static void EndHorizontal () { }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent (Type type) { } }
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Camera : Behaviour
	{
		public Rect rect = new Rect (0, 0, 1, 1);
		// Plain transforms: one world unit is one pixel, the screen centre is the origin.
		public Vector3 WorldToScreenPoint (Vector3 p) { return new Vector3 (p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return new Vector3 (p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
	public class Animation : Behaviour
	{
		/// <summary>
		/// Always reports success, and isPlaying is always false, whereas Unity plays the clip and
		/// reports it as playing.
		/// </summary>
		public bool Play () { return true; }
		public bool Play (string name) { return true; }
		public bool isPlaying { get { return false; } }
	}
	public class AudioSource : Behaviour { }
	public class MeshFilter : Component { public Mesh mesh; }

	public class Material : Object { }
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}
	public class TextAsset : Object
	{
		internal byte[] data;
		public string text { get { return new System.Text.UTF8Encoding (false).GetString (data); } }
		public byte[] bytes { get { return data; } }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
		public void Clear () { vertices = null; normals = null; uv = null; triangles = null; }
		public void Optimize () { }
		public void RecalculateBounds () { }
	}
	public class AssetBundle : Object
	{
		/// <summary>
		/// Always null, unlike Unity, which returns the named asset from the bundle.
		/// </summary>
		public Object Load (string name) { return null; }
		public Object Load (string name, Type type) { return null; }
		public void Unload (bool unloadAllLoadedObjects) { }
	}
}
