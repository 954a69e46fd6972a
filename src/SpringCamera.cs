/*
 * Slides the object's local position toward target each frame with NGUIMath.SpringLerp, using the
 * real time delta from IgnoreTimeScale. It switches itself off once within a stop distance. Begin
 * reuses or adds the component, sets target and strength, and clears onFinished. Only when the
 * component was idle does Begin reset the stop distance, so it is measured again from the new
 * start.
 */
using UnityEngine;

/// <summary>
/// Very simple camera script that slides the attached transform along a spring.
/// </summary>
[AddComponentMenu("NGUI/Internal/Spring Camera")]
[RequireComponent(typeof(UICamera))]
public class SpringCamera : IgnoreTimeScale
{
    public delegate void OnFinished();
	public OnFinished onFinished;
    public bool cameraCenterOnChild = false;
    /// <summary>
    /// Target position the panel should be pulled to.
    /// </summary>

    public Vector3 target = Vector3.zero;

	/// <summary>
	/// Strength of the spring. The higher the value, the faster the movements.
	/// </summary>

	public float strength = 10f;

	// Cached version of the transform: prevents unnecessary instantiations
	UICamera mCamera;
	Transform mTrans;
	/// <summary>
	/// The stop distance is 0.5% of the distance at the start of a move, so a target 400 units away
	/// stops within 2 units. A value of 0 means it must be measured again.
	/// </summary>
	float mThreshold;
    UIDraggableCamera mDrag;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	void Start ()
	{
		mCamera = GetComponent<UICamera>();

        mDrag = GetComponent<UIDraggableCamera>();

		mTrans = transform;

    }

	/// <summary>
	/// Advance toward the target position.
	/// </summary>

	void Update ()
	{
		float delta = UpdateRealTimeDelta();
		
		if (mThreshold == 0f)
		{
			mThreshold = (target - mTrans.localPosition).magnitude * 0.005f;
		}

		var valueTo = NGUIMath.SpringLerp(mTrans.localPosition, target, strength, delta);
		// Within the stop distance the position snaps exactly onto target. Both this component and
		// any SpringPosition on the object are disabled.
		if (mThreshold >= Vector3.Magnitude(valueTo - target))
		{
			valueTo = target;
			enabled = false;
			var spPos = GetComponent<SpringPosition>();
			if (spPos != null)
			{
				spPos.enabled = false;
			}
		}
		mTrans.localPosition = valueTo;
		// onFinished runs on every frame of movement, including the last one, not only when the
		// target is reached.
		if (onFinished != null)
			onFinished();
    }

	/// <summary>
	/// Start the tweening process.
	/// </summary>

	static public SpringCamera Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringCamera sp = go.GetComponent<SpringCamera>();
		if (sp == null) sp = go.AddComponent<SpringCamera>();

        sp.target = pos;
		sp.strength = strength;
		// The callback is cleared here, so callers must assign onFinished after Begin returns.
		sp.onFinished = null;
        
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
        
        return sp;
	}
}
