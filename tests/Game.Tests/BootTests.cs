using UnityEngine;
using Xunit;

/// <summary>
/// The boot from the start (first scene, preload, title, tap, account, login, lobby), the state
/// switching rules of the background frame and of the lobby's nested screens, and the recovery
/// dialog of a failed login.
/// </summary>
public class BootTests : GameTest
{
	/// <summary>
	/// Frame is null until the scene is built, so it is checked before its state is read.
	/// </summary>
	static bool inLobby() { return Frame != null && Frame.state is LLState_Lobby; }

	/// <summary>
	/// Maintenance is server state that one test turns on; clearing it before the base teardown
	/// keeps it from carrying into the next test, even when that test fails midway.
	/// </summary>
	public override void Dispose()
	{
		GameServer.Server.Maintenance = false;
		base.Dispose();
	}

	[Fact]
	public void TitleTapCreatesAccountLogsInAndReachesLobby()
	{
		Program.BuildScene(GameServer.Server.Start(0));
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600), "the title waits for a tap");
		// The version label is filled after the title appears, so the test waits for it to be
		// non-empty before comparing its text.
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("version").GetComponent<UILabel>().text != "", 10));
		Assert.Equal("VER.1.01.00", GameObject.Find("version").GetComponent<UILabel>().text);
		Assert.False(inLobby());

		EngineLoop.Tap(Vector3.zero);
		Assert.True(EngineLoop.RunUntil(inLobby, 1200), "a new install reaches the lobby");
		// Account.isAccount turns true once the new account is made, and the log shows the
		// CreateAccount call that made it.
		Assert.True(Account.isAccount);
		Assert.Contains(GameServer.Server.Log, l => l.Contains("CreateAccount"));

		// Back to the title as the game does it: the saved account logs in again.
		GameServer.Server.Log.Clear();
		BackGroundFrame.next_state = new LLState_BootFrame();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_BootFrame, 60));
		Assert.True(EngineLoop.RunUntil(inLobby, 1200), "the saved account reaches the lobby");
		// With the log cleared just before, only this second boot's calls are in it: a LoginCheck
		// and no CreateAccount show the stored account was used again.
		Assert.Contains(GameServer.Server.Log, l => l.Contains("LoginCheck"));
		Assert.DoesNotContain(GameServer.Server.Log, l => l.Contains("CreateAccount"));
	}

	[Fact]
	public void NextStateReplacesTheScreenAdditiveStatesAddOverlays()
	{
		Program.BuildScene(GameServer.Server.Start(0));
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));

		BackGroundFrame.next_state = new LLState_Takeover();
		// Both the state switch and the screen's own instance are awaited, since the location
		// entity appears after Frame.state changes.
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Takeover && LocationEntityBase<Takeover>.getInstance() != null, 60));

		// An overlay comes on top of the current screen, which stays.
		BackGroundFrame.additive_state = new LLState_LoginNotice();
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_LoginNotice>() != null, 60));
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<LoginNotice>.getInstance() != null && LocationEntityBase<LoginNotice>.getInstance().isProgressFinish, 60));
		// The overlay has loaded while the Takeover screen stays the current state and keeps its
		// instance.
		Assert.True(Frame.state is LLState_Takeover);
		Assert.NotNull(LocationEntityBase<Takeover>.getInstance());

		// A next state replaces the whole screen: the overlay and the old screen go.
		BackGroundFrame.next_state = new LLState_ServerMaintenance();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_ServerMaintenance, 60));
		// One more frame is stepped after the switch; by then the test expects the old screen and
		// the overlay gone and additive_state_collect emptied.
		EngineLoop.Step();
		Assert.Null(Frame.getAdditionStateInstance<LLState_LoginNotice>());
		Assert.Null(LocationEntityBase<LoginNotice>.getInstance());
		Assert.Null(LocationEntityBase<Takeover>.getInstance());
		Assert.Empty(Frame.additive_state_collect);
	}

	[Fact]
	public void ChangeStateToANestedScreenLoadsItsParentFirst()
	{
		Program.BuildScene(GameServer.Server.Start(0));
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));
		EngineLoop.Tap(Vector3.zero);
		Assert.True(EngineLoop.RunUntil(() => inLobby() && LLState_Lobby.isProgressFinishAll(), 1200));
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_Monster>());

		// Asking for the nested strengthening screen while its parent monster screen is not loaded
		// makes the parent load first; the nested one is absent at that moment and only becomes
		// active later.
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_MonsterKyouka));
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Lobby_Monster>() != null, 60), "the parent screen comes first");
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_MonsterKyouka>());
		Assert.True(EngineLoop.RunUntil(() => {
			LLState_Lobby_MonsterKyouka s = Frame.getAdditionStateInstance<LLState_Lobby_MonsterKyouka>();
			return s != null && s.isActive();
		}, 600), "the nested screen follows once the parent has loaded");
	}

	[Fact]
	public void MaintenanceShowsItsNoticeAndLeadsToTheTitle_AfterItARetryLogsIn()
	{
		GameServer.Server.Maintenance = true;
		Program.BuildScene(GameServer.Server.Start(0));
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));
		EngineLoop.Tap(Vector3.zero);
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 1200), "the maintenance notice");
		// The notice carries the server's maintenance code in its message.
		Assert.Contains("(code:100003)", Label(DialogController.getInstance(), "message"));

		// To the title: the boot meets maintenance again; once it has ended a retry logs in.
		GameServer.Server.Log.Clear();
		// No leads back to the title; the boot runs again, meets maintenance and opens the dialog
		// again, and a non-empty log, cleared just before, shows a new request went out.
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.no));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog && GameServer.Server.Log.Count > 0, 1200));
		GameServer.Server.Maintenance = false;
		// With maintenance over, yes retries the login from that same dialog.
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(inLobby, 1200), "the login passes after maintenance");
	}

	[Fact]
	public void UnreachableServerShowsRetryDialogAndNoGoesBackToBoot()
	{
		// A port nothing listens on.
		string url = GameServer.Server.Start(0);
		GameServer.Server.Stop();
		Program.BuildScene(url);
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));

		EngineLoop.Tap(Vector3.zero);
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 1200), "the login error opens the recover dialog");
		DialogController dialog = DialogController.getInstance();
		Assert.True(dialog.button(DialogController.selector.yes).activeSelf);
		Assert.True(dialog.button(DialogController.selector.no).activeSelf);

		// The onClick handlers run directly instead of through UICamera, and the dialog is already
		// closed right after, with no frame stepped.
		EventDelegate.Execute(dialog.button(DialogController.selector.no).GetComponent<UIButton>().onClick);
		Assert.False(DialogController.IsActiveDialog);
		// Both the current and the last state must be the boot frame before the switch back counts
		// as settled.
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_BootFrame && Frame.laststate is LLState_BootFrame, 60), "no goes back to the boot");
		Assert.False(inLobby());
	}
}
