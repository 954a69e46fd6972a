/*
 * Snaps the parent scroll panel to the nearest page of a UIPageGrid when a drag ends, or when
 * Recenter is called. It records that page in curPage, counting from 0. Recenter looks up the
 * UIDraggablePanel on first use and hooks its drag-finished events and those of its scrollbars. It
 * then picks the page from the clip position and the remaining momentum, and starts SpringPanel
 * toward that page.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to the gameObject will make the parent scroll view automatically center on the nearest page when the drag operation finishes.
/// Note that it requires a UIDraggablePanel component on a parent object.
/// You can also call the public Recenter() function as needed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center On Page")]
public class UICenterOnPage : MonoBehaviour
{
    public int curPage;
    /// <summary>
    /// This shifts the panel centre used for picking, and Raid adds the same shift to its page
    /// label, so both agree on the current page.
    /// </summary>
    public Vector3 offset = new Vector3(0f, 0f, 0f);
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
	
    GameObject mCenteredObject;


    UIDraggablePanel mDrag;

    public GameObject centeredObject { get { return mCenteredObject; } }

    // Use this for initialization
    void OnEnable() { Recenter(); }
    void OnDragFinished() { if (enabled) Recenter(); }

    /// <summary>
    /// Recenter the draggable list on the center-most child.
    /// </summary>

    public void Recenter()
    {
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

            if (mDrag == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }

            mDrag.onDragFinished = OnDragFinished;

            if (mDrag.horizontalScrollBar != null)
                mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;

            if (mDrag.verticalScrollBar != null)
                mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
        }

        if (mDrag.panel == null) return;

        // Calculate the panel's center in world coordinates
        Vector4 clip = mDrag.panel.clipRange;
        Transform t = mDrag.panel.cachedTransform;
        Vector3 panelCenter = t.localPosition;

        panelCenter.x += clip.x + offset.x;
        panelCenter.y += clip.y + offset.y;
        panelCenter = t.parent.TransformPoint(panelCenter);

        // The picking point is moved back against the remaining momentum, so a fast swipe tips the
        // choice toward the next page. The momentum is then cleared, so the drag does not keep
        // coasting against the spring.
        Vector3 pickingPoint = panelCenter - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        // Calculate the offset from the panel's center in local coordinates
        Vector3 targetPos = Vector3.zero;

        UIPageGrid pageGrid = GetComponent<UIPageGrid>();
        int childCount = transform.childCount;
        int pageCount = Mathf.CeilToInt((float)childCount / (float)(pageGrid.col * pageGrid.row));
        //根据翻页大小job

        float pageMargin = pageGrid.pageMargin;

        //计算移动值
        int page = Mathf.FloorToInt(clip.x / pageMargin);

        float pageStart = page * pageMargin;

        float pageEnd = (page + 1) * pageMargin;

        float boundary = (pageStart + pageEnd) / 2;

        Vector3 scaledPickingPoint = t.InverseTransformPoint(pickingPoint);

        if (page < 0)
        {
            targetPos.x = 0;
            curPage = 0;
        }
        else if (page >= pageCount - 1 && pageCount != 0)
        {
            targetPos.x = (pageCount - 1) * pageMargin;
            curPage = pageCount - 1;
        }
        else if (scaledPickingPoint.x < boundary)
        {
            targetPos.x = pageStart;
            curPage = page;
        }
        else
        {
            targetPos.x = pageEnd;
            curPage = page + 1;
        }

        // Apply the offset to be centered at the world position of the object

        // This is the distance from the current centre to the target in the panel's own space.
        // Subtracting it from the panel position brings the target under the centre.
        Vector3 constraintOffset = targetPos - t.InverseTransformPoint(panelCenter);

        // An axis with a drag scale of 0 cannot scroll, so it is left where it is.
        if (mDrag.scale.x == 0f) constraintOffset.x = 0f;
        if (mDrag.scale.y == 0f) constraintOffset.y = 0f;
        if (mDrag.scale.z == 0f) constraintOffset.z = 0f;

        // Spring the panel to this calculated position
        SpringPanel.Begin(mDrag.gameObject,
            t.localPosition - constraintOffset, springStrength).onFinished = onFinished;
    }
}
