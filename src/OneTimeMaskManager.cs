/*
 * Keeps fade masks keyed by any object, so separate callers can cover and uncover the screen
 * independently. InMask creates and registers a mask under its key or reuses the registered one.
 * OutMask takes it out of the table and fades it away. Masks are parented under the live manager
 * instance, so Awake must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスクをキーで管理する
/// キーを指定してエフェクト終了時にマスクオブジェクトを削除するよう設定している
/// </summary>
public class OneTimeMaskManager : MonoBehaviour {
	private static OneTimeMaskManager instance = null;
	private static readonly string prefabPath = "Prefabs/Parts/System/Screen/OneTimeMask";

	/// <summary>
	/// Static, so entries outlive any one manager; RemoveAllMask destroys and clears them all.
	/// </summary>
	private static Dictionary<object, MaskControll> masks = new Dictionary<object, MaskControll>();

	void Awake() {
		// Keeps the newest manager as the parent for new masks.
		if(instance != null && instance != this) {
			Destroy(instance);
		}
		instance = this;
	}

	public static void RemoveAllMask() {
		foreach(KeyValuePair<object, MaskControll> keyvalue in masks) {
			// Skips null entries and masks whose objects Unity has already destroyed.
			if(keyvalue.Value != null) {
				Destroy(keyvalue.Value.gameObject);
			}
		}
		masks.Clear();
	}

	/// <summary>
	/// Returns null when no manager exists; callers then skip the fade.
	/// </summary>
	public static MaskControll CreateMaskObj() {
		MaskControll res = null;

		if(instance != null) {
			var prefab = Resources.Load(prefabPath);
			var obj = Instantiate(prefab) as GameObject;
			obj.transform.parent = instance.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.identity;

			res = obj.AddComponent<MaskControll>();
		}

		return res;
	}

	public static void InMask(object key, float fade_time, EventDelegate onFinish = null) {
		MaskControll obj = null;
		// With no manager, the key is still registered with a null value, so later InMask calls on
		// that key do nothing until OutMask or RemoveAllMask removes it.
		if(!masks.ContainsKey(key)) {
			obj = CreateMaskObj();
			masks.Add(key, obj);
		} else {
			obj = masks[key];
		}

		if(obj != null)
			obj.InMask(fade_time, onFinish);
	}

	/// <summary>
	/// Covers the screen at once (no fade) under the key.
	/// </summary>
	public static void InMask(object key) {
		InMask(key, 0.0f, (EventDelegate)null);
	}

	public static void OutMask(object key, float fade_time, EventDelegate onFinish = null) {
		MaskControll obj = null;
		// An unregistered key gets a fresh mask that is faded out but never stored.
		if(!masks.ContainsKey(key)) {
			obj = CreateMaskObj();
		} else {
			obj = masks[key];
			// Removed before the fade, so a following InMask on the same key builds a new mask.
			masks.Remove(key);
		}

		if(obj != null)
			obj.OutMask(fade_time, onFinish);
	}

	public static void InMask(object key, float fade_time, Color color, EventDelegate onFinish = null) {
		MaskControll obj = null;
		if(!masks.ContainsKey(key)) {
			obj = CreateMaskObj();
			masks.Add(key, obj);
		} else {
			obj = masks[key];
		}

		if(obj != null)
			obj.InMask(fade_time, color, onFinish);
	}

	public static void OutMask(object key, float fade_time, Color color, EventDelegate onFinish = null) {
		MaskControll obj = null;
		if(!masks.ContainsKey(key)) {
			obj = CreateMaskObj();
		} else {
			obj = masks[key];
			masks.Remove(key);
		}

		if(obj != null)
			obj.OutMask(fade_time, color, onFinish);
	}
}
