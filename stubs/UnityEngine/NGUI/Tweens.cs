// Stand-in for NGUI (the UI library): IgnoreTimeScale, the tweens (UITweener, TweenScale, TweenTransform) and
// ActiveAnimation, written from the game's calls. IgnoreTimeScale gives the real time passed since its last call. A tween
// moves its object from "from" to "to" over duration seconds of game time (Time.deltaTime), then switches itself off and
// sends callWhenFinished(tween) to eventReceiver when both are set.
using System;
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime;
	bool mTimeStarted;

	void OnEnable ()
	{
		mTimeStarted = false;
	}

	// The first call after the component is enabled gives 0.
	protected float UpdateRealTimeDelta ()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mTimeStarted ? Mathf.Max(0f, now - mLastTime) : 0f;
		mTimeStarted = true;
		mLastTime = now;
		return delta;
	}
}

public abstract class UITweener : IgnoreTimeScale
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	protected float mFactor;

	void Update ()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor < 1f)
		{
			OnUpdate(mFactor);
			return;
		}
		Finish();
	}

	protected void Finish ()
	{
		mFactor = 1f;
		OnUpdate(1f);
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void OnUpdate (float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}

	static public TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if (comp == null) comp = go.AddComponent<TweenScale>();
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		if (duration <= 0f) comp.Finish();
		return comp;
	}
}

// Moves the object from the from transform's position to the to transform's.
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate (float factor)
	{
		if (from == null || to == null) return;
		transform.position = Vector3.Lerp(from.position, to.position, factor);
	}
}

// Plays a clip of an Animation and, once it stops playing, deactivates the object if the disable condition names the
// direction played. The AnimationOrTween enums belong to the game, which this library cannot see, so Play takes them
// as System.Enum and reads their numbers: the direction's sign (1 forward, -1 reverse, 0 the other way from last time),
// EnableThenPlay = 1, and a DisableCondition of 1 or -1 for after forward or reverse play. The clip is started with
// Animation.Play(name) whatever the direction.
public class ActiveAnimation : IgnoreTimeScale
{
	Animation mAnim;
	int mLastDirection;
	int mDisableDirection;

	static public ActiveAnimation Play (Animation anim, string clipName, Enum playDirection, Enum enableBeforePlay, Enum disableCondition)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (Convert.ToInt32(enableBeforePlay) == 1) go.SetActive(true);

		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.mDisableDirection = Convert.ToInt32(disableCondition);
		int dir = Math.Sign(Convert.ToInt32(playDirection));
		aa.mLastDirection = dir != 0 ? dir : (aa.mLastDirection == 1 ? -1 : 1);
		aa.enabled = true;
		anim.Play(clipName);
		return aa;
	}

	void Update ()
	{
		if (mAnim == null || mAnim.isPlaying) return;
		enabled = false;
		if (mDisableDirection != 0 && mDisableDirection == mLastDirection) mAnim.gameObject.SetActive(false);
	}
}
