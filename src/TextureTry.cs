/*
 * Each click swaps the texture shown by both UITextures, alternating between two card textures.
 */
using UnityEngine;

public class TextureTry : MonoBehaviour {
	private int n = 0;
	public UITexture t1;
	public UITexture t2;
	
	public void Click1()
	{
		string path = string.Empty;
		// Incremented first, so the first click loads "cards/T1".
		n++;
		switch (n%2) {
		case 0:
			 path = "cards/Char1";
			 break;
		case 1:
			 path = "cards/T1";
			 break;
		}
		Object o = Resources.Load (path);
		Debug.Log(o);
		
		// The old texture is unloaded before the new one is loaded.
		Resources.UnloadAsset(t1.mainTexture);
		Texture2D t = Resources.Load(path) as Texture2D;
		t1.mainTexture = t;
		t2.mainTexture = t;
	}
}
