using System;
using System.Collections.Generic;
using LitJson;

public class JsonData_GetPresentList : JsonData {}

/// <summary>
/// プレゼント一覧 (API GetPresentList): the presents in the player's box, one PresentBoxData a row
/// (index = the present's id).
/// </summary>
public class LoadJsons_GetPresentList : ILoadJsonUserNlib<JsonData_GetPresentList, PresentBoxData>
{
	public Action onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.GetPresentList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}
