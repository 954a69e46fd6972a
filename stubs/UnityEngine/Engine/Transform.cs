// Stand-in for the Unity engine's Transform, written from the game's calls: the parent/child tree and positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set { SetParent (value); }
		}

		public void SetParent (Transform p)
		{
			if (p == parentT) return;
			Vector3 world = position;
			bool wasActive = go.activeInHierarchy;
			if (parentT != null) parentT.children.Remove (this);
			else Runtime.roots.Remove (go);
			parentT = p;
			if (p != null) p.children.Add (this);
			else if (!go.isAsset) Runtime.roots.Add (go);
			position = world;
			Runtime.ActiveChanged (go, wasActive);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public Transform FindChild (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform found = null;
				foreach (Transform c in t.children)
					if (c.go.name == part && !c.destroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform Find (string path) { return FindChild (path); }

		public void DetachChildren ()
		{
			foreach (Transform c in children.ToArray ())
				c.parent = null;
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : parentT.rotation.inverse * value; }
		}
		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale); }
		}
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint (localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint (value); }
		}
		public Vector3 up {
			get { return rotation * Vector3.up; }
			set {
				// The shortest rotation that turns the up axis onto the value.
				Vector3 a = Vector3.up, b = value.normalized;
				Vector3 c = new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
				float d = a.x * b.x + a.y * b.y + a.z * b.z;
				rotation = d < -0.9999f ? new Quaternion (0, 0, 1, 0) : Quaternion.Slerp (Quaternion.identity, new Quaternion (c.x, c.y, c.z, 1 + d), 1f);
			}
		}

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 q = rotation.inverse * (p - position);
			return new Vector3 (s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
		public void Rotate (Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler (eulerAngles); }
	}
}
