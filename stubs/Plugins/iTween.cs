// Stand-in for iTween (Bob Berkebile / Pixelplacement): MoveTo, ScaleTo and ShakePosition with
// Hashtable arguments made by iTween.Hash. Each call adds an iTween component to the target that
// moves it in the frame loop over "time" after "delay" and then sends "oncomplete" (with
// "oncompleteparams") to "oncompletetarget" by SendMessage; "onstart" and "onupdate" likewise.
using System;
using System.Collections;
using UnityEngine;

/// <summary>One running tween on its target object.</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { move, scale, shake }

	Kind kind;
	Hashtable args;
	string tweenName;
	float time = 1f;
	float delay = 0f;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool isLocal;
	bool started;
	bool reverse;
	float waited;
	float percentage;
	Vector3 start;
	Vector3 end;

	/// <summary>Pairs of name and value, as iTween's calls take them.</summary>
	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			UnityEngine.Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	/// <summary>Moves to "position" or "x"/"y"/"z" (local when "islocal").</summary>
	public static void MoveTo (GameObject target, Hashtable args) { Launch(target, args, Kind.move); }

	/// <summary>Scales to "scale" or "x"/"y"/"z".</summary>
	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, args, Kind.scale); }

	/// <summary>Shakes around the current position by "amount" or "x"/"y"/"z", less and less, then puts it back.</summary>
	public static void ShakePosition (GameObject target, Hashtable args) { Launch(target, args, Kind.shake); }

	/// <summary>Stops the tweens of that name on the target, where they are.</summary>
	public static void StopByName (GameObject target, string name)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>())
		{
			if (t.tweenName == name)
			{
				t.enabled = false;
				Destroy(t);
			}
		}
	}

	static void Launch (GameObject target, Hashtable args, Kind kind)
	{
		if (target == null || args == null) return;
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		foreach (iTween t in target.GetComponents<iTween>())
		{
			if (t.kind == kind && t.enabled)
			{
				t.enabled = false;
				Destroy(t);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = clean;
		tween.tweenName = clean.ContainsKey("name") ? (string)clean["name"] : null;
		// Only "time" sets the length: "speed", "path", "orienttopath" and "looktarget" are
		// ignored in this stub, unlike iTween, which can derive the length from distance and
		// speed, follow a path and turn the object.
		if (clean.ContainsKey("time")) tween.time = Convert.ToSingle(clean["time"]);
		if (clean.ContainsKey("delay")) tween.delay = Convert.ToSingle(clean["delay"]);
		if (clean.ContainsKey("easetype"))
		{
			object ease = clean["easetype"];
			tween.easeType = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
		}
		if (clean.ContainsKey("looptype"))
		{
			object loop = clean["looptype"];
			tween.loopType = loop is LoopType ? (LoopType)loop : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
		}
		if (clean.ContainsKey("islocal")) tween.isLocal = (bool)clean["islocal"];
		else tween.isLocal = kind == Kind.scale;
	}

	Vector3 current
	{
		get
		{
			if (kind == Kind.scale) return transform.localScale;
			return isLocal ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == Kind.scale) transform.localScale = value;
			else if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	Vector3 Target (string whole, Vector3 from)
	{
		Vector3 v = from;
		if (args.ContainsKey(whole))
		{
			object w = args[whole];
			if (w is Transform) v = kind == Kind.scale ? ((Transform)w).localScale : (isLocal ? ((Transform)w).localPosition : ((Transform)w).position);
			else v = (Vector3)w;
		}
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	void Begin ()
	{
		started = true;
		start = current;
		if (kind == Kind.move) end = Target("position", start);
		else if (kind == Kind.scale) end = Target("scale", start);
		else end = Target("amount", Vector3.zero);
		Callback("onstart");
	}

	void Update ()
	{
		if (!started)
		{
			// Time.deltaTime is always used: "ignoretimescale" is ignored in this stub, unlike
			// iTween, which then advances by unscaled time even while Time.timeScale is 0.
			waited += Time.deltaTime;
			if (waited < delay) return;
			Begin();
		}
		percentage = time > 0f ? percentage + Time.deltaTime / time : 1f;
		bool done = percentage >= 1f;
		if (done) percentage = 1f;
		Apply(reverse ? 1f - percentage : percentage);
		Callback("onupdate");
		if (!done) return;
		if (loopType == LoopType.none || kind == Kind.shake)
		{
			if (kind == Kind.shake) current = start;
			enabled = false;
			Callback("oncomplete");
			Destroy(this);
		}
		else
		{
			percentage = 0f;
			if (loopType == LoopType.pingPong) reverse = !reverse;
		}
	}

	void Apply (float t)
	{
		if (kind == Kind.shake)
		{
			float impact = 1f - t;
			current = start + new Vector3(
				UnityEngine.Random.Range(-end.x * impact, end.x * impact),
				UnityEngine.Random.Range(-end.y * impact, end.y * impact),
				UnityEngine.Random.Range(-end.z * impact, end.z * impact));
			return;
		}
		float e = Ease(easeType, t);
		current = new Vector3(start.x + (end.x - start.x) * e, start.y + (end.y - start.y) * e, start.z + (end.z - start.z) * e);
	}

	void Callback (string type)
	{
		if (!args.ContainsKey(type)) return;
		string method = args[type] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[type + "target"] as GameObject;
		if (target == null) target = gameObject;
		target.SendMessage(method, args[type + "params"], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Robert Penner's easing curves, from 0 at t = 0 to 1 at t = 1.</summary>
	static float Ease (EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return InOut(t, 2);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f + Mathf.Pow(t - 1f, 3f);
			case EaseType.easeInOutCubic: return InOut(t, 3);
			case EaseType.easeInQuart: return Mathf.Pow(t, 4f);
			case EaseType.easeOutQuart: return 1f - Mathf.Pow(t - 1f, 4f);
			case EaseType.easeInOutQuart: return InOut(t, 4);
			case EaseType.easeInQuint: return Mathf.Pow(t, 5f);
			case EaseType.easeOutQuint: return 1f + Mathf.Pow(t - 1f, 5f);
			case EaseType.easeInOutQuint: return InOut(t, 5);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo: return t < 0.5f ? 0.5f * Ease(EaseType.easeInExpo, t * 2f) : 0.5f + 0.5f * Ease(EaseType.easeOutExpo, t * 2f - 1f);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc: return t < 0.5f ? 0.5f * Ease(EaseType.easeInCirc, t * 2f) : 0.5f + 0.5f * Ease(EaseType.easeOutCirc, t * 2f - 1f);
			case EaseType.spring:
				t = Mathf.Clamp01(t);
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeInOutBounce: return t < 0.5f ? 0.5f - 0.5f * Bounce(1f - t * 2f) : 0.5f + 0.5f * Bounce(t * 2f - 1f);
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeOutBack: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
			case EaseType.easeInOutBack: return t < 0.5f ? 0.5f * Ease(EaseType.easeInBack, t * 2f) : 0.5f + 0.5f * Ease(EaseType.easeOutBack, t * 2f - 1f);
			case EaseType.easeInElastic: return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
			case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			case EaseType.easeInOutElastic: return t < 0.5f ? 0.5f * Ease(EaseType.easeInElastic, t * 2f) : 0.5f + 0.5f * Ease(EaseType.easeOutElastic, t * 2f - 1f);
			case EaseType.punch: return t <= 0f || t >= 1f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * Mathf.PI / 0.3f);
		}
		return t;
	}

	static float InOut (float t, int power)
	{
		return t < 0.5f ? 0.5f * Mathf.Pow(t * 2f, power) : 1f - 0.5f * Mathf.Pow((1f - t) * 2f, power);
	}

	static float Bounce (float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
