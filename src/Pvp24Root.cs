using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the PvP24 survival screen, as PvpQuestRoot drives the district map. updateControll runs a
/// step machine: wait for every prefab, build the views, load the survival top, then idle in
/// Running with the menu and the record shown (and the prize popup when the top has dialogs). A
/// battle (a rival, or the boss that has arrived) first checks the PvP stamina (BP), then lists the
/// helpers; a helper leads to the team select, whose start enters the quest check of the battle.
/// </summary>
public class Pvp24Root : UIControllBase
{
	#region Inspector Settings

	protected Object prefabMenu = null;
	protected Object prefabRecord = null;
	protected Object prefabEnemyMenu = null;
	protected Object prefabFriendList = null;
	protected Object prefabFriendNone = null;
	protected Object prefabTeamSelect = null;
	protected Object prefabRanking = null;
	protected Object prefabRankingPrizes = null;
	protected Object prefabPrizePopup = null;
	protected CardDetailRoot cardDetailRoot = null;

	#endregion
	#region Installs

	protected Pvp24Menu pvp24Menu = null;
	protected Pvp24RecordPlayer pvp24RecordPlayer = null;
	protected Pvp24EnemyMenu pvp24EnemyMenu = null;
	protected Pvp24FriendList pvp24FriendList = null;
	protected Pvp24TeamSelect pvp24TeamSelect = null;
	protected Pvp24Ranking pvp24Ranking = null;
	protected Pvp24RankingPrizes pvp24RankingPrizes = null;
	protected Pvp24PrizePopup pvp24PrizePopup = null;

	#endregion
	#region Sequences

	public enum Pvp24Step
	{
		WaitPrefabLoad = 0,
		MenuInit,
		WaitGetPvpSurvivalTop,
		CheckPvpStamina,
		CheckGoToShop,
		WaitPvpStaminaRecovery,
		WaitGetHelper,
		WaitCancelBossBattle,
		WaitCheckDialog,
		Running,
	}
	private Pvp24Step step = Pvp24Step.WaitPrefabLoad;

	public enum ViewMode
	{
		Menu,			// トップ
		EnemyMenu,		// 強敵出現
		FriendList,		// 助っ人
		TeamSelect,		// 編成
		Ranking,		// ランキング
		RankingPrizes,	// 報酬一覧
		CardDetail,		// カード詳細
	}
	private ViewMode viewMode = ViewMode.Menu;
	/// <summary>The view a card detail was opened from, which back returns to.</summary>
	private ViewMode detailFrom = ViewMode.Menu;

	#endregion
	#region Privates

	/// <summary>0: a rival (ghost) battle, 1: the boss that has arrived.</summary>
	private int battlemode;
	private QuestCooper battleCooper = null;
	private LLState_Lobby_Pvp24 lobbyclass;

	protected bool IsReadyPrefab
	{
		get
		{
			return prefabMenu && prefabRecord && prefabEnemyMenu && prefabFriendList && prefabFriendNone
				&& prefabTeamSelect && prefabRanking && prefabRankingPrizes && prefabPrizePopup
				&& cardDetailRoot != null && cardDetailRoot.IsLoadOk;
		}
	}

	#endregion

	#region Sequencial Functions

	/// <summary>A window over the menu takes the taps (the prize popup, a dialog, the prize list or the ranking).</summary>
	public bool IsOtherWindowActive()
	{
		return (pvp24PrizePopup != null && pvp24PrizePopup.IsActive) || DialogController.IsActiveDialog || this.viewMode != ViewMode.Menu;
	}

	/// <summary>ライバルとのバトル</summary>
	public void ReqStartQuest()
	{
		battlemode = 0;
		this.step = Pvp24Step.CheckPvpStamina;
	}

	/// <summary>強敵とのバトル</summary>
	public void ReqStartBossQuest()
	{
		battlemode = 1;
		this.step = Pvp24Step.CheckPvpStamina;
	}

	/// <summary>強敵を見送る: the server lets the boss go, and the top is loaded again.</summary>
	public void ReqCancelBossQuest()
	{
		LoadJsons_CancelPvpSurvivalBossBattle component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_CancelPvpSurvivalBossBattle>();
		if (component != null)
		{
			Destroy(component);
		}
		LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_CancelPvpSurvivalBossBattle>();
		this.step = Pvp24Step.WaitCancelBossBattle;
	}

	/// <summary>The helper was chosen: the team select with that helper.</summary>
	public void ReqTeamSelect(QuestCooper cooper)
	{
		this.battleCooper = cooper;
		SetViewMode(ViewMode.TeamSelect);
		this.pvp24TeamSelect.SetCooperData(cooper);
	}

	/// <summary>The prize list of the page the menu's tab names (ranking, the month's points, the total points), on its tab.</summary>
	public void ReqPrizeWebView(string pageId)
	{
		SetViewMode(ViewMode.RankingPrizes);
		string[] pages = { "24reward_ranking", "24reward_point", "24reward_stackpoint" };
		int index = Array.IndexOf(pages, pageId);
		// the list's tab of that page is on (also before the list's first start), as the list it shows
		for (int i = 0; i < pages.Length; i++)
			findTransform(this.pvp24RankingPrizes.gameObject, string.Format("tub_{0:00}", i + 1)).GetComponent<UIToggle>().value = i == index;
		this.pvp24RankingPrizes.SendMessage(string.Format("OnTub{0:00}", index + 1));
		this.pvp24RankingPrizes.UpdateParam();
	}

	/// <summary>
	/// The team was chosen: the quest check of the survival battle (a rival, or the boss of the top
	/// data) in the ranking the player is in.
	/// </summary>
	public void ReqBattleStart(int deckIndex)
	{
		PvpSurvivalTop top = PvpSurvivalTopGetter.GetData();
		System.Action statemachineAction = () => {};
		if (battlemode == 0)
		{
			BackGroundFrame.additive_state = new LLState_QuestCheck(this.battleCooper, "２４区戦", deckIndex, top.currentRankingId, string.Empty, string.Empty, statemachineAction);
		}
		else
		{
			BackGroundFrame.additive_state = new LLState_QuestCheck(top.arrivalBossPartId, top.arrivalBossEnemySetting.questId, this.battleCooper, "２４区戦", deckIndex, top.currentRankingId, statemachineAction);
		}
	}

	/// <summary>A normal card of the helper or team list opens its detail; back returns to the list.</summary>
	public void SelectUnitDetail(MonsterJoin mj)
	{
		if (mj != null && mj.mst != null && UtilityGame.IsCardTypeNormal(mj.mst.card_type))
		{
			cardDetailRoot.SetMonsterJoin(mj);
			detailFrom = viewMode;
			SetViewMode(ViewMode.CardDetail);
		}
	}

	#endregion
	#region Privates

	private void InitMenu()
	{
		GameObject go;

		go = Instantiate(prefabMenu) as GameObject;
		SetParent(go, transform);
		pvp24Menu = go.AddComponent<Pvp24Menu>();
		pvp24Menu.SetReceiver(this);

		go = Instantiate(prefabRecord) as GameObject;
		SetParent(go, transform);
		pvp24RecordPlayer = go.AddComponent<Pvp24RecordPlayer>();
		pvp24RecordPlayer.SetReceiver(this);

		go = Instantiate(prefabEnemyMenu) as GameObject;
		SetParent(go, transform);
		pvp24EnemyMenu = go.AddComponent<Pvp24EnemyMenu>();
		pvp24EnemyMenu.SetReceiver(this);
		pvp24EnemyMenu.SetView(false);

		go = Instantiate(prefabFriendList) as GameObject;
		SetParent(go, transform);
		pvp24FriendList = go.AddComponent<Pvp24FriendList>();
		pvp24FriendList.SetReceiver(this);
		pvp24FriendList.SetFriendNone(prefabFriendNone);
		pvp24FriendList.SetView(false);

		go = Instantiate(prefabTeamSelect) as GameObject;
		SetParent(go, transform);
		pvp24TeamSelect = go.AddComponent<Pvp24TeamSelect>();
		pvp24TeamSelect.SetReceiver(this);
		pvp24TeamSelect.SetView(false);

		go = Instantiate(prefabRanking) as GameObject;
		SetParent(go, transform);
		pvp24Ranking = go.AddComponent<Pvp24Ranking>();
		pvp24Ranking.SetReceiver(this);
		pvp24Ranking.SetView(false);

		go = Instantiate(prefabRankingPrizes) as GameObject;
		SetParent(go, transform);
		pvp24RankingPrizes = go.AddComponent<Pvp24RankingPrizes>();
		pvp24RankingPrizes.SetReceiver(this);
		pvp24RankingPrizes.SetView(false);

		go = Instantiate(prefabPrizePopup) as GameObject;
		SetParent(go, transform);
		pvp24PrizePopup = go.AddComponent<Pvp24PrizePopup>();
		pvp24PrizePopup.SetView(false);
		pvp24PrizePopup.SetFinishAciton(() => pvp24PrizePopup.SetView(false));

		cardDetailRoot.InitObjects(true, true);
	}

	private void SetViewMode(ViewMode mode)
	{
		this.viewMode = mode;
		pvp24Menu.SetView(mode == ViewMode.Menu);
		pvp24RecordPlayer.SetView(mode == ViewMode.Menu);
		pvp24EnemyMenu.SetView(mode == ViewMode.EnemyMenu);
		pvp24FriendList.SetView(mode == ViewMode.FriendList);
		pvp24TeamSelect.SetView(mode == ViewMode.TeamSelect);
		pvp24Ranking.SetView(mode == ViewMode.Ranking);
		pvp24RankingPrizes.SetView(mode == ViewMode.RankingPrizes);
		cardDetailRoot.SetView(mode == ViewMode.CardDetail);
		// The footer's back button goes home from the menu, one view back elsewhere.
		LobbyFooterPartsController.SetBackBtnMethod(mode == ViewMode.Menu ? null : this.gameObject, mode == ViewMode.Menu ? null : "OnBackButton");
	}

	/// <summary>
	/// The top of the survival: the menu and the record; as it is loaded, the boss offer when a boss has arrived and
	/// the prize popup.
	/// </summary>
	private void ShowTop(bool loaded)
	{
		PvpSurvivalTop top = PvpSurvivalTopGetter.GetData();
		SetViewMode(ViewMode.Menu);
		this.pvp24Menu.UpdateTop();
		this.pvp24RecordPlayer.UpdateTop();
		if (!loaded)
		{
			return;
		}
		if (top != null && top.isBossArrival)
		{
			SetViewMode(ViewMode.EnemyMenu);
			this.pvp24EnemyMenu.SetParam(top);
		}
		if (top != null && top.dialogFlag)
		{
			this.pvp24PrizePopup.SetView(true);
			this.pvp24PrizePopup.SetParam(top.dialogList);
		}
	}

	private void GoToNowRanking()
	{
		SetViewMode(ViewMode.Ranking);
		PvpSurvivalTop top = PvpSurvivalTopGetter.GetData();
		this.pvp24Ranking.SetParam(top != null && top.rankingOpenFlag ? Pvp24Ranking.eRankingMode.ThisMonth : Pvp24Ranking.eRankingMode.PreMonth);
	}

	private void OnBackButton()
	{
		if (this.step != Pvp24Step.Running)
			return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		switch (viewMode)
		{
			case ViewMode.Menu:
				gameObject.SendMessage("OnSelect_Home");
				break;
			case ViewMode.TeamSelect:
				SetViewMode(ViewMode.FriendList);
				break;
			case ViewMode.CardDetail:
				SetViewMode(detailFrom);
				break;
			default:
				ShowTop(false);
				break;
		}
	}

	private void ReqGetPvpSurvivalTop()
	{
		LoadJsons_GetPvpSurvivalTop component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpSurvivalTop>();
		if (component != null)
		{
			Destroy(component);
		}
		LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpSurvivalTop>();
		this.step = Pvp24Step.WaitGetPvpSurvivalTop;
	}

	private void ReqGetQuestCooper()
	{
		LoadJsons_QuestCooper component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_QuestCooper>();
		if (component != null)
		{
			Destroy(component);
		}
		LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_QuestCooper>();
		this.step = Pvp24Step.WaitGetHelper;
	}

	/// <summary>As on the district map: a recovery only with enough paid points, else the shop prompt.</summary>
	private void ReqPvpStaminaRecovery()
	{
		if (Define._paid_point_needed_to_pvp_stamina_recover <= UtilityGame.GetPaidPoint())
		{
			LoadJsons_RecoveryPvpEnergy component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_RecoveryPvpEnergy>();
			if (component != null)
			{
				Destroy(component);
			}
			component = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_RecoveryPvpEnergy>();
			component.onFinish = new Action<RecoveryPvpEnergy>(OnFinishPvpStaminaRecovery);
			this.step = Pvp24Step.WaitPvpStaminaRecovery;
		}
		else
		{
			this.step = Pvp24Step.CheckGoToShop;
		}
	}

	private void OnFinishPvpStaminaRecovery(RecoveryPvpEnergy result)
	{
		if (result != null)
		{
			UserProfile user = ParameterUserProfile.OwnerProfile;
			user.pvpStamina = result.pvpStamina;
			ParameterUserProfile.OwnerProfile = user;
			LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile, 0.0f);
		}
		if (result != null && Define._pvp_stamina_needed_to_pvp24 <= result.pvpStamina)
		{
			ReqGetQuestCooper();
		}
		else
		{
			this.step = Pvp24Step.Running;
		}
	}

	#endregion
	#region Attacheds

	private void Attach_MenuPrefab(VALVORIASendMessageTelegram arg) { this.prefabMenu = arg.gameObject; }
	private void Attach_RecordPrefab(VALVORIASendMessageTelegram arg) { this.prefabRecord = arg.gameObject; }
	private void Attach_EnemyMenuPrefab(VALVORIASendMessageTelegram arg) { this.prefabEnemyMenu = arg.gameObject; }
	private void Attach_FriendListPrefab(VALVORIASendMessageTelegram arg) { this.prefabFriendList = arg.gameObject; }
	private void Attach_FriendNonePrefab(VALVORIASendMessageTelegram arg) { this.prefabFriendNone = arg.gameObject; }
	private void Attach_TeamSelectPrefab(VALVORIASendMessageTelegram arg) { this.prefabTeamSelect = arg.gameObject; }
	private void Attach_RankingPrefab(VALVORIASendMessageTelegram arg) { this.prefabRanking = arg.gameObject; }
	private void Attach_RankingPrizesPrefab(VALVORIASendMessageTelegram arg) { this.prefabRankingPrizes = arg.gameObject; }
	private void Attach_PrizePopupPrefab(VALVORIASendMessageTelegram arg) { this.prefabPrizePopup = arg.gameObject; }
	private void Attach_CardDetailRootPrefab(VALVORIASendMessageTelegram arg) { this.cardDetailRoot = arg.gameObject.GetComponent<CardDetailRoot>(); }

	#endregion

	protected override void awakeControll()
	{
		this.step = Pvp24Step.WaitPrefabLoad;
		gameObject.AddComponent<APEvent_Lobby>();
	}

	protected override void updateControll()
	{
		switch (this.step)
		{
			case Pvp24Step.WaitPrefabLoad:
				if (IsReadyPrefab)
				{
					this.step = Pvp24Step.MenuInit;
				}
				break;
			case Pvp24Step.MenuInit:
				this.lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Pvp24>();
				InitMenu();
				ReqGetPvpSurvivalTop();
				break;
			case Pvp24Step.WaitGetPvpSurvivalTop:
				if (ILoadJsonUserNlib<JsonData_GetPvpSurvivalTop, PvpSurvivalTop>.GetInstance().isLoaded())
				{
					ShowTop(true);
					this.step = Pvp24Step.Running;
				}
				break;
			case Pvp24Step.WaitCancelBossBattle:
				if (ILoadJsonUserNlib<JsonData_CancelPvpSurvivalBossBattle, JsonData_CancelPvpSurvivalBossBattle>.GetInstance().isLoaded())
				{
					ReqGetPvpSurvivalTop();
				}
				break;
			case Pvp24Step.CheckPvpStamina:
				// Too little PvP stamina offers paid recovery; cancelling stays on the menu.
				if (UtilityGame.GetPvpStamina() < Define._pvp_stamina_needed_to_pvp24)
				{
					DialogController.openCommonDialog("CommonDialog.NotEnoughPvpStamina", ReqPvpStaminaRecovery, () => { this.step = Pvp24Step.Running; });
					this.step = Pvp24Step.WaitCheckDialog;
				}
				else
				{
					ReqGetQuestCooper();
				}
				break;
			case Pvp24Step.CheckGoToShop:
				DialogController.openCommonDialog("CommonDialog.NotEnoughPaidPoint", () => gameObject.SendMessage("OnSelect_Shop"), () => { this.step = Pvp24Step.Running; });
				this.step = Pvp24Step.WaitCheckDialog;
				break;
			case Pvp24Step.WaitGetHelper:
				if (ILoadJsonUserNlib<JsonData_QuestCooper, QuestCooper>.GetInstance().isLoaded())
				{
					SetViewMode(ViewMode.FriendList);
					this.pvp24FriendList.SetQuestCooper();
					this.step = Pvp24Step.Running;
				}
				break;
		}

		// The lobby state's back key: one view back, or home from the menu.
		if (lobbyclass != null && lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			OnBackButton();
		}
	}
}
