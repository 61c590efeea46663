using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_CombineInventory : JsonData {}
public class JsonData_CombineInventoryItem : JsonData {}

/// <summary>Answer of a monster combine: whether it was a great success.</summary>
[Serializable]
public class CombineInventoryResult : ISetting
{
	public int success { get; set; }
}

/// <summary>Answer of an evolution or limit break of a monster: the base card, its level and limit breaks before, success.</summary>
[Serializable]
public class CombineInventoryItemResult : ISetting
{
	public int base_id { get; set; }
	public int old_level { get; set; }
	public int old_limitbreakCount { get; set; }
	public int success { get; set; }
}

/// <summary>
/// 合成 (API CombineInventory): combines the material monsters into the base monster.
/// </summary>
public class LoadJsons_CombineInventory : ILoadJsonUserNlib<JsonData_CombineInventory, CombineInventoryResult>
{
	public Action<CombineInventoryResult> onFinish;
	public int base_id;
	public List<int> material_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.CombineInventory.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("material_ids", string.Join(",", material_ids));
		return param;
	}

	public override void OnLoad()
	{
		CombineInventoryResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}

/// <summary>
/// 進化・限界突破 (API CombineInventoryItem): uses the items (one id per use) on the base monster.
/// </summary>
public class LoadJsons_CombineInventoryItem : ILoadJsonUserNlib<JsonData_CombineInventoryItem, CombineInventoryItemResult>
{
	public Action<CombineInventoryItemResult> onFinish;
	public int base_id;
	public List<int> item_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.CombineInventoryItem.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("item_ids", string.Join(",", item_ids));
		return param;
	}

	public override void OnLoad()
	{
		CombineInventoryItemResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}

/// <summary>
/// 無料限界突破 (API InventoryFreeLimitbreak): the tutorial's free limit break of the base monster.
/// </summary>
public class LoadJsons_InventoryFreeLimitbreak : ILoadJsonUserNlib<JsonData_CombineInventoryItem, CombineInventoryItemResult>
{
	public Action<CombineInventoryItemResult> onFinish;
	public int base_id;
	public override string getMyApiName(){ return ApiTarget.Name.InventoryFreeLimitbreak.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		return param;
	}

	public override void OnLoad()
	{
		CombineInventoryItemResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}
