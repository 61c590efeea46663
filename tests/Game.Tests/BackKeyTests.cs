using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The back key (Escape, read by MasterInputManager) in the lobby, from the program's start.</summary>
public class BackKeyTests : GameTest
{
	/// <summary>A load whose bundle never arrives (no list names it) ends, so the back key is not held off as if loading; back from the other menu's windows and pages returns to the menu.</summary>
	[Fact]
	public void BackKeyReturnsToTheOtherMenuFromItsWindowsAndPagesAfterALoadWhoseBundleNeverArrives()
	{
		EnterLobby();
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", "SE_NotListed");
		Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));
		EngineLoop.RunFrames(30);
		UICamera.Tap(LocationEntityBase<Lobby_Other>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == "btn_help").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherHelp>(), 600));
		EngineLoop.RunFrames(30);

		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => !Shown<LLState_Lobby_OtherHelp>() && Shown<LLState_Lobby_Other>(), 600));

		// the FAQ window and a page of the menu (settings) go back to the menu too, not home
		foreach (string entry in new[] { "btn_faq", "btn_settings" }) {
			EngineLoop.RunFrames(30);
			UICamera.Tap(LocationEntityBase<Lobby_Other>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == entry).gameObject);
			Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherFaq>() || Shown<LLState_Lobby_OtherSettings>(), 600));
			EngineLoop.RunFrames(30);
			EngineLoop.KeyPress(KeyCode.Escape);
			Assert.True(EngineLoop.RunUntil(() => !Shown<LLState_Lobby_OtherFaq>() && !Shown<LLState_Lobby_OtherSettings>() && Shown<LLState_Lobby_Other>(), 600));
			Assert.False(Shown<LLState_Lobby_Home>());
		}
	}

	/// <summary>The quest screen's title check lowers the mask its screen switch raised, on each visit (the screen is kept), so back goes home from it.</summary>
	[Fact]
	public void BackKeyGoesHomeFromTheQuestScreenOnEachVisit()
	{
		EnterLobby();
		for (int visit = 0; visit < 2; visit++) {
			Thread.Sleep(500);
			UICamera.Tap(Part("footer_button_02"));
			Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Dungeon>(), 600));
			EngineLoop.RunFrames(30);

			EngineLoop.KeyPress(KeyCode.Escape);
			Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>() && !Shown<LLState_Lobby_Dungeon>(), 600));
		}
	}

	/// <summary>On the sub-quests, the helpers and the team select the device back and the header's back run the screen's Event_Select_Prev, to the map, on each visit.</summary>
	[Fact]
	public void BackAndTheHeadersBackGoFromTheQuestSubScreensToTheMap()
	{
		EnterLobby();
		Thread.Sleep(500);
		Tap<LLState_Lobby_Dungeon>(Part("footer_button_02"));
		var path = new[] { ("spot", typeof(LLState_Lobby_DungeonSubMenu)), ("MenuSub_Item01", typeof(LLState_Lobby_DungeonCoop)), ("item_0000", typeof(LLState_Lobby_DungeonTeamselect)) };
		for (int depth = 1; depth <= path.Length; depth++) {
			foreach (bool header in new[] { false, true }) {
				foreach (var (part, screen) in path.Take(depth)) {
					UICamera.Tap(GameObject.Find(part));
					Assert.True(EngineLoop.RunUntil(() => Shown(screen), 600), screen.Name);
					EngineLoop.RunFrames(30);
				}
				if (header) UICamera.Tap(Part("btn_back"));
				else EngineLoop.KeyPress(KeyCode.Escape);
				Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Dungeon>() && !Shown(path[depth - 1].Item2), 600), path[depth - 1].Item1 + (header ? " header" : " device"));
				EngineLoop.RunFrames(30);
			}
		}
	}

	/// <summary>The coop screens' device back takes the step of their Back_button: the sub-quests to the coop quests, from there home; the matching top home.</summary>
	[Fact]
	public void BackGoesFromTheCoopSubQuestsToTheCoopQuestsAndFromThemOrTheMatchingHome()
	{
		EnterLobby();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("banner_03").GetComponent<HomeBannerSprite>().BannerInfo != null, 600));
		foreach (bool listed in new[] { false, true }) {
			Thread.Sleep(500);
			Tap<LLState_Lobby_CoopMatching>(GameObject.Find("banner_03"));
			if (listed) {
				Tap<LLState_Lobby_CoopMenu>(GameObject.Find("btn_coop_quest"));
				Tap<LLState_Lobby_CoopSubMenu>(GameObject.Find("Menu_Item"));
				EngineLoop.KeyPress(KeyCode.Escape);
				Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_CoopMenu>() && !Shown<LLState_Lobby_CoopSubMenu>(), 600));
				EngineLoop.RunFrames(30);
			}
			EngineLoop.KeyPress(KeyCode.Escape);
			Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>() && !Shown<LLState_Lobby_CoopMatching>() && !Shown<LLState_Lobby_CoopMenu>(), 600));
			EngineLoop.RunFrames(30);
		}
	}

	/// <summary>Back over the title pop-up closes it, its pick not taken; with none open back returns to the profile.</summary>
	[Fact]
	public void BackClosesTheTitlePopUpThenReturnsToTheProfile()
	{
		EnterLobby();
		Thread.Sleep(500);
		Tap<LLState_Lobby_Other>(Part("footer_button_09"));
		Tap<LLState_Lobby_OtherProfile>(GameObject.Find("btn_profile"));
		Tap<LLState_Lobby_OtherDesignation>(GameObject.Find("btn_designation"));
		UICamera.Tap(GameObject.Find("degree_box_03"));
		EngineLoop.RunFrames(5);
		var designation = LocationEntityBase<Lobby_OtherDesignation>.getInstance();
		DegreeDialogControll popup = designation.GetComponentsInChildren<DegreeDialogControll>().Single();
		UICamera.Tap(popup.GetComponentsInChildren<Transform>().First(t => t.name == "4").gameObject);
		EngineLoop.KeyPress(KeyCode.Escape);
		EngineLoop.RunFrames(30);
		Assert.False(popup.IsActive);
		Assert.True(Shown<LLState_Lobby_OtherDesignation>());
		Assert.Equal("Veteran", Label(designation, "degree_box_03"));

		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherProfile>() && !Shown<LLState_Lobby_OtherDesignation>(), 600));
	}

	/// <summary>Back over the navigator choice closes it and the profile stays; with it closed back returns to the other menu.</summary>
	[Fact]
	public void BackClosesTheNavigatorChoiceThenReturnsToTheOtherMenu()
	{
		EnterLobby();
		Thread.Sleep(500);
		Tap<LLState_Lobby_Other>(Part("footer_button_09"));
		Tap<LLState_Lobby_OtherProfile>(GameObject.Find("btn_profile"));
		UICamera.Tap(GameObject.Find("navi_change_btn"));
		EngineLoop.RunFrames(5);
		NaviCharaDialogControll choice = NaviCharaDialogControll.getInstance();
		Assert.NotNull(choice);
		EngineLoop.KeyPress(KeyCode.Escape);
		EngineLoop.RunFrames(30);
		Assert.Null(NaviCharaDialogControll.getInstance());
		Assert.False(choice.gameObject.activeSelf);
		Assert.True(Shown<LLState_Lobby_OtherProfile>());

		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>() && !Shown<LLState_Lobby_OtherProfile>(), 600));
	}
}
