using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// XML loaders kept by config key (the file they read): each on its own object.
/// </summary>
public class LoaderAttatch
{
	static Dictionary<string, ILoadXmlUser> configs = new Dictionary<string, ILoadXmlUser>();

	public static ILoadXmlUser setConfig<T>(string key) where T : ILoadXmlUser
	{
		ILoadXmlUser loader;
		if (configs.TryGetValue(key, out loader) && loader != null) return loader;
		GameObject gobj = new GameObject(key);
		Object.DontDestroyOnLoad(gobj);
		loader = gobj.AddComponent<T>();
		loader.filename = key;
		configs[key] = loader;
		return loader;
	}

	public static void RemoveConfig(string key)
	{
		ILoadXmlUser loader;
		if (configs.TryGetValue(key, out loader)) {
			if (loader != null) Object.Destroy(loader.gameObject);
			configs.Remove(key);
		}
	}
}
