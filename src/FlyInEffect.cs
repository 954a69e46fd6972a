/*
 * Slides a panel in. Start disables every child UIAnchor, records the world position, and shifts
 * the panel by moveout. iTween then moves it back using the configured delay, time and easing.
 */
using UnityEngine;
using System.Collections;

public class FlyInEffect : MonoBehaviour
{
    public Vector3 moveout = Vector3.zero;
    public iTween.EaseType easeType = iTween.EaseType.linear;
    public float delay = 0.2f;
    public float time = 0.2f;

    // Use this for initialization
    public void Start()
    {
        UIAnchor[] uas = GetComponentsInChildren<UIAnchor>();
        foreach (UIAnchor ua in uas)
        {
            ua.enabled = false;
        }

        Vector3 pos = transform.position;
        // The offset is in local space, while the target is a world position.
        transform.localPosition += moveout;

        Hashtable ht = new Hashtable();
        ht["position"] = pos;
        ht["time"] = time;
        ht["delay"] = delay;
        ht["easetype"] = easeType;

        iTween.MoveTo(gameObject, ht);
    }
}
