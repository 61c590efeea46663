using System.Collections.Generic;

/// <summary>
/// クエスト状況取得 (API QuestListTrn), loaded with the lobby. target_quest_data holds the quest
/// selection the list was asked for; the lobby clears its category on every screen change.
/// </summary>
public class LoadJsons_QuestListTrn : ILoadJsonUserNlib<JsonData_QuestListTrn, QuestListTrn>
{
	public QuestDataCombine target_quest_data = new QuestDataCombine();

	public override string getMyApiName(){ return ApiTarget.Name.QuestListTrn.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
