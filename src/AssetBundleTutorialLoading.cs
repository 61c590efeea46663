/// <summary>
/// Downloads and opens the tutorial's bundles (list category Tutorial).
/// </summary>
public class AssetBundleTutorialLoading : IAssetBundleDL<AssetBundleTutorialLoading>
{
	public override string getCategory() { return LoaderSetting.assetbundle_content_tutorialid; }
}
