using System;
using System.Collections.Generic;

/// <summary>
/// ユーザー検索 (API FindFriend): the player of the typed ID (gameuser_id) as one FindFriendData
/// row, given to onFinish; an unknown ID is the data status not_found, given to onDataStatus.
/// </summary>
public class LoadJsons_FindFriend : ILoadJsonUserNlib<JsonData_FindFriendData, FindFriendData>
{
	public enum DataStatus
	{
		not_found = 150005,
	}

	public Action<FindFriendData> onFinish;
	public Action<int> onDataStatus;
	public string gameuser_id;

	public override string getMyApiName(){ return ApiTarget.Name.FindFriend.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("gameuser_id", gameuser_id);
		return param;
	}

	public override void OnLoad()
	{
		FindFriendData found;
		if(response_container.data_status == 0 && GetAll().TryGetValue("0", out found) && onFinish != null){
			onFinish(found);
		}
		base.OnLoad();
	}

	public override void OnDataStatus(int status)
	{
		if(onDataStatus != null){
			onDataStatus(status);
		}
		base.OnDataStatus(status);
	}
}
