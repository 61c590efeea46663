using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_CombineEquip : JsonData {}
public class JsonData_CombineEquipItem : JsonData {}

/// <summary>Answer of an equipment combine: whether it was a great success.</summary>
[Serializable]
public class CombineEquipResult : ISetting
{
	public int success { get; set; }
}

/// <summary>Answer of an evolution or limit break of an equipment: the base card, its level and limit breaks before, success.</summary>
[Serializable]
public class CombineEquipItemResult : ISetting
{
	public int base_id { get; set; }
	public int old_level { get; set; }
	public int old_limitbreakCount { get; set; }
	public int success { get; set; }
}

/// <summary>
/// 装備合成 (API CombineEquip): combines the material equipment into the base equipment.
/// </summary>
public class LoadJsons_CombineEquip : ILoadJsonUserNlib<JsonData_CombineEquip, CombineEquipResult>
{
	public Action<CombineEquipResult> onFinish;
	public int base_id;
	public List<int> material_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.CombineEquip.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("material_ids", string.Join(",", material_ids));
		return param;
	}

	public override void OnLoad()
	{
		CombineEquipResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}

/// <summary>
/// 装備進化・限界突破 (API CombineEquipItem): uses the items (one id per use) on the base equipment.
/// </summary>
public class LoadJsons_CombineEquipItem : ILoadJsonUserNlib<JsonData_CombineEquipItem, CombineEquipItemResult>
{
	public Action<CombineEquipItemResult> onFinish;
	public int base_id;
	public List<int> item_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.CombineEquipItem.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("base_id", base_id);
		param.Add("item_ids", string.Join(",", item_ids));
		return param;
	}

	public override void OnLoad()
	{
		CombineEquipItemResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}
}
