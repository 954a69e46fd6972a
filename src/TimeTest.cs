/*
 * Shows the seconds since startup on screen, refreshed on each GUI event.
 */
using UnityEngine;

public class TimeTest : MonoBehaviour {

	float t;

	void Awake()
	{
	}
	
	void OnGUI() {
		t = Time.realtimeSinceStartup;
		GUILayout.Label("time :" + t);



	}



}
