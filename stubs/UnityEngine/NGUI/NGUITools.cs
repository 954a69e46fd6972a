// Stand-in for NGUI (the UI library): its NGUITools and NGUIMath helpers, written from the game's calls.
using UnityEngine;

static public class NGUITools
{
	// The nearest component of type T on the object or one of its parents, or null.
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	static public bool GetActive (GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

static public class NGUIMath
{
	// Moves from toward to as a spring does over deltaTime seconds: the higher the strength, the faster; the gap left
	// shrinks by exp(-strength * deltaTime).
	static public Vector3 SpringLerp (Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - (float)System.Math.Exp(-strength * deltaTime));
	}
}
