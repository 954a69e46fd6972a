/*
 * Moves a target along a Bezier curve built from begin, middle and end positions, once a delay
 * measured in real time has passed. The path takes 50 steps scaled by timeScale. Before the delay
 * the target is hidden unless it is named "Body". After the last step it is hidden unless this
 * object is named "Body".
 */
using UnityEngine;

public class MyBezierTest : MonoBehaviour {
	private LineRenderer BezierRenderer;

	public GameObject begin;
	public GameObject end;
	public GameObject middle;

	public GameObject target;

    public float delayTime;
	
	private Bezier myBezier;

	private float startTime;
	private float curTime;
	
	private int count=1;
	// Use this for initialization
	void Start () {
		BezierRenderer = GetComponent<LineRenderer> ();

		startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		curTime = Time.realtimeSinceStartup;
		float playTime = (curTime - startTime);
		// Real elapsed time is scaled by timeScale, so with timeScale 2 and a delay of 1 the
		// target appears after 0.5 real seconds.
		if (delayTime>playTime*Time.timeScale )
		{
			if (target.name!="Body")
			{
				target.SetActive (false);
			}

			return;
		}
		else
		{
			target.SetActive (true);
		}
		
		if (begin == null && middle == null && end == null)
		{
			return;
		}
		
		// At timeScale 2 the limit is 25 steps, each moving the curve parameter by 2/50, so step
		// 25 reaches t = 1, just as step 50 does at timeScale 1.
		if (count > 50/Time.timeScale)
		{
			if (this.gameObject.name=="Body")
			{
				return;
			}
			target.SetActive (false);
			return;
		}
		
		// The second control point is the begin-to-middle offset, and the third is the zero
		// vector.
		var H = middle.transform.position.y-begin.transform.position.y;
		var W = middle.transform.position.x-begin.transform.position.x;
		myBezier = new Bezier(begin.transform.position,new Vector3(W,H,0),new Vector3(0,0,0),end.transform.position);

		Vector3 pos = myBezier.GetPointAtTime((count*Time.timeScale)/50);

		target.transform.position = pos;
		count++;
	}

}
