// Stand-in for NGUI (the UI library): its buttons (UIButtonColor, UIButton, UIImageButton, UIButtonMessage) and the
// UIButtonPlayAnimation, UIButtonScale and UIDragObject scripts, written from the game's calls and its prefabs' needs. UIButtonMessage answers
// the touch of its trigger (OnClick, or the press or the release of OnPress) by sending functionName to target (its own
// object when unset), with the touched object as argument for a handler that takes one. isEnabled also switches the object's collider, if it has one.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color hover = Color.white;
	public Color pressed = Color.white;
}

public class UIButton : UIButtonColor
{
	bool mEnabled = true;

	public bool isEnabled {
		get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : mEnabled; }
		set { mEnabled = value; Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UIImageButton : MonoBehaviour
{
	// True while a touch holds the button down (between OnPress(true) and OnPress(false)).
	public bool isPressed;

	bool mEnabled = true;

	public bool isEnabled {
		get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : mEnabled; }
		set {
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			if (!value) isPressed = false;
		}
	}

	void OnPress (bool pressed)
	{
		isPressed = pressed && isEnabled;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick ()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress (bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send ()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// Plays a press animation on a touch; the game only switches it on and off.
public class UIButtonPlayAnimation : MonoBehaviour
{
}

// Scales tweenTarget on a touch; the game only clears tweenTarget.
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
}

// Drags target with a touch: each move of the touch moves target as far.
public class UIDragObject : MonoBehaviour
{
	public Transform target;

	void OnDrag (Vector2 delta)
	{
		if (enabled && target != null) target.localPosition += new Vector3(delta.x, delta.y, 0f);
	}
}
