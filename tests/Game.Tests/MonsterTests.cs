using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The monster menu from the program's start on the server stand-in: team edit, strengthening,
/// limit break, arousal, sale, library, card box and card detail; and their rules (team and
/// equipment cost, sort and filter, money and materials, the cards a sale excludes).
/// </summary>
public class MonsterTests : GameTest
{
	/// <summary>
	/// The program's start with more cards on the server stand-in than the seed's two (which stand in decks):
	/// Toma (3, level 3), Kiri (4, locked), Ayame (5, level 1, Ayame's awake key), a second equipment (2) and a
	/// ghoul awake seal; the player has read the monster menu's tutorials (team edit, strengthening, evolution,
	/// arousal), which the seed leaves unread.
	/// </summary>
	static void EnterLobbyWithCards(Action<GameServer.Player> more = null)
	{
		GameServer.Server.Start();
		GameServer.Player p = GameServer.Server.State;
		for (int i = (int)Define.eTutorialID.hensei; i <= (int)Define.eTutorialID.arousal; i++) {
			p.Data["playlog"]["TUTORIAL_" + i] = (int)Define.eTutorialState.READED;
		}
		foreach (string row in new[] {
			"{\"index\": \"3\", \"userInventoryId\": 3, \"inventoryId\": 100004, \"mstId\": \"100004\", \"level\": 3, \"exp\": 40, \"limitbreakCount\": 0, \"awkCount\": 0, \"awakeCount\": 0, \"locked\": false, \"isNew\": false}",
			"{\"index\": \"4\", \"userInventoryId\": 4, \"inventoryId\": 100003, \"mstId\": \"100003\", \"level\": 1, \"exp\": 0, \"limitbreakCount\": 0, \"awkCount\": 0, \"awakeCount\": 0, \"locked\": true, \"isNew\": false}",
			"{\"index\": \"5\", \"userInventoryId\": 5, \"inventoryId\": 100001, \"mstId\": \"100001\", \"level\": 1, \"exp\": 0, \"limitbreakCount\": 0, \"awkCount\": 0, \"awakeCount\": 0, \"locked\": false, \"isNew\": false}" }) {
			p.List("monsters").Add(LitJson.JsonMapper.ToObject(row));
		}
		p.List("equips").Add(LitJson.JsonMapper.ToObject("{\"index\": \"2\", \"userEquipId\": 2, \"equipId\": \"2\", \"mstId\": \"200003\", \"level\": 2, \"exp\": 0, \"limitbreakCount\": 0, \"awkCount\": 0, \"awakeCount\": 0}"));
		p.List("items").Add(LitJson.JsonMapper.ToObject("{\"index\": \"3\", \"item_id\": \"300004\", \"category\": 3, \"num\": 1}"));
		if (more != null) more(p);
		EnterLobby();
	}

	/// <summary>The card of the list under root that shows the owned monster userInventoryId.</summary>
	static UICardControll Card(Component root, int userInventoryId)
	{
		return root.GetComponentsInChildren<UICardControll>(true).First(c => c.monsterJoin != null && c.monsterJoin.trn != null && c.monsterJoin.trn.userInventoryId == userInventoryId);
	}

	static GameObject Named(Component root, string name)
	{
		return root.GetComponentsInChildren<Transform>(true).First(c => c.name == name && c.gameObject.activeInHierarchy).gameObject;
	}

	/// <summary>On strengthening: the base, a material (owned monsters userInventoryId) and the decision, which shows the execution.</summary>
	static void ChooseBaseAndMaterial(Lobby_MonsterKyouka screen, int baseId, int materialId)
	{
		MonsterStrengtheningList list = screen.GetComponentsInChildren<MonsterStrengtheningList>(true).First();
		UICamera.Tap(Card(list, baseId).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Card(list, materialId).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
	}

	static int[] ServerIds(string list, string key)
	{
		return GameServer.Server.State.List(list).Cast<LitJson.JsonData>().Select(x => (int)x[key]).ToArray();
	}

	[Fact]
	public void SaleShowsTheTotalSellsTheChosenCardAndAddsTheMoney()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterSale>("sale");
		Lobby_MonsterSale screen = LocationEntityBase<Lobby_MonsterSale>.getInstance();

		MonsterSaleListBottomMenu bottom = screen.GetComponentInChildren<MonsterSaleListBottomMenu>();
		int money = (int)GameServer.Server.State.Profile["money"];

		// Toma, level 3: sell_base 100 * (100 + 2 * 10) / 100, as his card shows it.
		Assert.Equal("120", Label(Card(screen, 3), "Lv"));
		UICamera.Tap(Card(screen, 3).gameObject);
		EngineLoop.RunFrames(5);
		Assert.Equal("120", bottom.sale_number.text);
		Assert.Equal("1/10", bottom.select_number.text);

		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		MonsterSaleExecution execution = screen.GetComponentInChildren<MonsterSaleExecution>();
		Assert.True(execution.gameObject.activeSelf);
		Assert.Equal("120", Label(execution, "sum_num"));
		UICamera.Tap(Named(execution, "btn_right"));
		Assert.True(EngineLoop.RunUntil(() => !ServerIds("monsters", "userInventoryId").Contains(3), 600));
		Assert.Equal(money + 120, (int)GameServer.Server.State.Profile["money"]);
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "money") == (money + 120).ToString(), 600));
		Assert.True(EngineLoop.RunUntil(() => !execution.gameObject.activeSelf && !screen.GetComponentsInChildren<UICardControll>().Any(c => c.monsterJoin != null && c.monsterJoin.trn.userInventoryId == 3), 600));

		// A second, smaller sale on the equipment tab (the monster list put away): the Long Spear (2, level 2) alone.
		UICamera.Tap(Named(screen, "tub_02"));
		EngineLoop.RunFrames(5);
		Assert.False(screen.GetComponentsInChildren<MonsterSaleList>(true).First().transform.Find("Camera").GetComponent<Camera>().enabled);
		UICamera.Tap(screen.GetComponentsInChildren<EquipSaleList>().First().GetComponentsInChildren<UICardControll>().First(c => c.equipJoin.trn.userEquipId == 2).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		Assert.Equal("220", Label(execution, "sum_num"));
		UICamera.Tap(Named(execution, "btn_right"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => !ServerIds("equips", "userEquipId").Contains(2), 600));
		Assert.Equal(money + 120 + 220, (int)GameServer.Server.State.Profile["money"]);
	}

	[Fact]
	public void SaleExcludesDeckMembersAndLockedCards()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterSale>("sale");
		Lobby_MonsterSale screen = LocationEntityBase<Lobby_MonsterSale>.getInstance();
		MonsterSaleListBottomMenu bottom = screen.GetComponentInChildren<MonsterSaleListBottomMenu>();

		// 1 and 2 stand in a deck, 4 is locked: their cards are disabled and a tap chooses nothing.
		foreach (int id in new[] { 1, 2, 4 }) {
			Assert.False(Card(screen, id).GetComponent<UIButton>().isEnabled, "card " + id);
			UICamera.Tap(Card(screen, id).gameObject);
			EngineLoop.RunFrames(3);
		}
		Assert.Equal("0/10", bottom.select_number.text);
		UICamera.Tap(Card(screen, 5).gameObject);
		EngineLoop.RunFrames(3);
		Assert.Equal("1/10", bottom.select_number.text);
	}

	[Fact]
	public void ARefusedSaleLeavesTheNextSaleWorking()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterSale>("sale");
		Lobby_MonsterSale screen = LocationEntityBase<Lobby_MonsterSale>.getInstance();
		MonsterSaleExecution execution = screen.GetComponentInChildren<MonsterSaleExecution>(true);

		// Toma (3) is locked on the server after the list showed him (as from another device): the sale is refused.
		UICamera.Tap(Card(screen, 3).gameObject);
		EngineLoop.RunFrames(5);
		ServerCard(3)["locked"] = true;
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(execution, "btn_right"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(30);
		Assert.Contains(3, ServerIds("monsters", "userInventoryId"));

		// Ayame (5, rare enough to be asked about) is sold next.
		UICamera.Tap(Card(screen, 5).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(execution, "btn_right"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => !ServerIds("monsters", "userInventoryId").Contains(5), 600));
	}

	static int[] DeckMembers(int deckId)
	{
		LitJson.JsonData deck = GameServer.Server.State.List("decks").Cast<LitJson.JsonData>().First(d => (int)d["deckId"] == deckId);
		return deck["deckDataList"].Cast<LitJson.JsonData>().Select(v => (int)v).Take(3).ToArray();
	}

	/// <summary>Team edit from the footer, its team page ("menu") up with the main team's leader.</summary>
	static Lobby_MonsterHensei OpenHensei()
	{
		OpenMenu<LLState_Lobby_MonsterHensei>("team");
		Lobby_MonsterHensei screen = LocationEntityBase<Lobby_MonsterHensei>.getInstance();
		LLState_Lobby_MonsterHensei state = Frame.getAdditionStateInstance<LLState_Lobby_MonsterHensei>();
		Assert.True(EngineLoop.RunUntil(() => !state.requestGetDeck && Label(Member(screen, "leader").transform, "Lv") == "Lv.10", 600));
		return screen;
	}

	/// <summary>Taps a member's card of the team page and waits for the monster list.</summary>
	static MonsterHenseiList TapMember(Lobby_MonsterHensei screen, string member)
	{
		UICamera.Tap(Member(screen, member));
		MonsterHenseiList list = screen.GetComponentsInChildren<MonsterHenseiList>(true).First();
		Assert.True(EngineLoop.RunUntil(() => list.gameObject.activeInHierarchy, 600));
		EngineLoop.RunFrames(5);
		return list;
	}

	static GameObject Member(Lobby_MonsterHensei screen, string member)
	{
		return screen.transform.Find("hensei_root/menu/team_info/" + member + "/UI_parts_card").gameObject;
	}

	[Fact]
	public void TeamEditShowsTheDeckPutsACardInASlotAndSavesItAndTheMainDeck()
	{
		EnterLobbyWithCards();
		Lobby_MonsterHensei screen = OpenHensei();
		MonsterHenseiListCostMenu cost = screen.GetComponentInChildren<MonsterHenseiListCostMenu>();
		// Team 1: Ayame (10) and Renji (8) of the profile's 65.
		Assert.Equal("Team 1", Label(screen, "text_team"));
		Assert.Equal("18/65", Label(cost, "cost_Label"));
		Assert.Equal("Lv.10", Label(Member(screen, "leader").transform, "Lv"));
		// Her attack and HP, as the server reckons them for her level (master 450-1800 and 1100-4500 on her curve flat_3).
		Assert.Equal("697", screen.transform.Find("hensei_root/menu/team_info/leader/atk/num").GetComponent<UILabel>().text);
		Assert.Equal("1724", screen.transform.Find("hensei_root/menu/team_info/leader/HP/num").GetComponent<UILabel>().text);
		// Renji (growth curve slow_2, not flat): the server's HP is the one his card detail reckons (UtilityGame.CalcHp).
		MonsterJoin renji = MonsterManager.JoinOfHaving().First(m => m.trn.userInventoryId == 2);
		Assert.Equal(UtilityGame.CalcHp(int.Parse(renji.mst.index), renji.trn.level, renji.mst.chara_mini_hp, renji.mst.chara_max_hp, renji.mst.chara_rare, renji.mst.chara_grow_type_id, 0, 0).ToString(),
			screen.transform.Find("hensei_root/menu/team_info/member1/HP/num").GetComponent<UILabel>().text);

		// The leader's slot takes Toma: the list opens, a tap puts him in and the deck is saved.
		MonsterHenseiList list = TapMember(screen, "leader");
		UICamera.Tap(Card(list, 3).gameObject);
		Assert.True(EngineLoop.RunUntil(() => DeckMembers(1)[0] == 3, 600));
		Assert.Equal(new[] { 3, 2, 0 }, DeckMembers(1));
		Assert.True(EngineLoop.RunUntil(() => Label(cost, "cost_Label") == "14/65", 600));

		// The next team becomes the main one.
		UICamera.Tap(Named(screen, "arrow_right"));
		EngineLoop.RunFrames(5);
		Assert.Equal("Team 2", Label(screen, "text_team"));
		UICamera.Tap(Named(screen, "btn_main"));
		Assert.True(EngineLoop.RunUntil(() => (int)GameServer.Server.State.Profile["mainDeckId"] == 2, 600));

		// The random pick fills the team with up to three cards.
		UICamera.Tap(Named(screen, "btn_selected"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(screen.GetComponentInChildren<MonsterHenseiRandomDialog>().transform.Find("pop_window/btn_right").gameObject);
		Assert.True(EngineLoop.RunUntil(() => DeckMembers(2).Count(id => id != 0) == 3, 600));
	}

	[Fact]
	public void TeamAndEquipmentCostOverTheLimitCannotBeChosen()
	{
		EnterLobbyWithCards();
		Lobby_MonsterHensei screen = OpenHensei();
		ParameterUserProfile.OwnerProfile.maxDeckCost = 19;

		// Team 1 is Ayame (10) and Renji (8). In the leader's slot Kiri (12) would make 20 of 19, Toma (6) 14.
		MonsterHenseiList list = TapMember(screen, "leader");
		Assert.False(Card(list, 4).GetComponent<UIButton>().isEnabled);
		Assert.True(Card(list, 3).GetComponent<UIButton>().isEnabled);
		Assert.Equal(20, list.CostWith(Card(list, 4).monsterJoin));
		UICamera.Tap(Card(list, 4).gameObject);
		EngineLoop.RunFrames(30);
		Assert.Equal(new[] { 1, 2, 0 }, DeckMembers(1));
		UICamera.Tap(Card(list, 3).gameObject);
		Assert.True(EngineLoop.RunUntil(() => DeckMembers(1)[0] == 3 && Label(Member(screen, "leader").transform, "Lv") == "Lv.3", 600));
		EngineLoop.RunFrames(5);

		// Toma (an investigator) carries 10 of equipment: the Iron Blade (10) fits his main weapon slot, the Long Spear (35) does not.
		UICamera.Tap(screen.transform.Find("hensei_root/menu/team_info/leader/main_weapon").gameObject);
		EngineLoop.RunFrames(5);
		EquipHenseiList equips = screen.GetComponentInChildren<EquipHenseiList>();
		Assert.True(equips.gameObject.activeSelf);
		UICardControll spear = equips.GetComponentsInChildren<UICardControll>().First(c => c.equipJoin != null && c.equipJoin.trn.userEquipId == 2);
		Assert.Equal(35, equips.CostWith(spear.equipJoin));
		Assert.False(spear.GetComponent<UIButton>().isEnabled);
		UICardControll blade = equips.GetComponentsInChildren<UICardControll>().First(c => c.equipJoin != null && c.equipJoin.trn.userEquipId == 1);
		Assert.True(blade.GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void StrengtheningTakesTheMaterialAndMoneyAndShowsTheNewLevelAndAbility()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterKyouka>("strengthen");
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		MonsterStrengtheningList list = screen.GetComponentsInChildren<MonsterStrengtheningList>(true).First();
		int money = (int)GameServer.Server.State.Profile["money"];

		// Ayame (5, level 1) is the base, Toma (level 3) the material.
		ChooseBaseAndMaterial(screen, 5, 3);
		MonsterStrengtheningExecution execution = screen.GetComponentInChildren<MonsterStrengtheningExecution>();
		Assert.True(execution.gameObject.activeSelf);
		Assert.Equal("Ayame", Label(execution, "name_Label"));
		Assert.Equal("1", Label(execution, "material_num_Label"));
		// sell_base 100 at level 3: 100 * 1 * 10 * 14 / 100; exp: level 3's 90, same element (x1.2), level rate 110%.
		Assert.Equal("140", Label(execution, "price_Label"));
		Assert.Equal("118", Label(execution, "exp_Label"));

		UICamera.Tap(Named(execution, "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => !ServerIds("monsters", "userInventoryId").Contains(3), 600));
		Assert.Equal(money - 140, (int)GameServer.Server.State.Profile["money"]);
		// Ayame (rare 3) with 118 exp reaches level 2 (100); Toma's awake key awakes her once, which opens her first ability.
		MonsterStrengtheningResult result = screen.GetComponentsInChildren<MonsterStrengtheningResult>(true).First();
		Assert.True(EngineLoop.RunUntil(() => result.gameObject.activeInHierarchy, 600));
		Assert.Equal("Ayame", Label(result, "name_Label"));
		Assert.Equal("118", Label(result, "exp_Label"));
		Assert.Equal("2", Label(result, "level_Label"));
		MonsterStrengtheningAbilityDialog ability = result.GetComponentInChildren<MonsterStrengtheningAbilityDialog>();
		Assert.Equal("HP +100", Label(ability.GetComponentInChildren<MonsterStrengtheningAbilityItem>(), "ability_text"));
		Assert.False(ParameterUserProfile.instance.gameObject.activeInHierarchy);

		// The popup closes (btn_center as typed); OK goes back to the base choice with the header and footer.
		Program.Input("btn_center", 0);
		Assert.False(ability.gameObject.activeSelf);
		UICamera.Tap(Named(result, "btn_ok"));
		EngineLoop.RunFrames(5);
		Assert.True(list.gameObject.activeInHierarchy && ParameterUserProfile.instance.gameObject.activeInHierarchy && Part("footer_button_01").activeInHierarchy);
	}

	[Fact]
	public void ALimitBreakRaisesTheCapThatStrengtheningReachesAndTheCountsAndCardBoxShow()
	{
		// Ayame (5) stands at her first cap (50) with far more exp than level 55 takes; the player holds awake stones.
		EnterLobbyWithCards(p => {
			ServerCard(5)["level"] = 50;
			ServerCard(5)["exp"] = 1000000;
		});
		OpenMenu<LLState_Lobby_MonsterShinka>("limits_breakthrough");
		Lobby_MonsterShinka shinka = LocationEntityBase<Lobby_MonsterShinka>.getInstance();
		UICamera.Tap(Card(shinka.GetComponentsInChildren<MonsterEvolutionList>(true).First(), 5).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(shinka.GetComponentsInChildren<MonsterEvolutionExecution>(true).First(), "synthetic_btn"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		MonsterEvolutionResult broken = shinka.GetComponentsInChildren<MonsterEvolutionResult>(true).First();
		Assert.True(EngineLoop.RunUntil(() => broken.gameObject.activeInHierarchy, 1200));
		UICamera.Tap(Named(broken, "ok_btn"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(5);

		// Strengthened with Toma (3), she passes level 50 up to the new cap.
		OpenMenu<LLState_Lobby_MonsterKyouka>("strengthen");
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		MonsterStrengtheningResult result = screen.GetComponentsInChildren<MonsterStrengtheningResult>(true).First();
		ChooseBaseAndMaterial(screen, 5, 3);
		UICamera.Tap(Named(screen.GetComponentInChildren<MonsterStrengtheningExecution>(), "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => result.gameObject.activeInHierarchy, 600));
		Assert.Equal("55", Label(result, "level_Label"));
		Assert.Equal(55, (int)ServerCard(5)["level"]);
		UICamera.Tap(Named(result, "btn_ok"));
		EngineLoop.RunFrames(5);

		// The limit break tab counts the four cards left; the card box's detail shows the cap of her limit break count.
		OpenMenu<LLState_Lobby_MonsterShinka>("limits_breakthrough");
		Assert.Equal("4/100", Label(Named(shinka, "tub_01").transform, "tub_num"));
		OpenMenu<LLState_Lobby_MonsterCardBox>("possession");
		Lobby_MonsterCardBox box = LocationEntityBase<Lobby_MonsterCardBox>.getInstance();
		UICamera.Tap(Card(box.GetComponentsInChildren<TrnMonsterListBase>(true).First(), 5).gameObject);
		EngineLoop.RunFrames(3);
		CardDetailGhoul detail = box.GetComponentInChildren<CardDetailGhoul>();
		Assert.Equal("55/55", Label(detail, "Lv_num"));
		Assert.Equal("-", Label(detail, "next_Lv_num"));
	}

	[Fact]
	public void StrengtheningABaseAtItsCapIsRefusedAndKeepsTheMoneyAndMaterial()
	{
		// Ayame (5) stands at her cap (50, no limit break).
		EnterLobbyWithCards(p => ServerCard(5)["level"] = 50);
		OpenMenu<LLState_Lobby_MonsterKyouka>("strengthen");
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		int money = (int)GameServer.Server.State.Profile["money"];
		ChooseBaseAndMaterial(screen, 5, 3);
		UICamera.Tap(Named(screen.GetComponentInChildren<MonsterStrengtheningExecution>(), "btn_start"));
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog && Label(DialogController.getInstance(), "message") == "The base is at its highest level.", 600));
		Assert.Equal(money, (int)GameServer.Server.State.Profile["money"]);
		Assert.Contains(3, ServerIds("monsters", "userInventoryId"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(5);
		Assert.True(screen.GetComponentsInChildren<MonsterStrengtheningList>(true).First().gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheItemTabsDecisionHandsTheChosenItemToTheExecution()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterKyouka>("strengthen");
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		UICamera.Tap(Card(screen.GetComponentsInChildren<MonsterStrengtheningList>(true).First(), 5).gameObject);
		EngineLoop.RunFrames(5);
		// The decision on the item tab, with the base's (monster) list hidden behind it.
		UICamera.Tap(Named(screen, "tub_03"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(screen.GetComponentInChildren<ItemStrengtheningList>().GetComponentsInChildren<UICardControll>().First().gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		MonsterStrengtheningExecution execution = screen.GetComponentInChildren<MonsterStrengtheningExecution>();
		Assert.True(execution != null && execution.gameObject.activeSelf);
		Assert.Equal("1", Label(execution, "material_num_Label"));
	}

	[Fact]
	public void AMonsterBaseTakesNoEquipmentMaterialAndIsNotStartedWithOnlyThat()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterKyouka>("strengthen");
		Lobby_MonsterKyouka screen = LocationEntityBase<Lobby_MonsterKyouka>.getInstance();
		int money = (int)GameServer.Server.State.Profile["money"];
		// Ayame (5) is the base; the equipment tab's Long Spear (2) is the one material chosen.
		UICamera.Tap(Card(screen.GetComponentsInChildren<MonsterStrengtheningList>(true).First(), 5).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "tub_02"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(screen.GetComponentInChildren<EquipStrengtheningList>().GetComponentsInChildren<UICardControll>().First(c => c.equipJoin != null && c.equipJoin.trn.userEquipId == 2).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "btn_decision"));
		EngineLoop.RunFrames(5);
		MonsterStrengtheningExecution execution = screen.GetComponentInChildren<MonsterStrengtheningExecution>();
		Assert.Equal("0", Label(execution, "material_num_Label"));
		Assert.Equal("0", Label(execution, "price_Label"));
		Assert.False(Named(execution, "btn_start").GetComponent<UIButton>().isEnabled);
		int calls = GameServer.Server.Log.Count(l => l.Contains("CombineCards"));
		UICamera.Tap(Named(execution, "btn_start"));
		EngineLoop.RunFrames(30);
		Assert.Equal(calls, GameServer.Server.Log.Count(l => l.Contains("CombineCards")));
		Assert.Equal(money, (int)GameServer.Server.State.Profile["money"]);
		Assert.False(DialogController.IsActiveDialog);
	}

	[Fact]
	public void ArousalUsesTheAwakeItemsAndRaisesTheAwakeLevel()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterArousal>("item");
		Lobby_MonsterArousal screen = LocationEntityBase<Lobby_MonsterArousal>.getInstance();
		MonsterArousalList list = screen.GetComponentsInChildren<MonsterArousalList>(true).First();

		// Ayame, a ghoul, takes one ghoul awake seal (the player holds one).
		UICamera.Tap(Card(list, 5).gameObject);
		EngineLoop.RunFrames(5);
		MonsterArousalExecution execution = screen.GetComponentInChildren<MonsterArousalExecution>();
		Assert.Equal("0", Label(execution, "awake_Label"));
		Assert.Equal("Ghoul Awake Seal", Label(execution, "item_name_Label"));
		Assert.Equal("1/1", Label(execution, "item_num_Label"));
		UICamera.Tap(Named(execution, "btn_arousal"));
		Assert.True(EngineLoop.RunUntil(() => !GameServer.Server.State.List("items").Cast<LitJson.JsonData>().Any(i => (string)i["item_id"] == "300004"), 600));
		LitJson.JsonData ayame = GameServer.Server.State.List("monsters").Cast<LitJson.JsonData>().First(m => (int)m["userInventoryId"] == 5);
		Assert.Equal(1, (int)ayame["awakeCount"]);
		MonsterArousalResult result = screen.GetComponentsInChildren<MonsterArousalResult>(true).First();
		Assert.True(EngineLoop.RunUntil(() => result.gameObject.activeInHierarchy, 600));
		Assert.Equal("Ayame", Label(result, "name_Label"));
		Assert.Equal("1", Label(result, "awake_Label"));

		// No seal is left: the next arousal of a ghoul is refused and nothing is sent.
		UICamera.Tap(Named(result, "btn_ok"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(Card(list, 1).gameObject);
		EngineLoop.RunFrames(5);
		Assert.Equal("0/1", Label(execution, "item_num_Label"));
		Assert.False(Named(execution, "btn_arousal").GetComponent<UIButton>().isEnabled);
		int calls = GameServer.Server.Log.Count(l => l.StartsWith("InventoryAwakeItem"));
		UICamera.Tap(Named(execution, "btn_arousal"));
		EngineLoop.RunFrames(30);
		Assert.Equal(calls, GameServer.Server.Log.Count(l => l.StartsWith("InventoryAwakeItem")));

		// Back to the list; the equipment tab's cards take the presses, not the hidden monster list's (its second card is Kiri).
		EngineLoop.KeyPress(KeyCode.Escape);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "tub_02"));
		EngineLoop.RunFrames(5);
		Program.Input("0001/Card", 0);
		EngineLoop.RunFrames(5);
		Assert.Equal("Iron Blade", Label(execution, "name_Label"));
	}

	/// <summary>The owned monsters the list shows, in the grid's order.</summary>
	static int[] Shown(TrnMonsterListBase list)
	{
		return list.GetComponentsInChildren<CardObjBase>().OrderBy(c => c.IndexNo).Select(c => c.monsterJoin.trn.userInventoryId).ToArray();
	}

	[Fact]
	public void SortDialogOrdersTheListAndFilterDialogNarrowsIt()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterSale>("sale");
		Lobby_MonsterSale screen = LocationEntityBase<Lobby_MonsterSale>.getInstance();
		MonsterSaleList list = screen.GetComponentsInChildren<MonsterSaleList>(true).First();
		// Newest first by default.
		Assert.Equal(new[] { 5, 4, 3, 2, 1 }, Shown(list));

		// Rarity, highest first (Kiri 4, Ayame 3 twice, Renji 2, Toma 1), in the order owned among equals.
		UICamera.Tap(Named(screen, "btn_sorting"));
		EngineLoop.RunFrames(3);
		TrnMonsterSortDialog sort = screen.GetComponentsInChildren<TrnMonsterSortDialog>().First();
		UICamera.Tap(Named(sort, "btn_02"));
		EngineLoop.RunFrames(3);
		Assert.False(sort.IsActive);
		Assert.Equal(new[] { 4, 1, 5, 2, 3 }, Shown(list));

		// Without the commonest rarity Toma is not shown.
		UICamera.Tap(Named(screen, "btn_refinement"));
		EngineLoop.RunFrames(3);
		TrnMonsterFilterDialog filter = screen.GetComponentsInChildren<TrnMonsterFilterDialog>().First();
		Named(filter, "btn_00").GetComponent<UIToggle>().value = false;
		UICamera.Tap(Named(filter, "btn_ok"));
		EngineLoop.RunFrames(3);
		Assert.Equal(new[] { 4, 1, 5, 2 }, Shown(list));
		Assert.False(list.FilterFlags[0]);
	}

	[Fact]
	public void CardBoxListsTheCardsByTabShowsTheDetailAndKeepsTheFavourite()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterCardBox>("possession");
		Lobby_MonsterCardBox screen = LocationEntityBase<Lobby_MonsterCardBox>.getInstance();
		TrnMonsterListBase monsters = screen.GetComponentsInChildren<TrnMonsterListBase>(true).First();
		TrnEquipListBase equips = screen.GetComponentsInChildren<TrnEquipListBase>(true).First();
		Assert.True(monsters.gameObject.activeSelf);
		Assert.Equal(5, monsters.GetComponentsInChildren<UICardControll>().Length);

		UICamera.Tap(Named(screen, "tub_02"));
		EngineLoop.RunFrames(3);
		Assert.True(equips.gameObject.activeSelf && !monsters.gameObject.activeSelf);
		Assert.Equal(2, equips.GetComponentsInChildren<UICardControll>().Length);

		// The equipment's detail (CardDetailQuinque); the device's back closes it.
		UICamera.Tap(equips.GetComponentsInChildren<UICardControll>().First(c => c.equipJoin.trn.userEquipId == 2).gameObject);
		EngineLoop.RunFrames(3);
		CardDetailQuinque equipDetail = screen.GetComponentInChildren<CardDetailQuinque>();
		Assert.Equal("Long Spear", equipDetail.transform.Find("window/card_name/name").GetComponent<UILabel>().text);
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => equips.gameObject.activeSelf && !equipDetail.gameObject.activeInHierarchy, 60));

		// Ayame's detail: name, level, and the favourite toggle locks her on the server. The tabs are one choice.
		UICamera.Tap(Named(screen, "tub_01"));
		EngineLoop.RunFrames(3);
		Assert.True(Named(screen, "tub_01").GetComponent<UIToggle>().value && !Named(screen, "tub_02").GetComponent<UIToggle>().value);
		UICamera.Tap(Card(monsters, 5).gameObject);
		EngineLoop.RunFrames(3);
		CardDetailGhoul detail = screen.GetComponentInChildren<CardDetailGhoul>();
		Assert.Equal("Ayame", detail.transform.Find("window/card_name/name").GetComponent<UILabel>().text);
		UICamera.Tap(Named(detail, "btn_favorite"));
		Assert.True(EngineLoop.RunUntil(() => (bool)ServerCard(5)["locked"], 600));
	}

	[Fact]
	public void TheActiveSkillOfACardShownAfterOneWithoutItOpensItsDialog()
	{
		// Kiri (4) has no active skill; Ayame (5) has her master's.
		EnterLobbyWithCards(p => {
			ServerCard(4)["leader_s_id"] = "Ldr_skl_None";
			ServerCard(4)["active_s_id"] = "Act_skl_None";
			ServerCard(4)["active_s_lv"] = 1;
		});
		OpenMenu<LLState_Lobby_MonsterCardBox>("possession");
		Lobby_MonsterCardBox screen = LocationEntityBase<Lobby_MonsterCardBox>.getInstance();
		TrnMonsterListBase monsters = screen.GetComponentsInChildren<TrnMonsterListBase>(true).First();
		UICamera.Tap(Card(monsters, 4).gameObject);
		EngineLoop.RunFrames(3);
		CardDetailGhoul detail = screen.GetComponentInChildren<CardDetailGhoul>();
		Assert.False(Named(detail, "btn_active").GetComponent<UIButtonColor>().isEnabled);
		EngineLoop.KeyPress(KeyCode.Escape);
		Assert.True(EngineLoop.RunUntil(() => monsters.gameObject.activeSelf && !detail.gameObject.activeInHierarchy, 60));

		UICamera.Tap(Card(monsters, 5).gameObject);
		EngineLoop.RunFrames(3);
		Assert.Equal("Ayame", detail.transform.Find("window/card_name/name").GetComponent<UILabel>().text);
		Assert.True(Named(detail, "btn_active").GetComponent<UIButtonColor>().isEnabled);
		UICamera.Tap(Named(detail, "btn_active"));
		EngineLoop.RunFrames(3);
		Assert.True(CardDetailSkillDialog.IsActiveDialog);
	}

	[Fact]
	public void LibraryShowsCollectedOfTotalAndSortsAndFilters()
	{
		EnterLobbyWithCards();
		OpenMenu<LLState_Lobby_MonsterZukan>("zukan");
		Lobby_MonsterZukan screen = LocationEntityBase<Lobby_MonsterZukan>.getInstance();
		LibraryControll library = screen.GetComponentInChildren<LibraryControll>();
		CollectionButton collection = screen.GetComponentInChildren<CollectionButton>();
		// The seed's library holds 2 of the master's 5 monsters.
		Assert.True(EngineLoop.RunUntil(() => Label(collection, "Label") == "2/5", 600));
		// The grid holds a card for each of the master's monsters, in card number order.
		Assert.Equal(new[] { "100001", "100002", "100003", "100004", "100005" }, GridCards(library));

		// A collected card (Ayame) opens its detail; the device's back shows the grid again.
		UICamera.Tap(library.GetComponentsInChildren<UICardControll>().First(c => c.monsterJoin.mst.index == "100001").gameObject);
		EngineLoop.RunFrames(3);
		MonsterZukanDetail detail = screen.GetComponentInChildren<MonsterZukanDetail>();
		Assert.Equal("Ayame", Label(detail, "name_Label"));
		EngineLoop.KeyPress(KeyCode.Escape);
		EngineLoop.RunFrames(3);
		Assert.False(detail.gameObject.activeSelf);
		Assert.True(collection.gameObject.activeInHierarchy);

		// Left (home) with the detail open, the library shows its grid on the next visit.
		UICamera.Tap(library.GetComponentsInChildren<UICardControll>().First(c => c.monsterJoin.mst.index == "100001").gameObject);
		EngineLoop.RunFrames(3);
		System.Threading.Thread.Sleep(500);
		UICamera.Tap(Part("footer_button_01"));
		Assert.True(EngineLoop.RunUntil(() => Shown<LLState_Lobby_Home>(), 600));
		System.Threading.Thread.Sleep(500);
		OpenMenu<LLState_Lobby_MonsterZukan>("zukan");
		Assert.False(detail.gameObject.activeSelf);
		Assert.True(collection.gameObject.activeInHierarchy);

		// Sort by rarity, highest first.
		UICamera.Tap(Named(collection, "UI_btn_01"));
		EngineLoop.RunFrames(3);
		LibrarySortDialog sort = screen.GetComponentsInChildren<LibrarySortDialog>().First();
		UICamera.Tap(Named(sort, "btn_02"));
		EngineLoop.RunFrames(3);
		Assert.Equal(LibraryControll.SortType.RareRev, library.NowSortType);
		Assert.False(sort.IsActive);
		Assert.Equal(new[] { "100005", "100003", "100001", "100002", "100004" }, GridCards(library));

		// The filter keeps what the toggles keep.
		UICamera.Tap(Named(collection, "UI_btn_02"));
		EngineLoop.RunFrames(3);
		LibraryFilterDialog filter = screen.GetComponentsInChildren<LibraryFilterDialog>().First();
		UICamera.Tap(Named(filter, "btn_00"));
		UICamera.Tap(Named(filter, "btn_ok"));
		EngineLoop.RunFrames(3);
		Assert.False(library.FilterFlags[0]);
		Assert.True(library.FilterFlags[1]);
		// The first attribute's cards (100001, 100004) leave the grid; the rest keep the rarity order.
		Assert.Equal(new[] { "100005", "100003", "100002" }, GridCards(library));
	}

	static string[] GridCards(LibraryControll library)
	{
		return library.GetComponentInChildren<UIGrid>().GetComponentsInChildren<UICardControll>().Select(c => c.monsterJoin.mst.index).ToArray();
	}

	[Fact]
	public void AGotDuplicateIsCombinedIntoTheOwnedCopyOfTheHighestLevel()
	{
		// A second Toma (6, level 1) just got, as a gacha draw or a quest drop hands it on.
		EnterLobbyWithCards(p => p.List("monsters").Add(LitJson.JsonMapper.ToObject("{\"index\": \"6\", \"userInventoryId\": 6, \"inventoryId\": 100004, \"mstId\": \"100004\", \"level\": 1, \"exp\": 0, \"limitbreakCount\": 0, \"awkCount\": 0, \"awakeCount\": 0, \"locked\": false, \"isNew\": true}")));
		int exp = (int)ServerCard(3)["exp"];
		AutoSyntheticController.getInstance().SetInventoryId(100004);
		Assert.True(EngineLoop.RunUntil(() => DialogController.IsActiveDialog, 600));
		Assert.Equal("The duplicate cards were combined into the ones you had.", Label(DialogController.getInstance(), "message"));
		Assert.DoesNotContain(6, ServerIds("monsters", "userInventoryId"));
		Assert.True((int)ServerCard(3)["exp"] > exp);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		Assert.True(EngineLoop.RunUntil(() => AutoSyntheticController.getInstance().isFinish, 600));
	}

	static LitJson.JsonData ServerCard(int userInventoryId)
	{
		return GameServer.Server.State.List("monsters").Cast<LitJson.JsonData>().First(m => (int)m["userInventoryId"] == userInventoryId);
	}

	static int LimitBreaks(int userInventoryId)
	{
		return (int)ServerCard(userInventoryId)["limitbreakCount"];
	}

	[Fact]
	public void LimitBreakOfAMonsterAndAnEquipmentTakesTheMaterialsAndMoneyShowsTheNewCapAndAShortageIsRefused()
	{
		// Ayame (5), Toma (3) and the Iron Blade (1) stand at their first cap (50, 30, 40); the player holds two awake stones.
		EnterLobbyWithCards(p => {
			ServerCard(5)["level"] = 50;
			ServerCard(3)["level"] = 30;
			p.List("equips").Cast<LitJson.JsonData>().First(e => (int)e["userEquipId"] == 1)["level"] = 40;
		});
		OpenMenu<LLState_Lobby_MonsterShinka>("limits_breakthrough");
		Lobby_MonsterShinka screen = LocationEntityBase<Lobby_MonsterShinka>.getInstance();
		MonsterEvolutionList list = screen.GetComponentsInChildren<MonsterEvolutionList>(true).First();
		MonsterEvolutionExecution execution = screen.GetComponentsInChildren<MonsterEvolutionExecution>(true).First();
		int money = (int)GameServer.Server.State.Profile["money"];
		Assert.Equal("限界突破可能", Label(Card(list, 5), "right_up_text"));

		// Ayame's first limit break: an awake stone (a rare one, so it asks first) and 1000.
		UICamera.Tap(Card(list, 5).gameObject);
		EngineLoop.RunFrames(5);
		Assert.True(execution.gameObject.activeSelf);
		Assert.Equal("1000", Label(execution, "coin_num"));
		UICamera.Tap(Named(execution, "synthetic_btn"));
		EngineLoop.RunFrames(5);
		Assert.Equal("Break the limit of this card?", Label(DialogController.getInstance(), "message"));
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => LimitBreaks(5) == 1, 600));
		Assert.Equal(money - 1000, (int)GameServer.Server.State.Profile["money"]);
		Assert.True(EngineLoop.RunUntil(() => Label(ParameterUserProfile.instance, "money") == (money - 1000).ToString(), 600));

		// The drama plays, then the result shows Ayame's level under the new cap.
		MonsterEvolutionResult result = screen.GetComponentsInChildren<MonsterEvolutionResult>(true).First();
		Assert.True(EngineLoop.RunUntil(() => result.gameObject.activeInHierarchy, 1200));
		Assert.Equal("Ayame", Label(result, "title_Label"));
		Assert.Equal("50", Label(result, "lv_number"));
		Assert.Equal("50", Label(result, "lv_number_max"));
		Assert.Equal("55", Label(result, "lv_number_max_after"));
		// The level table goes past 50: the exp to level 51.
		Assert.Equal("5000", Label(result, "next_level_number"));

		// OK lists the bonus (Ayame's next step: HP +50, attack +20, speed +1, ...), then back to the list.
		UICamera.Tap(Named(result, "ok_btn"));
		EngineLoop.RunFrames(5);
		Assert.StartsWith("HP +50\nAttack +20\nSpeed +1\n", Label(DialogController.getInstance(), "message"));
		Assert.Equal(1800 + 20, MonsterManager.JoinOfHaving().First(m => m.trn.userInventoryId == 5).trn.attack);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(5);
		Assert.False(result.gameObject.activeInHierarchy);

		// The equipment tab: the Iron Blade's limit break takes the second stone.
		UICamera.Tap(Named(screen, "tub_02"));
		EngineLoop.RunFrames(5);
		EquipEvolutionList equips = screen.GetComponentsInChildren<EquipEvolutionList>(true).First();
		Assert.False(list.transform.Find("Camera").GetComponent<Camera>().enabled);
		UICamera.Tap(equips.GetComponentsInChildren<UICardControll>().First(c => c.equipJoin != null && c.equipJoin.trn.userEquipId == 1).gameObject);
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(execution, "synthetic_btn"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.yes));
		Assert.True(EngineLoop.RunUntil(() => result.gameObject.activeInHierarchy && Label(result, "title_Label") == "Iron Blade", 1200));
		Assert.Equal("45", Label(result, "lv_number_max_after"));
		Assert.Equal(1, (int)GameServer.Server.State.List("equips").Cast<LitJson.JsonData>().First(e => (int)e["userEquipId"] == 1)["limitbreakCount"]);
		Assert.DoesNotContain(GameServer.Server.State.List("items").Cast<LitJson.JsonData>(), i => (string)i["item_id"] == "300002");

		// No stone is left: Toma's limit break can't start and nothing is sent.
		UICamera.Tap(Named(result, "ok_btn"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(DialogController.getInstance().button(DialogController.selector.submit));
		EngineLoop.RunFrames(5);
		UICamera.Tap(Named(screen, "tub_01"));
		EngineLoop.RunFrames(5);
		UICamera.Tap(Card(list, 3).gameObject);
		EngineLoop.RunFrames(5);
		Assert.False(Named(execution, "synthetic_btn").GetComponent<UIButton>().isEnabled);
		int calls = GameServer.Server.Log.Count(l => l.StartsWith("CombineInventoryItem"));
		UICamera.Tap(Named(execution, "synthetic_btn"));
		EngineLoop.RunFrames(30);
		Assert.Equal(calls, GameServer.Server.Log.Count(l => l.StartsWith("CombineInventoryItem")));
		Assert.Equal(0, LimitBreaks(3));
		Assert.Equal(money - 2000, (int)GameServer.Server.State.Profile["money"]);
	}
}
