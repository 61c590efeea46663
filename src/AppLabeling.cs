/*
 * Spawns a short-lived text label that follows a target object on screen, then moves, scales,
 * holds and fades it. Every View overload funnels into createLabel, which builds a "tmp" container
 * under effect_layerObject holding a copy of effect_labelObject and an ACIWorldToScreen tracker.
 * It then calls Execute on an AppLabeling added to that container. A style string, typed directly
 * or taken from a BouceType name, is the one key LabelingGetter uses to supply text format, scale,
 * offsets, tween endpoints, easing and timings. effect_layerObject and effect_labelObject are
 * static and must be assigned before any View call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AppLabeling : MonoBehaviour
{
	/// <summary>
	/// Zero is the first BouceType member, Damage, so overloads without a type use the Damage
	/// style.
	/// </summary>
	private static BouceType Default_Bounce_Type = 0;
	
	/// <summary>
	/// String of bounce type.
	/// </summary>
	/// <returns>The string of bounce type.</returns>
	/// <param name="type">Type.</param>
	public static string ParseStrOfBounceType (BouceType type)
	{
		// The enum name itself is the style key, e.g. BouceType.Critical looks up the "Critical"
		// style.
		return type.ToString ();
	}
	
	/// <summary>
	/// Gets the delta time.
	/// </summary>
	/// <value>The delta time.</value>
	public float DeltaTime {
		// Frame time scaled by the battle slow rate; Play counts its wait down with this, so a
		// rate of 0.5 makes a 1 second wait last about 2 real seconds.
		get { return Time.deltaTime * TotalSpeed; }
	}
	
	/// <summary>
	/// スロー率を含めた倍速を取得
	/// </summary>
	/// <value>The total speed.</value>
	public float TotalSpeed {
		get {
			return SystemBase<BattleSystem>.Instance.getHitSlowRate ();
		}
	}
	
	/// <summary>
	/// Style key stored by Execute; every get helper below reads it, so it must be set before Play
	/// starts.
	/// </summary>
	private string MyBounusType { get; set; }
	
	/// <summary>
	/// Offsets the position.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="type">Type.</param>
	private static Vector3 OffsetPosition (string type)
	{
		// Base offset plus a uniform random shift in [-rx, rx] and [-ry, ry], e.g. base x 0 with
		// rx 10 gives x anywhere from -10 to 10, so labels spawned together do not land on the
		// same spot.
		float rx = LabelingGetter.rand_positionX (type);
		float ry = LabelingGetter.rand_positionY (type);
		var p = LabelingGetter.offset_position_base (type);
		p.x += UnityEngine.Random.Range (-1 * rx, rx);
		p.y += UnityEngine.Random.Range (-1 * ry, ry);
		return p;
	}
	
	public static GameObject effect_layerObject { get; set; }

	public static GameObject effect_labelObject { get; set; }

	public static void Reset ()
	{
	}
	
	/// <summary>
	/// Views the specified target and sendvalue.
	/// </summary>
	/// <returns>The view.</returns>
	/// <param name="target">Target.</param>
	/// <param name="sendvalue">Sendvalue.</param>
	public static AppLabeling View<T> (GameObject target, T sendvalue, Func<Camera> cameraGetter = null)
	{
		return View<T> (target, sendvalue, Default_Bounce_Type, cameraGetter);
	}
	
	public static AppLabeling View<T> (GameObject target, T sendvalue, BouceType type, Func<Camera> cameraGetter = null)
	{
		return View<T> (target, sendvalue, ParseStrOfBounceType (type), cameraGetter);
	}

	public static AppLabeling View<T>(GameObject target, T sendvalue, BouceType type, Vector3 vector3D, Func<Camera> cameraGetter = null)
	{
		return View<T>(target, sendvalue, ParseStrOfBounceType(type), vector3D, cameraGetter);

	}

	public static AppLabeling View<T> (GameObject target, T sendvalue, BouceType type, int fontSize, Func<Camera> cameraGetter = null)
	{
		return View<T> (target, sendvalue, ParseStrOfBounceType (type), fontSize, cameraGetter);
	}
	
	public static AppLabeling View<T> (GameObject target, T sendvalue, string stylename, Func<Camera> cameraGetter = null)
	{
		GameObject label;
		Vector3 vec = Vector3.zero;
		
		// createLabel returns the container and hands back the inner label through out; the
		// AppLabeling sits on the container, so destroying it later removes the label too.
		return createLabel (out label, target, stylename, vec, cameraGetter)
			.AddComponent<AppLabeling> ()
				.Execute (label, sendvalue, stylename);
	}

	public static AppLabeling View<T>(GameObject target, T sendvalue, string stylename, Vector3 offset3D, Func<Camera> cameraGetter = null)
	{
		GameObject label;
		return createLabel(out label, target, stylename, offset3D, cameraGetter)
			.AddComponent<AppLabeling>()
				.Execute(label, sendvalue, stylename);
	}

	public static AppLabeling View<T> (GameObject target, T sendvalue, string stylename, int fontSize, Func<Camera> cameraGetter = null)
	{
		GameObject label;
		Vector3 vec = Vector3.zero;
		
		return createLabel (out label, target, stylename, vec, cameraGetter)
			.AddComponent<AppLabeling> ()
				.Execute (label, sendvalue, stylename, fontSize);
	}

	public static AppLabeling View<T> (GameObject target, T sendvalue, string stylename, int fontSize, Vector3 offset3D, Func<Camera> cameraGetter = null)
	{
		GameObject label;

		return createLabel (out label, target, stylename, offset3D, cameraGetter)
			.AddComponent<AppLabeling>()
				.Execute (label, sendvalue, stylename, fontSize);
	}
	
	/// <summary>
	/// moveの時間情報の取得
	/// </summary>
	/// <returns>The movetime.</returns>
	private Vector3 getMoveTime ()
	{
		return LabelingGetter.movetime (MyBounusType);
	}
	
	private UITweener.Method getBounceMethod ()
	{
		return LabelingGetter.bounces (MyBounusType);
	}
	
	private Vector3 getToPosition ()
	{
		return LabelingGetter.to_position (MyBounusType);
	}
	
	private Vector3 getFromPosition ()
	{
		return LabelingGetter.from_position (MyBounusType);
	}
	
	private Vector3 getToScale ()
	{
		return LabelingGetter.to_scale (MyBounusType);
	}
	
	private Vector3 getFromScale ()
	{
		return LabelingGetter.from_scale (MyBounusType);
	}
	
	private string getLabelString ()
	{
		return LabelingGetter.label_string (MyBounusType);
	}
	
	protected AppLabeling Execute<T> (GameObject label, T sendvalue, string type)
	{	
		MyBounusType = type;
		
		// The style's label string is a format pattern whose {0} is filled by sendvalue, e.g.
		// "{0}" with 120 yields "120".
		string text = string.Format (getLabelString (), sendvalue);
		
		// Renames the container GameObject to the displayed text.
		name = text;
		label.GetComponent<UILabel> ().text = text;
		
		StartCoroutine (Play (label, sendvalue));
		
		return this;
	}
	
	protected AppLabeling Execute<T> (GameObject label, T sendvalue, string type, int fontSize)
	{	
		MyBounusType = type;
		
		string text = string.Format (getLabelString (), sendvalue);
		
		name = text;
		label.GetComponent<UILabel> ().text = text;
		// Same as the other Execute, plus a per-call font size.
		label.GetComponent<UILabel> ().fontSize = fontSize;
		
		StartCoroutine (Play (label, sendvalue));
		
		return this;
	}
	
	/// <summary>
	/// Plays the label's move, scale and fade animation.
	/// </summary>
	private IEnumerator Play<T> (GameObject label, T sendvalue)
	{
		// x is the tween duration, y the hold time after it, z the fade duration.
		Vector3 times = getMoveTime ();
		
		label.transform.localPosition = getFromPosition ();
		label.transform.localScale = getFromScale ();
		
		TweenPosition tpos = TweenPosition.Begin (label, times.x, getToPosition ());
		tpos.method = getBounceMethod ();
		
		TweenScale tscl = TweenScale.Begin (label, times.x, getToScale ());
		tscl.method = getBounceMethod ();
		
		// Counts down x + y with DeltaTime, so hit slow-motion stretches how long the label stays;
		// clamping at zero lets the loop end.
		float waitTime = times.x + times.y;
		while (waitTime > 0.0001f) {
			yield return new WaitForEndOfFrame ();
			waitTime = Mathf.Max (waitTime - DeltaTime, 0);
		}
		
		// A negative z leaves the label in place with no fade or destroy; zero destroys at once; a
		// positive z fades over z seconds first. The fade wait uses WaitForSeconds and so is not
		// scaled by the slow rate.
		if (times.z >= 0) {
			if (times.z > 0) {
				TweenAlpha.Begin (label, times.z, 0f);
				yield return new WaitForSeconds (times.z);
			}
			
			GameObject.Destroy (this.gameObject);
		}
	}
	
	private static GameObject createLabel (out GameObject label, GameObject target, string type, Vector3 Offset_3D, Func<Camera> cameraGetter = null)
	{
		// The container is parented to effect_layerObject and takes the label prefab's layer so
		// both render on the same layer.
		GameObject empty_obj = FactoryPrefab.Initialize (new GameObject ("tmp"), effect_layerObject);
		empty_obj.layer = effect_labelObject.layer;
		
		label = FactoryPrefab.Create (effect_labelObject, empty_obj);
		label.transform.localScale = LabelingGetter.label_scale (type);
		
		ACIWorldToScreen wts = empty_obj.AddComponent<ACIWorldToScreen> ();
		wts.setTargetObject (target);
		wts.setOffsetPosition (OffsetPosition (type));
		wts.setOffsetPosition_3D (Offset_3D);
		wts.toActionOfIn ();
		
		wts.setFixityHeight (LabelingGetter.fixity_height);
		
		if (cameraGetter != null) {
			wts.setTargetCamera (cameraGetter);
		} else {
			// Without a camera getter the tracker uses ObjectCamera.Fieldbox.
			wts.setTargetCamera (ObjectCamera.Fieldbox);
		}
		
		return empty_obj;
	}
	
	/// <summary>
	/// Bounce type.
	/// </summary>
	public enum BouceType
	{
		Damage,
		Heal,
		Label,
		Time,
		Critical,
		AttrUp,
		AttrDown,
		EmptyOfAttack,
		EmptyOfActivity,
		ChangeOfActivity,
		Damage_Strong,
		Damage_Weak,
	}
}
