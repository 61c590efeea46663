using System;
using System.Collections.Generic;

/// <summary>
/// One run of asset bundle loading: which bundles (entries), from where, whether the progress
/// gauge shows, and what runs per bundle added (AddList) and at the end (callback).
/// </summary>
public class IAssetBundleReloadSetting
{
	public enum loadType
	{
		AllReloadAsset,
		ReadyAsset,
	}

	public enum accessFrom
	{
		AssetBundleDL,
		FactoryAsset,
	}

	public loadType type { get; private set; }
	public bool isReload { get; private set; }
	public accessFrom access { get; set; }
	public bool fromServer { get; set; }
	public bool isShowGauge { get; set; }
	public bool isCacheAccesss { get; set; }

	public Dictionary<string, ABundleHundler> entries = new Dictionary<string, ABundleHundler>();
	public Action<ABundleHundler, AssetBundleDLFromXML.AddDownloadType> AddList;
	public Action callback;

	public IAssetBundleReloadSetting(bool reload, loadType type)
	{
		isReload = reload;
		this.type = type;
	}
}
