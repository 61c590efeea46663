/// <summary>
/// The asset bundle list read from StreamingAssets.
/// </summary>
public class LoadXmls_AssetBundleList_OfLocal : ILoadXmlUser
{
	protected override string getUrl() { return LoaderSetting_Method.getUrl_OfBundleList_OfLocal(filename); }
}
