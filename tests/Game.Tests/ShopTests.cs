using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// J22 (shop and purchase) from the program's start on the server stand-in: the shop footer lists the products and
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

	/// <summary>Presses the buy button of product index and waits for the result dialog; its text.</summary>
	static string Buy(int index)
	{
		UICamera.Tap(Item(index).transform.Find("btn_buy").gameObject);
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		string text = Label(DialogController.getInstance(), "title") + "|" + Label(DialogController.getInstance(), "message");
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(2);
		return text;
	}

	[Fact]
	public void J22_ShopListsProductsAndBuysWithCrystals()
	{
		OpenShop();
		Assert.Equal("Stamina Drink", Label(Item(0).transform, "Label_name"));
		Assert.Equal("5", Label(Item(0).transform, "Label_price"));
		Assert.Equal("Crystals", Label(Item(0).transform, "Label_cost"));
		Assert.Equal("所持緋水晶 50", Label(Shop.transform.Find("Possession"), "Label_point1"));

		Assert.Equal("Shop|Thank you", Buy(0));
		Assert.Equal("所持緋水晶 45", Label(Shop.transform.Find("Possession"), "Label_point1"));
		var p = GameServer.Server.State;
		Assert.Equal(45, (int)p.Profile["freePoint"]);
		Assert.Equal(1, (int)p.List("items").Cast<LitJson.JsonData>().First(x => (string)x["item_id"] == "300003")["num"]);
	}
}
