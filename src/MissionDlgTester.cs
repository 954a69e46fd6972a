/*
 * A MonoBehaviour whose Start and Update bodies contain no code.
 */
using UnityEngine;

public class MissionDlgTester : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
