// Stand-in for UnityScript's Array (the old UnityScript runtime that Unity shipped), written from the game's calls.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ICollection
	{
		readonly ArrayList items = new ArrayList ();

		public Array () { }
		public Array (IEnumerable values) { foreach (object v in values) items.Add (v); }

		public static implicit operator Array (System.Array values) { return new Array (values); }

		public int length { get { return items.Count; } }
		public object this [int index] { get { return items [index]; } set { items [index] = value; } }
		public int Push (object value) { items.Add (value); return items.Count; }
		public Array Concat (ICollection values, params object[] more)
		{
			Array a = new Array (items);
			foreach (object v in values) a.items.Add (v);
			foreach (object m in more) foreach (object v in (IEnumerable)m) a.items.Add (v);
			return a;
		}
		public System.Array ToBuiltin (Type type)
		{
			System.Array a = System.Array.CreateInstance (type, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue (Convert.ChangeType (items [i], type), i);
			return a;
		}
		public IEnumerator GetEnumerator () { return items.GetEnumerator (); }
		public int Count { get { return items.Count; } }
		public object SyncRoot { get { return items.SyncRoot; } }
		public bool IsSynchronized { get { return false; } }
		public void CopyTo (System.Array array, int index) { items.CopyTo (array, index); }
	}
}
