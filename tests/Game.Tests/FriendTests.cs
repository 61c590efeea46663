using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The friends and the friend mock battle from the program's start on the server stand-in: the friend screen's
/// n/max, the list and its sort, search and request, the requests received and their answers, the invite code; the
/// request and reply statuses; the mock battle: its start (the rival as its detail shows), won by flicks, its end call,
/// its retire.
/// </summary>
public class FriendTests : GameTest
{
	/// <summary>The active object of that name under the screen of location T.</summary>
	static GameObject Find<T>(string name) where T : class
	{
		var root = (LocationEntityBase<T>.getInstance() as Component).transform;
		var found = root.GetComponentsInChildren<Transform>().FirstOrDefault(c => c.name == name);
		return found != null ? found.gameObject : null;
	}

	/// <summary>The text of the active label of that name under the screen of location T, or null.</summary>
	static string Text<T>(string name) where T : class
	{
		var go = Find<T>(name);
		return go != null ? go.GetComponent<UILabel>().text : null;
	}

	static string[] Rows<T>() where T : class
	{
		var root = (LocationEntityBase<T>.getInstance() as Component).transform;
		return root.GetComponentsInChildren<FriendItemBase>().OrderBy(c => c.name).Select(c => c.GetComponentsInChildren<UILabel>().First(l => l.name == "name").text).ToArray();
	}

	static void Tap(GameObject go, Func<bool> until)
	{
		UICamera.Tap(go);
		Assert.True(EngineLoop.RunUntil(until, 600));
	}

	/// <summary>From the lobby to the friend screen (footer), its count loaded.</summary>
	static void EnterFriends()
	{
		EnterLobby();
		Thread.Sleep(500);
		Tap(Part("footer_button_08"), () => Shown<LLState_Lobby_Friend>() && Text<Lobby_Friend>("friend_list_number") != "");
	}

	[Fact]
	public void ListSortSearchRequestAcceptAndInvite()
	{
		EnterFriends();
		Assert.Equal("2/20", Text<Lobby_Friend>("friend_list_number"));

		Tap(Find<Lobby_Friend>("btn_list"), () => Shown<LLState_Lobby_FriendList>() && Rows<Lobby_FriendList>().Length == 2);
		Assert.Equal("2/20", Text<Lobby_FriendList>("Label_num"));
		Assert.Equal(new[] { "Veteran", "Mentor" }, Rows<Lobby_FriendList>());
		Tap(Find<Lobby_FriendList>("btn_sort"), () => Find<Lobby_FriendList>("btn_02") != null);
		Assert.Equal("Attribute", Find<Lobby_FriendList>("btn_02").GetComponentInChildren<UILabel>().text);
		Tap(Find<Lobby_FriendList>("btn_02"), () => Rows<Lobby_FriendList>()[0] == "Mentor");
		Tap(Find<Lobby_FriendList>("btn_back"), () => Shown<LLState_Lobby_Friend>());

		// Search by a typed ID, then a request to the player found.
		Tap(Find<Lobby_Friend>("btn_search"), () => Shown<LLState_Lobby_FriendSearch>());
		UICamera.Tap(Find<Lobby_FriendSearch>("input_id"));
		EngineLoop.TypeText("200000003");
		EngineLoop.RunFrames(2);
		Tap(Find<Lobby_FriendSearch>("btn_search"), () => Text<Lobby_FriendSearch>("name") == "Rookie");
		Tap(Find<Lobby_FriendSearch>("btn_request"), () => Text<Lobby_FriendSearch>("message") == "Friend request sent.");
		Assert.Contains("200000003", GameServer.Server.State.List("sent_requests").Cast<LitJson.JsonData>().Select(v => (string)v));
		Tap(Find<Lobby_FriendSearch>("btn_back"), () => Shown<LLState_Lobby_Friend>());

		// The request received is accepted: it leaves the requests, and the friend count and list hold the new friend.
		Tap(Find<Lobby_Friend>("btn_notice"), () => Shown<LLState_Lobby_FriendNotice>() && Rows<Lobby_FriendNotice>().Length == 1);
		Assert.Equal("Rival", Rows<Lobby_FriendNotice>()[0]);
		Tap(Find<Lobby_FriendNotice>("btn_accept"), () => Rows<Lobby_FriendNotice>().Length == 0);
		Assert.Equal("You are now friends.", Text<Lobby_FriendNotice>("message"));
		Tap(Find<Lobby_FriendNotice>("btn_back"), () => Shown<LLState_Lobby_Friend>() && Text<Lobby_Friend>("friend_list_number") == "3/20");
		Tap(Find<Lobby_Friend>("btn_list"), () => Shown<LLState_Lobby_FriendList>() && Rows<Lobby_FriendList>().Length == 3);
		Assert.Contains("Rival", Rows<Lobby_FriendList>());
		// The device's back goes back as the screen's own back button does.
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Friend>() && !Shown<LLState_Lobby_FriendList>(), 600));

		// The invite shows the player's own ID, the one the others search for.
		Tap(Find<Lobby_Friend>("btn_invite"), () => Shown<LLState_Lobby_FriendInvite>() && !string.IsNullOrEmpty(Text<Lobby_FriendInvite>("invite_code")));
		Assert.Equal((string)GameServer.Server.State.Account["gameuser_id"], Text<Lobby_FriendInvite>("invite_code"));
	}

	/// <summary>The row of the player of that name on the screen of location T.</summary>
	static FriendItemBase Row<T>(string name) where T : class
	{
		var root = (LocationEntityBase<T>.getInstance() as Component).transform;
		return root.GetComponentsInChildren<FriendItemBase>().First(c => c.GetComponentsInChildren<UILabel>().First(l => l.name == "name").text == name);
	}

	static LitJson.JsonData Server(string key) { return GameServer.Server.State.List(key); }

	static void Search(string id)
	{
		Find<Lobby_FriendSearch>("input_id").GetComponent<UIInput>().value = string.Empty;
		UICamera.Tap(Find<Lobby_FriendSearch>("input_id"));
		EngineLoop.TypeText(id);
		EngineLoop.RunFrames(2);
		UICamera.Tap(Find<Lobby_FriendSearch>("btn_search"));
		EngineLoop.RunFrames(60);
	}

	[Fact]
	public void SearchAndRequestShowEachStatus()
	{
		EnterFriends();
		Tap(Find<Lobby_Friend>("btn_search"), () => Shown<LLState_Lobby_FriendSearch>());

		Search("");
		Assert.Equal("Type the ID of the player to find.", Text<Lobby_FriendSearch>("message"));
		Search("299999999");
		Assert.Equal("No player has this ID.", Text<Lobby_FriendSearch>("message"));
		Assert.Null(Find<Lobby_FriendSearch>("btn_request"));

		Search("200000002");
		Tap(Find<Lobby_FriendSearch>("btn_request"), () => Text<Lobby_FriendSearch>("message") == "This player is already your friend.");

		Search("200000003");
		Tap(Find<Lobby_FriendSearch>("btn_request"), () => Text<Lobby_FriendSearch>("message") == "Friend request sent.");
		Search("200000003");
		Tap(Find<Lobby_FriendSearch>("btn_request"), () => Text<Lobby_FriendSearch>("message") == "You have already sent this player a request.");

		GameServer.Server.State.Profile["maxFriend"] = 2;
		Search("200000001");
		Tap(Find<Lobby_FriendSearch>("btn_request"), () => Text<Lobby_FriendSearch>("message") == "Your friend list is full.");
		Assert.Equal(new[] { "200000003" }, Server("sent_requests").Cast<LitJson.JsonData>().Select(v => (string)v));
	}

	[Fact]
	public void ReplyShowsEachStatusAndRefuseDropsTheRequest()
	{
		EnterFriends();
		var requests = Server("friend_requests");
		requests.Add("200000002");
		requests.Add("200000003");
		GameServer.Server.State.Profile["maxFriend"] = 2;
		Tap(Find<Lobby_Friend>("btn_notice"), () => Shown<LLState_Lobby_FriendNotice>() && Rows<Lobby_FriendNotice>().Length == 3);
		Assert.Equal("3", Text<Lobby_FriendNotice>("Label_num"));

		// Own list full, then (room again) already a friend, the other's list full, a request that has gone.
		Tap(Row<Lobby_FriendNotice>("Rival").transform.Find("btn_accept").gameObject, () => Text<Lobby_FriendNotice>("message") == "Your friend list is full.");
		GameServer.Server.State.Profile["maxFriend"] = 20;
		Tap(Row<Lobby_FriendNotice>("Mentor").transform.Find("btn_accept").gameObject, () => Text<Lobby_FriendNotice>("message") == "This player is already your friend.");
		Assert.True(EngineLoop.RunUntil(() => Rows<Lobby_FriendNotice>().Length == 2, 600));
		Server("users")[2]["friendNum"] = 20;
		Tap(Row<Lobby_FriendNotice>("Rookie").transform.Find("btn_accept").gameObject, () => Text<Lobby_FriendNotice>("message") == "This player's friend list is full.");
		Server("friend_requests").Clear();
		Server("friend_requests").Add("200000003");
		Tap(Row<Lobby_FriendNotice>("Rival").transform.Find("btn_accept").gameObject, () => Text<Lobby_FriendNotice>("message") == "This request is no longer there.");
		Assert.Equal(2, Server("friends").Count);

		Tap(Row<Lobby_FriendNotice>("Rookie").transform.Find("btn_refuse").gameObject, () => Text<Lobby_FriendNotice>("message") == "Request refused.");
		Assert.True(EngineLoop.RunUntil(() => Rows<Lobby_FriendNotice>().Length == 0, 600));
		Assert.Equal(0, Server("friend_requests").Count);
		Assert.Equal(2, Server("friends").Count);
	}

	[Fact]
	public void AMockBattleFightsTheFriendAsItsDetailShowsAndIsRetiredFromTheBattleMenu()
	{
		EnterFriends();
		Tap(Find<Lobby_Friend>("btn_list"), () => Shown<LLState_Lobby_FriendList>() && Rows<Lobby_FriendList>().Length == 2);
		Tap(Row<Lobby_FriendList>("Veteran").transform.Find("UI_parts_card").gameObject, () => Find<Lobby_FriendList>("btn_battle") != null);
		Assert.Equal("4355", Text<Lobby_FriendList>("hp"));
		UICamera.Tap(Find<Lobby_FriendList>("btn_battle"));
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		Assert.Equal(4355, SystemBase<BattleSystem>.Instance.EmList.Single().Status.HitPointMax);

		// The battle menu's retire asks with the mock battle's own text, and its yes goes back to the lobby.
		UICamera.Tap(GameObject.Find("manu_button"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("btn_retire") != null, 120));
		UICamera.Tap(GameObject.Find("btn_retire"));
		Assert.Equal("Retire from this mock battle?", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 1200));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>Leaving the friend screens (the header's back, home) closes a friend's detail: the next visit shows the list.</summary>
	[Fact]
	public void LeavingTheFriendScreensClosesAFriendsDetail()
	{
		EnterFriends();
		Tap(Find<Lobby_Friend>("btn_list"), () => Shown<LLState_Lobby_FriendList>() && Rows<Lobby_FriendList>().Length == 2);
		Tap(Row<Lobby_FriendList>("Veteran").transform.Find("UI_parts_card").gameObject, () => Find<Lobby_FriendList>("btn_battle") != null);
		Tap(Part("btn_back"), () => Shown<LLState_Lobby_Home>());
		Thread.Sleep(500);
		Tap(Part("footer_button_08"), () => Shown<LLState_Lobby_Friend>());
		Tap(Find<Lobby_Friend>("btn_list"), () => Shown<LLState_Lobby_FriendList>() && Rows<Lobby_FriendList>().Length == 2 && Find<Lobby_FriendList>("btn_battle") == null);
	}

	[Fact]
	public void MockBattleStartsFromAFriendsDetailIsWonByFlicksAndEnds()
	{
		EnterFriends();
		Tap(Find<Lobby_Friend>("btn_list"), () => Shown<LLState_Lobby_FriendList>() && Rows<Lobby_FriendList>().Length == 2);
		Tap(Row<Lobby_FriendList>("Mentor").transform.Find("UI_parts_card").gameObject, () => Find<Lobby_FriendList>("btn_battle") != null);
		Assert.Equal("40", Text<Lobby_FriendList>("level"));
		UICamera.Tap(Find<Lobby_FriendList>("btn_battle"));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Quest && LocationEntityBase<Quest>.getInstance() != null && LocationEntityBase<Quest>.getInstance().isProgressFinish, 1200));
		var quest = GameServer.Server.State.Data["quest"];
		Assert.Equal("200000002", (string)quest["rival"]);
		var telegram = SystemBase<QuestManager>.Instance.mQuestCheckTelegram;
		Assert.Equal(Define.eGameMode.FriendBattle, telegram.gamemode);
		Assert.Equal((int)quest["instanceId"], telegram.FrinedBattleStartResultData.instanceId);
		Assert.Equal("Mentor", telegram.FrinedBattleStartResultData.displayInfo.rivalNickName);
		// The rival's weapon takes its texture slots, each member's cut-in has its place, only the team's icons show.
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		Assert.NotNull(battle.EmList.Single().MainWeapon.mObject);
		Assert.NotNull(battle.GetCutinParent(battle.PlList1[1], ChrDefine.eCutinType.SPSkill).GetComponent<CharaCutinControl>());
		Assert.NotNull(GameObject.Find("PlButton02"));
		Assert.Null(GameObject.Find("PlButton03"));

		// The battle won by flicks at the friend's leader (Mentor's, 3673 HP; the leader hits 1045); the result screen's
		// loaders end the mock battle with the instance of the start.
		PvpTests.WinByFlicks<LLState_QuestResult>(12);
		Assert.True(EngineLoop.RunUntil(() => QuestResultDialogController.getInstance() != null, 3000));
		Assert.Contains("instance_id=" + telegram.FrinedBattleStartResultData.instanceId + "&", GameServer.Server.Log.Last(l => l.StartsWith("EndFriendBattle")));
		Assert.Equal(string.Empty, (string)quest["rival"]);
		Assert.NotNull(SystemBase<QuestManager>.Instance.getQuestResult());

		// The result dialog shows the mock battle (read from the friend battle's end); taps on it close it, to the lobby.
		var result = QuestResultDialogController.getInstance();
		Assert.True(EngineLoop.RunUntil(() => Label(result, "text_stage") == "Mentor", 600));
		for (int tap = 0; tap < 5 && !(Frame.state is LLState_Lobby); tap++) {
			UICamera.Tap(result.gameObject);
			EngineLoop.RunUntil(() => Frame.state is LLState_Lobby, 300);
		}
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 1200));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
