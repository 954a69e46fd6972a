// Stand-in for the Unity engine's player loop, written from the game's calls: it keeps the scene, sends Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy and OnApplicationQuit as Unity does, runs coroutines and
// destroys objects at the end of the frame. Time runs in fixed steps so that runs repeat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> roots = new List<GameObject> ();
		internal static bool creatingAsset;
		internal static bool quitRequested;
		internal static bool inFrame;
		static readonly List<Object> pendingDestroy = new List<Object> ();
		static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>> ();

		internal static void Reset ()
		{
			foreach (GameObject g in roots.ToArray ())
				MarkDestroyed (g);
			roots.Clear ();
			pendingDestroy.Clear ();
			timedDestroy.Clear ();
			Coroutines.Clear ();
			quitRequested = false;
			Time.Reset ();
			Input.Reset ();
		}

		// All components under the scene roots (or under one object), depth first, skipping inactive objects unless asked.
		internal static IEnumerable<Component> SceneComponents (bool includeInactive)
		{
			foreach (GameObject g in roots.ToArray ())
				foreach (Component c in Components (g, includeInactive))
					yield return c;
		}

		internal static IEnumerable<Component> Components (GameObject g, bool includeInactive)
		{
			if (g.destroyed || (!includeInactive && !g.activeSelf)) yield break;
			foreach (Component c in g.components.ToArray ())
				if (!c.destroyed) yield return c;
			foreach (Transform t in g.transform.children.ToArray ())
				foreach (Component c in Components (t.go, includeInactive))
					yield return c;
		}

		internal static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string path = name.TrimStart ('/');
				int slash = path.IndexOf ('/');
				string first = slash < 0 ? path : path.Substring (0, slash);
				foreach (GameObject r in roots)
					if (r.name == first && !r.destroyed && r.activeSelf) {
						if (slash < 0) return r;
						Transform t = r.transform.FindChild (path.Substring (slash + 1));
						if (t != null && t.go.activeInHierarchy) return t.go;
					}
				if (name.StartsWith ("/")) return null;
			}
			foreach (GameObject r in roots.ToArray ()) {
				GameObject f = FindIn (r, name);
				if (f != null) return f;
			}
			return null;
		}

		static GameObject FindIn (GameObject g, string name)
		{
			if (g.destroyed || !g.activeSelf) return null;
			if (g.name == name) return g;
			foreach (Transform t in g.transform.children) {
				GameObject f = FindIn (t.go, name);
				if (f != null) return f;
			}
			return null;
		}

		internal static void ComponentAdded (Component c)
		{
			if (!c.go.isAsset && c.go.activeInHierarchy && c is MonoBehaviour)
				Wake ((MonoBehaviour)c);
		}

		static void Wake (MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken) {
				b.awoken = true;
				Messages.Send (b, "Awake", null);
			}
			if (b.enabled && !b.enableSent && !b.destroyed && b.go.activeInHierarchy) {
				b.enableSent = true;
				Messages.Send (b, "OnEnable", null);
			}
		}

		static void Sleep (MonoBehaviour b)
		{
			if (b.enableSent) {
				b.enableSent = false;
				Messages.Send (b, "OnDisable", null);
			}
		}

		// Called after an object's active state or parent changed; sends Awake/OnEnable or OnDisable to what changed.
		internal static void ActiveChanged (GameObject g, bool wasActive)
		{
			if (g.isAsset) return;
			bool now = g.activeInHierarchy;
			if (now == wasActive) return;
			if (now) Activate (g);
			else Deactivate (g);
		}

		static void Activate (GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray ())
				if (c is MonoBehaviour) Wake ((MonoBehaviour)c);
			foreach (Transform t in g.transform.children.ToArray ())
				if (t.go.activeSelf) Activate (t.go);
		}

		static void Deactivate (GameObject g)
		{
			foreach (Component c in g.components.ToArray ())
				if (c is MonoBehaviour) {
					Sleep ((MonoBehaviour)c);
					Coroutines.StopAll ((MonoBehaviour)c);
				}
			foreach (Transform t in g.transform.children.ToArray ())
				if (t.go.activeSelf) Deactivate (t.go);
		}

		internal static void EnabledChanged (Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || b.go.isAsset || !m.awoken || !b.go.activeInHierarchy) return;
			if (b.enabled) Wake (m);
			else Sleep (m);
		}

		internal static void Destroy (Object obj, bool now)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (now) { DestroyNow (obj); return; }
			if (!obj.destroyPending) {
				obj.destroyPending = true;
				pendingDestroy.Add (obj);
			}
		}

		internal static void DestroyLater (Object obj, float t)
		{
			if ((object)obj != null) timedDestroy.Add (new KeyValuePair<float, Object> (Time.time + t, obj));
		}

		static void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null) {
				if (!g.isAsset && g.activeInHierarchy) Deactivate (g);
				SendDestroy (g);
				if (g.transform.parentT != null) g.transform.parentT.children.Remove (g.transform);
				roots.Remove (g);
				MarkDestroyed (g);
				return;
			}
			Component c = obj as Component;
			if (c != null && !(c is Transform)) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null) {
					Sleep (m);
					Coroutines.StopAll (m);
					if (m.awoken) Messages.Send (m, "OnDestroy", null);
				}
				c.go.components.Remove (c);
				c.destroyed = true;
				return;
			}
			obj.destroyed = true;
		}

		static void SendDestroy (GameObject g)
		{
			foreach (Component c in g.components.ToArray ()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken) {
					Coroutines.StopAll (m);
					Messages.Send (m, "OnDestroy", null);
				}
			}
			foreach (Transform t in g.transform.children.ToArray ())
				SendDestroy (t.go);
		}

		static void MarkDestroyed (GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children.ToArray ())
				MarkDestroyed (t.go);
		}

		static List<MonoBehaviour> LiveBehaviours ()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour> ();
			foreach (Component c in SceneComponents (false)) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.enabled && m.awoken && !m.destroyPending && !m.go.destroyPending) l.Add (m);
			}
			return l;
		}

		static bool Live (MonoBehaviour m)
		{
			return !m.destroyed && m.enabled && m.go.activeInHierarchy && !m.destroyPending && !m.go.destroyPending;
		}

		// One frame of the player loop.
		internal static void Frame ()
		{
			inFrame = true;
			try {
				WWW.WaitForPending ();
				Time.Advance ();
				List<MonoBehaviour> live = LiveBehaviours ();
				foreach (MonoBehaviour m in live)
					if (!m.started && Live (m)) {
						m.started = true;
						object r = Messages.Call (m, "Start", null);
						if (r is IEnumerator) m.StartCoroutine ((IEnumerator)r);
					}
				foreach (MonoBehaviour m in live)
					if (Live (m)) Messages.Send (m, "FixedUpdate", null);
				foreach (MonoBehaviour m in live)
					if (m.started && Live (m)) Messages.Send (m, "Update", null);
				Coroutines.Step (false);
				foreach (MonoBehaviour m in live)
					if (m.started && Live (m)) Messages.Send (m, "LateUpdate", null);
				Coroutines.Step (true);
				for (int i = timedDestroy.Count - 1; i >= 0; i--)
					if (timedDestroy [i].Key <= Time.time) {
						Destroy (timedDestroy [i].Value, false);
						timedDestroy.RemoveAt (i);
					}
				while (pendingDestroy.Count > 0) {
					Object[] batch = pendingDestroy.ToArray ();
					pendingDestroy.Clear ();
					foreach (Object o in batch) DestroyNow (o);
				}
				Input.EndFrame ();
			} finally {
				inFrame = false;
			}
		}

		internal static void Quit ()
		{
			foreach (Component c in SceneComponents (false))
				if (c is MonoBehaviour) Messages.Send (c, "OnApplicationQuit", null);
			quitRequested = true;
		}
	}

	// Finds and calls message methods by name, whatever their access modifier, as Unity does.
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo> ();

		internal static MethodInfo Find (Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (cache.TryGetValue (key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters ().Length <= 1 && !mi.IsGenericMethod) {
						m = mi;
						if (mi.GetParameters ().Length == 0) break;
					}
			cache [key] = m;
			return m;
		}

		// Calls the method when the component has it; returns whether it had it.
		internal static bool Send (Component c, string name, object value)
		{
			MethodInfo m = Find (c.GetType (), name);
			if (m == null) return false;
			Invoke (c, m, value);
			return true;
		}

		internal static object Call (Component c, string name, object value)
		{
			MethodInfo m = Find (c.GetType (), name);
			return m == null ? null : Invoke (c, m, value);
		}

		static object Invoke (Component c, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters ();
			object[] args = ps.Length == 0 ? null : new object[] { Convert (value, ps [0].ParameterType) };
			try {
				return m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogError ("Failed to call " + m.Name + " of " + c.GetType ().Name + ": " + e.Message);
			}
			return null;
		}

		// A value for a parameter: the value itself when it fits, else a conversion of its text (as the console sends).
		internal static object Convert (object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance (type) : null;
			if (type.IsInstanceOfType (value)) return value;
			string s = value.ToString ();
			if (type == typeof (string)) return s;
			if (type == typeof (bool)) return s == "1" || s.ToLowerInvariant () == "true";
			if (type.IsEnum) return Enum.Parse (type, s);
			if (typeof (IConvertible).IsAssignableFrom (type)) return System.Convert.ChangeType (s, type, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof (GameObject) == type) return GameObject.Find (s);
			return value;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal float until;
		internal int frame;
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine> ();

		internal static void Clear () { running.Clear (); }

		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy || owner.destroyed) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			running.Add (co);
			Advance (co);
			return co;
		}

		internal static void StopAll (MonoBehaviour owner)
		{
			foreach (Coroutine c in running)
				if (c.owner == (object)owner) c.done = true;
		}

		static void Advance (Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			co.wait = y;
			co.frame = Time.frameCount;
			if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) co.wait = Start (co.owner, (IEnumerator)y);
		}

		static bool Ready (Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.frame == Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		internal static void Step (bool endOfFrame)
		{
			foreach (Coroutine co in running.ToArray ()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (Ready (co, endOfFrame)) Advance (co);
			}
			running.RemoveAll (c => c.done);
		}
	}
}
