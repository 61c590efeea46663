using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_InventoryCombineCardsResult : JsonData {}

/// <summary>Answer of strengthening a monster: the base card and whether it was a great success (success > 1).</summary>
[Serializable]
public class InventoryCombineCardsResult : ISetting
{
	public int base_id { get; set; }
	public int success { get; set; }
}

/// <summary>
/// 強化 (API InventoryCombineCards): feeds the material monsters (and items, one id per use) to the base monster.
/// </summary>
public class LoadJsons_InventoryCombineCards : ILoadJsonUserNlib<JsonData_InventoryCombineCardsResult, InventoryCombineCardsResult>
{
	public Action<InventoryCombineCardsResult> onFinish;
	/// <summary>Called instead of the recover actions when the base is at its highest level (202019).</summary>
	public Action onError;
	public int base_id;
	public List<int> material_ids = new List<int>();
	public List<int> item_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.InventoryCombineCards.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("material_ids", string.Join(",", material_ids));
		param.Add("item_ids", string.Join(",", item_ids));
		return param;
	}

	public override void OnLoad()
	{
		InventoryCombineCardsResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}

	public override void OnError(object message)
	{
		if(onError != null && response_container != null && response_container.result_code == 202019){
			error = message;
			onError();
			return;
		}
		base.OnError(message);
	}
}

/// <summary>
/// 無料強化 (API InventoryFreeCombine): the tutorial's free strengthening of the base monster.
/// </summary>
public class LoadJsons_InventoryFreeCombine : ILoadJsonUserNlib<JsonData_InventoryCombineCardsResult, InventoryCombineCardsResult>
{
	public Action<InventoryCombineCardsResult> onFinish;
	public int base_id;
	public override string getMyApiName(){ return ApiTarget.Name.InventoryFreeCombine.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		return param;
	}

	public override void OnLoad()
	{
		InventoryCombineCardsResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}
