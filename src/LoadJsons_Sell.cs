using System;
using System.Collections.Generic;

using LitJson;

public class JsonData_SellInventory : JsonData {}
public class JsonData_SellEquip : JsonData {}

/// <summary>Answer of a sale of monsters: the money now and the money the sale gave.</summary>
[Serializable]
public class SellInventoryResult : ISetting
{
	public int money { get; set; }
	public int sellMoney { get; set; }
}

/// <summary>Answer of a sale of equipment: the money now and the money the sale gave.</summary>
[Serializable]
public class SellEquipResult : ISetting
{
	public int money { get; set; }
	public int sellMoney { get; set; }
}

/// <summary>
/// 売却 (API SellInventory): sells the monsters inventory_ids; the owner profile takes the money now.
/// </summary>
public class LoadJsons_SellInventory : ILoadJsonUserNlib<JsonData_SellInventory, SellInventoryResult>
{
	public Action<SellInventoryResult> onFinish;
	public Action onError;
	public List<int> inventory_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.SellInventory.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("inventory_ids", string.Join(",", inventory_ids));
		return param;
	}

	public override void OnLoad()
	{
		SellInventoryResult result;
		GetAll().TryGetValue("0", out result);
		if(result != null){
			ParameterUserProfile.OwnerProfile.money = result.money;
		}
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}

	public override void OnError(object message)
	{
		if(onError != null){
			onError();
		}
		base.OnError(message);
	}
}

/// <summary>
/// 装備売却 (API SellEquip): sells the equipment equip_ids; the owner profile takes the money now.
/// </summary>
public class LoadJsons_SellEquip : ILoadJsonUserNlib<JsonData_SellEquip, SellEquipResult>
{
	public Action<SellEquipResult> onFinish;
	public Action onError;
	public List<int> equip_ids = new List<int>();
	public override string getMyApiName(){ return ApiTarget.Name.SellEquip.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("equip_ids", string.Join(",", equip_ids));
		return param;
	}

	public override void OnLoad()
	{
		SellEquipResult result;
		GetAll().TryGetValue("0", out result);
		if(result != null){
			ParameterUserProfile.OwnerProfile.money = result.money;
		}
		if(onFinish != null){
			onFinish(result);
		}
		base.OnLoad();
	}

	public override void OnError(object message)
	{
		if(onError != null){
			onError();
		}
		base.OnError(message);
	}
}
