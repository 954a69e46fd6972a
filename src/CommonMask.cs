/*
 * The global modal "loading" mask, shown while a request is out. Only its state is kept.
 */
using UnityEngine;

public class CommonMask
{
	public static bool isShown;

	public static void show ()
	{
		if (!isShown) {
			Debug.Log ("CommonMask show");
		}
		isShown = true;
	}

	public static void hide ()
	{
		if (isShown) {
			Debug.Log ("CommonMask hide");
		}
		isShown = false;
	}
}
