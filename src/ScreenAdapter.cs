/*
 * At start, scales this object by the screen's aspect ratio divided by the 2560:1920 reference. It
 * then cuts a strip off the top of the first found camera's viewport. For example, at 1920x1080
 * the scale is 1.333 and insetY is about 0.111.
 */
using UnityEngine;

public class ScreenAdapter : MonoBehaviour {
	public Camera mainCamera;
	// Use this for initialization
	void Start () {
		mainCamera = FindObjectOfType(typeof(Camera)) as Camera;
		float dimScreen = 2560f / 1920f;
		float currentScreen = (float)Screen.width / (float)Screen.height;
		float screenScale = currentScreen / dimScreen;
		transform.localScale = Vector3.one * screenScale;
		float insetY = 64 * screenScale / 768; 
		mainCamera.rect = new Rect( 0f, 0f, 1f, 1f - insetY );
	}
}
