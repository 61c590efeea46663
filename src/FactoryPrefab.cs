using UnityEngine;

/// <summary>
/// Makes objects from prefabs: a copy under a parent or beside the original, and loads from
/// Resources.
/// </summary>
public class FactoryPrefab
{
	public static T Load<T>(string path) where T : Object
	{
		return Resources.Load(path, typeof(T)) as T;
	}

	/// <summary>A copy of the original beside it (same parent), named name.</summary>
	public static GameObject Create(GameObject original, string name)
	{
		return Create(original, original.transform.parent, name);
	}

	/// <summary>A copy of the original under the parent, named as its prefab: a loaded copy's "(Clone)" is left off, as
	/// the callers find the copy under the prefab's name.</summary>
	public static GameObject Create(GameObject original, GameObject parent)
	{
		string name = original.name.EndsWith("(Clone)") ? original.name.Substring(0, original.name.Length - "(Clone)".Length) : original.name;
		return Create(original, parent != null ? parent.transform : null, name);
	}

	public static GameObject Create(GameObject original, Transform parent, string name, bool active = true)
	{
		GameObject gobj = Object.Instantiate(original) as GameObject;
		return Initialize(gobj, original, parent, name, active);
	}

	/// <summary>Places the object under the parent (or the origin) at the origin's local place, named name.</summary>
	public static GameObject Initialize(GameObject gobj, GameObject origin, Transform parent = null, string name = null, bool active = true)
	{
		gobj.transform.parent = parent != null ? parent : origin.transform;
		if (parent != null && parent != origin.transform) {
			gobj.transform.localPosition = origin.transform.localPosition;
			gobj.transform.localRotation = origin.transform.localRotation;
			gobj.transform.localScale = origin.transform.localScale;
		} else {
			gobj.transform.localPosition = Vector3.zero;
			gobj.transform.localRotation = Quaternion.identity;
			gobj.transform.localScale = Vector3.one;
		}
		if (name != null) gobj.name = name;
		gobj.SetActive(active);
		return gobj;
	}
}
