/*
 * Loads quest team selection settings, naming the map-list API and substituting a fixed parsed
 * value before the base parse step runs.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LoadJsons_QuestTeamselect : ILoadJsonUserNlib<JsonData_QuestTeamselect, QuestTeamselect>
{
	public readonly string REMOVE_JSON_PARAMS = " gone ";

	public override string getMyApiName()
	{
		Debug.LogWarning("use dummy API...{0}", this);
		return Library.ApiTarget.Name.GetMapList.ToString();
	}

	protected override void setParamExtensionParseBefore<Tresult>(ref Tresult val)
	{
		// Round-trips a fixed setting with index "1" through JSON so val holds LitJson data,
		// overwriting whatever value came in.
		var json = JsonMapper.ToJson(new QuestTeamselect() {
			index = "1",
		});
		val = JsonMapper.ToObject(json) as Tresult;
		base.setParamExtensionParseBefore(ref val);
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}

public class JsonData_QuestTeamselect : JsonData { }

[System.Serializable]
public class QuestTeamselect : ISetting {
}
