/*
 * Springs a draggable camera back into line when a drag ends, or when Recenter is called. With a
 * UIPageGrid the target is the nearest whole page. With a UIGrid it is the child closest to the
 * camera. Recenter looks up the UIDraggableCamera on viewCamera on first use and registers itself
 * as its drag-finished callback. The move is started through SpringCamera.Begin, and this
 * component's onFinished is passed along.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to the gameObject will make the camera automatically center on it when the drag operation finishes.
/// Note that it requires a UIDraggableCamera component on the view camera.
/// You can also call the public Recenter() function as needed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Camera Center On Child")]
public class UICameraCenterOnChild : MonoBehaviour
{
    /// <summary>
    /// This is added to each child position, so the camera centres on the child plus this shift
    /// rather than on the child's origin.
    /// </summary>
    public Vector3 autoAlignCenter = Vector3.zero;
    public SpringCamera.OnFinished onFinished;

    public Camera viewCamera;

    UIDraggableCamera mDrag;

    // Use this for initialization
    void OnEnable()
    {
        Recenter();
    }
    void OnDragFinished() { if (enabled) Recenter(); }
    /// <summary>
    /// Recenter the draggable list on the center-most child.
    /// </summary>

    public void Recenter()
    {
        if (mDrag == null)
        {
            mDrag = viewCamera.GetComponent<UIDraggableCamera>();

            if (mDrag == null)
            {
                // Without a UIDraggableCamera on viewCamera the component disables itself, so
                // later drags do nothing.
                enabled = false;
                return;
            }

            mDrag.onDragCameraFinished = OnDragFinished;
        }

        if (mDrag.camera == null) return;

        // The camera's local position is read as the scroll offset, measured from the first page
        // at 0.
        Vector3 offset = mDrag.transform.localPosition;

        UIPageGrid pageGrid = GetComponent<UIPageGrid>();

        if (pageGrid != null)
        {
            Vector3 targetPos;

            float pageMargin = pageGrid.pageMargin;

            int row = pageGrid.row;
            int col = pageGrid.col;

            // The page count rounds up: 10 children in a 2×2 grid gives 3 pages.
            int pageCount = Mathf.CeilToInt((float)transform.childCount / (float)(row * col));

            if (pageGrid.arrangement == UIPageGrid.Arrangement.Horizontal)
            {
                // The offset is clamped to the range from 0 to (pageCount − 1) × pageMargin, then
                // rounded to the nearest page. With pageMargin 1000, an offset of 2400 floors to
                // page 2, and since 400 < 500 the target is 2000.
                if (offset.x <= 0)
                {
                    targetPos = new Vector3(0, 0, 0);
                }
                else if (offset.x >= (pageCount - 1) * pageMargin)
                {
                    targetPos = new Vector3((pageCount - 1) * pageMargin, 0, 0);
                }
                else
                {
                    int iNumPos = Mathf.FloorToInt(offset.x / pageMargin);
                    if (offset.x - iNumPos * pageMargin < pageMargin / 2)
                    {
                        targetPos = new Vector3(iNumPos * pageMargin, 0, 0);
                    }
                    else
                    {
                        targetPos = new Vector3((iNumPos + 1) * pageMargin, 0, 0);
                    }
                }
				
            }
            else
            {
                if (offset.y <= 0)
                {
                    targetPos = new Vector3(0, 0, 0);
                }
                else if (offset.y >= (pageCount - 1) * pageMargin)
                {
                    targetPos = new Vector3(0, (pageCount - 1) * pageMargin, 0);
                }
                else
                {
                    int iNumPos = Mathf.FloorToInt(offset.y / pageMargin);
                    if (offset.y - iNumPos * pageMargin < pageMargin / 2)
                    {
                        targetPos = new Vector3(0, iNumPos * pageMargin, 0);
                    }
                    else
                    {
                        targetPos = new Vector3(0, (iNumPos + 1) * pageMargin, 0);
                    }
                }
            }
            //begin camera
            SpringCamera camera = SpringCamera.Begin(mDrag.gameObject, targetPos, 8f);
            camera.onFinished = this.onFinished;
            camera.cameraCenterOnChild = true;

        }

        UIGrid grid = GetComponent<UIGrid>();

        if (grid != null)
        {

            // Distances are compared squared, which keeps the ordering while avoiding a square
            // root. On a tie, the first child in hierarchy order wins.
            float min = float.MaxValue;
            Transform closest = null;
            Transform myTrans = transform;
            Vector3 dPos = mDrag.transform.localPosition;

            // Determine the closest child to the center
            for (int i = 0, imax = myTrans.childCount; i < imax; ++i)
            {
                Transform t = myTrans.GetChild(i);
                float sqrDist = Vector3.SqrMagnitude(t.localPosition + autoAlignCenter - dPos);

                if (sqrDist < min)
                {
                    min = sqrDist;
                    closest = t;
                }
            }

            // If a child was found, center the scroll view on it
            if (closest != null)
            {
                // If both a UIPageGrid and a UIGrid are present, this second Begin replaces the
                // page target set above.
                SpringCamera camera = SpringCamera.Begin(mDrag.gameObject, closest.localPosition + autoAlignCenter, 8f);
                //调用回调函数对齐星级准备加成属性
                camera.onFinished = this.onFinished;

                camera.cameraCenterOnChild = true;

            }
        }
    }
}
