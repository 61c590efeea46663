/// <summary>
/// The asset bundle cache: cleared at boot and on request.
/// </summary>
public class AssetBundleCacheIO
{
	/// <summary>Drops the loader handles; with all, also the engine's cache of downloaded bundles.</summary>
	public static void ClearNow(bool all)
	{
		AssetBundleDLFromXML.ClearLoaderHundles();
		if (all) UnityEngine.Caching.CleanCache();
	}

	/// <summary>Makes the cache ready again for loading.</summary>
	public static void InitCaching()
	{
		LoadAssetBundle.clearProgress();
	}
}
