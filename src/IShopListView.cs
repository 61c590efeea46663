/// <summary>
/// The shop list as its items see it: an item asks it to buy the item's product.
/// </summary>
public interface IShopListView
{
	void ExecBuyItem(ShopProductData itemData);
}
