/*
 * Sits on a skill-effect prefab and names its parts for SkillEffectManager: target carries the
 * effect's NcParticleSystem, targetScale is the part that is turned and scaled. A moving effect
 * ends when its tween calls whenEffectFinished.
 */
using UnityEngine;

public class testInitEffectObjectParent : MonoBehaviour
{
	public GameObject target;
	public GameObject targetScale;

	void whenEffectFinished ()
	{
		Destroy (gameObject);
	}
}
