using UnityEngine;

/// <summary>
/// エフェクトスクリプトサンプル.
/// 特殊な処理を記述する場合、このExampleを参考に別のスクリプト作ってください.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{
	private void Awake ()
	{
	}
	
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	private void FixedUpdate()
	{
	}

	// LateUpdate
	public void LateUpdate ()
	{
	}

	// When draw gizmos.
	void OnDrawGizmos ()
	{
	}
}
