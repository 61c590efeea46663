using System;
using System.Collections;
using System.Linq;

/// <summary>
/// A location that loads the asset bundles of one asset bundle list category (getCategory): its
/// pre-action reads the list, then every bundle of the category is opened; isFinish tells when.
/// </summary>
public abstract class IAssetBundleDL<T> : LocationDefault<T> where T : class
{
	/// <summary>True once the bundles of the last run are open.</summary>
	public static bool isFinish { get; private set; }

	/// <summary>Set before the location loads: reads the list (UtilityAssetBundleLoading.Reload sets it).</summary>
	public Action AddPreAction { get; set; }
	public IAssetBundleReloadSetting LoadSetting { get; set; }
	public AssetBundleDLFromXML download { get; set; }

	/// <summary>The list category (content id) of the bundles.</summary>
	public abstract string getCategory();

	/// <summary>Whether the progress gauge shows.</summary>
	public virtual bool view_information() { return LoadSetting != null && LoadSetting.fromServer; }

	public bool isLoadedOfAllAssets {
		get { return LoadSetting != null && LoadSetting.entries.Values.All(c => c.assetbundle != null); }
	}

	public override void AutoComponentPreAction()
	{
		base.AutoComponentPreAction();
		if (AddPreAction != null) {
			AddPreAction();
			StartCoroutine(openBundles());
		}
	}

	IEnumerator openBundles()
	{
		while (download == null || !download.isLoaded()) yield return null;
		download.get(() => { isFinish = true; }, getCategory(), LoaderSetting.assetbundle_node, LoadSetting);
	}

	/// <summary>The setting of a new run; the bundles count as not open until it ends.</summary>
	static IAssetBundleReloadSetting setting(bool fromServer, IAssetBundleReloadSetting.loadType type)
	{
		isFinish = false;
		return new IAssetBundleReloadSetting(true, type) {
			fromServer = fromServer,
			isCacheAccesss = true,
			access = IAssetBundleReloadSetting.accessFrom.AssetBundleDL,
		};
	}

	/// <summary>Opens the category's bundles from StreamingAssets.</summary>
	public static void ReloadLocal(Action callback)
	{
		UtilityAssetBundleLoading.Reload<T>(callback, null, setting(false, IAssetBundleReloadSetting.loadType.AllReloadAsset));
	}

	/// <summary>Downloads (release builds) and opens the category's bundles.</summary>
	public static void Reload(Action callback, Action error)
	{
		UtilityAssetBundleLoading.Reload<T>(callback, error, setting(true, IAssetBundleReloadSetting.loadType.AllReloadAsset));
	}

	/// <summary>Opens the category's bundles as they are cached.</summary>
	public static void Ready(Action callback, Action error)
	{
		UtilityAssetBundleLoading.Reload<T>(callback, error, setting(false, IAssetBundleReloadSetting.loadType.ReadyAsset));
	}

	/// <summary>Downloads what is new, then opens the category's bundles.</summary>
	public static void UpdateAndReady(Action callback, Action error)
	{
		UtilityAssetBundleLoading.Reload<T>(callback, error, setting(true, IAssetBundleReloadSetting.loadType.ReadyAsset));
	}
}
