/*
 * Makes an anchored UI object slide into place. Start turns off its UIAnchor, records the current
 * world position, shifts the object away along the side it is anchored to, and then has iTween
 * move it back to the recorded position after a short random delay.
 */
using UnityEngine;
using System.Collections;

public class AnchorEffect : MonoBehaviour
{
    const float dist = 1500f;

    // Use this for initialization
    public void Start () {
		UIAnchor ua = GetComponent<UIAnchor>();
        // Disabled first so the anchor does not reposition the object while the tween moves it.
        ua.enabled = false;

        // Read before the offset is applied, so this stays the tween's target.
        Vector3 pos = ua.transform.position;
        Vector3 dis = Vector3.zero;
        switch (ua.side)
        {
            case UIAnchor.Side.Bottom:
                dis = new Vector3(0, -dist, 0);
                break;
            case UIAnchor.Side.BottomLeft:
                dis = new Vector3(-dist, -dist, 0);
                break;
            case UIAnchor.Side.BottomRight:
                dis = new Vector3(dist, -dist, 0);
                break;
            case UIAnchor.Side.Center:
                dis = new Vector3(-dist, -dist, 0);
                break;
            case UIAnchor.Side.Left:
                dis = new Vector3(-dist, 0, 0);
                break;
            case UIAnchor.Side.Right:
                dis = new Vector3(dist, 0, 0);
                break;
            case UIAnchor.Side.Top:
                dis = new Vector3(0, dist, 0);
                break;
            case UIAnchor.Side.TopLeft:
                dis = new Vector3(-dist, dist, 0);
                break;
            case UIAnchor.Side.TopRight:
                dis = new Vector3(500, 500, 0);
                break;
        }
        // Offset the local position by the vector for the side.
        ua.transform.localPosition += dis;

        Hashtable ht = new Hashtable();
        ht["position"] = pos;
        ht["time"] = 0.3;
        // The delay is 1 second plus 0.1 to 0.5, so between 1.1 and 1.5 seconds.
        ht["delay"] = 1f + Random.Range(0.1f, 0.5f);

        iTween.MoveTo(ua.gameObject, ht);
	}
}
