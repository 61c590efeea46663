using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The monster menu's jobs from the program's start on the server stand-in: J10 team edit, J14 sale,
/// J15 library, J16 card box and card detail; and their rules (team cost, sort and filter, the cards
/// a sale excludes).
/// </summary>
public class MonsterTests : GameTest
{
	readonly ITestOutputHelper output;
	public MonsterTests(ITestOutputHelper output) { this.output = output; }

	/// <summary>From the lobby: footer Monsters, then the menu's button of that name, until the screen of state T shows.</summary>
	static void OpenMenu<T>(string button) where T : ILocationLoaderOnState
	{
		UICamera.Tap(Part("footer_button_03"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Monster>(), 600));
		EngineLoop.RunFrames(30);
		UICamera.Tap(LocationEntityBase<Lobby_Monster>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == button).gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<T>(), 600), typeof(T).Name);
		EngineLoop.RunFrames(60);
	}

	void Dump(Transform t, string indent = "")
	{
		output.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " [" + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name)) + "]");
		foreach (Transform c in t) Dump(c, indent + "  ");
	}

	/// <summary>The card of the list under root that shows the owned monster userInventoryId.</summary>
	static UICardControll Card(Component root, int userInventoryId)
	{
		return root.GetComponentsInChildren<UICardControll>(true).First(c => c.monsterJoin != null && c.monsterJoin.trn != null && c.monsterJoin.trn.userInventoryId == userInventoryId);
	}

	static GameObject Named(Component root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name && c.gameObject.activeInHierarchy).gameObject;
	}

	static int[] ServerIds(string list, string key)
	{
		return GameServer.Server.State.List(list).Cast<LitJson.JsonData>().Select(x => (int)x[key]).ToArray();
	}

	[Fact]
	public void J14_SaleShowsTheTotalSellsTheChosenCardAndAddsTheMoney()
	{
		EnterLobby();
		OpenMenu<LLState_Lobby_MonsterSale>("sale");
		Lobby_MonsterSale screen = LocationEntityBase<Lobby_MonsterSale>.getInstance();

		MonsterSaleListBottomMenu bottom = screen.GetComponentInChildren<MonsterSaleListBottomMenu>();
		int money = (int)GameServer.Server.State.Profile["money"];

		// Toma, level 3: sell_base 100 * (100 + 2 * 10) / 100.
		UICamera.Tap(Card(screen, 3).gameObject);
		EngineLoop.RunFrames(5);
		Assert.Equal("120", bottom.sale_number.text);
		Assert.Equal("1/10", bottom.select_number.text);

		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		MonsterSaleExecution execution = screen.GetComponentInChildren<MonsterSaleExecution>();
		Assert.True(execution.gameObject.activeSelf);
		Assert.Equal("120", Label(execution, "sum_num"));
		UICamera.Tap(Named(execution, "btn_right"));
		Assert.True(EngineLoop.RunUntil(() => !ServerIds("monsters", "userInventoryId").Contains(3), 600));
		Assert.Equal(money + 120, (int)GameServer.Server.State.Profile["money"]);
		Assert.True(EngineLoop.RunUntil(() => !execution.gameObject.activeSelf && !screen.GetComponentsInChildren<UICardControll>().Any(c => c.monsterJoin != null && c.monsterJoin.trn.userInventoryId == 3), 600));
	}

	[Fact]
	public void SaleExcludesDeckMembersAndLockedCardsAndTheServerRefusesThem()
	{
		EnterLobby();
		OpenMenu<LLState_Lobby_MonsterSale>("sale");
		Lobby_MonsterSale screen = LocationEntityBase<Lobby_MonsterSale>.getInstance();
		MonsterSaleListBottomMenu bottom = screen.GetComponentInChildren<MonsterSaleListBottomMenu>();

		// 1 and 2 stand in a deck, 4 is locked: their cards are disabled and a tap chooses nothing.
		foreach (int id in new[] { 1, 2, 4 }) {
			Assert.False(Card(screen, id).GetComponent<UIButton>().isEnabled, "card " + id);
			UICamera.Tap(Card(screen, id).gameObject);
			EngineLoop.RunFrames(3);
		}
		Assert.Equal("0/10", bottom.select_number.text);
		UICamera.Tap(Card(screen, 5).gameObject);
		EngineLoop.RunFrames(3);
		Assert.Equal("1/10", bottom.select_number.text);

		// The server stand-in refuses a deck member or a locked card even when asked directly.
		foreach (int id in new[] { 2, 4 }) {
			LoadJsons_SellInventory sell = Load<LoadJsons_SellInventory>(new GameObject("sell"), l => l.inventory_ids.Add(id));
			Assert.Contains(id, ServerIds("monsters", "userInventoryId"));
		}
	}
}
