using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_InventoryAwakeItem : JsonData {}
public class JsonData_EquipAwakeItem : JsonData {}

/// <summary>Answer of awakening a monster: the base card.</summary>
[Serializable]
public class InventoryAwakeItemResult : ISetting
{
	public int base_id { get; set; }
}

/// <summary>Answer of awakening an equipment: the base card.</summary>
[Serializable]
public class EquipAwakeItemResult : ISetting
{
	public int base_id { get; set; }
}

/// <summary>
/// 覚醒 (API InventoryAwakeItem): uses use_count of the awake item item_id on the base monster.
/// </summary>
public class LoadJsons_InventoryAwakeItem : ILoadJsonUserNlib<JsonData_InventoryAwakeItem, InventoryAwakeItemResult>
{
	public Action<InventoryAwakeItemResult> onFinish;
	public int base_id;
	public int item_id;
	public int use_count;
	public override string getMyApiName(){ return ApiTarget.Name.InventoryAwakeItem.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("item_id", item_id);
		param.Add("use_count", use_count);
		return param;
	}

	public override void OnLoad()
	{
		InventoryAwakeItemResult result;
		GetAll().TryGetValue("0", out result);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}

/// <summary>
/// 装備覚醒 (API EquipAwakeItem): uses use_count of the awake item item_id on the base equipment.
/// </summary>
public class LoadJsons_EquipAwakeItem : ILoadJsonUserNlib<JsonData_EquipAwakeItem, EquipAwakeItemResult>
{
	public Action<EquipAwakeItemResult> onFinish;
	public int base_id;
	public int item_id;
	public int use_count;
	public override string getMyApiName(){ return ApiTarget.Name.EquipAwakeItem.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("item_id", item_id);
		param.Add("use_count", use_count);
		return param;
	}

	public override void OnLoad()
	{
		EquipAwakeItemResult result;
		GetAll().TryGetValue("0", out result);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}
