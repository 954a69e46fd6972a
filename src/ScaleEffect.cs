/*
 * On start, the object snaps to scaleForm and iTween scales it back to its original scale after
 * delay. Child UIAnchor components are switched off during the tween, and the oncomplete callback
 * switches them on again.
 */
using UnityEngine;
using System.Collections;

public class ScaleEffect : MonoBehaviour {
	public Vector3 scaleForm = Vector3.zero;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public float delay = 0.2f;
	public float time = 0.2f;
	public void Start(){
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
		foreach (UIAnchor anchor in anchors) {
			if(anchor != null){
				anchor.enabled = false;
			}
		}
		
		Vector3 tmp = transform.localScale;
		transform.localScale = scaleForm;
		Hashtable args = new Hashtable();
		args["scale"] = tmp;
		args["time"] = time;
		args["delay"] = delay;
		args["easetype"] = easeType;
		// iTween calls enableAnchor by name on this object and passes oncompleteparams as its
		// argument.
		args["oncomplete"] = "enableAnchor";
		args["oncompleteparams"] = gameObject;
		iTween.ScaleTo(gameObject, args);
	}
	
	private void enableAnchor(GameObject target){
		foreach (UIAnchor anchor in target.GetComponentsInChildren<UIAnchor>()) {
			if(anchor){
				anchor.enabled = true;
			}
		}
	}
}
