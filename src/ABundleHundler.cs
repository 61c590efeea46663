public class ABSettingSaveJsonData : SaveJsonData
{
    public ABSettingSaveJsonData() { }
}

public class ABSettingFormat
{
    public ABSettingFormat() { }

    public string name { get; set; }
    public int version { get; set; }
    public uint crc { get; set;}
    public uint contents_crc { get; set;}

    /// <summary>
    /// Copies the bundle's identifying fields so they can be saved; returns itself for chaining.
    /// </summary>
    public ABSettingFormat Set(ABundleHundler s)
    {
        name = s.name;
        version = s.version;
        crc = s.crc;
        contents_crc = s.contents_crc;
        return this;
    }
}

/// <summary>
/// One asset bundle of an asset bundle list: its name, version and checksums from the list, and
/// the opened bundle once loaded (from StreamingAssets, or from the server for a release build).
/// </summary>
public class ABundleHundler
{
	public enum AddType
	{
		none,
		isToLoadCoroutine_ResultGet,
	}

	/// <summary>The handler whose load is running (null: none).</summary>
	public static ABundleHundler isStatickLoadEntry;

	public string name { get; set; }
	public int version { get; set; }
	public uint crc { get; set; }
	public uint contents_crc { get; set; }
	public bool dontUnload { get; set; }

	public UnityEngine.AssetBundle assetbundle { get; set; }
	public AddType Addfrom { get; set; }
	public bool isLoadEntry { get; set; }
	public bool isOpenAssetBundle { get; set; }
	public bool isReloadable { get; set; }
	public bool isToLoadCoroutine_Loaded { get; private set; }
	public bool isToLoadCoroutine_ResultGet { get; private set; }
	public bool isError { get; private set; }

	IAssetBundleReloadSetting setting;

	public ABundleHundler()
	{
	}

	/// <summary>Reads the list item: name, version, crc, contents_crc, dontUnload.</summary>
	public ABundleHundler Set(System.Xml.XmlElement node)
	{
		name = node.GetAttribute("name");
		int v; uint u; bool b;
		if (int.TryParse(node.GetAttribute("version"), out v)) version = v;
		if (uint.TryParse(node.GetAttribute("crc"), out u)) crc = u;
		if (uint.TryParse(node.GetAttribute("contents_crc"), out u)) contents_crc = u;
		if (bool.TryParse(node.GetAttribute("dontUnload"), out b)) dontUnload = b;
		return this;
	}

	public void SetSetting(IAssetBundleReloadSetting setting)
	{
		this.setting = setting;
	}

	/// <summary>An entry with a name (an item without one is not kept).</summary>
	public bool isEntrieSafe()
	{
		return !string.IsNullOrEmpty(name);
	}

	/// <summary>Not open yet: it has to be loaded.</summary>
	public bool isDownloadable()
	{
		return assetbundle == null;
	}

	/// <summary>Open, but the list holds a newer version than the one last loaded.</summary>
	public bool isUpdateCheck()
	{
		if (AssetBundleDLFromXML.instance == null) return false;
		foreach (ABSettingFormat f in AssetBundleDLFromXML.instance.SaveDataOfAssetBundleHistory.list)
			if (f.name == name) return f.version < version || f.crc != crc;
		return false;
	}

	/// <summary>A newer version is opened again.</summary>
	public void UpdateCache()
	{
		if (isReloadable) {
			isOpenAssetBundle = true;
			isReloadable = false;
		}
	}

	bool fromServer { get { return setting != null && setting.fromServer && LoaderSetting_Method.IS_RELEASE_BUNDLE; } }

	/// <summary>Opens the bundle: a release build from the server, else from StreamingAssets.</summary>
	public System.Collections.IEnumerator isToLoadCoroutine()
	{
		isToLoadCoroutine_Loaded = false;
		isToLoadCoroutine_ResultGet = false;
		isStatickLoadEntry = this;
		isLoadEntry = true;
		string url = fromServer
			? LoaderSetting_Method.getUrl_OfAssetBundleFromWWW(LoaderSetting_Method.getApiPath(name, LoaderSetting.pathType.AssetBundleFromWWW))
			: LoaderSetting_Method.getUrl_OfAssetBundle(LoaderSetting_Method.getApiPath(name, LoaderSetting.pathType.AssetBundleFromLocal));
		UnityEngine.WWW www = new UnityEngine.WWW(url);
		while (!www.isDone) yield return null;
		if (string.IsNullOrEmpty(www.error)) assetbundle = www.assetBundle;
		isError = assetbundle == null;
		isToLoadCoroutine_ResultGet = !isError;
		if (!isError && AssetBundleDLFromXML.instance != null) AssetBundleDLFromXML.instance.setToLoadList(name, this);
		if (isStatickLoadEntry == this) isStatickLoadEntry = null;
		isToLoadCoroutine_Loaded = true;
	}
}
