using System.Collections.Generic;
using LitJson;

/// <summary>
/// 協力クエスト一覧 (API CoopQuestList): the coop quests (QuestList rows) of the matching screen.
/// </summary>
public class LoadJsons_CoopQuestList : ILoadJsonUserNlib<JsonData_CoopQuestList, QuestList>
{
	public override string getMyApiName(){ return ApiTarget.Name.CoopQuestList.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}

public class JsonData_CoopQuestList : JsonData {}
