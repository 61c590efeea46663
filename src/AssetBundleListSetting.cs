/// <summary>
/// The asset bundle list last used (saved): which file and versions, to tell when a newer list
/// asks for the cache to be renewed.
/// </summary>
public class AssetBundleListSetting : ISavedata
{
	public string filename { get; set; }
	public string category { get; set; }
	public string index { get; set; }
	public LoaderSetting.pathType type { get; set; }
	public string BUNDLE_MAJOR_VERSION { get; set; }
	public string BUNDLE_CACHE_KEY { get; set; }
	public bool saved { get; set; }

	public AssetBundleListSetting()
	{
	}

	/// <summary>True when the other list is of a new major version or cache key.</summary>
	public bool isUpdateble(AssetBundleListSetting other)
	{
		return other.BUNDLE_MAJOR_VERSION != BUNDLE_MAJOR_VERSION || other.BUNDLE_CACHE_KEY != BUNDLE_CACHE_KEY;
	}
}
