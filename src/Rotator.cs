/*
 * Rotates this object by eulerAngles degrees every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public Vector3 eulerAngles = new Vector3(0,0,0);

	void Update () {
		transform.Rotate(eulerAngles);
	}


}
