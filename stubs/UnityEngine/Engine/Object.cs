// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), written from
// the game's calls. It renders nothing: it keeps the object tree, the active state and the components, and sends the
// messages Unity sends (see Runtime.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID () { return id; }

		public static void Destroy (Object obj) { Runtime.Destroy (obj, false); }
		public static void Destroy (Object obj, float t) { Runtime.DestroyLater (obj, t); }
		public static void DestroyImmediate (Object obj) { Runtime.Destroy (obj, true); }
		/// <summary>
		/// Does nothing, unlike Unity, which keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj) { }

		public static Object Instantiate (Object original) { return Cloner.Instantiate (original); }

		public static Object FindObjectOfType (Type type)
		{
			foreach (Component c in Runtime.SceneComponents (false))
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (Component c in Runtime.SceneComponents (false))
				if (type.IsInstanceOfType (c))
					found.Add (c);
			// The array is of the type asked for, so that the game's "as T[]" works as in Unity.
			Object[] array = (Object[])Array.CreateInstance (type, found.Count);
			found.CopyTo (array);
			return array;
		}

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn) return an && bn;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return ReferenceEquals (this, o) || (o == null && destroyed); }
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfState = true;
		internal bool isAsset;
		readonly Transform tr;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) : this (name, Runtime.creatingAsset) { }
		internal GameObject (string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			tr = new Transform ();
			tr.go = this;
			components.Add (tr);
			if (!asset)
				Runtime.roots.Add (this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfState; } }
		public bool activeInHierarchy {
			get { return activeSelfState && (tr.parentT == null || tr.parentT.go.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public int layer { get; set; }
		/// <summary>
		/// Starts as null, unlike Unity, where a new object's tag is "Untagged".
		/// </summary>
		public string tag { get; set; }

		public void SetActive (bool value)
		{
			if (activeSelfState == value) return;
			bool was = activeInHierarchy;
			activeSelfState = value;
			Runtime.ActiveChanged (this, was);
		}

		public void SetActiveRecursively (bool value)
		{
			bool was = activeInHierarchy;
			SetStateRecursively (this, value);
			Runtime.ActiveChanged (this, was);
		}

		static void SetStateRecursively (GameObject g, bool value)
		{
			g.activeSelfState = value;
			foreach (Transform c in g.tr.children)
				SetStateRecursively (c.go, value);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			Runtime.ComponentAdded (c);
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return c as T;
			return null;
		}
		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				if (c.GetType ().Name == type && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T> () where T : class
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : null;
		}
		public Component GetComponentInChildren (Type type)
		{
			foreach (Component c in Runtime.Components (this, false))
				if (type.IsInstanceOfType (c)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T> () where T : class { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class
		{
			List<T> l = new List<T> ();
			foreach (Component c in Runtime.Components (this, includeInactive))
				if (c is T) l.Add (c as T);
			return l.ToArray ();
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Messages.Send (c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find (string name) { return Runtime.Find (name); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; } }
		public bool active { get { return go.active; } set { go.active = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }

		public T GetComponent<T> () where T : class { return go.GetComponent<T> (); }
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public T GetComponentInChildren<T> () where T : class { return go.GetComponentInChildren<T> (); }
		public Component GetComponentInChildren (Type type) { return go.GetComponentInChildren (type); }
		public T[] GetComponentsInChildren<T> () where T : class { return go.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class { return go.GetComponentsInChildren<T> (includeInactive); }
		public void SendMessage (string methodName) { go.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage (methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledState = true;
		public bool enabled {
			get { return enabledState; }
			set {
				if (enabledState == value) return;
				enabledState = value;
				Runtime.EnabledChanged (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;

		public Coroutine StartCoroutine (IEnumerator routine) { return Coroutines.Start (this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			object r = Messages.Call (this, methodName, value);
			return r is IEnumerator ? StartCoroutine ((IEnumerator)r) : null;
		}
		public void StopAllCoroutines () { Coroutines.StopAll (this); }
	}
}
