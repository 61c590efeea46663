using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the components that handlers look up on their own objects (GetTemp), so a handler called
/// again finds them without searching. Reset forgets them all (a new battle).
/// </summary>
public class ObjectCharacterTemp
{
	static Dictionary<KeyValuePair<GameObject, Type>, Component> cache = new Dictionary<KeyValuePair<GameObject, Type>, Component>();

	public static T GetTemp<T>(GameObject gobj) where T : Component
	{
		var key = new KeyValuePair<GameObject, Type>(gobj, typeof(T));
		Component comp;
		if (!cache.TryGetValue(key, out comp) || comp == null)
		{
			comp = gobj.GetComponent<T>();
			cache[key] = comp;
		}
		return comp as T;
	}

	public static void Reset()
	{
		cache.Clear();
	}
}
