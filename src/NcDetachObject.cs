/*
 * Create adds this component to a parent and records a linked object. Runtime speed changes are
 * passed on to that object; other speed updates are ignored.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public		GameObject	m_LinkGameObject = null;

	/// <summary>
	/// 作成.
	/// </summary>
	public static NcDetachObject Create( GameObject parentObj, GameObject linkObject )
	{
		NcDetachObject EffectDataComponent = parentObj.AddComponent<NcDetachObject>();
		EffectDataComponent.m_LinkGameObject = linkObject;

		return	EffectDataComponent;
	}

	// Update speed (runtime).
	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		if ( bRuntime )
		{
		 	NcEffectBehaviour.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
		}
	}


}
