using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_GetDeckDataAll : JsonData
{
	/// <summary>Every deck of the player, keyed by index.</summary>
	public static Dictionary<string, DeckData> GetAll(){ return ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll(); }
}

/// <summary>
/// One deck (team) of the player: the user inventory ids of its members and the user equip ids of
/// their main and sub equipment, slot by slot.
/// </summary>
[Serializable]
public class DeckData : ISetting
{
	public int deckId { get; set; }
	public string name { get; set; }
	public int[] deckDataList { get; set; }
	public int[] deckEquipDataList { get; set; }
	public int[] deckSubEquipDataList { get; set; }

	public static Dictionary<string, DeckData> GetAll(){ return JsonData_GetDeckDataAll.GetAll(); }
}

/// <summary>
/// デッキ一覧取得 (API GetDeckDataAll)
/// </summary>
public class LoadJsons_GetDeckDataAll : ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>
{
	public System.Action onFinish;

	public override string getMyApiName(){ return ApiTarget.Name.GetDeckDataAll.ToString(); }
	protected override Dictionary<string, object> getNlibPostParameter(){ return new Dictionary<string, object>(); }

	public override void OnLoad(){
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}

/// <summary>
/// A deck as the team select shows it before a quest.
/// </summary>
public class DeckCharacter
{
	public string name { get; set; }
	public string resource { get; set; }
}
