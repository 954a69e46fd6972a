// Stand-in for the effect kit's NcEffectBehaviour (base of the effect scripts NcDetachObject, NcDontActive,
// EffectScriptSample), written from the game's calls.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	// Tells every effect script on the object and below it that the effect's speed changed while running.
	public static void AdjustSpeedRuntime (GameObject target, float fSpeedRate)
	{
		if (target == null)
			return;
		foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour> ())
			effect.OnUpdateEffectSpeed (fSpeedRate, true);
	}

	public virtual void OnUpdateEffectSpeed (float fSpeedRate, bool bRuntime)
	{
	}
}
