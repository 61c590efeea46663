using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;

public class JsonData_GetShopProductList : JsonData {}
public class JsonData_BuyShopItem : JsonData {}

/// <summary>
/// A product of a shop: its price and currency (costType), how it is laid out in the list, and
/// the period it is sold in.
/// </summary>
[Serializable]
public class ShopProductData : ISetting
{
	public int id { get; set; }
	public string name { get; set; }
	public int costType { get; set; }
	public int price { get; set; }
	public int layoutType { get; set; }
	public MyDateTime startDate { get; set; }
	public MyDateTime endDate { get; set; }
}

/// <summary>
/// ショップ商品一覧 (API GetShopProductList): the products of shop shopId, given to onFinish.
/// </summary>
public class LoadJsons_GetShopProductList : ILoadJsonUserNlib<JsonData_GetShopProductList, ShopProductData>
{
	public Action<List<ShopProductData>> onFinish;
	public string shopId = "0";

	public override string getMyApiName(){ return ApiTarget.Name.GetShopProductList.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("shop_id", shopId);
		return param;
	}

	public override void OnLoad()
	{
		if(onFinish != null){
			onFinish(GetAll().Values.ToList());
		}
		base.OnLoad();
	}
}

/// <summary>
/// ショップ購入 (API BuyShopItem): buys product shop_product_id. data_status tells why a purchase
/// was refused (271001 max_item, 271002 max_inventory, 271011 cost_short, 271012 limit_buy_item).
/// </summary>
public class LoadJsons_BuyShopItem : ILoadJsonUserNlib<JsonData_BuyShopItem, ShopProductData>
{
	public int shop_product_id;
	public int data_status;

	public override string getMyApiName(){ return ApiTarget.Name.BuyShopItem.ToString(); }

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		var param = new Dictionary<string, object>();
		param.Add("shop_product_id", shop_product_id);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
		base.OnDataStatus(status);
	}

	/// <summary>A product bought changes the stones and the boxes: both are loaded again.</summary>
	public override void OnLoad()
	{
		if(data_status == 0){
			LoadStreamPolling.Create<LoadJsons_OwnerProfile>(LoadJsons_OwnerProfile.GetInstance() as LoadJsons_OwnerProfile);
			MonsterManager.Reload();
		}
		base.OnLoad();
	}

	/// <summary>The product bought, or null when the answer held none.</summary>
	public ShopProductData getResult()
	{
		ShopProductData v;
		return GetAll().TryGetValue("0", out v) ? v : GetAll().Values.FirstOrDefault();
	}
}
