// Stands in for iTween (Pixelplacement): MoveTo, RotateTo and ScaleTo driven by a hash of arguments,
// and Stop. Each tween is an iTween component on the object that moves it in Update by
// Time.deltaTime with its ease and loop type, and sends "oncomplete" at each end.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, easeInBack, easeOutBack, easeInOutBack
	}

	public enum LoopType { none, pingPong }

	string kind;
	Hashtable args;
	bool local, reverse, dead;
	EaseType ease;
	LoopType loop;
	string oncomplete;
	float time, elapsed;
	Vector3[] points; // the way from start to end (two points, or a path)
	float[] lengths;  // distance along the way at each point

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>"position", or "path" (Vector3[]) with "movetopath" (default true: go to its start from here).</summary>
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	/// <summary>"rotation": Euler angles, each turned the short way.</summary>
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
	/// <summary>"scale": the local scale.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) t.Kill();
	}

	/// <summary>Keys in any case; a new tween replaces a running one of the same kind.</summary>
	static void Launch(GameObject target, string kind, Hashtable raw)
	{
		var args = new Hashtable();
		foreach (DictionaryEntry e in raw) args[((string)e.Key).ToLowerInvariant()] = e.Value;
		foreach (var old in target.GetComponents<iTween>()) if (old.kind == kind) old.Kill();
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	void Kill()
	{
		dead = true;
		Destroy(this);
	}

	T Arg<T>(string key, T otherwise) => args.Contains(key) ? (T)args[key] : otherwise;

	/// <summary>Reads the start when the tween first runs, as the real one does after its delay.</summary>
	void Begin()
	{
		local = Arg("islocal", false);
		ease = Arg("easetype", EaseType.easeOutExpo);
		loop = Arg("looptype", LoopType.none);
		oncomplete = Arg<string>("oncomplete", null);
		Vector3 from = Current();
		if (kind == "move" && args["path"] is Vector3[] path)
		{
			points = Arg("movetopath", true) ? path.Prepend(from).ToArray() : path;
		}
		else
		{
			var to = (Vector3)args[kind == "move" ? "position" : kind == "rotate" ? "rotation" : "scale"];
			if (kind == "rotate") to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
			points = new[] { from, to };
		}
		lengths = new float[points.Length];
		for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
		float total = lengths[lengths.Length - 1];
		time = args.Contains("speed") ? total / Convert.ToSingle(args["speed"]) : args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	static float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

	Vector3 Current() =>
		kind == "move" ? (local ? transform.localPosition : transform.position) :
		kind == "rotate" ? (local ? transform.localEulerAngles : transform.eulerAngles) : transform.localScale;

	void Apply(Vector3 v)
	{
		if (kind == "move") { if (local) transform.localPosition = v; else transform.position = v; }
		else if (kind == "rotate") { if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; }
		else transform.localScale = v;
	}

	/// <summary>The point at a share of the way's length (below 0 or past 1 for overshooting eases).</summary>
	Vector3 At(float share)
	{
		float d = share * lengths[lengths.Length - 1];
		int i = 1;
		while (i < points.Length - 1 && lengths[i] < d) i++;
		float seg = lengths[i] - lengths[i - 1];
		return seg <= 0f ? points[i] : points[i - 1] + (points[i] - points[i - 1]) * ((d - lengths[i - 1]) / seg);
	}

	void Update()
	{
		if (dead) return;
		if (points == null) Begin();
		elapsed += Time.deltaTime;
		float f = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		Apply(At(reverse ? 1f - Ease(ease, f) : Ease(ease, f)));
		if (f < 1f) return;
		if (loop == LoopType.none) Kill();
		else
		{
			elapsed = 0f;
			if (loop == LoopType.pingPong) reverse = !reverse;
		}
		if (oncomplete != null) gameObject.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType type, float t)
	{
		string name = type.ToString();
		if (type == EaseType.linear) return t;
		bool inOut = name.StartsWith("easeInOut"), outOnly = name.StartsWith("easeOut");
		Func<float, float> easeIn = name.Substring(inOut ? 9 : outOnly ? 7 : 6) switch
		{
			"Quad" => x => x * x,
			"Cubic" => x => x * x * x,
			"Quart" => x => x * x * x * x,
			"Quint" => x => x * x * x * x * x,
			"Sine" => x => 1f - MathF.Cos(x * MathF.PI / 2f),
			"Expo" => x => x <= 0f ? 0f : MathF.Pow(2f, 10f * (x - 1f)),
			"Circ" => x => 1f - MathF.Sqrt(1f - x * x),
			_ => x => x * x * (2.70158f * x - 1.70158f), // Back
		};
		if (inOut) return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;
		return outOnly ? 1f - easeIn(1f - t) : easeIn(t);
	}
}
