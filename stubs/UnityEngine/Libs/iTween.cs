// Stand-in for iTween (outside tween script), written from the game's calls: MoveTo, MoveBy and ScaleTo add an
// iTween component to the target that moves or scales it over "time" seconds of game time after "delay"
// (keys used: position, islocal, x, y, z, scale, time, delay, easetype, looptype, oncomplete, oncompleteparams).
// At the end it sends oncomplete(oncompleteparams) to the target and removes itself; pingPong goes back and forth for ever.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad
	}

	public enum LoopType
	{
		pingPong
	}

	enum Kind
	{
		MoveTo,
		MoveBy,
		ScaleTo
	}

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	EaseType easeType;
	bool pingPong;
	bool isLocal;
	bool started;
	bool forward = true;
	float elapsed;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable h = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h [args [i]] = args [i + 1];
		return h;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch (target, args, Kind.MoveTo);
	}

	public static void MoveBy (GameObject target, Hashtable args)
	{
		Launch (target, args, Kind.MoveBy);
	}

	public static void ScaleTo (GameObject target, Hashtable args)
	{
		Launch (target, args, Kind.ScaleTo);
	}

	static void Launch (GameObject target, Hashtable args, Kind kind)
	{
		iTween t = target.AddComponent<iTween> ();
		t.kind = kind;
		t.args = args;
		t.time = Number (args ["time"], 1f);
		t.delay = Number (args ["delay"], 0f);
		t.easeType = args ["easetype"] is EaseType ? (EaseType)args ["easetype"] : EaseType.linear;
		t.pingPong = args ["looptype"] is LoopType;
		t.isLocal = args ["islocal"] is bool && (bool)args ["islocal"];
	}

	static float Number (object o, float otherwise)
	{
		return o == null ? otherwise : Convert.ToSingle (o);
	}

	void Update ()
	{
		if (delay > 0f) {
			delay -= Time.deltaTime;
			return;
		}
		if (!started) {
			started = true;
			if (kind == Kind.ScaleTo) {
				from = transform.localScale;
				to = (Vector3)args ["scale"];
			} else {
				from = isLocal ? transform.localPosition : transform.position;
				if (kind == Kind.MoveTo)
					to = (Vector3)args ["position"];
				else
					to = from + new Vector3 (Number (args ["x"], 0f), Number (args ["y"], 0f), Number (args ["z"], 0f));
			}
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Math.Min (1f, elapsed / time) : 1f;
		float e = easeType == EaseType.easeInQuad ? p * p : p;
		Vector3 a = forward ? from : to;
		Vector3 b = forward ? to : from;
		Apply (p >= 1f ? b : a + (b - a) * e);
		if (p < 1f)
			return;
		if (pingPong) {
			elapsed = 0f;
			forward = !forward;
			return;
		}
		Destroy (this);
		string oncomplete = args ["oncomplete"] as string;
		if (oncomplete != null)
			gameObject.SendMessage (oncomplete, args ["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	void Apply (Vector3 v)
	{
		if (kind == Kind.ScaleTo)
			transform.localScale = v;
		else if (isLocal)
			transform.localPosition = v;
		else
			transform.position = v;
	}
}
