using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_SetDeckData : JsonData {}
public class JsonData_SetMainDeck : JsonData {}

/// <summary>
/// 編成保存 (API SetDeckData): sets the members and their main and sub equipment of deck deck_id (ids as the deck lists them); answers every deck.
/// </summary>
public class LoadJsons_SetDeckData : ILoadJsonUserNlib<JsonData_SetDeckData, DeckData>
{
	public Action onFinish;
	public string deck_id;
	public List<string> user_inventory_ids = new List<string>();
	public List<string> user_equip_ids = new List<string>();
	public List<string> user_equip_ids_sub = new List<string>();
	public override string getMyApiName(){ return ApiTarget.Name.SetDeckData.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("deck_id", deck_id);
		param.Add("user_inventory_ids", string.Join(",", user_inventory_ids));
		param.Add("user_equip_ids", string.Join(",", user_equip_ids));
		param.Add("user_equip_ids_sub", string.Join(",", user_equip_ids_sub));
		return param;
	}

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}

/// <summary>
/// メインデッキ設定 (API SetMainDeck): makes deck deck_id the main deck.
/// </summary>
public class LoadJsons_SetMainDeck : ILoadJsonUserNlib<JsonData_SetMainDeck, JsonData_SetMainDeck>
{
	public Action onFinish;
	public string deck_id;
	public override string getMyApiName(){ return ApiTarget.Name.SetMainDeck.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("deck_id", deck_id);
		return param;
	}

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish();
		}
		base.OnLoad();
	}
}
