using System.Collections.Generic;

/// <summary>
/// バナー一覧取得 (API GetBannerList): the home banners, read through BannerListGetter.
/// </summary>
public class LoadJsons_GetBannerList : ILoadJsonUserNlib<JsonData_BannerList, BannerList>
{
	public override string getMyApiName(){ return ApiTarget.Name.GetBannerList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
