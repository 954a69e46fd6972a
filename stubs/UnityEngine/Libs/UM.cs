// Stand-in for the analytics SDK behind UM, written from the game's calls: it logs each call.
using UnityEngine;

public class UM
{
	static UM mInstance = new UM ();

	public static UM instance {
		get { return mInstance; }
	}

	public void init ()
	{
		Debug.Log ("UM.init");
	}

	public void onEvent (string eventId, string label)
	{
		Debug.Log ("UM.onEvent " + eventId + " " + label);
	}

	public void flush ()
	{
		Debug.Log ("UM.flush");
	}

	public void onPause ()
	{
		Debug.Log ("UM.onPause");
	}

	public void onResume ()
	{
		Debug.Log ("UM.onResume");
	}
}
