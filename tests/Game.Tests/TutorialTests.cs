using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial of a new account from the program's start (name entry, character, InitGame,
/// the opening story, the tutorial battle won by a flick, the story after it, the guided lobby), the name's
/// refusal, the lobby screens' own tutorials (the team edit's on the first visit), and the step kept across a restart.
/// </summary>
public class TutorialTests : GameTest
{
	string api;

	/// <summary>The server stand-in with an account whose tutorial has not begun: the server's play log has read no tutorial part.</summary>
	string NewAccountServer()
	{
		if (api == null) {
			string json = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "player.json")), "\"TUTORIAL_(\\d\\d)\": \\d", "\"TUTORIAL_$1\": 0");
			string file = Path.Combine(PersistentPath, "server_player.json");
			File.WriteAllText(file, json);
			api = GameServer.Server.Start(0, file);
		}
		return api;
	}

	/// <summary>The program's start: first scene, title, tap.</summary>
	void Boot()
	{
		Program.BuildScene(NewAccountServer());
		Assert.True(EngineLoop.RunUntil(TitleWaits, 600));
		EngineLoop.Tap(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
	}

	/// <summary>A new start of the program on the same device: the engine and the program's statics anew, the save kept.</summary>
	void Restart()
	{
		EngineLoop.Reset();
		ResetSaveHandle();
		Type game = typeof(Account);
		game.Assembly.GetType("LocationDefault`1").MakeGenericType(typeof(BackGroundFrame)).GetField("saveInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		typeof(BackGroundFrame).GetField("firstWait", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		AssetBundleDLFromXML.Reset();
		Singleton<QueboxCollection>.ClearInstance();
		Singleton<Messages>.ClearInstance();
		Boot();
	}

	static bool NameEntryShown()
	{
		return Frame.state is LLState_Tutorial && LocationEntityBase<Tutorial>.getInstance() != null
			&& LocationEntityBase<Tutorial>.getInstance().isProgressFinish && DecideNameDialogController.getInstance().gameObject.activeSelf;
	}

	static UIInput NameField()
	{
		return DecideNameDialogController.getInstance().GetComponentInChildren<UIInput>();
	}

	static void PressOK()
	{
		UICamera.Tap(LocationEntityBase<Tutorial>.getInstance().GetComponentsInChildren<Transform>().First(c => c.name == "btn_ok").gameObject);
	}

	[Fact]
	public void NewAccountEntersItsNameWinsTheTutorialBattleAndIsGuidedThroughTheLobby_AnEmptyNameIsRefused()
	{
		Boot();
		Assert.True(EngineLoop.RunUntil(NameEntryShown, 1200), "a new account starts the tutorial");
		Assert.Equal(0, Account.getTutorial.Step);

		PressOK();
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("名前を入力してください。", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(5);
		Assert.True(NameEntryShown());
		Assert.Equal("Player", (string)GameServer.Server.State.Profile["nickname"]);

		int cards = GameServer.Server.State.List("monsters").Count;
		NameField().value = "Taro";
		PressOK();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_VSequence, 600), "the opening story follows the name");
		Assert.Equal("Taro", (string)GameServer.Server.State.Profile["nickname"]);
		Assert.Equal("Taro", ParameterUserProfile.OwnerProfile.nickname);
		Assert.Equal(1, (int)GameServer.Server.State.Data["playlog"]["TUTORIAL_01"]);
		Assert.Equal(cards + 1, GameServer.Server.State.List("monsters").Count);
		Assert.Equal(1, Account.getTutorial.Step);
		Assert.Equal(100001, Account.getTutorial.DecideCharID);

		// The story, then the tutorial battle: its windows guide the flick, and one flick defeats its enemy.
		Assert.True(TapThrough(() => Frame.state is LLState_Quest, 1200), "the tutorial battle follows the story");
		BattleSystem battle = TutorialBattleWaitsForTheFlick();
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(EngineLoop.RunUntil(() => battle.EmList[0].Status.HitPoint == 0, 600), "one flick defeats the enemy");

		// Won (the wave's windows read): the tutorial is finished and the story after it plays, then the login check
		// leads to the guided lobby.
		Assert.True(TapThrough(() => Frame.state is LLState_VSequence, 3000), "the story after the battle");
		Assert.True(Account.getTutorial.isFinish);
		Assert.Equal(Account.TutorialStepType.GirlSelect, Account.getTutorial.Step);
		Assert.True(EngineLoop.RunUntil(() => LLState_VSequence.player != null && UIText("message") == "You won your first fight Taro.", 600));
		Assert.True(TapThrough(() => Frame.state is LLState_Lobby && Window != null && Window.TapMode, 2400), "the guided lobby");
		int thrown = EngineLoop.Exceptions.Count;
		Assert.Equal((int)TutorialWindowController.eStepCategoryTutorial.MenuStart, Window.TutorialCategoryStep);
		Assert.Equal("This is your base. From here you start quests, build your team and more.", WindowText());

		// The menu tutorial: its windows by taps until the frame shows the monster button, the monster menu, the
		// windows again, home, and the menu's end; then the account is past the lobby tutorial.
		Assert.True(TapThrough(() => TutorialFrameController.IsActiveFrame && !Window.GetActive(), 1200), "the frame over the monster button");
		UICamera.Tap(Part("footer_button_03"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Monster>() && Window.TapMode, 1200), "the tutorial goes on in the monster menu");
		Assert.Equal("Here you edit your team and make your cards stronger.", WindowText());
		Assert.True(TapThrough(() => Window.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.MenuEnd, 600));
		Assert.Equal(Account.TutorialStepType.TrainingBattle, Account.getTutorial.Step);
		Assert.True(TapThrough(() => Window.TutorialCategoryStep == 0 && !Window.GetActive(), 1200), "the menu's end");
		Assert.Equal(Account.TutorialStepType.TrainingBattle, Account.getTutorial.Step);
		Assert.True(Account.getTutorial.isMenu);
		// The server's play log holds the menu's part, from which a new install takes step 3 over.
		Assert.True((int)GameServer.Server.State.Data["playlog"]["TUTORIAL_16"] > 0);
		Assert.True(Shown<LLState_Lobby_Home>());

		// The lobby's screens (the monster menu asked them once the step was 3) found the tutorial's windows: no null error.
		Assert.Equal(thrown, EngineLoop.Exceptions.Count);

		// The team edit's own tutorial on the first visit of the monster menu after the guide: its windows by taps to its
		// end, which the server's play log keeps read.
		System.Threading.Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_03"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Monster>() && Window.TapMode, 1200), "the team edit's tutorial");
		Assert.Equal((int)TutorialWindowController.eStepCategoryTutorial.HenseiEnd, Window.TutorialCategoryStep);
		Assert.Equal("This is the monster menu.", WindowText());
		// Its window waits for taps over the monster menu: the footer does not leave for home under it.
		System.Threading.Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_01"));
		EngineLoop.RunFrames(30);
		Assert.True(Shown<LLState_Lobby_Monster>() && !Shown<LLState_Lobby_Home>());
		Assert.True(TapThrough(() => Account.isReaded(Define.eTutorialID.hensei), 1200), "the team edit's tutorial to its end");
		Assert.Equal(2, (int)GameServer.Server.State.Data["playlog"]["TUTORIAL_18"]);

		// The strengthening tutorial follows on the monster menu: its windows to the frame over the strengthening
		// button, a base below level 15 (the right pick), its windows, an item as material, the start; the result ends
		// it, which the server's play log keeps read.
		Assert.True(TapThrough(() => TutorialFrameController.IsActiveFrame && !Window.GetActive(), 600), "the frame over the strengthening button");
		Assert.Equal((int)TutorialWindowController.eStepCategoryTutorial.Strengthing, Window.TutorialCategoryStep);
		UICamera.Tap(Named(LocationEntityBase<Lobby_Monster>.getInstance(), "strengthen"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_MonsterKyouka>(), 600));
		EngineLoop.RunFrames(60);
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		UICamera.Tap(screen.GetComponentInChildren<MonsterStrengtheningList>().GetComponentsInChildren<UICardControll>().First(c => c.monsterJoin != null && c.monsterJoin.trn.level < 15).gameObject);
		Assert.True(EngineLoop.RunUntil(() => Window.TapMode, 300));
		Assert.Equal("Good. Now choose the materials.", WindowText());
		Assert.True(TapThrough(() => Window.TutorialPartStep == 11 && !Window.TapMode, 600), "the windows up to the last part, which waits for the result");
		UICamera.Tap(Named(screen, "tub_03"));
		EngineLoop.RunFrames(30);
		UICamera.Tap(screen.GetComponentInChildren<ItemStrengtheningList>().GetComponentsInChildren<UICardControll>().First(c => c.itemJoin != null).gameObject);
		UICamera.Tap(Named(screen, "tub_01"));
		EngineLoop.RunFrames(30);
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(30);
		UICamera.Tap(Named(screen.GetComponentInChildren<MonsterStrengtheningExecution>(), "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => Window.TapMode, 600), "the result shows the tutorial's last part");
		Assert.Equal("Well done: your card is stronger!", WindowText());
		Assert.True(TapThrough(() => Account.isReaded(Define.eTutorialID.strengthing), 300));
		Assert.Equal(2, (int)GameServer.Server.State.Data["playlog"]["TUTORIAL_19"]);
		// Nothing was thrown from the start: the tutorial battle's HUD found its parts, the lobby its tutorials' rows.
		Assert.Empty(EngineLoop.Exceptions);
	}

	static TutorialWindowController Window { get { return SystemBase<TutorialWindowController>.Instance; } }

	/// <summary>Runs frames, tapping each tutorial window that waits for a tap (and the story's lines), until done.</summary>
	static bool TapThrough(Func<bool> done, int frames)
	{
		for (int f = 0; f < frames; f += 30) {
			if (done()) return true;
			if (Window != null && Window.TapMode) UICamera.Tap(Window.transform.Find("Sprite").gameObject);
			else if (Frame.state is LLState_VSequence && LLState_VSequence.player != null) EngineLoop.Tap(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
			EngineLoop.RunFrames(30);
		}
		return done();
	}

	static string WindowText() { return Window.transform.Find("draw/Label").GetComponent<UILabel>().text; }

	/// <summary>The tutorial battle (stage 1-99-1) waits for the player's flick, its first windows read.</summary>
	static BattleSystem TutorialBattleWaitsForTheFlick()
	{
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000), "the tutorial battle");
		Assert.True(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage());
		// The third stays shown while the battle waits for the flick (BattleSystem.MstepInputWait_Update).
		Assert.True(TapThrough(() => Window.TutorialPartStep == 3 && WindowText() == "Now defeat the enemy!" && !Window.TapMode, 1200), "its three first windows");
		return SystemBase<BattleSystem>.Instance;
	}

	[Fact]
	public void TheTutorialResumesAfterARestart()
	{
		Boot();
		Assert.True(EngineLoop.RunUntil(NameEntryShown, 1200));

		// Closed before the name: the name entry again.
		Restart();
		Assert.True(EngineLoop.RunUntil(NameEntryShown, 1200), "the name entry again");

		NameField().value = "Taro";
		PressOK();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_VSequence, 600));

		// Closed after it (step 1, kept in the save and on the server): the tutorial battle again.
		Restart();
		TutorialBattleWaitsForTheFlick();
		Assert.Equal(1, Account.getTutorial.Step);
		Assert.False(Account.getTutorial.isFinish);
		Assert.Null(Frame.getAdditionStateInstance<LLState_Tutorial>());

		// Won, then closed in the guided lobby (step 2): the lobby, its menu tutorial from its first part.
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		Flick(battle, battle.EmList[0].transform.position);
		Assert.True(TapThrough(() => Frame.state is LLState_Lobby && Window != null && Window.TapMode, 4800), "the guided lobby");
		TapThrough(() => Window.TutorialPartStep == 3, 600);
		Restart();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Window != null && Window.TapMode, 1200), "the guided lobby again");
		Assert.Equal(Account.TutorialStepType.GirlSelect, Account.getTutorial.Step);
		Assert.Equal("This is your base. From here you start quests, build your team and more.", WindowText());

		// Closed at the menu's end (step 3): the lobby, the menu's end from its first window (its messages loaded first).
		Assert.True(TapThrough(() => TutorialFrameController.IsActiveFrame && !Window.GetActive(), 1200));
		UICamera.Tap(Part("footer_button_03"));
		Assert.True(TapThrough(() => Window.TutorialCategoryStep == (int)TutorialWindowController.eStepCategoryTutorial.MenuEnd, 1800));
		Restart();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby && Window != null && Window.TapMode, 1200), "the menu's end again");
		Assert.Equal(Account.TutorialStepType.TrainingBattle, Account.getTutorial.Step);
		Assert.Equal("Quest: the story goes on here.", WindowText());
	}

	static string UIText(string part)
	{
		return LocationEntityBase<VSequence_UI>.getInstance().transform.Find(part + "/Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheOpeningStoryShowsItsLinesInOrderKeepsThemInTheLogAndGoesOnToTheBattle()
	{
		Boot();
		Assert.True(EngineLoop.RunUntil(NameEntryShown, 1200));
		NameField().value = "Taro";
		PressOK();
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_VSequence && LLState_VSequence.player != null, 600));

		string[][] lines = { new[] { "Guide", "Welcome to the city Taro!" }, new[] { "Guide", "Your first fight is about to begin." }, new[] { "", "The city falls quiet." } };
		for (int i = 0; i < lines.Length; i++) {
			Assert.True(EngineLoop.RunUntil(() => SequenceLogPanelController.getInstance().messagecollection.Count == i + 1 && UIText("message") == lines[i][1], 600), lines[i][1]);
			Assert.Equal(lines[i][0] != "", LocationEntityBase<VSequence_UI>.getInstance().transform.Find("playername").gameObject.activeSelf);
			if (lines[i][0] != "") Assert.Equal(lines[i][0], UIText("playername"));
			EngineLoop.Tap(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		}
		Assert.Equal(lines.Select(l => l[1]), SequenceLogPanelController.getInstance().messagecollection.Select(m => m.message));
		// The guide was lit for the first lines and dimmed for the narration.
		GameObject guide = LocationEntityBase<VSequence>.getInstance().characters["guide"];
		Assert.Equal(0.4f, guide.transform.Find("cardbase/chara").GetComponent<UIWidget>().color.r, 3);

		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Quest, 600), "the tutorial battle follows the story");
		Assert.True(LLState_VSequence.IsPlayed(199001));
	}

	[Fact]
	public void TheStoryListLocksTheStoriesNotPlayedAndReplaysAnEpisode()
	{
		EnterLobby();
		UICamera.Tap(Part("footer_button_09"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Other>(), 600));
		UICamera.Tap(LocationEntityBase<Lobby_Other>.getInstance().GetComponentsInChildren<Transform>(true).First(c => c.name == "btn_story").gameObject);
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherAdvList>(), 600));
		Lobby_OtherAdvList chapters = LocationEntityBase<Lobby_OtherAdvList>.getInstance();
		// The first chapter is always open; the second waits until its first story has been played.
		Assert.Equal("Chapter 1", Label(Named(chapters, "Chapter 1").transform, "Label"));
		Assert.Equal("???", Label(Named(chapters, "Chapter 2").transform, "Label"));
		Assert.False(Named(chapters, "Chapter 2").GetComponent<UIButton>().isEnabled);

		UICamera.Tap(Named(chapters, "Chapter 1"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_OtherAdvSubList>(), 600));
		Lobby_OtherAdvSubList episodes = LocationEntityBase<Lobby_OtherAdvSubList>.getInstance();
		Assert.True(EngineLoop.RunUntil(() => episodes.GetComponentsInChildren<APEvent_Lobby_OtherAdvSubList>().Count(e => e.questid != null) == 4, 60));
		Assert.Equal("???", Label(Named(episodes, "The first night").transform, "Label"));

		// The opening story (chapter 1's first battle) plays again, then the lobby comes back.
		UICamera.Tap(Named(episodes, "喰種と捜査官と"));
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_VSequence && LLState_VSequence.player != null, 600));
		Assert.True(EngineLoop.RunUntil(() => UIText("message") == "Welcome to the city Player!", 600));
		for (int i = 0; i < 3; i++) {
			EngineLoop.RunFrames(90);
			EngineLoop.Tap(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
			EngineLoop.RunFrames(5);
		}
		Assert.True(EngineLoop.RunUntil(() => Frame.state is LLState_Lobby, 1200), "back to the lobby");
		Assert.True(LLState_VSequence.IsPlayed(199001));
	}

	static GameObject Named(Component root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject;
	}

	[Fact]
	public void TheBattlesDebugSwitchesOpenWhenTheDataSetsThemAndSetTheBattlesFlags()
	{
		EnterLobby();
		MstDefinesGetter.GetCommon().debug_dip_enable = true;
		APEvent_Lobby_Dungeon.current_questsub = new QuestListSub() { mapId = "1", partId = "1", questId = "1", name = "Stage 1-1", stamina = 5 };
		APEvent_Lobby_Dungeon.current_deck = 1;
		APEvent_Lobby_Dungeon.StartQuest(null);
		Assert.True(EngineLoop.RunUntil(() => SystemBase<BattleSystem>.Instance != null && SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT, 3000));
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		DebugBattleUIControl dip = DebugBattleUIControl.getInstance();
		Assert.NotNull(dip);
		EngineLoop.RunFrames(2);
		Assert.False(Named(dip, "No Death").activeSelf);

		// Dip Start opens the switches; No Death is a switch kept on, Debug Win a one-shot that ends the wave.
		UICamera.Tap(Named(dip, "Dip Start"));
		EngineLoop.RunFrames(2);
		Assert.True(Named(dip, "No Death").activeSelf);
		UICamera.Tap(Named(dip, "No Death"));
		EngineLoop.RunFrames(2);
		Assert.True(battle.mDebugNoDeath);
		Assert.False(battle.mDebugWin);
		UICamera.Tap(Named(dip, "Debug Win"));
		Assert.True(EngineLoop.RunUntil(() => battle.IsAllEnemyDead(), 120));
		UICamera.Tap(Named(dip, "No Death"));
		EngineLoop.RunFrames(2);
		Assert.False(battle.mDebugNoDeath);
	}
}
