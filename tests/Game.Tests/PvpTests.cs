using System;
using System.Linq;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The PvP district and the PvP24 survival from the program's start on the server stand-in: the footer's
/// screens with the stand-in's data, a battle chosen on them (BP spent, the battle state entered), won by flicks at the
/// rival, and its end call (the points it adds); the BP rule (short: recovery with stones, without stones the shop), a lost
/// survival battle's end, and the boss gauge the survival menu computes.
/// </summary>
public class PvpTests : GameTest
{
	/// <summary>The active object of that name (or "parent/name") on the location's screen.</summary>
	static GameObject Active(Component location, string path)
	{
		return location.GetComponentsInChildren<Transform>(false).First(t => t.name == path || (t.parent != null && t.parent.name + "/" + t.name == path)).gameObject;
	}

	static string ActiveLabel(Component location, string path)
	{
		return Active(location, path).GetComponent<UILabel>().text;
	}

	/// <summary>The states of the view's tabs tub_01 to tub_n: one of them is on.</summary>
	static bool[] Tabs(Component location, string view, int n)
	{
		return Enumerable.Range(1, n).Select(i => Active(location, view + "/tub_0" + i).GetComponent<UIToggle>().value).ToArray();
	}

	static JsonData State(string key) { return GameServer.Server.State.Data[key]; }

	static int Bp { get { return (int)GameServer.Server.State.Profile["pvpStamina"]; } }

	/// <summary>The footer button's screen, shown and settled.</summary>
	static Component OpenFooter<TState, TLocation>(string button) where TState : ILocationLoaderOnState where TLocation : class
	{
		UICamera.Tap(Part(button));
		Assert.True(EngineLoop.RunUntil(() => Shown<TState>(), 600));
		EngineLoop.RunFrames(60);
		return LocationEntityBase<TLocation>.getInstance() as Component;
	}

	/// <summary>A helper of the list and the team's start: the battle's quest check runs, the battle state is entered.</summary>
	static QuestCheckTelegram StartBattle(Component screen, bool helperShown = false)
	{
		Assert.Equal("Mentor", ActiveLabel(screen, "item_0000/name"));
		UICamera.Tap(Active(screen, "item_0000/btn"));
		EngineLoop.RunFrames(30);
		if (helperShown) Assert.Equal("Lv.40", Label(Active(screen, "friend/UI_parts_card").transform, "Lv"));
		UICamera.Tap(Active(screen, "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Quest, 1200), "battle state");
		return SystemBase<QuestManager>.Instance.mQuestCheckTelegram;
	}

	/// <summary>
	/// The ghost battle (or a boss battle: its one enemy named enemy), up and waiting for the player, won by play: each
	/// turn the attacker is flicked at the rival (aimed through the field's camera: pull back on the screen, away from the
	/// rival) until the rival is down; then the battle goes on to its result state TState.
	/// </summary>
	internal static void WinByFlicks<TState>(int turns, string enemy = "Rival01")
	{
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null
			&& SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000), "battle input");
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		AppCharacter rival = battle.EmList.Single();
		Assert.Equal(enemy, rival.name);
		for (int turn = 0; turn < turns && rival.Status.HitPoint > 0; turn++) {
			Flick(battle, rival.transform.position);
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT || rival.Status.HitPoint <= 0, 2400));
		}
		Assert.Equal(0, rival.Status.HitPoint);
		Assert.True(EngineLoop.RunUntil(() => Frame.state is TState, 3000), typeof(TState).Name);
		Assert.Equal(Define.eBattleResult.WIN, SystemBase<QuestManager>.Instance.battleResult);
	}

	[Fact]
	public void DistrictMapShowsProgressABattleSpendsBpAndMovesTheDistrictOnAndItsBeatenBossShowsTheSuppression()
	{
		EnterLobby();
		Thread.Sleep(500);
		Component map = OpenFooter<LLState_Lobby_Pvp, Lobby_Pvp>("footer_button_05");

		// District 1 is taken stage by stage (one rival left), district 2's boss is open, district 3 is closed.
		Assert.Equal("残り1人", ActiveLabel(map, "persons/rest"));
		Assert.True(Active(map, "spot_02/boss").activeInHierarchy);
		Assert.DoesNotContain(map.GetComponentsInChildren<Transform>(false), t => t.name == "spot_03");
		Assert.Equal("0", ActiveLabel(map, "suppression_number"));

		// The district's rivals: the one chosen is fought.
		UICamera.Tap(Active(map, "spot_01/spot"));
		Assert.True(EngineLoop.RunUntil(() => map.GetComponentsInChildren<PvpQuestListItem>(false).Length == 4, 600));
		Assert.Equal("Rival", ActiveLabel(map, "item_0000/list_name"));
		UICamera.Tap(Active(map, "item_0000"));
		Assert.True(EngineLoop.RunUntil(() => map.GetComponentsInChildren<PvpFriendListItem>(false).Length > 0, 600));
		Assert.Equal("Lv.40", ActiveLabel(map, "UI_parts_card/Lv"));
		QuestCheckTelegram telegram = StartBattle(map);
		Assert.Contains("rival_gameuser_id=200000001", GameServer.Server.Log.Last(l => l.StartsWith("PvpQuestStart")));
		Assert.Equal(Define.eGameMode.Pvp23Ghost, telegram.gamemode);
		Assert.Equal("1", telegram.districtIndex);
		Assert.Equal(2, Bp);

		// Two hits of the team's leader down the rival's (1377 HP).
		WinByFlicks<LLState_PvpResult>(4);
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<PvpResult>.getInstance() != null && LocationEntityBase<PvpResult>.getInstance().isProgressFinish, 1200));
		Assert.Equal(200, PvpQuestEndGetter.GetAll().Values.First().status.money);
		Assert.Equal("200", ActiveLabel(LocationEntityBase<PvpResult>.getInstance(), "money_num"));
		Assert.Equal("0", ActiveLabel(LocationEntityBase<PvpResult>.getInstance(), "exp_num"));
		JsonData district = State("pvp")["districts"][0];
		Assert.Equal(3, (int)district["userProgress"]);
		Assert.Equal(1, (int)district["userProgressType"]);

		// The result's OK ends the quest and goes back to the lobby; the map then offers district 1's boss.
		UICamera.Tap(Active(LocationEntityBase<PvpResult>.getInstance(), "ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 1200), "lobby " + Frame.state);
		EngineLoop.RunFrames(600);
		map = OpenFooter<LLState_Lobby_Pvp, Lobby_Pvp>("footer_button_05");
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		UICamera.Tap(Active(map, "spot_01/spot"));
		EngineLoop.RunFrames(10);
		Assert.Equal("1区\u3000ボス戦", ActiveLabel(map, "boss(Clone)/title_Label"));
		Assert.Equal("Lv.10", ActiveLabel(map, "boss(Clone)/recommend_Lv_text"));

		// The boss (its stage 0-0-11, at its recommended level) falls to the seeded team's flicks; back in the lobby the
		// map tells the suppression once (district 1, its honour, the stones) and counts the district.
		UICamera.Tap(Active(map, "boss(Clone)/ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => map.GetComponentsInChildren<Transform>(false).Any(t => t.name == "item_0000"), 600));
		telegram = StartBattle(map);
		Assert.Equal(Define.eGameMode.Pvp23Boss, telegram.gamemode);
		Assert.Equal(11, telegram.questid);
		WinByFlicks<LLState_PvpResult>(8, "Enemy_01");
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<PvpResult>.getInstance() != null && LocationEntityBase<PvpResult>.getInstance().isProgressFinish, 1200));
		UICamera.Tap(Active(LocationEntityBase<PvpResult>.getInstance(), "ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 1200), "lobby " + Frame.state);
		EngineLoop.RunFrames(600);
		map = OpenFooter<LLState_Lobby_Pvp, Lobby_Pvp>("footer_button_05");
		Assert.Equal("制圧完了", ActiveLabel(map, "prize_popup(Clone)/title"));
		Assert.Equal("1区を制圧しました。称号「Rookie」緋水晶5個を獲得しました。", ActiveLabel(map, "prize_popup(Clone)/Label_message"));
		UICamera.Tap(Active(map, "prize_popup(Clone)/ok_btn"));
		EngineLoop.RunFrames(5);
		Assert.False(map.GetComponentsInChildren<PvpSuppressionPopup>(true).First().IsActive);
		Assert.Equal("1", ActiveLabel(map, "suppression_number"));
		// The suppressed district offers its boss of the next suppression level.
		UICamera.Tap(Active(map, "spot_01/spot"));
		EngineLoop.RunFrames(10);
		Assert.Equal(new[] { "ノーマル", "Toma", "Lv.15" }, new[] { "tub_01/tub_title_01", "boss_menu(Clone)/name_text", "boss_menu(Clone)/recommend_Lv_text" }.Select(l => ActiveLabel(map, l)));
	}

	[Fact]
	public void BpShortOffersARecoveryWithStonesElseTheShop()
	{
		GameServer.Server.Start();
		GameServer.Server.State.Profile["pvpStamina"] = 0;
		EnterLobby();
		Thread.Sleep(500);
		Component map = OpenFooter<LLState_Lobby_Pvp, Lobby_Pvp>("footer_button_05");

		UICamera.Tap(Active(map, "spot_01/spot"));
		Assert.True(EngineLoop.RunUntil(() => map.GetComponentsInChildren<PvpQuestListItem>(false).Length > 0, 600));
		UICamera.Tap(Active(map, "item_0000"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 120));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => map.GetComponentsInChildren<PvpFriendListItem>(false).Length > 0, 600));
		Assert.Equal(5, Bp);
		Assert.Equal(49, (int)GameServer.Server.State.Profile["freePoint"]);
		Assert.Equal(5, ParameterUserProfile.OwnerProfile.pvpStamina);

		// No stones: the recovery is not asked of the server, the shop is offered, and the BP stays short.
		GameServer.Server.State.Profile["pvpStamina"] = 0;
		GameServer.Server.State.Profile["freePoint"] = 0;
		ParameterUserProfile.OwnerProfile.pvpStamina = 0;
		ParameterUserProfile.OwnerProfile.totalPaidPoint = 0;
		Thread.Sleep(500);
		Component pvp24 = OpenFooter<LLState_Lobby_Pvp24, Lobby_Pvp24>("footer_button_06");
		UICamera.Tap(Active(pvp24, "prize_popup(Clone)/ok_btn"));
		EngineLoop.RunFrames(10);
		int recoveries = GameServer.Server.Log.Count(l => l.StartsWith("RecoveryPvpEnergy"));
		UICamera.Tap(Active(pvp24, "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 120));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		EngineLoop.RunFrames(30);
		Assert.True(DialogController.IsActiveDialog);
		Assert.Equal("緋水晶不足", Label(DialogController.getInstance(), "title"));
		Assert.Equal(recoveries, GameServer.Server.Log.Count(l => l.StartsWith("RecoveryPvpEnergy")));
		Assert.Equal(0, Bp);
		// Its yes goes to the shop (whose purchases the billing stand-in answers unpaid).
		Thread.Sleep(500);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Shop>(), 600));
	}

	[Fact]
	public void SurvivalMenuShowsPointsRankDeadlineGaugeRecordAndPrizesAndWonBattlesAddPointsFightAgainAndBringTheBoss()
	{
		GameServer.Server.Start();
		State("pvp24")["gauge_step"] = 30.0;
		EnterLobby();
		Thread.Sleep(500);
		Component menu = OpenFooter<LLState_Lobby_Pvp24, Lobby_Pvp24>("footer_button_06");

		Assert.Equal("120P", ActiveLabel(menu, "menu(Clone)/point"));
		Assert.True(Active(menu, "rank03_deco_base").activeInHierarchy);
		Assert.Equal("40", ActiveLabel(menu, "encounter_rate_percent"));
		Assert.EndsWith("日", ActiveLabel(menu, "btn_start/Label_time"));
		Assert.Equal("8戦　6勝 2敗", ActiveLabel(menu, "text_01/kos_text"));
		Assert.Equal("3位", ActiveLabel(menu, "text_01/ranking_text"));
		// The month's prize the stand-in holds pops up once.
		Assert.Equal("月間報酬", ActiveLabel(menu, "prize_popup(Clone)/title"));
		UICamera.Tap(Active(menu, "prize_popup(Clone)/ok_btn"));
		EngineLoop.RunFrames(10);

		// The ranking: the highest list with the player among them, ranked by points.
		UICamera.Tap(Active(menu, "btn_ranking"));
		Assert.True(EngineLoop.RunUntil(() => menu.GetComponentsInChildren<Pvp24RankingListItem>(false).Length == 4, 600));
		Assert.Equal(new[] { "Mentor", "Rival", "Player", "Rookie" }, menu.GetComponentsInChildren<Pvp24RankingListItem>(false).Select(i => Label(i, "rank_name")));
		Assert.Equal(new[] { true, false }, Tabs(menu, "ranking(Clone)", 2));
		// The neighbours' tab: the players around the player's place (the player in its own panel).
		UICamera.Tap(Active(menu, "ranking(Clone)/tub_02"));
		Assert.Equal(new[] { "Mentor", "Rival", "Rookie" }, menu.GetComponentsInChildren<Pvp24RankingListItem>(false).Select(i => Label(i, "rank_name")));
		LLState_Lobby_Pvp24 state = Frame.getAdditionStateInstance<LLState_Lobby_Pvp24>();
		state.OnBackButton();
		EngineLoop.RunFrames(10);

		// The prize list of the menu's second tab (the month's points) on its own second tab, then its first tab (ranks);
		// then the record's second tab (all months).
		UICamera.Tap(Active(menu, "menu(Clone)/tub_02"));
		UICamera.Tap(Active(menu, "btn_prize"));
		Assert.True(EngineLoop.RunUntil(() => menu.GetComponentsInChildren<Pvp24RankingPrizesListItem>(false).Length == 2, 600));
		Assert.Equal(new[] { false, true, false }, Tabs(menu, "ranking_prizes(Clone)", 3));
		Assert.Equal("300P以上取得で獲得", ActiveLabel(menu, "rank_title"));
		UICamera.Tap(Active(menu, "ranking_prizes(Clone)/tub_01"));
		Assert.Equal("1位", ActiveLabel(menu, "rank_title"));
		state.OnBackButton();
		EngineLoop.RunFrames(10);
		UICamera.Tap(Active(menu, "record(Clone)/tub_02"));
		Assert.Equal("820P", ActiveLabel(menu, "text_02/all_ranking_points_text"));

		UICamera.Tap(Active(menu, "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => menu.GetComponentsInChildren<Transform>(false).Any(t => t.name == "item_0000"), 600));
		QuestCheckTelegram telegram = StartBattle(menu, true);
		Assert.Equal(Define.eGameMode.Pvp24Ghost, telegram.gamemode);
		Assert.Equal(7, telegram.ranking_id);
		Assert.Equal(2, Bp);
		WinByFlicks<LLState_Pvp24Result>(4);
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<Pvp24Result>.getInstance() != null && LocationEntityBase<Pvp24Result>.getInstance().isProgressFinish, 1200));
		// The result screen counts the added points up to what the stand-in computed.
		Component shown = LocationEntityBase<Pvp24Result>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => Pvp24QuestResultRoot.getInstance() != null
			&& shown.GetComponentsInChildren<UILabel>(false).Any(l => l.name == "ranking_number" && l.text == "10P"), 1200), "result points");
		Assert.True(Pvp24QuestResultRoot.getInstance().transform.GetComponentInChildren<Pvp24QuestResult>().gameObject.activeInHierarchy);

		// Its OK: the next-battle popup with the month's points; fighting again shows three rivals, the one chosen is fought.
		EngineLoop.RunFrames(5);
		UICamera.Tap(Active(shown, "ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => shown.GetComponentsInChildren<Transform>(false).Any(t => t.name == "btn_right"), 600), "popup");
		Assert.Equal("130P", ActiveLabel(shown, "rank_point_num"));
		UICamera.Tap(Active(shown, "btn_right"));
		Assert.True(EngineLoop.RunUntil(() => shown.GetComponentsInChildren<Pvp24EnemyCombatSelectionWindow>(false).Length == 3, 600), "rivals");
		Assert.Equal("Rival", ActiveLabel(shown, "window_base01/name"));
		Assert.Equal(new[] { "2位", "1位", "4位" }, Enumerable.Range(1, 3).Select(i => ActiveLabel(shown, "window_base0" + i + "/ranking_number")));
		UICamera.Tap(Active(shown, "window_base01/ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 120));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		WinByFlicks<LLState_Pvp24Result>(4);
		Assert.Contains("rival_gameuser_id=200000001", GameServer.Server.Log.Last(l => l.StartsWith("Pvp24QuestStart")));
		Assert.Equal(1, Bp);

		// That win fills the boss gauge (40 + two steps of 30): the result offers the boss, whose battle spins the
		// roulette first (btn_stop), and the boss falls to the flicks (its 50 points).
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<Pvp24Result>.getInstance() != null && LocationEntityBase<Pvp24Result>.getInstance().isProgressFinish, 1200));
		shown = LocationEntityBase<Pvp24Result>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => shown.GetComponentsInChildren<UILabel>(false).Any(l => l.name == "ranking_number" && l.text == "15P"), 1200), "result points");
		EngineLoop.RunFrames(5);
		UICamera.Tap(Active(shown, "ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => shown.GetComponentsInChildren<Transform>(false).Any(t => t.name == "enemy_play_menu(Clone)"), 600), "boss");
		Assert.Equal("Yuna", ActiveLabel(shown, "name_text"));
		UICamera.Tap(Active(shown, "enemy_play_menu(Clone)/ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("btn_stop") != null, 3000), "roulette");
		UICamera.Tap(GameObject.Find("btn_stop"));
		WinByFlicks<LLState_Pvp24Result>(14, "Enemy_01");
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<Pvp24Result>.getInstance() != null && LocationEntityBase<Pvp24Result>.getInstance()
			.GetComponentsInChildren<UILabel>(false).Any(l => l.name == "ranking_number" && l.text == "50P"), 1800), "boss points");
		Assert.Null(State("pvp24")["boss"]);
	}

	[Fact]
	public void TheBossOfferStillTakesItsFightAfterItsCancelIsDeclined()
	{
		GameServer.Server.Start();
		State("pvp24")["gauge_step"] = 60.0;
		EnterLobby();
		Thread.Sleep(500);
		Component menu = OpenFooter<LLState_Lobby_Pvp24, Lobby_Pvp24>("footer_button_06");
		UICamera.Tap(Active(menu, "prize_popup(Clone)/ok_btn"));
		EngineLoop.RunFrames(10);
		UICamera.Tap(Active(menu, "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => menu.GetComponentsInChildren<Transform>(false).Any(t => t.name == "item_0000"), 600));
		StartBattle(menu);
		WinByFlicks<LLState_Pvp24Result>(4);

		// The win fills the boss gauge (40 + 60): the result's OK offers the boss. Back asks to let it go; no keeps the
		// offer, and its fight then starts the boss battle (the roulette first).
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<Pvp24Result>.getInstance() != null && LocationEntityBase<Pvp24Result>.getInstance().isProgressFinish, 1200));
		Component shown = LocationEntityBase<Pvp24Result>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => shown.GetComponentsInChildren<UILabel>(false).Any(l => l.name == "ranking_number" && l.text == "10P"), 1200), "result points");
		EngineLoop.RunFrames(5);
		UICamera.Tap(Active(shown, "ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => shown.GetComponentsInChildren<Transform>(false).Any(t => t.name == "enemy_play_menu(Clone)"), 600), "boss");
		UICamera.Tap(Active(shown, "enemy_play_menu(Clone)/back_btn"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 120));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.no));
		Assert.True(EngineLoop.RunUntil(() => !DialogController.IsActiveDialog, 120));
		UICamera.Tap(Active(shown, "enemy_play_menu(Clone)/ok_btn"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("btn_stop") != null, 3000), "roulette");
	}

	[Fact]
	public void ALostSurvivalBattleEndsOnTheServerAsALossAndGoesBackToTheSurvivalScreen()
	{
		EnterLobby();
		Thread.Sleep(500);
		Component menu = OpenFooter<LLState_Lobby_Pvp24, Lobby_Pvp24>("footer_button_06");
		UICamera.Tap(Active(menu, "prize_popup(Clone)/ok_btn"));
		EngineLoop.RunFrames(10);
		UICamera.Tap(Active(menu, "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => menu.GetComponentsInChildren<Transform>(false).Any(t => t.name == "item_0000"), 600));
		int instance = StartBattle(menu).PvpQuestStartResultData.instanceId;
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null
			&& SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000), "battle input");

		// The chosen helper fights as Player03. The second member and the helper down and the leader at 1 HP: after the
		// flick the rival's attack downs the team.
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		Assert.Equal(new[] { "Player01", "Player02", "Player03" }, battle.PlList1.Select(c => c.name));
		battle.PlList1[0].Status.HitPoint = 1;
		foreach (AppCharacter member in battle.PlList1.Skip(1)) member.AddDamage(member.Status.HitPoint, battle.EmList[0]);
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Pvp24>(), 3000), "survival " + Frame.state);

		// The end of the battle that ran, as a loss: the lost count up, the row of wins over, no points.
		Assert.Contains("instance_id=" + instance + "&battle_result=" + (int)Define.eBattleResult.LOSE, GameServer.Server.Log.Last(l => l.StartsWith("Pvp24QuestEnd")));
		JsonData s = State("pvp24");
		Assert.Equal(new[] { 6, 3, 0, 120 }, new[] { (int)s["won"], (int)s["lost"], (int)s["streak"], (int)s["point"] });
	}

	[Fact]
	public void SurvivalMenuGaugeFallsWithTimeAndARankWithoutPointsIsOutOfTheRanking()
	{
		GameServer.Server.Start();
		JsonData s = State("pvp24");
		s["gauge"] = 80.0;
		s["down_per_sec"] = 1.0;
		s["gauge_date"]["date"] = DateTime.UtcNow.AddHours(9).AddSeconds(-30).ToString("yyyy-MM-dd HH:mm:ss");
		s["point"] = 0;
		EnterLobby();
		Thread.Sleep(500);
		Component menu = OpenFooter<LLState_Lobby_Pvp24, Lobby_Pvp24>("footer_button_06");

		// 80 less 1 a second for the 30 seconds since it last moved (and the seconds the start took).
		Assert.InRange(int.Parse(ActiveLabel(menu, "encounter_rate_percent")), 45, 50);
		Assert.Equal(".00", ActiveLabel(menu, "encounter_rate_percent_small"));
		Assert.False(Active(menu, "encounter_rate").transform.Find("encounter_rate_max").gameObject.activeSelf);
		// No points this month: out of the ranking, whatever rank.
		Assert.Equal("0P", ActiveLabel(menu, "menu(Clone)/point"));
		Assert.Equal("圏外", ActiveLabel(menu, "menu(Clone)/rank"));
	}
}
