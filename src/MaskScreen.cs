/*
 * Builds a screen-covering mesh with a rectangular window centred on maskPos. One quad fills the
 * window with the full 0–1 UV range, and four quads tile the rest of the screen around it. Corners
 * are worked out in screen pixels and turned into world points through the camera named "2D
 * Camera", so that camera must be found before createMask runs. createMask resets the vv, uv and
 * tt lists, addRect appends to them, and the result is copied into a new Mesh on the MeshFilter.
 * Update rebuilds only when maskPos differs from the position of the last build.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MaskScreen : MonoBehaviour {
	public Vector3[] vertices;
	public Vector2[] uvs;
	public int[] triangles;
	public Material mat;
	public Material fillmat;
	public Vector3[] normals;
	public Vector2 maskPos;
	public float maskSizeW = 50;
	public float maskSizeH = 50;
	/// <summary>
	/// mx and my hold the maskPos used by the last build, and updateMask compares against them.
	/// </summary>
	private float mx = 0;
	private float my = 0;
	private Camera uiCamera;
	
	/// <summary>
	/// These lists are refilled on each build, and the vertex order in vv must match the indices
	/// pushed into tt.
	/// </summary>
	private Array vv;
	private Array tt;
	private Array uv;
	// Use this for initialization
	public virtual void Start(){
		 uiCamera = (Camera)GameObject.Find("2D Camera").GetComponent(typeof(Camera));
		// Seeding mx and my here means the first Update sees no change and does not build the mask
		// a second time.
		mx = maskPos.x;
		my = maskPos.y;
		createMask();
	}
	/**
	 * SHORTCUT
	 * Change the position of the mask
	 */ 
	public virtual void changeMaskPositon(float x, float y){
		// The position is only stored here; the next Update sees the change and rebuilds the mesh.
		maskPos = new Vector2(x,y);
	}
	
	/**
	 * SHORTCUT
	 * Adjust anchor between the mask and the center.
	 */ 
	public virtual void adjustAnchor(float w, float h){
		Vector3 p1 = new Vector3(maskPos.x,maskPos.y, 0);
		Vector3 center = uiCamera.ScreenToWorldPoint(p1);
	}
	
	
	public virtual void initArray(){
		vv = new Array();
		tt = new Array();
		uv = new Array();
	}
	/**
	 * This function creates the mask with a base plane.
	 */ 
	public virtual void createMask(){
		float originalAnchorX = 0;
		float originalAnchorY = 0;
		int tind = 0;
		// The z value is passed to ScreenToWorldPoint, so every vertex lies 10 units in front of
		// the camera.
		float maskSizeZ = 10;
		
		//start initalize array
		initArray();
		
		//below is the base mask plane
		
		float maskbaserx1 = originalAnchorX+maskPos.x-maskSizeW/2;
		float maskbasery1 = originalAnchorY+maskPos.y-maskSizeH/2;
		float maskbaserx2 = maskbaserx1;
		float maskbasery2 = maskPos.y+maskSizeH/2;
		
		Vector3 v1 = new Vector3(maskbaserx1,maskbasery1,maskSizeZ);
		Vector3 v2 = new Vector3(maskbaserx2,maskbasery2,maskSizeZ);
		
		v1 = uiCamera.ScreenToWorldPoint(v1);
		v2 = uiCamera.ScreenToWorldPoint(v2);
		
		float maskbaserx3 = maskSizeW/2+maskPos.x;
		float maskbasery3 = maskbasery1;
		float maskbaserx4 = maskbaserx3;
		float maskbasery4 = maskbasery2;
		
		Vector3 v3 = new Vector3(maskbaserx3,maskbasery3,maskSizeZ);
		Vector3 v4 = new Vector3(maskbaserx4,maskbasery4,maskSizeZ);
		
		v3 = uiCamera.ScreenToWorldPoint(v3);
		v4 = uiCamera.ScreenToWorldPoint(v4);
		
		float maskWorldW = v3.x - v1.x;
		float maskWorldH = v2.y - v1.y;
		
		// Corners are pushed as bottom-left, top-left, bottom-right, top-right, giving triangles
		// (0,1,3) and (0,3,2).
		Array triangleOrder = new int[]{tind, tind+1, tind+3, tind, tind+3, tind+2};
		tt = tt.Concat(triangleOrder);
		
		//ADD vertices
		vv.Push(v1);
		vv.Push(v2);
		vv.Push(v3);
		vv.Push(v4);
		
		//ADD uv coordinates if adding textures
		uv.Push(new Vector2(0,0));
		uv.Push(new Vector2(0,1));
		uv.Push(new Vector2(1,0));
		uv.Push(new Vector2(1,1));
		//end the base plane
		
		
		
		
		
		//below is the mask middle board, which is not transparent
		Vector3 screenLeftBottom = new Vector3(0,0,0);
		Vector3 screenLeftTop = new Vector3(0,Screen.height,0);
		Vector3 screenRightBottom = new Vector3(Screen.width,0,0);
		
		//Do not do transform here, otherwise, the center of the mask will deviate from the maskPos
		float rx0 = Mathf.Min(screenLeftBottom.x,maskbaserx1);
		float rx1 = maskbaserx1;
		float ry0 = maskbasery1;
		float ry1 = Mathf.Max(screenLeftTop.y,maskbasery2);
		// addRect returns the index it was given, so each tind+4 steps through 4, 8, 12 and 16,
		// which matches the four vertices already pushed before each call.
		tind = addRect(rx0, rx1, ry0, ry1, maskSizeZ, tind+4);
		
		rx0 = maskbaserx2;
		rx1 = Mathf.Max(screenRightBottom.x,maskbaserx3);
		ry0 = maskbasery2;
		ry1 = Mathf.Max(screenLeftTop.y,maskbasery2);
		tind = addRect(rx0, rx1, ry0, ry1, maskSizeZ, tind+4);
		
		rx0 = maskbaserx3;
		rx1 = Mathf.Max(screenRightBottom.x,maskbaserx3);
		ry0 = Mathf.Min(screenRightBottom.y,maskbasery3);
		ry1 = maskbasery4;
		tind = addRect(rx0, rx1, ry0, ry1, maskSizeZ, tind+4);
		
		rx0 = Mathf.Min(screenLeftBottom.x,maskbaserx1);
		rx1 = maskbaserx3;
		ry0 = Mathf.Min(screenLeftBottom.y,maskbasery1);
		ry1 = maskbasery1;
		tind = addRect(rx0, rx1, ry0, ry1, maskSizeZ, tind+4);
		
	
		
		// A new Mesh is assigned on every rebuild.
		Mesh m = new Mesh();
		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh=m;
		m.Clear();
		
		//convert arrayList to array.
		vertices = (Vector3[])vv.ToBuiltin(typeof(Vector3));
		uvs = (Vector2[])uv.ToBuiltin(typeof(Vector2));
		triangles = (int[])tt.ToBuiltin(typeof(int));
		
		
		m.vertices = vertices;
		m.uv = uvs;
		m.triangles = triangles;
		
		gameObject.renderer.material = mat;
		
		//Initiate the normals
		normals = new Vector3[vv.length];	
		for(int i=0;i<vv.length;i++){
			normals[i] = Vector3.forward;
		}
		m.normals = normals;
		
		m.RecalculateBounds();
		m.Optimize();
		
		adjustAnchor(maskWorldW,maskWorldH);
	}
	
	public virtual int addRect(float rx0, float rx1, float ry0, float ry1, float fz, int triangleIndex){
		
		// The corner order matches the window quad, so the same triangle pattern applies.
		Vector3 v1 = uiCamera.ScreenToWorldPoint(new Vector3(rx0,ry0,fz));
		Vector3 v2 = uiCamera.ScreenToWorldPoint(new Vector3(rx0,ry1,fz));
		Vector3 v3 = uiCamera.ScreenToWorldPoint(new Vector3(rx1,ry0,fz));
		Vector3 v4 = uiCamera.ScreenToWorldPoint(new Vector3(rx1,ry1,fz));
		
		
			vv.Push(v1);
			vv.Push(v2);
			vv.Push(v3);
			vv.Push(v4);
			uv.Push(new Vector2(0,0));
			// These UVs span only 0–0.1, so the strips sample just a corner of the texture.
			uv.Push(new Vector2(0,0.1f));
			uv.Push(new Vector2(0.1f,0));
			uv.Push(new Vector2(0.1f,0.1f));

			Array triorder = new int[]{triangleIndex, triangleIndex+1, triangleIndex+3, triangleIndex, triangleIndex+3, triangleIndex+2};
			tt = tt.Concat(triorder);

		return triangleIndex;
	}
	
	public virtual void updateMask(){
		// An exact float comparison: if maskPos is unchanged, nothing is rebuilt.
		if(mx == maskPos.x && my == maskPos.y) return;
		mx = maskPos.x;
		my = maskPos.y;
		createMask();
	}
	
	public virtual void Update(){
		updateMask();
		
	}
}
