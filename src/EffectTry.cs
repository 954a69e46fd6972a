/*
 * Spins the assigned light by a fixed angle every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class EffectTry : MonoBehaviour {

	public GameObject light;

	void Update () {
		light.transform.Rotate(new Vector3(0,3,2));
	}

}
