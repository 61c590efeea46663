using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// J03 (lobby shell and home) from the program's start on the server stand-in: profile header,
/// friend-request badge, banners, team card, footer screen switch; and the footer's rules (busy
/// overlay, 0.5 s debounce) and the stamina recovery confirm.
/// </summary>
public class LobbyTests : GameTest
{
	[Fact]
	public void J03_LobbyShowsProfileBadgeBannersTeamAndFooterSwitchesScreens()
	{
		EnterLobby();

		Assert.Equal("Player", Label(ParameterUserProfile.instance, "name"));
		Assert.Equal("5", Label(ParameterUserProfile.instance, "level"));
		Assert.Equal("24/30", Label(ParameterUserProfile.instance, "stamina"));
		Assert.Equal("1", Part("footer_button_08").GetComponentInChildren<RequestFriendCountUpdater>().GetComponentInChildren<UILabel>().text);

		Lobby_Home home = LocationEntityBase<Lobby_Home>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => home.GetComponentsInChildren<HomeBannerSprite>(true).Count(c => c.BannerInfo != null) == 3, 600));
		Assert.Equal(1, home.GetComponentsInChildren<HomeBannerSprite>(true).First(c => c.name == "banner_01").BannerInfo.bannerId);
		Assert.True(EngineLoop.RunUntil(() => Label(home.transform.Find("team/card_01"), "Lv_num") == "10", 600));
		Assert.False(home.transform.Find("team/card_03").gameObject.activeSelf);

		// Each footer button loads and shows its screen (one tap per 0.5 s, the footer's pace), Friends last.
		Type[] screens = { typeof(LLState_Lobby_Dungeon), typeof(LLState_Lobby_Monster), typeof(LLState_Lobby_Gasha), typeof(LLState_Lobby_Pvp),
			typeof(LLState_Lobby_Pvp24), typeof(LLState_Lobby_Shop), typeof(LLState_Lobby_Home), typeof(LLState_Lobby_Other), typeof(LLState_Lobby_Friend) };
		string[] buttons = { "02", "03", "04", "05", "06", "07", "01", "09", "08" };
		for (int i = 0; i < buttons.Length; i++) {
			UICamera.Tap(Part("footer_button_" + buttons[i]));
			Assert.True(EngineLoop.RunUntil(() => Shown(screens[i]), 600), screens[i].Name);
			Thread.Sleep(500);
		}
		Assert.False(Frame.getAdditionStateInstance<LLState_Lobby_Home>().isActive());
		Assert.False(Frame.getAdditionStateInstance<LLState_Lobby_Other>().isActive());
		Assert.Equal("Friends", Label(LocationEntityBase<Lobby>.getInstance(), "text"));
	}

	[Fact]
	public void FooterTapIsDroppedWithinHalfASecondAndWhileAnOverlayIsOpen()
	{
		EnterLobby();
		Thread.Sleep(600);

		UICamera.Tap(Part("footer_button_08"));
		UICamera.Tap(Part("footer_button_09"));
		EngineLoop.RunFrames(120);
		Assert.True(Shown<LLState_Lobby_Friend>());
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_Other>());

		BackGroundFrame.additive_state = new LLState_Lobby_OtherHelp();
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Lobby_OtherHelp>() != null, 120));
		Thread.Sleep(600);
		UICamera.Tap(Part("footer_button_09"));
		EngineLoop.RunFrames(120);
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_Other>());

		Frame.getAdditionStateInstance<LLState_Lobby_OtherHelp>().RemoveLocation();
		UICamera.Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));
	}

	[Fact]
	public void StaminaRecoveryAsksFirstThenRefillsFromTheServer()
	{
		EnterLobby();

		UICamera.Tap(Part("btn_stamina"));
		EngineLoop.RunFrames(5);
		Assert.True(DialogController.IsActiveDialog);
		EngineLoop.RunFrames(60);
		Assert.Equal("24/30", Label(ParameterUserProfile.instance, "stamina"));

		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stamina") == "30/30", 600));
		Assert.True(DialogController.IsActiveDialog);
		Assert.True(DialogController.getInstance().button(DialogController.selector.submit).activeSelf);
	}
}
