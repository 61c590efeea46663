/*
 * Builds a shop's product list in a scroll view, with variants that lay products out using an NGUI
 * grid or table. ShopListBase requests the product list for shopId and becomes ready once it
 * arrives. It then builds one ShopItem for each product that is within its date range and has a
 * known layout prefab. Buying starts a purchase loader plus a queued check that shows a result
 * dialog when it finishes; on success it lowers the shown paid or rare point count locally. The
 * paid count is refreshed from the owner profile at layout time and again whenever the object is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopListUIGrid : ShopListBase<ShopItem> {

	private UIGrid listGrid;

	protected override Transform initListView(Transform listView) {
		listGrid = listView.GetComponentInChildren<UIGrid>();
		return listGrid != null ? listGrid.transform : null;
	}

	/// <summary>
	/// Asks for a sorted reposition. The flag stays false until the grid calls OnRepositionGrid
	/// when it is done.
	/// </summary>
	protected override void uiReposition() {
		listGrid.sorted = true;
		gridRepositionFinish = false;
		listGrid.onReposition = OnRepositionGrid;
		listGrid.repositionNow = true;
	}
}

public class ShopListUITable : ShopListBase<ShopItem> {

	private UITable listTable;

	protected override Transform initListView(Transform listView) {
		listTable = listView.GetComponentInChildren<UITable>();
		return listTable != null ? listTable.transform : null;
	}

	protected override void uiReposition() {
		listTable.sorted = true;
		gridRepositionFinish = false;
		listTable.onReposition = OnRepositionGrid;
		listTable.repositionNow = true;
	}
}

public abstract class ShopListBase<T> : ScrollViewBase, IShopListView where T : ShopItem {

	/// <summary>
	/// These values match ShopProductData.costType and choose which shown balance a purchase
	/// lowers. dummy lowers neither.
	/// </summary>
	public enum CostType {
		dummy = 0,
		paid,
		rare
	}

	/// <summary>
	/// The shop whose products getListStart requests. Attach_ShopId replaces it.
	/// </summary>
	protected string shopId = "0";

	protected UILabel label_point1;
	protected UILabel label_point2;

	protected List<ShopProductData> shopList;
	private int paidPoint;
	private int rarePoint;
	private int builtCount;

	private LoadJsons_GetShopProductList loadJsons;

	/// <summary>
	/// Indexed by a product's layoutType. Index 0 holds no name, so a layoutType of 0 never gets a
	/// prefab.
	/// </summary>
	protected static string[] layoutPrefabList = new string[]{
		null,
		// レイアウト１
		"window",
		// レイアウト２
		"item_b_00",
	};

	/// <summary>
	/// Building waits until the list root exists and the product list has arrived.
	/// </summary>
	protected override bool IsReady {
		get {
			return listOrigin != null && shopList != null;
		}
	}

	protected override void settingList() {}

	protected override void resettingList() {}

	// 表示はこの中身参照の形で（layoutTypeで見る）
	public void CreateDetail(ShopProductData itemData){

		// The detail prefab is placed next to this list under the same parent, and the list itself
		// is hidden.
		GameObject prefab;
		if (getPrefabWithLayoutType(itemData.layoutType, out prefab)) {
			GameObject bannerT = Instantiate(prefab) as GameObject;
			SetParent(bannerT, this.transform.parent);
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	public void ExecBuyItem(ShopProductData itemData){
		LoadJsons_BuyShopItem api = gameObject.GetComponent<LoadJsons_BuyShopItem>();
		if ( api != null ) {
			Destroy( api );
		}
		api = gameObject.AddComponent<LoadJsons_BuyShopItem>();
		api.shop_product_id = itemData.id;

		// The queued check polls the loader until it reports loaded, then handles the result.
		QueboxCollection.createQueboxAndAddQue("ExecBuyItem", ()=>{
			return api.isLoaded();
		}, ()=>{
			buyItemDelegate(api, itemData);
		});
	}

	protected override void initLayout(Transform root) {
		label_point1 = findChildComponent<UILabel>( root, "Possession/Label_point1");
		label_point2 = findChildComponent<UILabel>( root, "Possession/Label_point2");
		setPossessionPoint();
	}

	/// <summary>Shown again (another visit): the possession shows the profile's stones now, and a buy subtracts from them.</summary>
	void OnEnable() {
		if (label_point1 != null) setPossessionPoint();
	}

	protected void setPossessionPoint() {
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		if(profile != null) {
			setPaidPoint(profile.totalPaidPoint);
		}
	}

	protected void setPaidPoint( int point ) {
		label_point1.text =  Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Shop.PaidPointPossession", point);
		paidPoint = point;
	}

	protected void setRarePoint( int point ) {
		label_point2.text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "Shop.RarePointPossession", point);
		rarePoint = point;
	}

	protected override void createListItem() {
		
		if (shopList == null) return;

		T item;
		ShopProductData itemData;
		GameObject prefab;
		// Starts after the last product already visited, so a call adds only products not built yet. Skipped products
		// still use up their index, which keeps item names matching shopList positions.
		if (items.Count == 0) builtCount = 0;
		for (int i = builtCount; i < shopList.Count; i++) {
			itemData = shopList[i];

			// 開催期間がないものをスキップ
			if (!checkDateTime(itemData.startDate, itemData.endDate)) continue;

			if (!getPrefabWithLayoutType(itemData.layoutType, out prefab)) {
				continue;
			}

			item = this.createChildObject<T>( prefab, string.Format("item_{0:0000}", i) );
			item.ListView = this;
			item.CreateImage();
			item.SetShopProductData( itemData, atlasDic );
		}
		// Marks every current product as visited, so a later call adds only products appended
		// after this point.
		builtCount = shopList.Count;
		refreshUIPanelStatic();
	}

	/// <summary>
	/// A null result shows the generic error. Every message resource is a comma-separated
	/// "title,message,button" and needs at least three parts.
	/// </summary>
	protected virtual void buyItemDelegate(LoadJsons_BuyShopItem api, ShopProductData itemData) {

		string message = null;
		var result = api.getResult();
		if(result == null) {
			message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "ILoadJsonUserNlib.getMessage");
			var messages = message.Split(',');
			showDialog(new string[]{messages[0], messages[1]},
				new DialogController.Customize() {
					text = messages[2], action = () => {DialogController.setActive(false);},
			});
			return;
		}
		
		// Status 0 means success. The listed error codes map to specific purchase messages, and
		// any other code maps to the generic message.
		switch (api.data_status) {
		case 0:
			message = Messages.get(LocationEntityBase<Lobby_Shop>.getInstance().transform, "Lobby_Shop.BuyShopItem_Complete", result.name);
			break;
		case 271001:
			message = Messages.get(LocationEntityBase<Lobby_Shop>.getInstance().transform, "LoadJsons_BuyShopItem.max_item");
			break;
		case 271002:
			message = Messages.get(LocationEntityBase<Lobby_Shop>.getInstance().transform, "LoadJsons_BuyShopItem.max_inventory");
			break;
		case 271011:
			message = Messages.get(LocationEntityBase<Lobby_Shop>.getInstance().transform, "LoadJsons_BuyShopItem.cost_short");
			break;
		case 271012:
			message = Messages.get(LocationEntityBase<Lobby_Shop>.getInstance().transform, "LoadJsons_BuyShopItem.limit_buy_item");
			break;
		default:
			message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "ILoadJsonUserNlib.getMessage");
			break;
		}
		
		// Balances are lowered locally, from the last shown value, only when the purchase
		// succeeds.
		if (api.data_status == 0) {
			switch(itemData.costType){
			case (int)CostType.paid:
				setPaidPoint(paidPoint - itemData.price);
				break;
			case (int)CostType.rare:
				setRarePoint(rarePoint - itemData.price);
				break;
			}
		}

		if (message != null) {
			var messages = message.Split(',');
			showDialog(new string[]{messages[0], messages[1]},
				new DialogController.Customize() {
					text = messages[2], action = () => {DialogController.setActive(false);},
			});
		}
	}

	protected override void getListStart() {

		// Clearing the list makes IsReady false until the new loader's onFinish delivers the
		// products.
		shopList = null;

		if( loadJsons != null ) {
			Destroy(loadJsons);
			loadJsons = null;
		}
		loadJsons = gameObject.AddComponent<LoadJsons_GetShopProductList>();
		loadJsons.shopId = shopId;
		loadJsons.onFinish = getShopProductListDelegate;
	}

	private void getShopProductListDelegate( List<ShopProductData> value ) {
		shopList = value;
	}

	private bool getPrefabWithLayoutType(int layoutType, out GameObject prefab){
		
		// 見つからないのOR名前が登録されてないものはエラー
		if (layoutType < 0 || layoutPrefabList.Length <= layoutType) {
			prefab = null;
			return false;
		}
		
		var name = layoutPrefabList[layoutType];
		if(string.IsNullOrEmpty(name)){
			prefab = null;
			return false;
		}
		
		// For example, layoutType 2 names "item_b_00", which is then looked up among the loaded
		// objects. A name that has not been loaded also returns false.
		return objectDic.TryGetValue(name, out prefab);
	}
	private void Attach_ShopId(VALVORIASendMessageTelegram arg) {
		if (arg == null || null == arg.gameObject) {
			return;
		}
		
		shopId = arg.Parameter;
	}
}
