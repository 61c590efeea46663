using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop and the purchase from the program's start on the server stand-in: the shop footer lists the products and
/// buys one with crystals; the purchase screen lists the paid products, its history and legal pages; the store
/// stand-in never completes a payment; the buy refusals and the age/monthly cap rule.
/// </summary>
public class ShopTests : GameTest
{
	static Lobby_Shop Shop { get { return LocationEntityBase<Lobby_Shop>.getInstance(); } }

	static void OpenShop()
	{
		EnterLobby();
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_07"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Shop>() && Shop.GetComponentsInChildren<ShopItem>().Length == 4, 600));
	}

	static GameObject Item(int index) { return Shop.GetComponentsInChildren<ShopItem>().First(c => c.name == string.Format("item_{0:0000}", index)).gameObject; }

	/// <summary>Presses the buy button of product index and waits for the result dialog; its texts (title, message, button), then closes it.</summary>
	static string Buy(int index)
	{
		UICamera.Tap(Item(index).transform.Find("btn_buy").gameObject);
		return CloseDialog();
	}

	static string CloseDialog()
	{
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		GameObject submit = DialogController.getInstance().button(DialogController.selector.submit);
		string text = Label(DialogController.getInstance(), "title") + "|" + Label(DialogController.getInstance(), "message") + "|" + submit.GetComponentInChildren<UILabel>().text;
		UICamera.Tap(submit);
		EngineLoop.RunFrames(2);
		return text;
	}

	[Fact]
	public void ShopListsProductsAndBuysWithCrystals()
	{
		OpenShop();
		Assert.Equal("Stamina Drink", Label(Item(0).transform, "Label_name"));
		Assert.Equal("5", Label(Item(0).transform, "Label_price"));
		Assert.Equal("Crystals", Label(Item(0).transform, "Label_cost"));
		Assert.Equal("所持緋水晶 50", Label(Shop.transform.Find("Possession"), "Label_point1"));

		Assert.Equal("Shop|You bought Stamina Drink.|OK", Buy(0));
		Assert.Equal("所持緋水晶 45", Label(Shop.transform.Find("Possession"), "Label_point1"));
		var p = GameServer.Server.State;
		Assert.Equal(45, (int)p.Profile["freePoint"]);
		Assert.Equal(1, (int)p.List("items").Cast<LitJson.JsonData>().First(x => (string)x["item_id"] == "300003")["num"]);
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stone") == "45", 600));

		// A crystal spent on stamina away from the shop: shown again, the shop shows the crystals held now and a buy
		// takes from them.
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_01"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 600));
		UICamera.Tap(Part("btn_stamina"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stone") == "44", 600));
		CloseDialog();
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_07"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Shop>(), 600));
		Assert.Equal("所持緋水晶 44", Label(Shop.transform.Find("Possession"), "Label_point1"));
		Buy(0);
		Assert.Equal("所持緋水晶 39", Label(Shop.transform.Find("Possession"), "Label_point1"));
	}

	[Fact]
	public void BuyRefusalsShowTheirStatusAndANullResultTheCommonError()
	{
		OpenShop();
		var p = GameServer.Server.State;
		Assert.Equal("Shop|You bought Training Pill x3.|OK", Buy(1));
		Assert.Equal("Cannot buy|You have bought this item as often as allowed.|OK", Buy(1));
		p.List("items").Cast<LitJson.JsonData>().First(x => (string)x["item_id"] == "300001")["num"] = 99;
		p.Data["shop_bought"]["2"] = 0;
		Assert.Equal("Cannot buy|You hold the most of this item.|OK", Buy(1));
		p.Profile["maxInventory"] = 2;
		Assert.Equal("Cannot buy|Your card box is full.|OK", Buy(2));
		p.Profile["maxInventory"] = 100;
		Assert.Equal("Cannot buy|You do not have enough crystals.|OK", Buy(3));
		Assert.Equal(40, (int)p.Profile["freePoint"]);
		Assert.Equal(2, p.List("monsters").Count);
		Assert.Equal("所持緋水晶 40", Label(Shop.transform.Find("Possession"), "Label_point1"));

		// A product the server no longer has: no row comes back, and the common error shows.
		p.Data["shop_products"] = new LitJson.JsonData();
		p.Data["shop_products"].SetJsonType(LitJson.JsonType.Array);
		Assert.Equal("通信エラー|処理できませんでした。|OK", Buy(0));
		Assert.Equal(40, (int)p.Profile["freePoint"]);
	}

	static PurchaseSelectProduct Products { get { return LocationEntityBase<PurchaseSelectProduct>.getInstance(); } }

	/// <summary>
	/// From the lobby home, the header's crystal button opens the purchase on its product list; the server holds the
	/// player's payments of this month (yen).
	/// </summary>
	static void OpenPurchase(int periodPaymentPrice = 0)
	{
		GameServer.Server.Start();
		GameServer.Server.State.Profile["periodPaymentPrice"] = periodPaymentPrice;
		EnterLobby();
		Thread.Sleep(500);
		UICamera.Tap(LocationEntityBase<Lobby>.getInstance().transform.Find("user_profile/stone_text/button").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseSelectProduct>() && Products.transform.Find("grid/product_3") != null, 600));
	}

	/// <summary>Presses the product (and the age band when the question comes), then closes the dialog.</summary>
	static string PayFor(string product, string age = null)
	{
		UICamera.Tap(Products.transform.Find("grid/" + product).gameObject);
		if (age != null) {
			Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseConfirmAge>() && LocationEntityBase<PurchaseConfirmAge>.getInstance().transform.Find(age) != null, 600));
			UICamera.Tap(LocationEntityBase<PurchaseConfirmAge>.getInstance().transform.Find(age).gameObject);
		}
		return CloseDialog();
	}

	[Fact]
	public void PurchaseListsPaidProductsNeverCompletesAPaymentAndOpensHistoryAndLegalPages()
	{
		OpenPurchase(20000);
		Assert.Equal("360 crystals", Label(Products.transform.Find("grid/product_2"), "Label_name"));
		Assert.Equal("600", Label(Products.transform.Find("grid/product_2"), "Label_price"));

		// The first payment asks the age first (20 and over: no monthly cap); the store stand-in then answers unpaid:
		// the failed dialog, no crystals, no payment counted.
		Assert.Equal("Purchase|The purchase was not completed.|OK", PayFor("product_2", "btn_over20"));
		Assert.Equal(0, (int)GameServer.Server.State.Profile["paidPoint"]);
		Assert.Equal(20000, Purchase.PeriodPaymentPrice);

		UICamera.Tap(Products.transform.Find("btn_history").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseHistory>() && LocationEntityBase<PurchaseHistory>.getInstance().GetComponentInChildren<ShopHistoryMenu>() != null, 600));
		ShopHistoryMenu menu = LocationEntityBase<PurchaseHistory>.getInstance().GetComponentInChildren<ShopHistoryMenu>();
		Assert.True(EngineLoop.RunUntil(() => menu.transform.Find("scroll_view/grid/row_001") != null, 600));
		Assert.Equal("50", Label(menu.transform.Find("possession"), "num_Label"));
		Assert.Equal("1ページ", Label(menu, "text_page"));
		Assert.Equal("Premium Gacha", Label(menu.transform.Find("scroll_view/grid/row_000"), "name"));
		Assert.False(menu.transform.Find("btn_next").gameObject.activeSelf);

		UICamera.Tap(menu.transform.Find("btn_Law").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_ShopLaw>() && LocationEntityBase<Lobby_ShopLaw>.getInstance().GetComponentInChildren<WebViewObject>() != null, 600));
		Assert.Contains("shop_law.html", LocationEntityBase<Lobby_ShopLaw>.getInstance().GetComponentInChildren<WebViewObject>().url);
		UICamera.Tap(LocationEntityBase<Lobby_ShopLaw>.getInstance().transform.Find("btn_close").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Lobby_ShopLaw>() == null, 600));

		// The footer's back leaves the history for the product list.
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseSelectProduct>() && !Frame.getAdditionStateInstance<LLState_PurchaseHistory>().isActive(), 600));

		// Closing the purchase brings the home screen back.
		UICamera.Tap(LocationEntityBase<Purchase>.getInstance().transform.Find("btn_close").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Purchase>() == null && Shown<LLState_Lobby_Home>(), 600));
		Assert.Null(LocationEntityBase<PurchaseSelectProduct>.getInstance());
	}

	[Fact]
	public void TheAgeAnsweredBeforeTheFirstPaymentPicksTheMonthlyCap()
	{
		OpenPurchase(4500);
		Assert.Equal("Purchase|Your purchases this month (4,500 yen) would pass the monthly limit for your age.|OK", PayFor("product_2", "btn_under16"));
		Assert.Equal(PaymentControll.SelectAge.under16, LocationEntityBase<Purchase>.getInstance().GetAge());
		// Answered once: the next payment asks no more.
		Assert.Equal("Purchase|The purchase was not completed.|OK", PayFor("product_1"));
		Assert.Null(LocationEntityBase<PurchaseConfirmAge>.getInstance());
		Assert.Equal(0, (int)GameServer.Server.State.Profile["paidPoint"]);
	}

	[Fact]
	public void HistoryPagesByHundredsAndThePurchaseTabShowsNoHistory()
	{
		OpenPurchase();
		var used = GameServer.Server.State.List("point_used_history");
		for (int i = 0; i < 148; i++) {
			var row = new LitJson.JsonData();
			row["date"] = "2026-12-10 00:00:00";
			row["itemName"] = "use " + i;
			row["paidPoint"] = 0;
			row["freePoint"] = 1;
			used.Add(row);
		}
		UICamera.Tap(Products.transform.Find("btn_history").gameObject);
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<PurchaseHistory>.getInstance() != null && LocationEntityBase<PurchaseHistory>.getInstance().GetComponentInChildren<ShopHistoryMenu>() != null, 600));
		ShopHistoryMenu menu = LocationEntityBase<PurchaseHistory>.getInstance().GetComponentInChildren<ShopHistoryMenu>();
		Func<int> rows = () => menu.transform.Find("scroll_view/grid").childCount - 1;
		Assert.True(EngineLoop.RunUntil(() => rows() == 100, 600));
		Assert.Equal("use 147", Label(menu.transform.Find("scroll_view/grid/row_000"), "name"));
		Assert.Equal("1ページ", Label(menu, "text_page"));
		Assert.False(menu.transform.Find("btn_back").gameObject.activeSelf);

		UICamera.Tap(menu.transform.Find("btn_next").gameObject);
		Assert.True(EngineLoop.RunUntil(() => rows() == 50, 600));
		Assert.Equal("2ページ", Label(menu, "text_page"));
		Assert.Equal("use 47", Label(menu.transform.Find("scroll_view/grid/row_000"), "name"));
		Assert.False(menu.transform.Find("btn_next").gameObject.activeSelf);
		UICamera.Tap(menu.transform.Find("btn_back").gameObject);
		Assert.True(EngineLoop.RunUntil(() => rows() == 100, 600));
		Assert.Equal("1ページ", Label(menu, "text_page"));

		// No paid purchase ever completed: the purchase tab has no rows.
		UICamera.Tap(menu.transform.Find("tub_02").gameObject);
		Assert.True(EngineLoop.RunUntil(() => menu.transform.Find("Label_no_history").gameObject.activeSelf, 600));
		Assert.Equal("No history", Label(menu, "Label_no_history"));
		Assert.False(menu.transform.Find("scroll_view").gameObject.activeSelf);

		// One tab is on: the first again shows its list, and a press on the lit tab keeps it.
		Assert.False(menu.transform.Find("tub_01").GetComponent<UIToggle>().value);
		UICamera.Tap(menu.transform.Find("tub_01").gameObject);
		UICamera.Tap(menu.transform.Find("tub_01").gameObject);
		Assert.True(EngineLoop.RunUntil(() => menu.transform.Find("scroll_view").gameObject.activeSelf, 600));
		Assert.True(menu.transform.Find("tub_01").GetComponent<UIToggle>().value);
		Assert.False(menu.transform.Find("tub_02").GetComponent<UIToggle>().value);
	}
}
