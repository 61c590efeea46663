using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J19 present box, J20 login bonus and J21 missions from the program's start on the server
/// stand-in; the present box's kind filter, and a tap with no data ignored.
/// </summary>
public class PresentTests : GameTest
{
	static GameObject Find(Component root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	static PresentBox OpenBox()
	{
		EnterLobby();
		UICamera.Tap(Find(LocationEntityBase<Lobby_Home>.getInstance(), "home_button_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_PresentBox>(), 600));
		PresentBox box = LocationEntityBase<Lobby_PresentBox>.getInstance().GetComponentInChildren<PresentBox>(true);
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 2, 600));
		return box;
	}

	[Fact]
	public void J19_PresentBoxListsPresentsAndReceivingOneMovesItIntoTheBalance()
	{
		PresentBox box = OpenBox();
		PresentListItem row = box.GetComponentsInChildren<PresentListItem>().First(c => c.name == "present_1");
		Assert.Equal("Welcome present", Label(row, "Label_crystal"));
		Assert.Equal("Crystal×20個", Label(row, "Label_item"));
		Assert.Equal("2030/12/31 23:59まで", Label(row, "Label_accept"));
		Assert.Equal("icon_crystal", Find(row, "crystal").GetComponent<UISprite>().spriteName);
		int stones = (int)GameServer.Server.State.Profile["freePoint"];

		UICamera.Tap(Find(row, "btn_buy"));
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 1, 600));
		Assert.Equal(stones + 20, (int)GameServer.Server.State.Profile["freePoint"]);
		Assert.Equal("present_2", box.GetComponentInChildren<PresentListItem>().name);
	}

	[Fact]
	public void FilterListsOnlyTheKindsLeftOn()
	{
		PresentBox box = OpenBox();
		UICamera.Tap(Find(box, "btn_filter"));
		EngineLoop.RunFrames(10);
		Assert.True(PresentFilterDialog.IsActiveDialog);
		UIToggle[] toggles = PresentFilterDialog.instance.GetComponentsInChildren<UIToggle>().OrderBy(t => t.name).ToArray();
		Assert.Equal(new[] { "00 Card", "01 Point" }, toggles.Select(t => t.name));
		toggles[1].value = false;
		UICamera.Tap(Find(PresentFilterDialog.instance, "ok_btn"));
		EngineLoop.RunFrames(5);
		Assert.False(PresentFilterDialog.IsActiveDialog);
		Assert.Equal(new[] { "present_2" }, box.GetComponentsInChildren<PresentListItem>().Select(c => c.name));
		Assert.Equal(new[] { true, false }, box.FilterFlags);
	}

	[Fact]
	public void J20_AfterLoginTheBonusSheetStampsTodayThenTheLongLoginAndEventBonusShow()
	{
		EnterLobby();
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginBonus>(), 600));
		LoginBonus sheet = LocationEntityBase<LoginBonus>.getInstance();
		Assert.Equal(12000 + 1000, (int)GameServer.Server.State.Profile["money"]);
		Assert.Equal("1個目のログインボーナス！", Label(sheet, "login_bonus_Label"));
		Assert.Equal("1個目", Label(sheet, "day_01"));
		Assert.Equal("1日目のボーナス：1000 moneyを獲得しました！", Label(sheet, "Label_message"));
		EngineLoop.RunFrames(40);
		Assert.True(Find(sheet, "check_mode_01").activeSelf);
		Assert.False(Find(sheet, "check_mode_02").activeSelf);
		// The stamp cells: today's is marked, tomorrow's is the next one.
		Assert.Equal(5, sheet.GetComponentsInChildren<Transform>(true).Count(c => c.name.StartsWith("bonus_") && c.parent.name == "grid"));
		Assert.Equal("bonus_1", APEvent_LoginBonus.now_target.name);
		Assert.True(APEvent_LoginBonus.now_target.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal("bonus_2", APEvent_LoginBonus.next_target.name);

		// OK: the long-login bonus lists the prizes still to come (3 and 10 days), then closes.
		UICamera.Tap(Find(sheet, "ok_btn"));
		LoginBonusList list = sheet.GetComponentInChildren<LoginBonusList>();
		Assert.True(EngineLoop.RunUntil(() => list.step == LoginBonusList.Step.LongLoginNextUpdate, 300));
		Assert.Equal(2, sheet.GetComponentsInChildren<NextLongLoginBonusItem>().Length);
		Assert.Equal("現在のログイン日数：1日 次のボーナス", Label(sheet, "text_long_bonus"));
		UICamera.Tap(Find(sheet, "ok_btn"));

		// The event sheet follows with its own stamp; its close ends the bonuses.
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginEventBonus>(), 600));
		Assert.Null(Frame.getAdditionStateInstance<LLState_LoginBonus>());
		LoginEventBonus ev = LocationEntityBase<LoginEventBonus>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => APEvent_LoginEventBonus.now_target != null && APEvent_LoginEventBonus.now_target.name == "bonus_1", 120));
		UICamera.Tap(Find(ev, "btn_close"));
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_LoginEventBonus>() == null, 120));
	}

	[Fact]
	public void J21_HomeMissionsListTheMissionsWithTheirProgress()
	{
		EnterLobby();
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginBonus>(), 600));
		UICamera.Tap(Find(LocationEntityBase<Lobby_Home>.getInstance(), "btn_mission"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_MissionList>(), 600));
		Lobby_MissionList screen = LocationEntityBase<Lobby_MissionList>.getInstance();
		Assert.Equal(3, screen.GetComponentsInChildren<Transform>().Count(c => c.name.StartsWith("mission_") && c.name != "mission_list"));
		Assert.Equal("Collector", Label(Find(screen, "mission_1").transform, "Label_title"));
		Assert.Equal("2/5", Label(Find(screen, "mission_1").transform, "Label_progress"));
		Assert.False(Find(Find(screen, "mission_1").transform, "clear").activeSelf);
		Assert.Equal("1/1", Label(Find(screen, "mission_2").transform, "Label_progress"));
		Assert.True(Find(Find(screen, "mission_2").transform, "clear").activeSelf);
		Assert.Equal("1/7", Label(Find(screen, "mission_3").transform, "Label_progress"));

		UICamera.Tap(Find(screen, "btn_back"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>() && !Frame.getAdditionStateInstance<LLState_Lobby_MissionList>().isActive(), 600));
	}
}
