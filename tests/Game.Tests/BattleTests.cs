using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle from a quest start: the battle comes up with the deck and the stage's enemy, and a flick of the player
/// plays a turn (player, then enemy) with the direct attack's damage rule; a pierce dash that grazes an enemy hits it once
/// and ends; an assist into a teammate against a wall ends; an enemy's turn whose cast starts in its target is played; a
/// buff applied and cleared; a ready skill used from its icon; the battle menu (pause, retire); a lost battle's continue
/// dialog (continued for the stones; too few: the purchase, unpaid, then no ends the quest); the quest won by flicks
/// at the enemy, its end on the server and its result screen.
/// </summary>
public class BattleTests : GameTest
{
	/// <summary>Stage 1-1 started from the lobby with deck 1, until the battle waits for the player's input.</summary>
	static BattleSystem StartBattle()
	{
		EnterLobby();
		APEvent_Lobby_Dungeon.current_questsub = new QuestListSub() { mapId = "1", partId = "1", questId = "1", name = "Stage 1-1", stamina = 5 };
		APEvent_Lobby_Dungeon.current_deck = 1;
		APEvent_Lobby_Dungeon.StartQuest(null);
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null
			&& SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		return SystemBase<BattleSystem>.Instance;
	}

	[Fact]
	public void BattleComesUpWithTheDeckAndTheEnemyAndWaitsForThePlayer()
	{
		BattleSystem battle = StartBattle();

		Assert.Equal(BattleSystem.eGSTEP.MAIN, battle.GameStep);
		Assert.Equal(2, battle.PlList1.Count);
		Assert.Single(battle.EmList);
		Assert.Equal(600, battle.EmList[0].Status.HitPoint);
		Assert.Equal(100003, battle.EmList[0].mChrIndexID);
		// Each player's icon button is bound to its character (the press that uses its skill).
		Assert.Same(battle.PlList1[1], battle.getBattleUICharaOffset.transform.Find("PlButton02").GetComponent<ChrIconControl>().Chr);

		// The player's flick at the enemy: the player attacks (through the enemy: 600 - 522, the attack 697 less 25 % for an
		// element the enemy is weak to), then the enemy, then it is the player's turn again.
		Assert.Equal(-0.25f, battle.EmList[0].CalcElementDamageRate(battle.PlList1[0].mElement));
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120));
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.EM_ATTACK, 1200));
		Assert.Equal(600 - 522, battle.EmList[0].Status.HitPoint);
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 1200));
	}

	[Fact]
	public void APlayersHpGaugeShowsTheHpTheEnemysHitLeft()
	{
		BattleSystem battle = StartBattle();
		AppCharacter player = battle.PlList1[0];
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.EM_ATTACK, 1200));
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 1200));
		// The enemy's turn hit the first player; the HP gauge of its mini status is scaled to the HP left.
		Assert.True(player.Status.HitPoint < player.Status.HitPointMax);
		Transform gauge = player.GetGauge().GetComponentsInChildren<Transform>(true).First(c => c.name == "HP_gauge");
		Assert.Equal((float)player.Status.HitPoint / player.Status.HitPointMax, gauge.localScale.x, 3);
	}

	[Fact]
	public void APierceDashGrazingATurnedEnemyHitsItOnceAndEnds()
	{
		BattleSystem battle = StartBattle();
		AppCharacter enemy = battle.EmList[0], leader = battle.PlChr1_Ctrl;
		Flick(battle, leader.transform.position + new Vector3(0.3f, 0, 3));
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120));
		// The enemy turned half-way, a body's width aside of the dash's line: the dash grazes it, goes on slowed beside
		// it (the enemy passable while the dash is near), hits it once and ends; the enemy's turn follows.
		Vector3 dir = leader.GetDir();
		enemy.transform.position = leader.transform.position + dir * 2.5f + new Vector3(-dir.z, 0, dir.x);
		enemy.transform.rotation = Quaternion.Euler(0, 45, 0);
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.EM_ATTACK, 1200));
		Assert.Equal(600 - 522, enemy.Status.HitPoint);
	}

	/// <summary>
	/// The first sub-quest of that map spot with the helper, by the presses from the lobby, and the flicks, one on each
	/// player's turn until the quest's result shows: a won result.
	/// </summary>
	static void FlickToTheResult(string spot, params string[] drags)
	{
		EnterLobby();
		Thread.Sleep(600);
		foreach (string press in new[] { "footer_button_02", spot, "MenuSub_Item01", "item_0000", "btn_start" }) {
			Program.Input(press, 0);
			EngineLoop.RunFrames(90);
		}
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null
			&& SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		foreach (string drag in drags) {
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT || QuestResultDialogController.getInstance() != null, 3000), drag);
			if (QuestResultDialogController.getInstance() != null) break;
			Program.Input("drag " + drag, 0);
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120), drag);
		}
		Assert.True(EngineLoop.RunUntil(() => QuestResultDialogController.getInstance() != null, 3000));
		Assert.Equal(Define.eBattleResult.WIN, SystemBase<QuestManager>.Instance.battleResult);
	}

	[Fact]
	public void AnAssistIntoATeammateAgainstAWallEndsAndTheQuestGoesOnToItsResult()
	{
		// Stage 1-1: on the eighth flick the second player, dashing after an assist, reaches the south wall
		// beside the third, which is taken for its hit at the wall point on four frames, an assist each; then it meets the
		// wall and turns, and the tenth flick downs the enemy.
		FlickToTheResult("stage01/spot", "-133 0", "-32 167", "147 -134", "-92 40", "130 16", "49 -208", "100 98", "-144 -56", "-118 -147", "-88 -114");
	}

	[Fact]
	public void AnEnemyTurnWhoseCastStartsInItsTargetIsPlayedAndTheQuestGoesOnToItsResult()
	{
		// Stage 2-1 with the fourteen flicks of a run that stopped: the enemy's aim casts from within reach of a
		// wall and its target, and a cast that left out what it starts in came back empty and threw.
		FlickToTheResult("stage02/spot", "235 0", "-45 199", "152 177", "-189 54", "0 200", "0 200", "200 0", "80 -104", "-119 -166", "0 200", "-200 0", "-69 -114", "-178 155", "-89 -142");
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void BuffForOneTurnAppliesAndIsClearedAtTheTurnsEnd()
	{
		BattleSystem battle = StartBattle();
		AppCharacter player = battle.PlList1[0];
		var buff = new Buff(10, Buff.eEffectiveType.ATK_UP, Buff.eBuffTiming.MY_TURN, Buff.eCountTiming.ALL_TURN, 1, "test_atk_up", true);
		// +10 % of the attack (697) for the player's own turns, counted down once a turn.
		Assert.True(player.addBuff(buff));
		Assert.Contains(buff, player.BuffList);
		Assert.Equal(69.7f, player.mAddAttack, 3);

		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.EM_ATTACK, 1200));
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 1200));
		Assert.DoesNotContain(buff, player.BuffList);
		Assert.Equal(0f, player.mAddAttack);
	}

	[Fact]
	public void TheIconOfAReadySkillOpensItsDialogAndUseDealsItsDamage()
	{
		BattleSystem battle = StartBattle();
		// The first player's skill is ready on its second turn (a flick away from the enemy each).
		for (int turn = 0; turn < 2; turn++) {
			Flick(battle, battle.PlChr1_Ctrl.transform.position + new Vector3(turn == 0 ? 3 : -3, 0, 0));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 2400));
		}
		UICamera.Tap(GameObject.Find("PlButton01"));
		EngineLoop.RunFrames(60);
		Assert.Equal("Swift Strike", Label(SkillDialogController.getInstance(), "skill_name"));

		// Use: the skill's 10 damage to the nearest enemy.
		UICamera.Tap(GameObject.Find("use_btn"));
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT && battle.EmList[0].Status.HitPoint == 590, 600));
		Assert.True(battle.PlList1[0].mIsSkillUsed);
	}

	[Fact]
	public void ATwoEffectSkillDeclaredAfterTheThreeEffectOnesDealsItsDamage()
	{
		BattleSystem battle = StartBattle();
		AppCharacter player = battle.PlList1[0];
		// Swift Strike's 10 damage to the nearest enemy as area + condition B + one, then an instant heal of its user on a
		// condition: a category with two effects, declared after the three-effect ones.
		player.mActiveSkill.setSkillData(new MemberSkillSetting() {
			name = "Swift Strike", categoly = (int)ActiveSkill.eSkillCategoryType.AREA_CONDB_ONE_COND_TWO, target = 2, area_type = 8,
			effect_level = "1", condition_a = "0", condition_b = "0", condition_c = "0",
			eft1_id = 1, eft1_value = 10, eft1_timing = 2, eft2_id = 2, eft2_value = 10, eft2_timing = 2 });
		player.mActiveSkill.useSkill();
		Assert.True(EngineLoop.RunUntil(() => battle.EmList[0].Status.HitPoint == 590, 600));
	}

	[Fact]
	public void RetireFromTheBattleMenuEndsTheQuestAndReturnsToTheLobby()
	{
		BattleSystem battle = StartBattle();

		// The menu button opens the battle menu, which pauses the battle; continue closes it, the back key opens it again.
		UICamera.Tap(GameObject.Find("manu_button"));
		EngineLoop.RunFrames(1);
		Assert.True(battle.IsPause);
		// A flick under the open menu launches no one.
		Flick(battle, battle.EmList[0].transform.position);
		EngineLoop.RunFrames(30);
		Assert.Equal(BattleSystem.eMSTEP.INPUT_WAIT, battle.MainStep);
		UICamera.Tap(GameObject.Find("btn_continue"));
		EngineLoop.RunFrames(1);
		Assert.False(battle.IsPause);
		Assert.Null(GameObject.Find("btn_retire"));
		EngineLoop.KeyPress(KeyCode.Escape);
		EngineLoop.RunFrames(2);
		UICamera.Tap(GameObject.Find("btn_retire"));
		Assert.True(DialogController.IsActiveDialog);
		Assert.Equal("Retire from this quest? The stamina is not returned.", Label(DialogController.getInstance(), "message"));
		// Nor one under the retire question.
		Flick(battle, battle.EmList[0].transform.position);
		EngineLoop.RunFrames(30);
		Assert.Equal(BattleSystem.eMSTEP.INPUT_WAIT, battle.MainStep);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));

		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 1200));
		Assert.Null(LocationEntityBase<Quest>.getInstance());
		Assert.Equal(19, (int)GameServer.Server.State.Profile["stamina"]);
	}

	[Fact]
	public void FlicksAtTheEnemyWinTheQuestAndTheResultShowsItsRewards()
	{
		BattleSystem battle = StartBattle();

		// Each player turn the attacker is flicked at the enemy, until it is down (522 a hit on 600) and the quest is won.
		FlickUntilTheEnemyIsDown(battle);
		Assert.Equal(0, battle.EmList[0].Status.HitPoint);
		Assert.True(EngineLoop.RunUntil(() => QuestResultDialogController.getInstance() != null, 3000));
		Assert.Equal(Define.eBattleResult.WIN, SystemBase<QuestManager>.Instance.battleResult);
		var profile = GameServer.Server.State.Profile;
		Assert.Equal(420 + 60, (int)profile["exp"]);
		Assert.Equal(12000 + 300, (int)profile["money"]);
		var result = QuestResultDialogController.getInstance();
		Assert.Equal("Stage 1-1", Label(result, "text_stage"));
		// Level 5's next level is 180 exp away (from 420, as the quest started).
		Assert.Equal("180", Label(result, "num_next"));
		// The coins count up to the stage's money (the count waits for the dialog's bonus popup).
		Assert.True(EngineLoop.RunUntil(() => Label(result, "earn_credit_num") == "300", 600));
		// The battle's views hold what its HUD looks up (combo counter, HP gauges): nothing was thrown on the way.
		Assert.Empty(EngineLoop.Exceptions);
	}

	static void FlickUntilTheEnemyIsDown(BattleSystem battle)
	{
		for (int turn = 0; turn < 4 && battle.EmList[0].Status.HitPoint > 0; turn++) {
			Flick(battle, battle.EmList[0].transform.position);
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.PL_ATTACK, 120));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT || battle.EmList[0].Status.HitPoint <= 0, 2400));
		}
	}

	/// <summary>A cut-off: the program starts again on the same save and server, and the title is tapped.</summary>
	static void StartAgain()
	{
		NewStart();
		TapTitle();
	}

	[Fact]
	public void ABattleCutOffResumesAtTheNextStartAndGoesOnToItsResultOnce()
	{
		BattleSystem battle = StartBattle();
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.EM_ATTACK, 1200));
		Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 1200));
		StartAgain();

		// The login enters the battle again where it stood: the enemy at 78 HP, the player's turn.
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		battle = SystemBase<BattleSystem>.Instance;
		Assert.Equal(78, battle.EmList[0].Status.HitPoint);
		Assert.Equal(2, battle.PlList1.Count);
		// Flicks win it; the quest ends once with its rewards (its stamina taken once, at the start).
		FlickUntilTheEnemyIsDown(battle);
		Assert.True(EngineLoop.RunUntil(() => QuestResultDialogController.getInstance() != null, 3000));
		var profile = GameServer.Server.State.Profile;
		Assert.Equal(new[] { 19, 420 + 60, 12000 + 300 }, new[] { (int)profile["stamina"], (int)profile["exp"], (int)profile["money"] });
		Assert.Single(GameServer.Server.Log, l => l.StartsWith("QuestStart "));
		Assert.Single(GameServer.Server.Log, l => l.StartsWith("QuestEnd "));
	}

	[Fact]
	public void ABattleTheServerHasEndedDoesNotResume()
	{
		StartBattle();
		// The server has ended the quest (as a retire sent before the cut-off would): the login goes to the lobby.
		GameServer.Server.State.Data["quest"]["instanceId"] = 0;
		StartAgain();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 3000));
	}

	/// <summary>
	/// The second player down (the enemy's hit) and the first at 1 HP: a flick, the enemy's attack downs it, and the battle
	/// shows its continue dialog.
	/// </summary>
	static ContinueDialogController LoseToTheContinueDialog(BattleSystem battle)
	{
		Assert.False(ContinueDialogController.getInstance().gameObject.activeSelf);
		battle.PlList1[0].Status.HitPoint = 1;
		battle.PlList1[1].AddDamage(battle.PlList1[1].Status.HitPoint, battle.EmList[0]);
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => ContinueDialogController.getInstance().gameObject.activeSelf, 3000));
		Assert.True(battle.IsAllPlayerDead());
		Assert.Equal(BattleSystem.eGSTEP.CONTINUE_WAIT, battle.GameStep);
		return ContinueDialogController.getInstance();
	}

	static GameObject Button(Component root, string name)
	{
		return System.Linq.Enumerable.First(root.GetComponentsInChildren<Transform>(true), c => c.name == name).gameObject;
	}

	[Fact]
	public void LostBattleContinuesForTheStonesAndGoesOn()
	{
		BattleSystem battle = StartBattle();
		ContinueDialogController dialog = LoseToTheContinueDialog(battle);
		Assert.Equal("Continue", Label(dialog, "title"));
		EngineLoop.RunFrames(1);
		Assert.Equal("50", Label(dialog, "jem_num"));

		// Yes: a continue id, the continue (5 of the 50 stones), all members back at full HP and the battle goes on.
		UICamera.Tap(Button(dialog, "btn_yes"));
		Assert.True(EngineLoop.RunUntil(() => battle.GameStep == BattleSystem.eGSTEP.MAIN && battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(45, (int)GameServer.Server.State.Profile["freePoint"]);
		// The stones taken are in the used history the purchase history shows.
		var used = GameServer.Server.State.List("point_used_history");
		Assert.Equal("Continue", (string)used[used.Count - 1]["itemName"]);
		Assert.Equal(5, (int)used[used.Count - 1]["freePoint"]);
		Assert.False(battle.IsAllPlayerDead());
		Assert.All(battle.PlList1, p => Assert.Equal(p.Status.HitPointMax, p.Status.HitPoint));
		Assert.Equal(string.Empty, (string)GameServer.Server.State.Data["quest"]["continueId"]);

		// The revive took the members' death order too: the enemy's next attack (after two turns) downs none of them.
		for (int turn = 0; turn < 2; turn++) {
			Flick(battle, battle.PlChr1_Ctrl.transform.position + new Vector3(turn == 0 ? 3 : -3, 0, 0));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.EM_ATTACK, 2400));
			Assert.True(EngineLoop.RunUntil(() => battle.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 2400));
		}
		Assert.All(battle.PlList1, p => Assert.False(p.isDead()));
	}

	[Fact]
	public void TooFewStonesOpenThePurchaseWhichStaysUnpaidAndNoEndsTheQuestAsALoss()
	{
		BattleSystem battle = StartBattle();
		var profile = GameServer.Server.State.Profile;
		profile["freePoint"] = 2;
		ContinueDialogController dialog = LoseToTheContinueDialog(battle);

		// Yes with 2 of the 5 stones: the continue is refused (160007), the notice offers the shop.
		UICamera.Tap(Button(dialog, "btn_yes"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("You have too few stones to continue. Buy stones in the shop?", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_PurchaseSelectProduct>()
			&& LocationEntityBase<PurchaseSelectProduct>.getInstance().transform.Find("grid/product_2") != null, 600));

		// The age question of the first payment, then the billing stand-in answers unpaid: no stone comes in; closing
		// the shop brings the continue dialog back.
		UICamera.Tap(LocationEntityBase<PurchaseSelectProduct>.getInstance().transform.Find("grid/product_2").gameObject);
		UICamera.Tap(Shows<PurchaseConfirmAge>("btn_over20"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("The purchase was not completed.", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.Equal(2, (int)profile["freePoint"] + (int)profile["paidPoint"]);
		UICamera.Tap(LocationEntityBase<Purchase>.getInstance().transform.Find("btn_close").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Frame.getAdditionStateInstance<LLState_Purchase>() == null && dialog.gameObject.activeSelf, 600));

		// No, then retire: the quest ends as a loss and the lobby comes back.
		UICamera.Tap(Button(dialog, "btn_no"));
		Assert.Equal("Retire from this quest? The stamina is not returned.", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Shown<LLState_Lobby_Home>(), 1200));
		Assert.Equal(Define.eBattleProgress.GAMEOVER, SystemBase<QuestManager>.Instance.battleProgress);
		Assert.Equal(2, (int)profile["freePoint"] + (int)profile["paidPoint"]);
	}

	/// <summary>The active object of that name under the screen of location T, once there.</summary>
	static GameObject Shows<T>(string name) where T : class
	{
		GameObject found = null;
		Assert.True(EngineLoop.RunUntil(() => LocationEntityBase<T>.getInstance() != null && (found = (LocationEntityBase<T>.getInstance() as Component)
			.GetComponentsInChildren<Transform>().Where(c => c.name == name).Select(c => c.gameObject).FirstOrDefault()) != null, 600), name);
		return found;
	}
}
