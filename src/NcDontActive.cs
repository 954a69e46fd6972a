/*
 * Destroys its whole GameObject as soon as the component awakens.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	void Awake ()
	{
		Destroy( gameObject );
	}

	void OnEnable () {
	}
}
