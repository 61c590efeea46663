using System;
using System.Collections.Generic;
using LitJson;

/// <summary>What the server made for the new player (the first cards of the chosen character).</summary>
[Serializable]
public class InitGameResult : ISetting
{
	public int charaId { get; set; }
}

public class JsonData_InitGameDummy : JsonData {}

/// <summary>
/// ゲーム初期化 (API InitGame): sends the tutorial character the player chose; the server gives the
/// first cards and the tutorial goes on.
/// </summary>
public class LoadJsons_InitGame : ILoadJsonUserNlib<JsonData_InitGameDummy, InitGameResult>
{
	public override string getMyApiName(){ return ApiTarget.Name.InitGame.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		DecideCharacterDialogController dialog = DecideCharacterDialogController.getInstance();
		param.Add("chara_id", dialog != null ? dialog.mInventoryID : 0);
		return param;
	}
}
