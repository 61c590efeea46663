/*
 * Each test reaches the lobby through EnterLobby from GameTest, taps parts of the UI with
 * UICamera.Tap and steps EngineLoop until the expected screen or label appears. Tests that need
 * other server data call GameServer.Server.Start() first and edit its State before entering, so
 * the client loads the edited data at login. Presses that must not be dropped are spaced with
 * Thread.Sleep; Shown, Part, Label and OpenMenu come from GameTest.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby shell and home from the program's start on the server stand-in: profile header,
/// friend-request badge, banners, team card, footer screen switch; and the footer's rules (busy
/// overlay, 0.5 s debounce), the stamina recovery confirm and its crystal shortage, the landing banner's page,
/// the login notice, the banner arrow and the leader card's detail.
/// </summary>
public class LobbyTests : GameTest
{
	[Fact]
	public void LobbyShowsProfileBadgeBannersTeamAndFooterSwitchesScreens()
	{
		EnterLobby();

		// These values come from the server's seeded profile, loaded at login; the footer badge
		// shows one pending friend request.
		Assert.Equal("Player", Label(ParameterUserProfile.instance, "name"));
		Assert.Equal("5", Label(ParameterUserProfile.instance, "level"));
		Assert.Equal("24/30", Label(ParameterUserProfile.instance, "stamina"));
		Assert.Equal("1", Part("footer_button_08").GetComponentInChildren<RequestFriendCountUpdater>().GetComponentInChildren<UILabel>().text);

		Lobby_Home home = LocationEntityBase<Lobby_Home>.getInstance();
		// Banner info arrives from the server after entry, so the test waits until all three
		// banner sprites hold theirs.
		Assert.True(EngineLoop.RunUntil(() => home.GetComponentsInChildren<HomeBannerSprite>(true).Count(c => c.BannerInfo != null) == 3, 600));
		Assert.Equal(1, home.GetComponentsInChildren<HomeBannerSprite>(true).First(c => c.name == "banner_01").BannerInfo.bannerId);
		// The first team card shows level 10 once loaded, and the third card slot stays hidden.
		Assert.True(EngineLoop.RunUntil(() => Label(home.transform.Find("team/card_01"), "Lv_num") == "10", 600));
		Assert.False(home.transform.Find("team/card_03").gameObject.activeSelf);

		// Each footer button loads and shows its screen (one tap per 0.5 s, the footer's pace), Friends last.
		Type[] screens = { typeof(LLState_Lobby_Dungeon), typeof(LLState_Lobby_Monster), typeof(LLState_Lobby_Gasha), typeof(LLState_Lobby_Pvp),
			typeof(LLState_Lobby_Pvp24), typeof(LLState_Lobby_Shop), typeof(LLState_Lobby_Home), typeof(LLState_Lobby_Other), typeof(LLState_Lobby_Friend) };
		// buttons[i] pairs with screens[i], so 01 is Home and 08 Friends; RunUntil calls its
		// lambda before the loop moves on, so each check sees its own i.
		string[] buttons = { "02", "03", "04", "05", "06", "07", "01", "09", "08" };
		for (int i = 0; i < buttons.Length; i++) {
			UICamera.Tap(Part("footer_button_" + buttons[i]));
			Assert.True(EngineLoop.RunUntil(() => Shown(screens[i]), 600), screens[i].Name);
			// Thread.Sleep, not RunFrames, so the half second passes in real time before the next
			// press.
			Thread.Sleep(500);
		}
		// Screens already visited remain as overlay states but are inactive once Friends is shown,
		// and the lobby header names the current screen.
		Assert.False(Frame.getAdditionStateInstance<LLState_Lobby_Home>().isActive());
		Assert.False(Frame.getAdditionStateInstance<LLState_Lobby_Other>().isActive());
		Assert.Equal("Friends", Label(LocationEntityBase<Lobby>.getInstance(), "text"));
	}

	[Fact]
	public void FooterTapIsDroppedWithinHalfASecondAndWhileAnOverlayIsOpen()
	{
		EnterLobby();
		// Waits past the half second so the first press below is not dropped.
		Thread.Sleep(600);

		UICamera.Tap(Part("footer_button_08"));
		// The second press comes straight after the first and is dropped, so the Other screen is
		// never created.
		UICamera.Tap(Part("footer_button_09"));
		EngineLoop.RunFrames(120);
		Assert.True(Shown<LLState_Lobby_Friend>());
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_Other>());

		// While this overlay is open a footer press is dropped, even after the half second has
		// passed.
		BackGroundFrame.additive_state = new LLState_Lobby_OtherHelp();
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Lobby_OtherHelp>() != null, 120));
		Thread.Sleep(600);
		UICamera.Tap(Part("footer_button_09"));
		EngineLoop.RunFrames(120);
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_Other>());

		// Once the overlay is removed, the footer answers again.
		Frame.getAdditionStateInstance<LLState_Lobby_OtherHelp>().RemoveLocation();
		UICamera.Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));
	}

	[Fact]
	public void StaminaRecoveryAsksFirstThenRefillsFromTheServer()
	{
		EnterLobby();

		UICamera.Tap(Part("btn_stamina"));
		// The press only opens the confirm dialog; 60 more frames leave the stamina as it was, so
		// nothing is refilled before yes.
		EngineLoop.RunFrames(5);
		Assert.True(DialogController.IsActiveDialog);
		EngineLoop.RunFrames(60);
		Assert.Equal("24/30", Label(ParameterUserProfile.instance, "stamina"));

		// Yes sends the refill: stamina reaches its cap of 30, the stone label drops to 49, and a
		// dialog with a submit button follows.
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stamina") == "30/30", 600));
		Assert.Equal("49", Label(ParameterUserProfile.instance, "stone"));
		Assert.True(DialogController.IsActiveDialog);
		Assert.True(DialogController.getInstance().button(DialogController.selector.submit).activeSelf);
	}

	[Fact]
	public void StaminaRecoveryWithoutCrystalsShowsTheShortageAndOffersThePurchase()
	{
		GameServer.Server.Start();
		// With freePoint at 0 in the server's profile before login, the refill fails and the
		// shortage message shows instead of a refill.
		GameServer.Server.State.Profile["freePoint"] = 0;
		EnterLobby();

		UICamera.Tap(Part("btn_stamina"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog && Label(DialogController.getInstance(), "message").StartsWith("Not enough crystals"), 600));
		Assert.Equal("24/30", Label(ParameterUserProfile.instance, "stamina"));
		// Yes on the shortage dialog leads to the purchase state.
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Purchase>() != null, 600));
	}

	[Fact]
	public void TheErrorDialogOfAFailedCallCatchesAPressUnderIt()
	{
		GameServer.Server.Start();
		// A login bonus sheet the server cannot read: its call after the notice fails (100006) and the error dialog shows.
		GameServer.Server.State.Data["login_bonus"]["sheetId"] = "x";
		EnterLobby();
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("通信エラー", Label(DialogController.getInstance(), "title"));
		// After the half second a press sent to the dungeon footer button falls on the open error
		// dialog and does not change the screen.
		Thread.Sleep(600);
		Program.Input("footer_button_02", 0);
		EngineLoop.RunFrames(60);
		Assert.False(Shown<LLState_Lobby_Dungeon>());
	}

	/// <summary>
	/// Searches all descendants of the home screen, inactive ones included, by name; First throws
	/// when the name is missing, which fails the test.
	/// </summary>
	static GameObject Home(string name)
	{
		return LocationEntityBase<Lobby_Home>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	[Fact]
	public void LandingBannerShowsItsPageAndBackOrCloseReturnsHome()
	{
		EnterLobby();
		// The tap waits until banner_02 has its info from the server, as the landing page is built
		// from it.
		Assert.True(EngineLoop.RunUntil(() => Home("banner_02").GetComponent<HomeBannerSprite>().BannerInfo != null, 600));

		UICamera.Tap(Home("banner_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_BannerLanding>() && LocationEntityBase<BannerLanding>.getInstance().GetComponentInChildren<WebViewObject>() != null, 600));
		Assert.Contains("event.html", LocationEntityBase<BannerLanding>.getInstance().GetComponentInChildren<WebViewObject>().url);
		// Escape closes the landing page, as the close button does further down.
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_BannerLanding>() == null, 120));

		// Real time passes before the next press, as between footer presses.
		Thread.Sleep(500);
		UICamera.Tap(Home("banner_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_BannerLanding>(), 600));
		UICamera.Tap(LocationEntityBase<BannerLanding>.getInstance().transform.Find("btn_close").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_BannerLanding>() == null, 120));
		Thread.Sleep(500);
		// The footer still answers after the landing page has closed.
		UICamera.Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));
	}

	[Fact]
	public void LoginNoticeFromHomeShowsItsPageAndCloses()
	{
		EnterLobby();

		// home_button_01 opens the login notice as an overlay whose page is a web view.
		UICamera.Tap(Home("home_button_01"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginNotice>() && LocationEntityBase<LoginNotice>.getInstance().GetComponentInChildren<WebViewObject>() != null, 600));
		UICamera.Tap(LocationEntityBase<LoginNotice>.getInstance().transform.Find("btn_close").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_LoginNotice>() == null, 120));
	}

	[Fact]
	public void BannerArrowMovesTheRowOnAPage()
	{
		EnterLobby();

		// The second banner comes to the centre, the first goes one page left.
		UICamera.Tap(Home("arrow_R"));
		EngineLoop.RunFrames(5);
		Assert.Empty(EngineLoop.Exceptions);
		// banner_02 moves to x 0 and banner_01 one item width to the left: were itemSize 500,
		// banner_01 would sit at -500.
		Assert.Equal(0f, Home("banner_02").transform.localPosition.x);
		Assert.Equal(-Home("banner").GetComponent<BRINENEX_AutoScrollView>().itemSize, Home("banner_01").transform.localPosition.x);
	}

	[Fact]
	public void LeaderCardPressOpensItsDetailAndItsBackTheHeadersOrLeavingHomeClosesIt()
	{
		EnterLobby();
		// Fetched once while the home is shown, so later checks look at the same object even when
		// the home is hidden.
		GameObject detail = Home("card_detail");

		UICamera.Tap(Home("card_01"));
		EngineLoop.RunFrames(5);
		Assert.True(detail.activeInHierarchy);
		Assert.Equal("Ayame", Label(detail.transform, "name"));
		UICamera.Tap(detail.transform.Find("btn_back").gameObject);
		EngineLoop.RunFrames(5);
		Assert.False(detail.activeInHierarchy);

		// chara_01 opens the detail as well; the header's back button closes it.
		UICamera.Tap(Home("chara_01"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(Part("btn_back"));
		EngineLoop.RunFrames(5);
		Assert.False(detail.activeInHierarchy);

		// activeSelf, not activeInHierarchy: leaving home hides the whole home, so only activeSelf
		// shows the detail itself was closed.
		UICamera.Tap(Home("card_01"));
		EngineLoop.RunFrames(5);
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_03"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Monster>(), 600));
		Assert.False(detail.activeSelf);
	}

	[Fact]
	public void ACardReceivedFromThePresentBoxIsInTheCardBox()
	{
		GameServer.Server.Start();
		// The added present holds card 100004; with the seed's two cards, receiving it makes
		// three.
		GameServer.Server.State.List("presents").Add(LitJson.JsonMapper.ToObject("{\"index\": \"3\", \"presentId\": 3, \"param\": \"Card gift\", \"present\": [{\"category\": 1, \"itemId\": 100004, \"itemKey\": \"100004\", \"count\": 1}]}"));
		EnterLobby();
		// The card box seen once before, with the seed's two cards.
		Assert.Equal("2/100", CardBoxCount());
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_01"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 600));

		// home_button_02 opens the present box; present_3 is the entry made from the present added
		// above.
		UICamera.Tap(Home("home_button_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_PresentBox>() && GameObject.Find("present_3") != null, 600));
		UICamera.Tap(GameObject.Find("present_3").transform.Find("btn_buy").gameObject);
		// First the server's list grows to three, then the client's MonsterManager reloads and
		// holds three owned cards before the box is counted again.
		Assert.True(EngineLoop.RunUntil(() => GameServer.Server.State.List("monsters").Count == 3, 600));
		Assert.True(EngineLoop.RunUntil(() => MonsterManager.isProgressFinish() && MonsterManager.JoinOfHaving().Count(c => c.trn != null) == 3, 600));
		Assert.Equal("3/100", CardBoxCount());
		Assert.Contains(LocationEntityBase<Lobby_MonsterCardBox>.getInstance().GetComponentsInChildren<UICardControll>(), c => c.monsterJoin.mst.index == "100004");
	}

	/// <summary>Monsters, then the card box; its monster tab's count.</summary>
	static string CardBoxCount()
	{
		// The tab label reads owned over limit, as in 2/100.
		OpenMenu<LLState_Lobby_MonsterCardBox>("possession");
		return Label(LocationEntityBase<Lobby_MonsterCardBox>.getInstance().transform.GetComponentsInChildren<Transform>(true).First(c => c.name == "tub_01"), "tub_num");
	}

	[Fact]
	public void HomeTeamCardShowsTheLeadersLevelAfterAStrengthening()
	{
		GameServer.Server.Start();
		GameServer.Player p = GameServer.Server.State;
		// Marks the strengthening tutorial as READED in the player's playlog before login.
		p.Data["playlog"]["TUTORIAL_" + (int)Define.eTutorialID.strengthing] = (int)Define.eTutorialState.READED;
		p.List("monsters")[0]["exp"] = 5400;
		p.List("monsters").Add(LitJson.JsonMapper.ToObject("{\"index\": \"3\", \"userInventoryId\": 3, \"inventoryId\": 100004, \"mstId\": \"100004\", \"level\": 3, \"exp\": 40, \"limitbreakCount\": 0, \"awkCount\": 0, \"awakeCount\": 0, \"locked\": false, \"isNew\": false}"));
		EnterLobby();

		// Monsters, strengthen: the leader (1, level 10, 100 exp short of 11) is the base, Toma (3) the material.
		OpenMenu<LLState_Lobby_MonsterKyouka>("strengthen");
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		// The leader is tapped first and becomes the base; the second card becomes the material.
		foreach (int id in new[] { 1, 3 }) {
			UICamera.Tap(screen.GetComponentsInChildren<UICardControll>().First(c => c.monsterJoin != null && c.monsterJoin.trn != null && c.monsterJoin.trn.userInventoryId == id).gameObject);
			EngineLoop.RunFrames(5);
		}
		// btn_decision confirms the choice and btn_start runs it; the wait ends when the server
		// has raised the leader to level 11 and the client has reloaded.
		UICamera.Tap(screen.GetComponentsInChildren<Transform>().First(c => c.name == "btn_decision").gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(screen.GetComponentInChildren<MonsterStrengtheningExecution>().GetComponentsInChildren<Transform>().First(c => c.name == "btn_start").gameObject);
		Assert.True(EngineLoop.RunUntil(() => (int)p.List("monsters")[0]["level"] == 11 && MonsterManager.isProgressFinish(), 600));

		// Back from the result to the monster menu, then home.
		for (int i = 0; i < 2; i++) {
			EngineLoop.RunFrames(100);
			EngineLoop.KeyPress(KeyCode.Escape);
		}
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Monster>(), 600));
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_01"));
		// The home card shows the leader's new level once the home is shown again.
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>() && Label(Home("card_01").transform, "Lv_num") == "11", 600));
	}
}
