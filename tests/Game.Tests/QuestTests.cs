using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The quest screen and the quest start from the program's start on the server stand-in: the quest footer shows the quest
/// screen with the quest states of the stand-in; the team select pages the decks and starts the chosen stage with the
/// deck shown (start id, stamina, quest start) and enters the battle state with the deck, the helper and the stage's
/// enemies; a refused start goes back.
/// </summary>
public class QuestTests : GameTest
{
	static QuestListSub Stage(string map, string part, int stamina)
	{
		return new QuestListSub() { mapId = map, partId = part, questId = "1", name = "Stage " + map + "-" + part, stamina = stamina, isEnabled = true };
	}

	/// <summary>The lobby's quest screen, from the footer.</summary>
	static void EnterQuestScreen()
	{
		EnterLobby();
		Thread.Sleep(600);
		UICamera.Tap(Part("footer_button_02"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Dungeon>(), 600));
		EngineLoop.RunFrames(2);
	}

	/// <summary>The active parts of that name on a location.</summary>
	static GameObject[] Parts<T>(string name) where T : class
	{
		return (LocationEntityBase<T>.getInstance() as Component).GetComponentsInChildren<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();
	}

	/// <summary>By taps from the footer: the first area, its stage of that row, the helper's row of that name; the team select shows.</summary>
	static Component TapToTheTeamSelect(string row, string helper = "item_0000")
	{
		EnterQuestScreen();
		UICamera.Tap(Parts<Lobby_Dungeon>("spot")[0]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonSubMenu>(), 600));
		UICamera.Tap(Parts<Lobby_DungeonSubMenu>(row)[0]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonCoop>(), 600));
		UICamera.Tap(Parts<Lobby_DungeonCoop>(helper).Single());
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonTeamselect>(), 600));
		EngineLoop.RunFrames(2);
		return LocationEntityBase<Lobby_DungeonTeamselect>.getInstance() as Component;
	}

	[Fact]
	public void QuestFooterListsTheAreasAndAnAreasStagesWithTheirCostUpToTheTeamSelect()
	{
		// Veteran last played five hours ago.
		GameServer.Server.Start();
		GameServer.Server.State.List("users")[3]["lastLogin"] = DateTime.Now.AddHours(-5).ToString("yyyy-MM-dd HH:mm:ss");
		EnterQuestScreen();
		Assert.Equal(new[] { "Chapter 1", "Chapter 2" }, Parts<Lobby_Dungeon>("spot").Select(s => Label(s.transform, "name")).ToArray());

		UICamera.Tap(Parts<Lobby_Dungeon>("spot")[0]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonSubMenu>(), 600));
		GameObject[] stages = { Parts<Lobby_DungeonSubMenu>("MenuSub_Item01")[0], Parts<Lobby_DungeonSubMenu>("MenuSub_Item02")[0] };
		Assert.Equal(new[] { "The first night", "Into the ward" }, stages.Select(r => Label(r.transform, "quest_name")).ToArray());
		Assert.Equal("必要AP[add8e6] 8[-]", Label(stages[1].transform, "AP"));
		// 1-1 is cleared in the player's state, 1-2 is not.
		Assert.Equal(new[] { "state_clear", "state_new" }, stages.Select(r => r.GetComponentsInChildren<UILabel>().Single(l => l.name.StartsWith("state_")).name).ToArray());

		// Back to the map, and the other area: its own stages.
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => !Shown<LLState_Lobby_DungeonSubMenu>(), 600));
		UICamera.Tap(Parts<Lobby_Dungeon>("spot")[1]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonSubMenu>(), 600));
		stages = Parts<Lobby_DungeonSubMenu>("MenuSub_Item01");
		Assert.Equal("Night raid", Label(stages.Single().transform, "quest_name"));
		Assert.Equal("必要AP[add8e6]10[-]", Label(stages[0].transform, "AP"));

		UICamera.Tap(stages[0]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonCoop>(), 600));
		Assert.Equal("2", APEvent_Lobby_Dungeon.current_questsub.mapId);
		// The helpers, friends first, each row named as the game's other lists name theirs, with when it last played.
		GameObject[] helpers = new[] { "item_0000", "item_0001", "item_0002", "item_0003" }.Select(n => Parts<Lobby_DungeonCoop>(n).Single()).ToArray();
		Assert.Equal(new[] { "Mentor", "Veteran", "Rival", "Rookie" }, helpers.Select(h => Label(h.transform, "friend_name")).ToArray());
		Assert.Equal("5 hours ago", Label(helpers[1].transform, "time"));
		UICamera.Tap(helpers[0]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonTeamselect>(), 600));
		Assert.Single(APEvent_Lobby_DungeonCoop.Cooper);
	}

	[Fact]
	public void TheTeamSelectShowsTheDeckAndTheHelperAndItsStartEntersTheBattleWhereTheHelperFights()
	{
		// The second stage of the area (1-2) with the second helper (Veteran, a Lv.50 Kiri leading): the main deck's cards,
		// that helper's leader, the deck pages.
		Component select = TapToTheTeamSelect("MenuSub_Item02", "item_0001");
		Assert.Equal(new[] { "Lv.10", "Lv.5", "Lv.50" }, select.GetComponentsInChildren<UILabel>().Where(l => l.name == "Lv").Select(l => l.text).ToArray());
		Assert.Equal("1/2", Label(select, "page_num"));
		// A press on the helper's card opens its detail; its back closes it.
		UICamera.Tap(GameObject.Find("friend").transform.Find("UI_parts_card").gameObject);
		CardDetailRoot detail = select.GetComponentInChildren<CardDetailRoot>();
		Assert.Equal("Kiri", Label(detail, "name"));
		UICamera.Tap(detail.transform.Find("btn_back").gameObject);
		Assert.False(detail.gameObject.activeSelf);
		UICamera.Tap(GameObject.Find("btn_start"));

		Assert.False(DialogController.IsActiveDialog);
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Quest && LocationEntityBase<Quest>.getInstance() != null
			&& LocationEntityBase<Quest>.getInstance().isProgressFinish, 1200));
		Assert.Equal(16, (int)GameServer.Server.State.Profile["stamina"]);
		Assert.Equal(1, (int)GameServer.Server.State.Data["quest"]["instanceId"]);
		// The deck's two cards, the helper's leader (Player03) and the stage's two enemies fight, from the quest start's answer.
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.EmList.Count == 2, 600));
		Assert.Equal(new[] { "Player01", "Player02", "Player03" }, LocationEntityBase<Quest>.getInstance().GetComponentsInChildren<AppCharacter>()
			.Where(c => c.name.StartsWith("Player")).Select(c => c.name).OrderBy(n => n).ToArray());
		PlayerSetting helper = ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll()["Player03"];
		Assert.Equal((100003, 50), (helper.chrMstID, helper.level));
		Assert.Equal(100004, ILoadJsonUserDefault<EnemySetting>.GetInstance().GetAll()["Enemy_01"].mstId);
		Assert.Equal("Into the ward", LocationEntityBase<Quest>.getInstance().questtelegram.questName);
	}

	[Fact]
	public void RefusedStartShowsTheErrorAndTakesNoStamina()
	{
		EnterQuestScreen();

		// No such stage: PublishStartQuest answers 160006 (illegal quest).
		APEvent_Lobby_Dungeon.current_questsub = Stage("9", "1", 5);
		APEvent_Lobby_Dungeon.StartQuest(null);

		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		EngineLoop.RunFrames(60);
		Assert.False(Frame.state is LLState_Quest);
		Assert.Equal(24, (int)GameServer.Server.State.Profile["stamina"]);
		Assert.Equal(string.Empty, (string)GameServer.Server.State.Data["quest"]["startId"]);
	}

	[Fact]
	public void TeamCostOverTheProfilesMaximumIsRefusedAndThePagedDeckStarts()
	{
		// The main deck costs 18, the second 8: over a maximum of 10 only the first.
		GameServer.Server.Start();
		GameServer.Server.State.Profile["maxDeckCost"] = 10;
		Component select = TapToTheTeamSelect("MenuSub_Item01");
		UICamera.Tap(GameObject.Find("btn_start"));
		Assert.True(DialogController.IsActiveDialog);
		Assert.Equal("The team's cost is over the maximum.", Label(DialogController.getInstance(), "message"));
		EngineLoop.RunFrames(120);
		Assert.False(Frame.state is LLState_Quest);
		Assert.Equal(string.Empty, (string)GameServer.Server.State.Data["quest"]["startId"]);

		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(30);
		UICamera.Tap(GameObject.Find("btn_arrow_right"));
		Assert.Equal("Team 2", Label(select, "team_name"));
		UICamera.Tap(GameObject.Find("btn_start"));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Quest && LocationEntityBase<Quest>.getInstance() != null
			&& LocationEntityBase<Quest>.getInstance().isProgressFinish, 1200));
		Assert.Equal(100002, ILoadJsonUserDefault<PlayerSetting>.GetInstance().GetAll()["Player01"].chrMstID);
	}

	/// <summary>The sub-quest row of area (spot index) tapped on the quest screen: its entry's dialog shows.</summary>
	static void EnterStage(int area, string row)
	{
		UICamera.Tap(Parts<Lobby_Dungeon>("spot")[area]);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_DungeonSubMenu>() && Parts<Lobby_DungeonSubMenu>(row).Length > 0, 600));
		UICamera.Tap(Parts<Lobby_DungeonSubMenu>(row)[0]);
		Assert.True(DialogController.IsActiveDialog);
	}

	[Fact]
	public void EnteringAStageChecksTheUnitBoxTheMaximumAndTheStamina()
	{
		// Stamina 3 of 9: stage 1-1 costs 5, stage 2-1 10.
		GameServer.Server.Start();
		GameServer.Server.State.Profile["stamina"] = 3;
		GameServer.Server.State.Profile["maxStamina"] = 9;
		EnterQuestScreen();
		var dialog = DialogController.getInstance();

		// A cost over the stamina offers the recovery, which refills it from the stones.
		EnterStage(0, "MenuSub_Item01");
		Assert.Equal("Not enough stamina. Recover it with a stone?", Label(dialog, "message"));
		UICamera.Tap(dialog.button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "stamina") == "9/9", 600));
		Assert.Equal(49, (int)GameServer.Server.State.Profile["freePoint"]);
		EngineLoop.RunFrames(30);
		UICamera.Tap(dialog.button(DialogController.selector.submit));
		EngineLoop.RunFrames(30);

		// A cost over the maximum stamina can never be paid.
		UICamera.Tap(Part("btn_back"));
		Assert.True(EngineLoop.RunUntil(() => !Shown<LLState_Lobby_DungeonSubMenu>(), 600));
		EnterStage(1, "MenuSub_Item01");
		Assert.Equal("This stage costs more stamina than your maximum.", Label(dialog, "message"));
		UICamera.Tap(dialog.button(DialogController.selector.submit));
		EngineLoop.RunFrames(30);

		// More cards than the unit box holds: to the unit box first.
		ParameterUserProfile.OwnerProfile.maxInventory = 1;
		UICamera.Tap(Parts<Lobby_DungeonSubMenu>("MenuSub_Item01")[0]);
		Assert.Equal("The unit box is full. Sell or combine units first.", Label(dialog, "message"));
	}

	[Fact]
	public void CoopMatchingJoinsTheRoomWithItsPartnerLeavingCancelsItAndCheckStartEntersTheBattle()
	{
		// A home banner leads to the coop screen: its matching top loads the coop quests, its button lists them.
		EnterLobby();
		HomeBannerSprite banner = null;
		Assert.True(EngineLoop.RunUntil(() => (banner = LocationEntityBase<Lobby_Home>.getInstance().GetComponentsInChildren<HomeBannerSprite>(true)
			.FirstOrDefault(c => c.BannerInfo != null && c.BannerInfo.bannerId == 3)) != null, 600));
		TapUntil<Lobby_CoopMatching>(banner.gameObject, "btn_coop_quest");
		Assert.Equal("Coop 3", Label(TapUntil<Lobby_CoopMenu>(GameObject.Find("btn_coop_quest"), "Menu_Item").transform, "quest_name"));
		GameObject row = TapUntil<Lobby_CoopSubMenu>(Parts<Lobby_CoopMenu>("Menu_Item")[0], "MenuSub_Item");
		Assert.Equal("12", Label(row.transform, "LP"));

		// The matching joins the room with its partner; the back key leaves the check-start for the sub-quests and cancels it.
		UICamera.Tap(row);
		CBASchLib.Room room = JoinCoopRoom();
		Assert.Equal((string)GameServer.Server.State.Data["quest"]["partners"], room.getRoomMember(1).mUserId);
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_CoopSubMenu>(), 600));
		Assert.True(EngineLoop.RunUntil(() => (string)GameServer.Server.State.Data["quest"]["partners"] == string.Empty, 600));
		Assert.Null(Frame.getAdditionStateInstance<LLState_Lobby_CoopCheckStart>());
		Assert.Equal(0, room.mRoomMemberNum);

		// Check-start shows the partner (a friend first) and the team; with the partner ready it starts the coop quest,
		// whose battle the flicks at the enemy win (its 1800 HP; the partner's leader fights beside the team), to its result.
		UICamera.Tap(row);
		JoinCoopRoom();
		Component check = LocationEntityBase<Lobby_CoopCheckStart>.getInstance() as Component;
		Assert.True(EngineLoop.RunUntil(() => Label(check, "partner_name") == "Mentor", 600));
		Assert.Equal(new[] { "1482", "697", "412", "0" }, check.GetComponentsInChildren<UILabel>().Where(l => l.name == "attack_num").Select(l => l.text).ToArray());
		UICamera.Tap(GameObject.Find("UI_layout_coopteam_check"));
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		Assert.True(LocationEntityBase<Quest>.getInstance().matchingflg);
		for (int turn = 0; turn < 12 && battle.EmList[0].Status.HitPoint > 0; turn++) {
			Flick(battle, battle.EmList[0].transform.position);
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT || battle.EmList[0].Status.HitPoint <= 0, 2400));
		}
		Assert.True(EngineLoop.RunUntil(() => QuestResultDialogController.getInstance() != null, 3000));
		Assert.Equal(Define.eBattleResult.WIN, SystemBase<QuestManager>.Instance.battleResult);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The coop battle from the home banner, the team down (the leader at 1 HP under the enemy's hit): the host's continue offer.</summary>
	static void LoseTheCoopBattle()
	{
		EnterLobby();
		HomeBannerSprite banner = null;
		Assert.True(EngineLoop.RunUntil(() => (banner = LocationEntityBase<Lobby_Home>.getInstance().GetComponentsInChildren<HomeBannerSprite>(true)
			.FirstOrDefault(c => c.BannerInfo != null && c.BannerInfo.bannerId == 3)) != null, 600));
		TapUntil<Lobby_CoopMatching>(banner.gameObject, "btn_coop_quest");
		UICamera.Tap(TapUntil<Lobby_CoopSubMenu>(TapUntil<Lobby_CoopMenu>(GameObject.Find("btn_coop_quest"), "Menu_Item"), "MenuSub_Item"));
		JoinCoopRoom();
		UICamera.Tap(GameObject.Find("UI_layout_coopteam_check"));
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		battle.PlList1[0].Status.HitPoint = 1;
		foreach (AppCharacter member in battle.PlList1.Skip(1)) member.AddDamage(member.Status.HitPoint, battle.EmList[0]);
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => ContinueDialogController.getInstance().gameObject.activeSelf, 3000));
	}

	[Fact]
	public void ARetireFromTheCoopContinueOfferEndsInTheLobby()
	{
		LoseTheCoopBattle();
		UICamera.Tap(GameObject.Find("btn_no"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 1200));
		Assert.Equal(Define.eBattleProgress.GAMEOVER, SystemBase<QuestManager>.Instance.battleProgress);
	}

	[Fact]
	public void ACoopContinueWithTooFewStonesEndsTheQuestInTheLobby()
	{
		LoseTheCoopBattle();
		GameServer.Server.State.Profile["freePoint"] = 2;
		UICamera.Tap(GameObject.Find("btn_yes"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("You have too few stones to continue. The coop quest ends.", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 1200));
		Assert.Equal(2, (int)GameServer.Server.State.Profile["freePoint"]);
	}

	/// <summary>Taps go, then waits for the active object named next (the screen it opens) and returns it.</summary>
	static GameObject TapUntil<T>(GameObject go, string next) where T : class
	{
		UICamera.Tap(go);
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<T>.getInstance() != null && Parts<T>(next).Length > 0, 600), next);
		return Parts<T>(next)[0];
	}

	static CBASchLib.Room JoinCoopRoom()
	{
		CBASchLib.Room room = null;
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("UI_layout_coopteam_check") != null
			&& (room = GameObject.Find("UI_layout_coopteam_check").GetComponent<CheckStartMenu>().status.mClient) != null && room.mRoomMemberNum == 2, 600));
		return room;
	}
}
