/// <summary>
/// The asset bundle list read from the asset bundle server.
/// </summary>
public class LoadXmls_AssetBundleList : ILoadXmlUser
{
	protected override string getUrl() { return LoaderSetting_Method.getUrl_OfBundleList(filename); }
}
