using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One product of the shop list: its name, price and currency, and a buy button that asks the list
/// to buy it.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public IShopListView ListView { get; set; }

	ShopProductData data;

	/// <summary>The product image is art of the bundles; the item shows the layout's own sprite.</summary>
	public void CreateImage()
	{
	}

	public void SetShopProductData(ShopProductData itemData, Dictionary<string, UIAtlas> atlasDic)
	{
		data = itemData;
		setLabel("Label_name", itemData.name);
		setLabel("Label_price", itemData.price.ToString());
		setLabel("Label_cost", Messages.get(LocationEntityBase<Lobby_Shop>.getInstance().transform, "ShopItem.CostType_" + itemData.costType));
		bind("btn_buy", OnBuy);
	}

	void setLabel(string path, string text)
	{
		Transform t = transform.Find(path);
		UILabel label = t != null ? t.GetComponent<UILabel>() : null;
		if (label != null) label.text = text;
	}

	void bind(string path, EventDelegate.Callback callback)
	{
		Transform t = transform.Find(path);
		if (t == null) return;
		UIButton button = t.GetComponent<UIButton>() ?? t.gameObject.AddComponent<UIButton>();
		button.onClick.Clear();
		EventDelegate.Add(button.onClick, callback);
	}

	void OnBuy()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		ListView.ExecBuyItem(data);
	}
}
