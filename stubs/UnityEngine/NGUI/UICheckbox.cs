// Stand-in for NGUI (the UI library): its UICheckbox, written from the game's calls. A change of isChecked shows or
// hides checkSprite (its alpha) and sends functionName(bool) to eventReceiver (its own object when unset). A box with a
// radioButtonRoot belongs to the group of boxes under that root with the same root: checking it unchecks the others,
// and while optionCanBeNone is false a checked group box cannot be unchecked, by a click or by isChecked = false.
// OnClick (a touch) toggles the box while the component is enabled. A box that startsChecked is checked at Start, which
// sends its message.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public bool startsChecked;

	bool mChecked;

	public bool isChecked {
		get { return mChecked; }
		set { Set(value, false); }
	}

	void Start ()
	{
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
		if (startsChecked) Set(true, false);
	}

	void OnClick ()
	{
		if (enabled) isChecked = !mChecked;
	}

	void Set (bool state, bool fromGroup)
	{
		if (mChecked == state) return;
		if (!state && !fromGroup && radioButtonRoot != null && !optionCanBeNone) return;

		if (state && radioButtonRoot != null)
		{
			UICheckbox[] boxes = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);
			foreach (UICheckbox box in boxes)
			{
				if (box != this && box.radioButtonRoot == radioButtonRoot) box.Set(false, true);
			}
		}

		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;

		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}
