/// <summary>
/// Opens the preload bundles (list category Preload: UI_Preload) at boot.
/// </summary>
public class AssetBundlePreLoading : IAssetBundleDL<AssetBundlePreLoading>
{
	public override string getCategory() { return LoaderSetting.assetbundle_content_preloadid; }
}
