using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle telops (captions and cut-ins): each telop part registers itself by name when loaded
/// (VALVORIATelop), and is shown by name with its tweens played.
/// </summary>
public class ActionTelopDefault : MonoBehaviour, IActionTelop
{
	/// <summary>Name of the dead cut-in variant of a telop.</summary>
	public static string dead_type_name = "{0}_Dead";
	/// <summary>Name of the wall cut-in variant of a telop.</summary>
	public static string wall_type_name = "{0}_Wall";
	/// <summary>Key of a telop's attack menu setting.</summary>
	public static string telop_style_name = "Telop_{0}";

	static Dictionary<string, GameObject> telops = new Dictionary<string, GameObject>();

	/// <summary>Registers a telop part (hidden until played).</summary>
	public static void Add(string name, GameObject telop)
	{
		telops[name] = telop;
		telop.SetActive(false);
	}

	public GameObject Get(string name)
	{
		GameObject telop;
		return telops.TryGetValue(name, out telop) ? telop : null;
	}

	float show(string name, bool tween)
	{
		GameObject telop = Get(name);
		if (telop == null) {
			Debug.LogWarning("ActionTelopDefault: no telop {0}", name);
			return 0;
		}
		telop.SetActive(true);
		float time = 0;
		foreach (UITweener tw in telop.GetComponentsInChildren<UITweener>(true)) {
			tw.ResetToBeginning();
			if (tween) tw.PlayForward();
			else tw.Sample(1.0f, true);
			time = Mathf.Max(time, tw.delay + tw.duration);
		}
		return time;
	}

	public void Play(string name)			{ show(name, true); }
	public void NoTweenPlay(string name)	{ show(name, false); }

	/// <summary>Plays the telop, then hides it once its tweens end.</summary>
	public void PlaytoOut(string name)
	{
		StartCoroutine(hideAfter(name, show(name, true)));
	}

	/// <summary>Plays the telop of the type's variant, then hides it.</summary>
	public void ShortPlay(string name, string type)
	{
		PlaytoOut(Get(type) != null ? type : name);
	}

	IEnumerator hideAfter(string name, float time)
	{
		yield return new WaitForSeconds(time);
		GameObject telop = Get(name);
		if (telop != null) telop.SetActive(false);
	}
}
