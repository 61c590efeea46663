using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_GetFriendList : JsonData {}

/// <summary>
/// フレンド一覧 (API GetFriendList): the owner's friends of friend_status (1 friends) as one
/// GetFriendList row, kept in getFriendList and given to onFinish; a data status goes to
/// onDataStatusAfter after the base handling.
/// </summary>
public class LoadJsons_GetFriendList : ILoadJsonUserNlib<JsonData_GetFriendList, GetFriendList>
{
	public Action<GetFriendList> onFinish;
	public Action<int> onDataStatusAfter;
	public int friend_status;
	public int update_flag;
	public GetFriendList getFriendList;

	public override string getMyApiName(){ return ApiTarget.Name.GetFriendList.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("friend_status", friend_status);
		param.Add("update_flag", update_flag);
		return param;
	}

	public override void OnLoad()
	{
		GetAll().TryGetValue("0", out getFriendList);
		if(onFinish != null){
			onFinish(getFriendList);
		}
		base.OnLoad();
	}

	public override void OnDataStatus(int status)
	{
		base.OnDataStatus(status);
		if(onDataStatusAfter != null){
			onDataStatusAfter(status);
		}
	}
}
