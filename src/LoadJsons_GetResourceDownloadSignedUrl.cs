using System.Collections.Generic;
using LitJson;

/// <summary>
/// Asks the server for signed download URLs of the asset bundles (release builds with signed
/// bundle URLs).
/// </summary>
public class LoadJsons_GetResourceDownloadSignedUrl : ILoadJsonUserNlib<JsonData, ISetting>
{
	public override string getMyApiName() { return "GetResourceDownloadSignedUrl"; }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
