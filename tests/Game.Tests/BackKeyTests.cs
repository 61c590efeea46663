using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The back key (Escape, read by MasterInputManager) in the lobby, from the program's start.</summary>
public class BackKeyTests : GameTest
{
	/// <summary>A new start of the program: no loads, waits or screen masks marked (their statics as at launch).</summary>
	public BackKeyTests()
	{
		foreach (string set in new[] { "loading", "hidden", "waiting" }) ClearStatic(typeof(LoadBase), set);
		ClearStatic(typeof(ScreenMaskController), "keys");
	}

	static void ClearStatic(System.Type type, string field)
	{
		object marks = type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		marks.GetType().GetMethod("Clear").Invoke(marks, null);
	}

	/// <summary>A load whose bundle never arrives (no list names it) ends, so the back key is not held off as if loading.</summary>
	[Fact]
	public void BackKeyClosesTheHelpWindowAfterALoadWhoseBundleNeverArrives()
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
	}
}
