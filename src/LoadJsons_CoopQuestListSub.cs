using System.Collections.Generic;
using LitJson;

/// <summary>
/// 協力クエストサブ一覧 (API CoopQuestListSub): the sub-quests (QuestListSub rows) of the coop quests.
/// </summary>
public class LoadJsons_CoopQuestListSub : ILoadJsonUserNlib<JsonData_CoopQuestListSub, QuestListSub>
{
	public override string getMyApiName(){ return ApiTarget.Name.CoopQuestListSub.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}

public class JsonData_CoopQuestListSub : JsonData {}
