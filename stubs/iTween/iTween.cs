// Stand-in for iTween: each tween is an iTween component on the moved object, removed when the tween ends.
// Moves (through a path's points in turn) or turns (local Euler angles) over "time" seconds with "easetype",
// then calls "oncomplete" by name on the scripts of "oncompletetarget" (default: the moved object) that have it.
// A new tween replaces the one of its kind (move or turn) running on the object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine }

	Hashtable args;
	bool move;
	Vector3[] points;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = args.Contains("path") ? (Vector3[])args["path"] : new Vector3[] { (Vector3)args["position"] };
		Vector3[] points = new Vector3[path.Length + 1];
		points[0] = target.transform.position;
		path.CopyTo(points, 1);
		Launch(target, args, true, points);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false, new Vector3[] { target.transform.localEulerAngles, (Vector3)args["rotation"] });
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.localEulerAngles;
		Launch(target, args, false, new Vector3[] { start, start + (Vector3)args["amount"] });
	}

	// removes the object's tweens where they are
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.components.OfType<iTween>().ToArray())
			DestroyImmediate(tween);
	}

	static void Launch(GameObject target, Hashtable args, bool move, Vector3[] points)
	{
		foreach (iTween running in target.components.OfType<iTween>().ToArray())
			if (running.move == move)
				DestroyImmediate(running);
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.args = args;
		tween.move = move;
		tween.points = points;
		tween.time = (float)args["time"];
	}

	static float Ease(string type, float p)
	{
		switch (type)
		{
			case "linear": return p;
			case "easeInOutSine": return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
			case "easeOutCirc": return (float)Math.Sqrt(1f - (p - 1f) * (p - 1f));
			default: return 1f - (float)Math.Pow(2, -10 * p); // iTween's default, easeOutExpo
		}
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float p = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		float s = (p < 1f ? Ease(Convert.ToString(args["easetype"]), p) : 1f) * (points.Length - 1);
		int i = Math.Min((int)s, points.Length - 2);
		Vector3 v = points[i] + (points[i + 1] - points[i]) * (s - i);
		if (move)
			transform.position = v;
		else
			transform.localEulerAngles = v;
		if (p < 1f)
			return;
		Destroy(this);
		string method = (string)args["oncomplete"];
		GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (method != null)
			foreach (Component c in target.components.ToArray())
				Engine.Call(c, method);
	}
}
