// Stand-in for the iTween tweening library: own code written from this game's calls, not iTween's.
// Each call adds a tween component to its target that moves, scales or fades it frame by frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBack, easeOutBack, easeInOutBack, easeOutElastic }
	public enum LoopType { none }

	string kind;
	Hashtable args;
	float delay, time, elapsed;
	EaseType ease;
	bool begun;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	/// <summary>"alpha" of the renderer's material colour.</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }

	static void Launch(GameObject target, string kind, Hashtable given)
	{
		var args = new Hashtable();
		foreach (DictionaryEntry e in given) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// An easetype given as a string fails this cast, though iTween also accepts names; with no
		// easetype the tween is linear, where iTween defaults to easeOutExpo.
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	float Arg(string key, float current) { return args.Contains(key) ? Convert.ToSingle(args[key]) : current; }

	void Update()
	{
		delay -= Time.deltaTime;
		if (delay > 0) return;
		if (!begun)
		{
			// The start value is taken when the delay ends, so chained tweens follow each other.
			begun = true;
			if (kind == "move") from = transform.position;
			if (kind == "scale") from = transform.localScale;
			if (kind == "fade") from = new Vector3(transform.renderer ? transform.renderer.material.color.a : 1, 0, 0);
			// A "position" given as a Transform fails this cast, though iTween's MoveTo also
			// accepts a Transform to move to.
			to = kind == "move" && args.Contains("position") ? (Vector3)args["position"]
				: kind == "fade" ? new Vector3(Arg("alpha", from.x), 0, 0)
				: new Vector3(Arg("x", from.x), Arg("y", from.y), Arg("z", from.z));
		}
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		Vector3 value = from + (to - from) * Ease(t);
		if (kind == "move") transform.position = value;
		if (kind == "scale") transform.localScale = value;
		if (kind == "fade" && transform.renderer)
		{
			Color c = transform.renderer.material.color;
			c.a = value.x;
			transform.renderer.material.color = c;
		}
		if (t >= 1) Destroy(this);
	}

	float Ease(float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (ease)
		{
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeInOutBack:
				t *= 2;
				if (t < 1) return t * t * ((s2 + 1) * t - s2) / 2;
				t -= 2;
				return (t * t * ((s2 + 1) * t + s2) + 2) / 2;
			case EaseType.easeOutElastic:
				return t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
			default: return t;
		}
	}

	/// <summary>A Catmull-Rom curve through the points: 0 is the first point, 1 the last.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int last = path.Length - 1;
		if (last < 1) return path[0];
		float u = Mathf.Clamp01(percent) * last;
		int i = Math.Min((int)u, last - 1);
		float t = u - i;
		Vector3 p0 = path[Math.Max(i - 1, 0)], p1 = path[i], p2 = path[i + 1], p3 = path[Math.Min(i + 2, last)];
		return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}
}
