using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// マッチング (API CoopMatching): asks the matching server for a room for the coop sub-quest; onFinish gets the room
/// (host, port, server version, password, room id) and the partners who join it, or null on an error.
/// </summary>
public class LoadJsons_CoopMatching : ILoadJsonUserNlib<JsonData_CoopMatching, CoopMatching>
{
	public int map_id;
	public int part_id;
	public int quest_id;
	public Action<CoopMatching> onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.CoopMatching.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>() { { "map_id", map_id }, { "part_id", part_id }, { "quest_id", quest_id } };
	}

	public override void OnLoad()
	{
		CoopMatching result;
		GetAll().TryGetValue("0", out result);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}

public class JsonData_CoopMatching : JsonData {}

/// <summary>The room the matching gave and its partners' user ids (comma separated).</summary>
public class CoopMatching : ISetting
{
	public string host { get; set; }
	public int port { get; set; }
	public string serverVersion { get; set; }
	public string pass { get; set; }
	public string roomId { get; set; }
	public string partnerIds { get; set; }
}
