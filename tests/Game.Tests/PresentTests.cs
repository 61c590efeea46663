/*
 * Drives the game's lobby through taps and engine frames against an in-process game server, and
 * checks both the screens and the server's saved player state. Most tests enter the lobby or open
 * the present box through OpenBox, then wait with EngineLoop.RunUntil on a condition before
 * asserting. StartWithBonusSheets must run before the lobby is entered, because it rewrites the
 * player file the server starts from. The server's State and Log are shared by every test step, so
 * a value read before a tap is compared with the one read after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The present box, the login bonus and the missions from the program's start on the server
/// stand-in; the present box's kind filter, a tap with no data ignored and the refused receives.
/// </summary>
public class PresentTests : GameTest
{
	static GameObject Find(Component root, string name)
	{
		// Searches inactive children too, and First throws when no object has that name, so a
		// renamed prefab object fails the test at once.
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	/// <summary>
	/// The rows argument is the number of list rows to wait for: two for the seeded player, or one
	/// more when a test has added a present. Pass enter as false when the caller has already
	/// entered the lobby.
	/// </summary>
	static PresentBox OpenBox(int rows = 2, bool enter = true)
	{
		if (enter) EnterLobby();
		UICamera.Tap(Find(LocationEntityBase<Lobby_Home>.getInstance(), "home_button_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_PresentBox>(), 600));
		PresentBox box = LocationEntityBase<Lobby_PresentBox>.getInstance().GetComponentInChildren<PresentBox>(true);
		// The rows are built after the screen is shown, so the test waits for the row count rather
		// than for the screen alone.
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == rows, 600));
		return box;
	}

	[Fact]
	public void PresentBoxListsPresentsAndReceivingOneMovesItIntoTheBalance()
	{
		PresentBox box = OpenBox();
		PresentListItem row = box.GetComponentsInChildren<PresentListItem>().First(c => c.name == "present_1");
		Assert.Equal("Welcome present", Label(row, "Label_crystal"));
		Assert.Equal("Crystal×20個", Label(row, "Label_item"));
		Assert.Equal("2030/12/31 23:59まで", Label(row, "Label_accept"));
		Assert.Equal("icon_crystal", Find(row, "crystal").GetComponent<UISprite>().spriteName);
		// The balance is read before the tap so the gain can be measured, since the player starts
		// with some stones already.
		int stones = (int)GameServer.Server.State.Profile["freePoint"];

		UICamera.Tap(Find(row, "btn_buy"));
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 1, 600));
		// The row reads Crystal×20, so receiving it should add exactly 20: for example 100 stones
		// before becomes 120 after.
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
		// The toggles are sorted by name so their order and indices stay fixed: index 1 is always
		// "01 Point".
		UIToggle[] toggles = PresentFilterDialog.instance.GetComponentsInChildren<UIToggle>().OrderBy(t => t.name).ToArray();
		Assert.Equal(new[] { "00 Card", "01 Point" }, toggles.Select(t => t.name));
		toggles[1].value = false;
		UICamera.Tap(Find(PresentFilterDialog.instance, "ok_btn"));
		EngineLoop.RunFrames(5);
		Assert.False(PresentFilterDialog.IsActiveDialog);
		// With the second kind switched off, only present_2 is left, so present_1 belongs to the
		// kind that was turned off.
		Assert.Equal(new[] { "present_2" }, box.GetComponentsInChildren<PresentListItem>().Select(c => c.name));
		// The flags follow the toggles' order, with the card kind kept on and the point kind
		// turned off.
		Assert.Equal(new[] { true, false }, box.FilterFlags);
	}

	/// <summary>The login bonus campaign of these tests: a daily sheet of 5 stamps with long-login prizes at 3 and 10 days, an event sheet of 2.</summary>
	const string Sheets = @"""login_bonus"": {""sheetId"": 1, ""stamp"": 0, ""last_day"": """", ""days"": 0,
		""prizes"": [{""stamp"": 1, ""category"": 5, ""gettype"": 4, ""itemId"": 0, ""count"": 1000, ""name"": ""1000 money""}, {""stamp"": 2, ""category"": 4, ""gettype"": 3, ""itemId"": 0, ""count"": 5, ""name"": ""5 stones""},
			{""stamp"": 3, ""category"": 2, ""gettype"": 5, ""itemId"": 300001, ""count"": 2, ""name"": ""Training Pill x2""}, {""stamp"": 4, ""category"": 6, ""gettype"": 6, ""itemId"": 0, ""count"": 50, ""name"": ""50 friend points""},
			{""stamp"": 5, ""category"": 1, ""gettype"": 1, ""itemId"": 100004, ""count"": 1, ""name"": ""Toma""}],
		""long"": [{""days"": 3, ""list"": [{""category"": 4, ""itemId"": 0, ""count"": 10}]}, {""days"": 10, ""list"": [{""category"": 1, ""itemId"": 100003, ""count"": 1}]}]},
	""event_login_bonus"": {""sheetId"": 2, ""stamp"": 0, ""last_day"": """", ""days"": 0,
		""prizes"": [{""stamp"": 1, ""category"": 2, ""gettype"": 5, ""itemId"": 300003, ""count"": 1, ""name"": ""Stamina Drink""}, {""stamp"": 2, ""category"": 4, ""gettype"": 3, ""itemId"": 0, ""count"": 10, ""name"": ""10 stones""}],
		""long"": []}";

	/// <summary>The server stand-in with the player of player.json running the bonus sheets above (the seeded player has none).</summary>
	void StartWithBonusSheets()
	{
		// player.json is read from the test output folder, so the file must be copied there with
		// the build.
		string json = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "player.json"));
		// The pattern matches the single-line login_bonus entry and the tab-indented
		// event_login_bonus line after it, and puts Sheets in their place. The $ signs are doubled
		// because Regex.Replace reads $ as a substitution. If the two keys are not on back-to-back
		// lines, nothing is replaced and the check on the Training Pill prize fails.
		json = System.Text.RegularExpressions.Regex.Replace(json, "\"login_bonus\": \\{[^\n]*\n\t\"event_login_bonus\": \\{[^\n]*\n", Sheets.Replace("$", "$$") + ",\n");
		// The changed copy goes under PersistentPath, so the shared player.json is never changed.
		string file = System.IO.Path.Combine(PersistentPath, "server_player.json");
		System.IO.File.WriteAllText(file, json);
		GameServer.Server.Start(0, file);
	}

	[Fact]
	public void AfterLoginTheBonusSheetStampsTodayThenTheLongLoginAndEventBonusShow()
	{
		StartWithBonusSheets();
		// This confirms that the replaced sheets reached the server before the lobby asks for
		// them.
		Assert.Contains("Training Pill", GameServer.Server.State.Data["login_bonus"].ToJson());
		EnterLobby();
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginBonus>(), 600));
		LoginBonus sheet = LocationEntityBase<LoginBonus>.getInstance();
		// The first stamp's prize is 1000 money in category 5, so a starting balance of 12000
		// becomes 13000.
		Assert.Equal(12000 + 1000, (int)GameServer.Server.State.Profile["money"]);
		// The profile label refreshes after the server change, so the test waits for it rather
		// than reading it at once.
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "money") == "13000", 600));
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
		// Both long-login prizes, at 3 and 10 days, are still ahead on day 1, so both are listed.
		Assert.Equal(2, sheet.GetComponentsInChildren<NextLongLoginBonusItem>().Length);
		Assert.Equal("現在のログイン日数：1日 次のボーナス", Label(sheet, "text_long_bonus"));
		UICamera.Tap(Find(sheet, "ok_btn"));

		// The event sheet follows with its own stamp; its close ends the bonuses.
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginEventBonus>(), 600));
		// The daily sheet's state has closed by the time the event sheet is shown, so the two
		// sheets never appear at the same time.
		Assert.Null(Frame.getAdditionStateInstance<LLState_LoginBonus>());
		LoginEventBonus ev = LocationEntityBase<LoginEventBonus>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => APEvent_LoginEventBonus.now_target != null && APEvent_LoginEventBonus.now_target.name == "bonus_1", 120));
		UICamera.Tap(Find(ev, "btn_close"));
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_LoginEventBonus>() == null, 120));
	}

	[Fact]
	public void HomeMissionsListTheMissionsWithTheirProgress()
	{
		StartWithBonusSheets();
		EnterLobby();
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_LoginBonus>(), 600));
		UICamera.Tap(Find(LocationEntityBase<Lobby_Home>.getInstance(), "btn_mission"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_MissionList>(), 600));
		Lobby_MissionList screen = LocationEntityBase<Lobby_MissionList>.getInstance();
		// The list container shares the mission_ prefix, so it is left out of the count.
		Assert.Equal(3, screen.GetComponentsInChildren<Transform>().Count(c => c.name.StartsWith("mission_") && c.name != "mission_list"));
		Assert.Equal("Collector", Label(Find(screen, "mission_1").transform, "Label_title"));
		Assert.Equal("2/5", Label(Find(screen, "mission_1").transform, "Label_progress"));
		Assert.False(Find(Find(screen, "mission_1").transform, "clear").activeSelf);
		Assert.Equal("1/1", Label(Find(screen, "mission_2").transform, "Label_progress"));
		Assert.True(Find(Find(screen, "mission_2").transform, "clear").activeSelf);
		Assert.Equal("1/7", Label(Find(screen, "mission_3").transform, "Label_progress"));

		UICamera.Tap(Find(screen, "btn_back"));
		// The test waits until the list is no longer active, so that the next tap opens it again
		// rather than hitting the old list.
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>() && !Frame.getAdditionStateInstance<LLState_Lobby_MissionList>().isActive(), 600));

		// Three cards came in: the list opened again shows the server's progress.
		for (int i = 0; i < 3; i++) GameServer.Player.AddCard(GameServer.Server.State, "100003");
		UICamera.Tap(Find(LocationEntityBase<Lobby_Home>.getInstance(), "btn_mission"));
		// The same screen instance is read again, so the list is expected to reuse its objects
		// when it reopens.
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_MissionList>() && Label(Find(screen, "mission_1").transform, "Label_progress") == "5/5", 600));
		Assert.True(Find(Find(screen, "mission_1").transform, "clear").activeSelf);
	}

	[Fact]
	public void ARowWithoutDataOrAPresentGoneIgnoresTheTap()
	{
		PresentBox box = OpenBox();
		foreach (string row in new[] { "present_1", "present_2" }) {
			UICamera.Tap(Find(box.GetComponentsInChildren<PresentListItem>().First(c => c.name == row), "btn_buy"));
			// Each row must be gone before the next tap, so the two receives never overlap.
			Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().All(c => c.name != row), 600));
		}
		Assert.Empty(box.GetComponentsInChildren<PresentListItem>());
		Assert.Equal(0, GameServer.Server.State.List("presents").Count);

		// A row that holds no present yet: its button sends nothing.
		GameObject empty = new GameObject("present_x");
		// The row is built by hand with a button but no present data set, which is the case the
		// item must ignore.
		new GameObject("btn_buy").AddComponent<UIButton>().transform.parent = empty.transform;
		empty.AddComponent<PresentListItem>();
		// The log is cleared first, so the check below only sees requests sent after this tap.
		GameServer.Server.Log.Clear();
		UICamera.Tap(empty.transform.Find("btn_buy").gameObject);
		EngineLoop.RunFrames(30);
		Assert.DoesNotContain(GameServer.Server.Log, l => l.Contains("ReceivePresent"));
	}

	/// <summary>The dialog of a refused receive (title, message, button), then closes it.</summary>
	static string CloseDialog()
	{
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		GameObject submit = DialogController.getInstance().button(DialogController.selector.submit);
		// Title, message and button text are joined with | so one assertion can check all three.
		string text = Label(DialogController.getInstance(), "title") + "|" + Label(DialogController.getInstance(), "message") + "|" + submit.GetComponentInChildren<UILabel>().text;
		UICamera.Tap(submit);
		return text;
	}

	[Fact]
	public void ARefusedReceiveShowsTheDialogOfItsStatus()
	{
		EnterLobby();
		var p = GameServer.Server.State;
		// With 2 units held and a limit of 4, a present of 3 cards would make 5, which is over the
		// limit.
		p.Profile["maxInventory"] = 4;
		p.List("presents").Add(LitJson.JsonMapper.ToObject(@"{""index"": ""3"", ""presentId"": 3, ""param"": ""Three cards"", ""present"": [{""category"": 1, ""itemId"": 100003, ""itemKey"": ""100003"", ""count"": 3}],
			""receiveDate"": {""date"": ""2026-12-11 12:00:00""}, ""receiveLimitDate"": {""date"": ""2030-12-31 23:59:59""}}"));
		// The lobby was entered above, before the present was added, so OpenBox skips entering and
		// waits for three rows.
		PresentBox box = OpenBox(3, false);

		// Three cards into a box of 2 against a limit of 4: refused, the present stays.
		UICamera.Tap(Find(box.GetComponentsInChildren<PresentListItem>().First(c => c.name == "present_3"), "btn_buy"));
		Assert.Equal("Present box|Your unit box is full. Sell or combine units first.|OK", CloseDialog());
		// The refused present gives no units, so the count stays at 2.
		Assert.Equal(2, p.List("monsters").Count);
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 3, 600));

		// A second press on a present before the box is listed again: the server finds it gone.
		GameObject buy = Find(box.GetComponentsInChildren<PresentListItem>().First(c => c.name == "present_1"), "btn_buy");
		// The first tap receives the present. The second is sent before the list is rebuilt, so
		// the server answers that the present is already gone.
		UICamera.Tap(buy);
		UICamera.Tap(buy);
		Assert.Equal("Present box|This present has already been received.|OK", CloseDialog());
		// Only present_1 was received, so two of the three rows remain.
		Assert.True(EngineLoop.RunUntil(() => box.GetComponentsInChildren<PresentListItem>().Length == 2, 600));
	}

	[Fact]
	public void ASheetThatIsMissingShowsNoStamps()
	{
		// The scene is built from the title screen, without entering the lobby, so no login bonus
		// has been loaded.
		Program.BuildScene(GameServer.Server.Start());
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));
		// With a null sheet, the bonus screen must still build its list but show no stamp cells,
		// item slots, icon or label text.
		LocationEntityBase<LoginBonus>.LoadLocation(null);
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<LoginBonus>.getInstance().GetComponentInChildren<LoginBonusList>(true) != null, 600));
		LoginBonus sheet = LocationEntityBase<LoginBonus>.getInstance();
		Assert.DoesNotContain(sheet.GetComponentsInChildren<Transform>(true), c => c.name.StartsWith("bonus_") && c.parent.name == "grid");
		Assert.False(Find(sheet, "bonus").activeSelf);
		Assert.All(new[] { "item01", "item02", "item03", "item04" }, n => Assert.False(Find(sheet, n).activeSelf));
		Assert.Equal("", Label(sheet, "login_bonus_Label"));
		Assert.False(Find(sheet, "icon").activeSelf);
	}
}
