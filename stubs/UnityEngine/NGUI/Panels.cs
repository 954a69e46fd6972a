// Stand-in for NGUI (the UI library): its panels and scrolling (UIPanel, UIDraggablePanel, UIScrollBar,
// UIDraggableCamera, SpringPanel, SpringPosition, UICenterOnChild), UIAnchor and UICamera, written from the game's calls,
// with the members the project's copy of NGUI added (UIDraggablePanel.mDragID public, onDragCameraFinished,
// UICenterOnChild.jumpTo/scrollTo/hotCellGo). A panel scrolls by moving its transform while its clipRange moves the other
// way, so the visible area stays in place and the content slides under it. Panels are taken as unscaled and unturned
// within their parent. No touch drags here, so the drag callbacks are only held.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Visible area in the panel's own space: centre x, y and size z, w.
	public Vector4 clipRange;

	public Transform cachedTransform {
		get { return transform; }
	}
}

public class UIDraggablePanel : IgnoreTimeScale
{
	public delegate void OnDragFinished ();

	// Id of the touch dragging the panel; -10 while none does.
	public int mDragID = -10;
	// Axes the panel scrolls along (0 for an axis that does not scroll).
	public Vector3 scale = new Vector3(1f, 1f, 0f);
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	public UIPanel panel {
		get { return GetComponent<UIPanel>(); }
	}

	// The bars are not drawn, so there is nothing to bring up to date.
	public void UpdateScrollbars (bool recalculateBounds)
	{
	}

	// A touch on the contents: while it is held the panel is dragged (mDragID is the mouse's touch, -1).
	public void Press (bool pressed)
	{
		if (!enabled) return;
		mDragID = pressed ? -1 : -10;
		if (pressed)
		{
			currentMomentum = Vector3.zero;
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
		else if (onDragFinished != null) onDragFinished();
	}

	// The held touch moves: the panel follows it along the axes it scrolls along.
	public void Drag (Vector2 delta)
	{
		if (!enabled || mDragID == -10) return;
		Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
		SpringPanel.Move(transform, transform.localPosition + offset);
	}
}

// On the contents of a draggable panel: hands a touch's press and drag on to the UIDraggablePanel above it.
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnPress (bool pressed)
	{
		if (FindPanel()) draggablePanel.Press(pressed);
	}

	void OnDrag (Vector2 delta)
	{
		if (FindPanel()) draggablePanel.Drag(delta);
	}

	bool FindPanel ()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		return enabled && draggablePanel != null;
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnDragFinished ();

	public OnDragFinished onDragFinished;
}

public class UIDraggableCamera : IgnoreTimeScale
{
	public delegate void OnDragFinished ();

	public OnDragFinished onDragCameraFinished;
}

// Springs the panel on its object to target (its local position), then calls onFinished and switches itself off.
public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished ();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update ()
	{
		float delta = UpdateRealTimeDelta();
		Vector3 pos = NGUIMath.SpringLerp(transform.localPosition, target, strength, delta);
		bool done = (pos - target).magnitude < 0.01f;
		Move(transform, done ? target : pos);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}

	// Puts the panel at localPos and moves its clip area back by the same amount.
	internal static void Move (Transform t, Vector3 localPos)
	{
		Vector3 shift = localPos - t.localPosition;
		t.localPosition = localPos;
		UIPanel panel = t.GetComponent<UIPanel>();
		if (panel == null) return;
		Vector4 clip = panel.clipRange;
		clip.x -= shift.x;
		clip.y -= shift.y;
		panel.clipRange = clip;
	}

	static public SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

// Springs its object to a position; the game only switches it off.
public class SpringPosition : IgnoreTimeScale
{
}

// On a grid under a UIDraggablePanel: jumpTo puts the child at that index (hierarchy order, kept within the children)
// in the middle of the panel's visible area at once, scrollTo springs it there, and hotCellGo is the active child now
// nearest that middle. Only the axes the panel scrolls along count.
public class UICenterOnChild : MonoBehaviour
{
	const float springStrength = 8f;

	UIDraggablePanel mDrag;

	public GameObject hotCellGo {
		get {
			GameObject best = null;
			float min = float.MaxValue;
			for (int i = 0; i < transform.childCount; ++i)
			{
				Transform child = transform.GetChild(i);
				if (!NGUITools.GetActive(child.gameObject)) continue;
				float dist = OffsetFromCentre(child).sqrMagnitude;
				if (dist < min)
				{
					min = dist;
					best = child.gameObject;
				}
			}
			return best;
		}
	}

	public void jumpTo (int index)
	{
		CenterOn(index, false);
	}

	public void scrollTo (int index)
	{
		CenterOn(index, true);
	}

	void CenterOn (int index, bool spring)
	{
		int count = transform.childCount;
		if (count == 0 || !FindPanel()) return;
		Transform child = transform.GetChild(Mathf.Min(Mathf.Max(index, 0), count - 1));
		Vector3 pos = mDrag.transform.localPosition - OffsetFromCentre(child);
		mDrag.currentMomentum = Vector3.zero;
		if (spring)
		{
			SpringPanel.Begin(mDrag.gameObject, pos, springStrength);
			return;
		}
		SpringPanel sp = mDrag.GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		SpringPanel.Move(mDrag.transform, pos);
	}

	bool FindPanel ()
	{
		if (mDrag == null) mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		return mDrag != null;
	}

	// From the middle of the visible area to the child, in the panel's space (from the grid's origin without a panel).
	Vector3 OffsetFromCentre (Transform child)
	{
		if (!FindPanel()) return child.localPosition;
		UIPanel panel = mDrag.panel;
		Vector4 clip = panel != null ? panel.clipRange : Vector4.zero;
		Vector3 local = mDrag.transform.InverseTransformPoint(child.position);
		Vector3 offset = new Vector3(local.x - clip.x, local.y - clip.y, 0f);
		if (mDrag.scale.x == 0f) offset.x = 0f;
		if (mDrag.scale.y == 0f) offset.y = 0f;
		return offset;
	}
}

// Keeps its object at a side of the screen; the game reads side and switches it off and on.
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center
	}

	public Side side = Side.Center;
}

// Sends touches to the widgets; here the console does that, so the game only finds it on the camera.
public class UICamera : MonoBehaviour
{
}
