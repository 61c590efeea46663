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
}
