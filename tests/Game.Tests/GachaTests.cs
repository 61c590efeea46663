using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The gacha from the program's start on the server stand-in: the footer's gacha screen lists the stand-in's gachas,
/// a draw asks first, takes the price and shows the card it added to the box, one more draws again, the profile follows
/// the balance, the detail lists the prizes; and the draw's rules: the warning statuses of GachaMain, a gacha id of 0,
/// the stone shop when the stones fall short (billing answers unpaid).
/// </summary>
public class GachaTests : GameTest
{
	static GachaTopMenu Menu { get { return GachaTopMenu.getInstance(); } }

	static GameObject MenuPart(string name) { return Menu.transform.Find(name).gameObject; }

	static string DialogText(string part)
	{
		return DialogController.getInstance().GetComponentsInChildren<UILabel>(true).First(c => c.name == part).text;
	}

	static void Press(DialogController.selector s)
	{
		UICamera.Tap(DialogController.getInstance().button(s));
	}

	/// <summary>The master ids of the cards in the stand-in's box.</summary>
	static string[] Box()
	{
		var p = GameServer.Server.State;
		return p.List("monsters").Cast<LitJson.JsonData>().Concat(p.List("equips").Cast<LitJson.JsonData>()).Select(c => c["mstId"].ToString()).ToArray();
	}

	/// <summary>The footer's gacha button, until the gacha screen shows its pages.</summary>
	static void EnterGacha()
	{
		EnterLobby();
		UICamera.Tap(Part("footer_button_04"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>() && Menu != null && Menu.gameObject.activeInHierarchy, 600));
	}

	/// <summary>Taps through the draw's animation until the drawn card's detail shows; its master id.</summary>
	static string DrawnCard()
	{
		CardDetailBase detail = null;
		Assert.True(EngineLoop.RunUntil(() => {
			EngineLoop.Tap(new Vector3(10f, 10f, 0f));
			GachaResult result = Object.FindObjectOfType<GachaResult>();
			detail = result != null && result.cardDetailRoot != null ? result.cardDetailRoot.GetComponentInChildren<CardDetailBase>() : null;
			return detail != null && detail.gameObject.activeInHierarchy && detail.monsterJoin != null;
		}, 1200));
		EngineLoop.RunFrames(10);
		// The card as the card box shows it.
		Assert.Equal(detail.monsterJoin.mst.name, Label(detail, "name"));
		Assert.Equal("Lv.1", Label(detail, "active_skill_Lv"));
		return detail.monsterJoin.mst.index.ToString();
	}

	[Fact]
	public void DrawFromTheFooterAddsTheCardTakesTheStonesAndDrawsOneMore()
	{
		EnterGacha();
		Assert.Equal("Premium Gacha", Label(MenuPart("tub_premium_01").transform, "Label"));
		Assert.Equal("Friend Point Gacha", Label(MenuPart("tub_friend_02").transform, "Label"));
		Assert.EndsWith("×25", Label(MenuPart("btn_gasha").transform, "Label"));
		Assert.Equal("50", Label(ParameterUserProfile.instance, "stone"));
		string[] box = Box();

		UICamera.Tap(MenuPart("btn_gasha"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		Assert.Equal("Draw once for 25 crystals? (you have 50)", DialogText("message"));
		Press(DialogController.selector.yes);
		string first = DrawnCard();
		Assert.Equal(box.Append(first).OrderBy(c => c), Box().OrderBy(c => c));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stone") == "25", 600));

		// Back from the card offers one more; it draws again from the result screen.
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("Draw again for 25 crystals? (uses 25; you have 25)", DialogText("message"));
		Press(DialogController.selector.yes);
		string second = DrawnCard();
		Assert.Equal(box.Append(first).Append(second).OrderBy(c => c), Box().OrderBy(c => c));
		Assert.Equal(0, (int)GameServer.Server.State.Profile["freePoint"]);

		// One more with too few crystals offers the stone shop and waits for the answer.
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Press(DialogController.selector.yes);
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog && DialogText("message") == "You have too few crystals. Buy some?", 60));
		EngineLoop.RunFrames(30);
		Assert.Null(Frame.getAdditionStateInstance<LLState_Purchase>());
		Press(DialogController.selector.no);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>() && Frame.getAdditionStateInstance<LLState_Lobby_GachaResult>() == null && !Menu.lotteryButtonOn, 600));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stone") == "0", 600));

		// The detail shows the gacha's page and lists its prizes: chance per rarity, then the cards.
		UICamera.Tap(MenuPart("btn_details_confirmation"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_GachaDetail>(), 600));
		GachaTopDetail prizes = LocationEntityBase<Lobby_GachaDetail>.getInstance().GetComponentInChildren<GachaTopDetail>();
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<Lobby_GachaDetail>.getInstance().GetComponentInChildren<WebViewObject>() != null, 600));
		Assert.Contains("gacha_detail.html", LocationEntityBase<Lobby_GachaDetail>.getInstance().GetComponentInChildren<WebViewObject>().url);
		Assert.True(EngineLoop.RunUntil(() => prizes.transform.Find("grid").childCount == 4, 600));
		Assert.Equal("Premium Gacha", Label(prizes, "Label_title"));
		Assert.Equal(new[] { "Yuna", "Kiri", "Ayame" }, prizes.transform.Find("grid").GetComponentsInChildren<UILabel>().Where(c => c.name == "Label_name").Select(c => c.text));
		Assert.Equal(new[] { "33.33 %", "33.33 %", "33.33 %" }, prizes.transform.Find("grid_probability").GetComponentsInChildren<UILabel>().Where(c => c.name == "Label_probability").Select(c => c.text));
	}

	/// <summary>Home and back to the gacha screen (the footer takes a tap each 0.5 s); the screen asks the list again.</summary>
	static void ReenterGacha()
	{
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_01"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 600));
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_04"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>() && Menu.gameObject.activeInHierarchy && !Menu.lotteryButtonOn, 600));
	}

	[Fact]
	public void DrawWarningsShowTheirDialogsAndTakeNothingAndGachaZeroIsIgnored()
	{
		EnterGacha();
		var profile = GameServer.Server.State.Profile;
		var gacha = GameServer.Server.State.List("gachas")[0];

		// A gacha id of 0 has nothing to draw: no dialog, no request.
		Menu.SendMessage("Event_Select_Lottery", new Gachasetting { gachaId = 0, costType = GachaType.Stone, cost = 25, dischargeNumber = 1, name = "none" });
		EngineLoop.RunFrames(30);
		Assert.False(DialogController.IsActiveDialog);
		Assert.DoesNotContain(GameServer.Server.Log.ToArray(), c => c.StartsWith("GachaMain"));

		// Each status the stand-in answers from its state: box full (211001), price short (211002), gacha over (211003).
		var cases = new (System.Action spoil, System.Action mend, string title, string message)[] {
			(() => profile["maxInventory"] = GameServer.Server.State.List("monsters").Count, () => profile["maxInventory"] = 100, "Card box", "Your card box is full. Make room and draw again."),
			(() => profile["freePoint"] = 10, () => profile["freePoint"] = 50, "Cost", "You have too little to pay for this draw."),
			(() => gacha["gachaId"] = 9, () => gacha["gachaId"] = 1, "Gacha", "This gacha is over."),
		};
		string[] box = Box();
		foreach (var c in cases) {
			c.spoil();
			UICamera.Tap(MenuPart("btn_gasha"));
			Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
			Press(DialogController.selector.yes);
			Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog && DialogText("title") == c.title, 600), c.title);
			Assert.Equal(c.message, DialogText("message"));
			Press(DialogController.selector.submit);
			EngineLoop.RunFrames(30);
			Assert.False(DialogController.IsActiveDialog);
			Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_GachaResult>());
			c.mend();
			Assert.Equal(box, Box());
			Assert.Equal(50, (int)profile["freePoint"]);
			ReenterGacha();
		}
	}

	[Fact]
	public void PluralDrawListsItsCardsThenShortBalancesOfferTheirShopsAndTheStoneShopSellsNothing()
	{
		EnterGacha();
		var profile = GameServer.Server.State.Profile;
		profile["freePoint"] = 20;
		string[] box = Box();

		// The friend point page offers one draw (50) and two (100); two draws list both cards.
		UICamera.Tap(MenuPart("tub_friend_02"));
		Assert.Equal("フレンドP ×100", Label(MenuPart("btn_gasha_point_02").transform, "point_02"));
		Assert.Equal("2連ガシャを引く", Label(MenuPart("btn_gasha_point_02").transform, "gasha_label_02"));
		UICamera.Tap(MenuPart("btn_gasha_point_02"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		Assert.Equal("Needs 100 friend points: draw 2 times for 100? (you have 120)", DialogText("message"));
		Press(DialogController.selector.yes);

		// Each new card opens its detail (back goes on); the list's OK then offers one more.
		Assert.True(EngineLoop.RunUntil(() => {
			GachaResult result = Object.FindObjectOfType<GachaResult>();
			GachaResultList list = result != null ? result.GetComponentInChildren<GachaResultList>() : null;
			if (list == null) return false;
			if (result.cardDetailRoot.gameObject.activeInHierarchy) UICamera.Tap(Part("btn_back"));
			else UICamera.Tap(list.transform.Find("ok_btn").gameObject);
			return DialogController.IsActiveDialog;
		}, 1200));
		UICardControll[] cards = Object.FindObjectOfType<GachaResult>().GetComponentInChildren<GachaResultList>().transform.Find("grid").GetComponentsInChildren<UICardControll>();
		string[] drawn = cards.Select(c => c.monsterJoin.mst.index.ToString()).ToArray();
		Assert.Equal(2, drawn.Length);
		Assert.Equal(box.Concat(drawn).OrderBy(c => c), Box().OrderBy(c => c));
		Press(DialogController.selector.no);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>() && !Menu.lotteryButtonOn && Label(ParameterUserProfile.instance, "stone") == "20", 600));
		Assert.Equal(20, ParameterUserProfile.OwnerProfile.friendPoint);

		UICamera.Tap(MenuPart("tub_friend_02"));
		UICamera.Tap(MenuPart("btn_gasha_point"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		Assert.Equal("You have too few friend points (20).", DialogText("message"));
		Press(DialogController.selector.submit);
		EngineLoop.RunFrames(10);

		// Too few crystals for the premium gacha: the stone shop; billing answers unpaid, so no crystal comes in.
		UICamera.Tap(MenuPart("tub_premium_01"));
		UICamera.Tap(MenuPart("btn_gasha"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		Assert.Equal("You have too few crystals. Buy some?", DialogText("message"));
		Press(DialogController.selector.yes);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Purchase>() != null, 600));
		EngineLoop.RunFrames(60);
		Assert.Equal(20, (int)profile["freePoint"] + (int)profile["paidPoint"]);
		Assert.Equal("20", Label(ParameterUserProfile.instance, "stone"));

		// Closing the shop leaves none of its screens (the history it switches to on the way out).
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseSelectProduct>(), 600));
		UICamera.Tap(LocationEntityBase<Purchase>.getInstance().GetComponentsInChildren<Transform>().First(c => c.name == "btn_close").gameObject);
		EngineLoop.RunFrames(120);
		Assert.Null(LocationEntityBase<PurchaseHistory>.getInstance());
		Assert.Null(Frame.getAdditionStateInstance<LLState_PurchaseHistory>());
	}

	/// <summary>The stone shop offered for too few crystals, until its product list shows.</summary>
	static void OpenStoneShop()
	{
		UICamera.Tap(MenuPart("btn_gasha"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		Press(DialogController.selector.yes);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseSelectProduct>(), 600));
		EngineLoop.RunFrames(30);
	}

	/// <summary>The device's back in the stone shop over the gacha closes the shop alone; the header's back goes home and takes the shop with it.</summary>
	[Fact]
	public void BackKeyClosesOnlyTheStoneShopOverTheGachaAndTheHeadersBackLeavesNoShopOverHome()
	{
		GameServer.Server.Start();
		GameServer.Server.State.Profile["freePoint"] = 10;
		EnterGacha();
		OpenStoneShop();
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Purchase>() == null, 600));
		EngineLoop.RunFrames(30);
		Assert.True(Shown<LLState_Lobby_Gasha>());

		OpenStoneShop();
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 600));
		EngineLoop.RunFrames(30);
		Assert.Null(Frame.getAdditionStateInstance<LLState_Purchase>());
	}

	/// <summary>The gacha screen's web page is shown when it opens and again when a draw's result closes: back goes home then.</summary>
	[Fact]
	public void BackKeyGoesHomeFromTheGachaScreenAfterADraw()
	{
		EnterGacha();
		UICamera.Tap(MenuPart("btn_gasha"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 60));
		Press(DialogController.selector.yes);
		DrawnCard();
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Press(DialogController.selector.no);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>() && Frame.getAdditionStateInstance<LLState_Lobby_GachaResult>() == null, 600));
		EngineLoop.RunFrames(30);

		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>() && !Shown<LLState_Lobby_Gasha>(), 600));
	}
}
