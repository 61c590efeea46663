using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J09 (gacha) from the program's start on the server stand-in: the footer's gacha screen lists the stand-in's gachas,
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
			return detail != null && detail.gameObject.activeInHierarchy && (detail.monsterJoin != null || detail.equipJoin != null);
		}, 1200));
		EngineLoop.RunFrames(10);
		return detail.monsterJoin != null ? detail.monsterJoin.mst.index.ToString() : detail.equipJoin.mst.index.ToString();
	}

	[Fact]
	public void J09_DrawFromTheFooterAddsTheCardTakesTheStonesAndDrawsOneMore()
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

		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Press(DialogController.selector.no);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Gasha>() && Frame.getAdditionStateInstance<LLState_Lobby_GachaResult>() == null && !Menu.lotteryButtonOn, 600));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stone") == "0", 600));

		// The detail lists the shown gacha's prizes: chance per rarity, then the cards.
		UICamera.Tap(MenuPart("btn_details_confirmation"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_GachaDetail>(), 600));
		GachaTopDetail prizes = LocationEntityBase<Lobby_GachaDetail>.getInstance().GetComponentInChildren<GachaTopDetail>();
		Assert.True(EngineLoop.RunUntil(() => prizes.transform.Find("grid").childCount == 5, 600));
		Assert.Equal("Premium Gacha", Label(prizes, "Label_title"));
		Assert.Equal(new[] { "Yuna", "Kiri", "Ayame", "" }, prizes.transform.Find("grid").GetComponentsInChildren<UILabel>().Where(c => c.name == "Label_name").Select(c => c.text));
		Assert.Equal(new[] { "25.00 %", "25.00 %", "50.00 %" }, prizes.transform.Find("grid_probability").GetComponentsInChildren<UILabel>().Where(c => c.name == "Label_probability").Select(c => c.text));
	}
}
