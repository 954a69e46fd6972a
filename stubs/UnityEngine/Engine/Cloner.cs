// Stand-in for the Unity engine's Instantiate, written from the game's calls: it copies an object tree with its
// components and their serialized fields (references inside the tree point at the copies) and wakes the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject tree in two passes: CopyTree builds the objects, transforms and bare
	/// components, filling map from each original to its copy, and only then CopyFields sets the
	/// component fields, so references into the tree land on the copies while others stay shared.
	/// </summary>
	internal static class Cloner
	{
		internal static Object Instantiate (Object original)
		{
			GameObject srcGo = original is GameObject ? (GameObject)original : ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			bool asset = Runtime.creatingAsset;
			GameObject copy = CopyTree (srcGo, null, map, asset);
			copy.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>> (map))
				if (p.Key is Component && !(p.Key is Transform))
					CopyFields ((Component)p.Key, (Component)p.Value, map);
			if (!asset) {
				Runtime.roots.Add (copy);
				Runtime.ActiveChanged (copy, false);
			}
			return original is GameObject ? (Object)copy : map [original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map, bool asset)
		{
			GameObject g = new GameObject (src.name, true);
			g.isAsset = asset;
			g.activeSelfState = src.activeSelfState;
			g.layer = src.layer;
			g.tag = src.tag;
			map [src] = g;
			Transform t = g.transform;
			map [src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) {
				t.parentT = parent;
				parent.children.Add (t);
			}
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) {
					Component n = (Component)Activator.CreateInstance (c.GetType (), true);
					n.go = g;
					g.components.Add (n);
					map [c] = n;
				}
			foreach (Transform child in src.transform.children)
				if (!child.destroyed) CopyTree (child.go, t, map, asset);
			return g;
		}

		// The fields Unity would serialize: public ones and [SerializeField] ones of the game's own classes, and every
		// plain field of the stand-in's classes (which keep their state in private fields and auto-properties).
		internal static IEnumerable<FieldInfo> Fields (Type type)
		{
			for (Type t = type; t != null && t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || typeof (Delegate).IsAssignableFrom (f.FieldType)) continue;
					bool ownType = t.Assembly == typeof (Object).Assembly;
					if (!f.IsPublic && !ownType && f.GetCustomAttributes (typeof (SerializeField), true).Length == 0) continue;
					if (Serializable (f.FieldType)) yield return f;
				}
		}

		internal static bool Serializable (Type t)
		{
			if (t.IsValueType || t == typeof (string) || typeof (Object).IsAssignableFrom (t)) return true;
			if (t.IsArray) return Serializable (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) return Serializable (t.GetGenericArguments () [0]);
			// A field whose type is a [Serializable] class is skipped here and keeps the copy's
			// constructor value; Unity copies its contents.
			return false;
		}

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields (src.GetType ()))
				f.SetValue (dst, CopyValue (f.GetValue (src), map));
		}

		static object CopyValue (object v, Dictionary<Object, Object> map)
		{
			if (v is Object) {
				Object o;
				return map.TryGetValue ((Object)v, out o) ? o : v;
			}
			if (v is Array) {
				Array a = (Array)v;
				Array n = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue (CopyValue (a.GetValue (i), map), i);
				return n;
			}
			if (v is IList) {
				IList n = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in (IList)v) n.Add (CopyValue (e, map));
				return n;
			}
			return v;
		}
	}
}
