using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_EquipCombineCardsResult : JsonData {}

/// <summary>Answer of strengthening an equipment: the base card and whether it was a great success.</summary>
[Serializable]
public class EquipCombineCardsResult : ISetting
{
	public int base_id { get; set; }
	public int success { get; set; }
}

/// <summary>
/// 装備強化 (API EquipCombineCards): feeds the material equipment (and items) to the base equipment.
/// </summary>
public class LoadJsons_EquipCombineCards : ILoadJsonUserNlib<JsonData_EquipCombineCardsResult, EquipCombineCardsResult>
{
	public Action<EquipCombineCardsResult> onFinish;
	/// <summary>Called instead of the recover actions when the base is at its highest level (502019).</summary>
	public Action onError;
	public int base_id;
	public List<int> material_ids = new List<int>();
	public List<int> item_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.EquipCombineCards.ToString(); }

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
		EquipCombineCardsResult result;
		GetAll().TryGetValue("0", out result);
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}

	public override void OnError(object message)
	{
		if(onError != null && response_container != null && response_container.result_code == 502019){
			error = message;
			onError();
			return;
		}
		base.OnError(message);
	}
}
