using System.Collections.Generic;

/// <summary>
/// 助っ人一覧取得 (API QuestCooper): the helpers (friends first, then other players) the player can take into a battle.
/// </summary>
public class LoadJsons_QuestCooper : ILoadJsonUserNlib<JsonData_QuestCooper, QuestCooper>
{
	public override string getMyApiName(){ return ApiTarget.Name.QuestCooper.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }
}
