/*
 * Writes a log message when clicked; Start and Update do nothing.
 */
using UnityEngine;

public class DailyEvent4 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void onClick() {
		Debug.Log ("DailyEvent4 clicked from assets boundle.");
	}
}
