/*
 * Runs a PvP district screen as a step machine that advances once per frame in updateControll.
 * Prefabs arrive one by one through the Attach_ message handlers; once the IsReady properties all
 * pass and the lobby state asks for the menu, InitMap creates the map, boss, quest list, friend
 * list, team select and popup views. From there the step field drives box checks, stamina checks
 * and server loads, each done by adding a LoadJsons component to the Lobby object and polling its
 * loader until isLoaded. The public Req and Select methods are the entry points for the views that
 * get this object through SetReceiver. They store the chosen district, rival, helper and battle
 * mode in shared fields and then move step or call SetViewMode, and ReqBattleStart reads those
 * fields to build the next quest state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AppEventExtensionMethod;
using Object = UnityEngine.Object;

public class PvpQuestRoot : UIControllBase
{
	#region Inspector Settings

	// Prefabs from Second
	protected Object prefabMapButton = null;
	protected Object prefabMap = null;
	protected Object prefabBoss = null;
	protected Object prefabBossMenu = null;
	protected Object prefabQuestList = null;
	protected Object prefabFriendList = null;
	protected Object prefabFriendNone = null;
	protected Object prefabTeamSelect = null;
	protected Object prefabPrizePopup = null;
	/// <summary>
	/// Kept as a GameObject because it is never instantiated: the CardDetailRoot component is read
	/// straight off this object by the cardDetailRoot property.
	/// </summary>
	protected GameObject prefabCardDetailRoot = null;
	/// <summary>
	/// Read lazily from the attached prefab object. It stays null until Attach_CardDetailRootPrefab
	/// has run, and reading it before then returns null.
	/// </summary>
	protected CardDetailRoot cardDetailRoot
	{
		get
		{
			if (_cardDetailRoot == null && this.prefabCardDetailRoot != null)
			{
				_cardDetailRoot = this.prefabCardDetailRoot.GetComponent<CardDetailRoot>();
			}
			return _cardDetailRoot;
		}
	}
	/// <summary>
	/// Cache for cardDetailRoot; once a component is found it is returned without calling
	/// GetComponent again.
	/// </summary>
	CardDetailRoot _cardDetailRoot = null;
	protected Object prefabCardUp = null;
	protected Object prefabSkillWindow_Eq = null;
	// Friend
	protected GameObject prefabFriendMaskPopup = null;

	#endregion
	#region Properties

	/// <summary>
	/// UnityEngine.Object converts to bool, so each check is true only once the field holds a live
	/// object; readiness here needs both prefabs.
	/// </summary>
	protected bool IsReadyTeamSelectPrefab
	{
		get
		{
			return
				prefabTeamSelect &&
				prefabFriendMaskPopup;
		}
	}
	/// <summary>
	/// Besides the attached prefabs, this also waits for the card detail root to report IsLoadOk,
	/// so readiness can lag behind the Attach_CardDetailRootPrefab message.
	/// </summary>
	protected bool IsReadyHelperListPrefab
	{
		get
		{
			return
				prefabFriendList &&
				prefabFriendNone &&
				cardDetailRoot != null && cardDetailRoot.IsLoadOk &&
				prefabCardUp;
		}
	}
	protected bool IsReadyQuestMenuPrefab
	{
		get
		{
			return
				prefabBoss &&
				prefabBossMenu &&
				prefabQuestList;
		}
	}
	protected bool IsReadyMapPrefab
	{
		get
		{
			return
				prefabMap &&
				prefabMapButton;
		}
	}
	protected bool IsReadyprefabSkillWindow_EqPrefab
	{
		get
		{
			return
				prefabSkillWindow_Eq;
		}
	}

	#endregion
	#region Installs

	/// <summary>
	/// Filled only by InitMap; until then they are null, which is why SetViewMode and ReqTeamSelect
	/// null-check them.
	/// </summary>
	protected PvpMapButton pvpMapButton = null;
	protected PvpMap pvpMap = null;
	protected PvpBoss pvpBoss = null;
	protected PvpBossMenu pvpBossMenu = null;
	protected PvpQuestList pvpQuestList = null;
	protected PvpFriendList pvpFriendList = null;
	protected PvpTeamSelect pvpTeamSelect = null;
	protected PvpSuppressionPopup pvpSuppressionPopup = null;
	protected SkillWindow_Eq_Pvp _skillWindow_Eq = null;
	protected CardUpWindow cardUpWindow = null;
	#endregion
	#region Sequences

	/// <summary>
	/// Start-up order is WaitPrefabLoad, MapInit, CheckUnitBox, CheckEquipBox, CheckFirstPlay, then
	/// WaitGetPvpDistrictList or Running. A battle request restarts at CheckUnitBox2, then
	/// CheckEquipBox2 and CheckPvpStamina, then WaitGetHelper. WaitPvpStaminaRecovery has no case
	/// in updateControll, so that step is left only through OnFinishPvpStaminaRecovery.
	/// </summary>
	public enum PvpQuestStep
	{
		WaitPrefabLoad = 0,
		MapInit,
		WaitGetPvpDistrictList,
		WaitGetPvpDistrictRivals,
		WaitGetHelper,
		CheckUnitBox,
		CheckEquipBox,
		CheckFirstPlay,
		CheckUnitBox2,
		CheckEquipBox2,
		CheckPvpStamina,
		CheckGoToShop,
		WaitPvpStaminaRecovery,
		WaitCheckDialog,
		Running,
	}

	/// <summary>
	/// Starts at WaitPrefabLoad and is set back to it in awakeControll; dialog callbacks and loader
	/// callbacks also write it from outside updateControll.
	/// </summary>
	private PvpQuestStep step = PvpQuestStep.WaitPrefabLoad;
	/// <summary>
	/// SetViewMode turns each mode into a set of visible views, and OnBackButton maps each mode to
	/// the one it returns to.
	/// </summary>
	public enum ViewMode
	{
		Map,			// マップ
		Boss,			// ボス登校確認
		BossMenu,		// ボス登校確認(ダンジョンメニュー)
		QuestList,		// 対戦リスト
		FriendList,		// フレンド
		TeamSelect,		// ボス戦バーチャルパーティ編成
		NormalCardDetail, // 通常カード詳細
		NormalCardDetail2, // マスクカード詳細
		Friend_Eq,		// 装備選択
	}
	private ViewMode viewMode = ViewMode.Map;
	#endregion
	#region Privates

	/// <summary>
	/// These fields carry the player's choice from the map, boss and quest list views through the
	/// box and stamina checks to ReqBattleStart.
	/// </summary>
	private PvpDistrictData battleDistrictData = null;
	private PvpDistrictRivalData battleRivaldata = null;
	private QuestCooper battleCooper = null;
	private int battlemode;   //ボスはボス以外はダンジョン階層が入る設計にした為、メインループの処理中ビューモードとほぼ同値。
	private LLState_Lobby_Pvp lobbyclass;
	/// <summary>
	/// Starts at DateTime.MinValue, so the gap computed in ReqGetPvpDistrictList is huge on the
	/// first call and the first district list request always goes out.
	/// </summary>
	private DateTime pre_time_LoadJsons_GetPvpDistrictList = DateTime.MinValue;
	#endregion

	#region Sequencial Functions

	/// <summary>
	/// マップアイコンを選んだ
	/// </summary>
	public void SelectMapIcon(PvpDistrictData data)
	{
		// 進捗の種別を見る
		switch (data.userProgressType)
		{
			// 地域制圧中
			case (int)PvpDistrictProgressType.STAGE:
				// A district being taken lists its rivals; the chosen one goes on to the box and
				// stamina checks. Progress types not listed here do nothing.
				this.pvpQuestList.SetParam(data);
				this.ReqGetPvpDistrictRivals();
				break;
			// ボス登校
			case (int)PvpDistrictProgressType.BOSS_this_NOT_CERTIFY:
				// The view mode is switched before the boss view gets its data; both boss progress
				// types reuse the district data as passed in.
				this.SetViewMode(ViewMode.Boss);
				this.pvpBoss.SetParam(data);
				break;
			// ボス登校
			case (int)PvpDistrictProgressType.BOSS_NOT_EXPLORE:
				this.SetViewMode(ViewMode.BossMenu);
				this.pvpBossMenu.SetParam(data);
				break;
		}
	}
	/// <summary>
	/// ボスクエスト挑戦
	/// </summary>
	public void ReqBossBattle(PvpDistrictData data, int mode)
	{
		battleDistrictData = data; // 現在のデータをメンバに記録
		battlemode = mode; // どのボスを挑むのかをメンバに記録しておく
		// The next frame of updateControll starts the full-box checks, then the stamina check,
		// then the helper load; the boss index stored above decides the quest later.
		this.step = PvpQuestStep.CheckUnitBox2; // 作戦へ
	}
	/// <summary>
	/// 進行要求クエスト挑戦
	/// </summary>
	public void ReqProgressBattle(PvpDistrictData data, PvpDistrictRivalData rivaldata)
	{
		battleDistrictData = data; // 現在のデータをメンバに記録
		battleRivaldata = rivaldata;
		battlemode = -1; // 進行クエストに入ったことを示す
		// Same path as a boss battle; only battlemode and the stored rival tell ReqBattleStart
		// that this is a stage battle.
		this.step = PvpQuestStep.CheckUnitBox2; // 作戦へ
	}

	/// <summary>
	/// フレンドに貸出する装備を選ぶビューへ移行
	/// </summary>
	public void ReqFrienfEq()
	{
		// Friend_Eq changes no view visibility in SetViewMode; it only rebinds the footer back
		// button so that going back returns to TeamSelect.
		SetViewMode(ViewMode.Friend_Eq);
	}

	/// <summary>
	/// Required Cooper for TeamSelect
	/// </summary>
	public void ReqTeamSelect(QuestCooper cooper)
	{
		// Stored for ReqBattleStart. The team select view may not exist yet if InitMap has not
		// run, so it is only updated when present.
		this.battleCooper = cooper;
		if (pvpTeamSelect != null)
			this.pvpTeamSelect.SetCooperData(cooper);
		SetViewMode(ViewMode.TeamSelect);
	}


	/// <summary>
	/// バトルスタート編成画面へ移る
	/// </summary>
	public void ReqBattleStart(int deckIndex)
	{
		Debug.Log("battleCooper = {0}", battleCooper);
		PvpDistrictList datalist = PvpDistrictListGetter.GetData();
		//PvP地域が切り替わる時間を計測
		if (datalist != null)
		{
			// A positive elapsed time means the next district timer start has already passed. The
			// battle is then refused and a dialog is offered instead.
			if (datalist.nextDistrictTimerStartDate.elapsedTime.TotalMilliseconds > 0)
			{
				string[] elements = null;
				Dictionary<DialogController.selector, DialogController.Customize> custom;

				string str_change_district = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.SwitchingOverTimePopup");
				if (str_change_district != null)
				{
					// The message is split on commas: the first two pieces go to the dialog text
					// and the third becomes the submit button label, so the message must have at
					// least three pieces.
					elements = str_change_district.Split(',');
					custom = new Dictionary<DialogController.selector, DialogController.Customize>()
					{
						{ DialogController.selector.submit,new DialogController.Customize(){text=elements[2],action=delegate{
							// PvP地域情報を再度取得し、
							ReqGetPvpDistrictList(true);
							// ダイアログを閉じる
							DialogController.setActive(false, false);
						}} }
					};
					DialogController.setActive(new string[] { elements[0], elements[1] }, custom);
				}
				// Returns even when the message is missing, so a passed district timer never
				// starts a battle, with or without a dialog.
				return;
			}
		}

		
		// A stage battle passes no quest id but the chosen rival, and uses the current district timer id.
		if (battlemode == -1)
		{
			// ステージの場合
			System.Action statemachineAction = () => {};	// ** ダミー
			// Reads the district list again for the current timer id; the stage check passes the
			// rival's gameuserId and an empty string instead of a quest id.
			BackGroundFrame.additive_state = new LLState_QuestCheck(this.battleDistrictData.districtId, PvpDistrictListGetter.GetData().currentDistrictTimerId.ToString()
			                                                        , this.battleDistrictData.number, this.battleCooper, this.battleDistrictData.name, deckIndex
			                                                        , this.battleRivaldata.gameuserId, string.Empty
			                                                       , statemachineAction);
		}
		else
		{
			// ボスの場合
			System.Action statemachineAction = () => {};	// ** ダミー
			//※レイド来てて終わって無かったらLLState._timerIdを変更する。終わってたらしない。
			if (this.battleDistrictData.raidFlag)
			{
				// A positive elapsed time on the raid end date means the raid is over; the
				// dialog's button returns to the map instead of starting a battle.
				if (this.battleDistrictData.raidInfo.endDate.elapsedTime.TotalMilliseconds > 0)
				{
					//終了している場合は、Boss デススクリーン
					string str_change_raid = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.RaidOverTimePopup");
					if (str_change_raid != null)
					{
						string[] elements = str_change_raid.Split(',');
						Dictionary<DialogController.selector, DialogController.Customize> custom = new Dictionary<DialogController.selector, DialogController.Customize>()
							{
							{ DialogController.selector.submit, new DialogController.Customize() { text = elements[2], action =
							delegate
							{
								// 元に戻す
								SetViewMode(ViewMode.Map);
								// ダイアログを閉じる
								DialogController.setActive(false, false);
							} }
							},
						};
						DialogController.setActive(new string[] { elements[0], elements[1] }, custom);
						// When the raid message is missing, the code falls through the if without
						// setting additive_state, so nothing starts.
						return;
					}
				}
				else
				{
					
					// An active raid uses the raid's own timer id in place of the current district
					// timer id. battlemode picks the quest from questIdList, so it must be a valid
					// index into that list.
					BackGroundFrame.additive_state = new LLState_QuestCheck(this.battleDistrictData.districtId, this.battleDistrictData.raidInfo.timerId.ToString(),
						this.battleDistrictData.number, this.battleDistrictData.questIdList[battlemode], this.battleCooper, this.battleDistrictData.name, deckIndex, statemachineAction);
				}
			}
			else
			{
				// A boss fight outside a raid uses the current district timer id with the quest
				// chosen by battlemode.
				BackGroundFrame.additive_state = new LLState_QuestCheck(this.battleDistrictData.districtId, PvpDistrictListGetter.GetData().currentDistrictTimerId.ToString()
				                                                        , this.battleDistrictData.number, this.battleDistrictData.questIdList[battlemode], this.battleCooper, this.battleDistrictData.name, deckIndex
				                                                        , statemachineAction);
			}
			
		}
	}

	/// <summary>
	/// ユニット選択時
	/// </summary>
	public void SelectUnitDetail(MonsterJoin mj)
	{
		// Only normal card types open a detail view; null units or other card types are ignored.
		if(mj != null && mj.mst != null && UtilityGame.IsCardTypeNormal(mj.mst.card_type))
		{
			if(cardDetailRoot)
				cardDetailRoot.SetMonsterJoin(mj);
			
			// The detail mode records where it was opened from: NormalCardDetail2 comes from
			// TeamSelect, and OnBackButton returns there. Every other mode uses NormalCardDetail,
			// which returns to FriendList.
			switch(viewMode)
			{
				default:
					SetViewMode(ViewMode.NormalCardDetail);
					break;
				case ViewMode.FriendList:
					SetViewMode(ViewMode.NormalCardDetail);
					break;
				case ViewMode.TeamSelect:
					SetViewMode(ViewMode.NormalCardDetail2);
					break;
			}
		}
	}

	#endregion
	#region Privates

	/// <summary>
	/// マップ画面の初期化
	/// </summary>
	private void InitMap()
	{
		// Expects every prefab field to be set; WaitPrefabLoad checks most of them first. Each
		// view gets a component added at runtime and, where needed, this object as receiver. Views
		// other than the map and its button start hidden.
		GameObject go;

		// #Second Map初期化
		go = Instantiate(prefabMap) as GameObject;
		// The map is parented to this object's parent, so it sits beside this root; the other
		// views are children of this transform.
		SetParent(go, transform.parent);
		pvpMap = go.AddComponent<PvpMap>();
		pvpMap.SetReceiver(this);

		// ボタン
		go = Instantiate(prefabMapButton) as GameObject;
		SetParent(go, transform);
		pvpMapButton = go.AddComponent<PvpMapButton>();
		pvpMapButton.SetReceiver(this);

		// ボス
		go = Instantiate(prefabBoss) as GameObject;
		SetParent(go, transform);
		pvpBoss = go.AddComponent<PvpBoss>();
		pvpBoss.SetReceiver(this);
		pvpBoss.SetView(false);

		// ボスメニュー
		go = Instantiate(prefabBossMenu) as GameObject;
		SetParent(go, transform);
		pvpBossMenu = go.AddComponent<PvpBossMenu>();
		pvpBossMenu.SetReceiver(this);
		pvpBossMenu.SetView(false);

		// クエストリスト
		go = Instantiate(prefabQuestList) as GameObject;
		SetParent(go, transform);
		pvpQuestList = go.AddComponent<PvpQuestList>();
		pvpQuestList.SetReceiver(this);
		pvpQuestList.SetView(false);

		// フレンド一覧
		go = Instantiate(prefabFriendList) as GameObject;
		SetParent(go, transform);
		pvpFriendList = go.AddComponent<PvpFriendList>();
		pvpFriendList.SetReceiver(this);
		// The empty-list prefab is handed over uninstantiated; creating it is left to the friend
		// list.
		pvpFriendList.SetFriendNone(prefabFriendNone);
		pvpFriendList.SetView(false);

		// チーム選択
		go = Instantiate(prefabTeamSelect) as GameObject;
		SetParent(go, transform);
		pvpTeamSelect = go.AddComponent<PvpTeamSelect>();
		pvpTeamSelect.SetReceiver(this);
		pvpTeamSelect.SetView(false);
		// カード詳細窓（フレンド貸し出し不可の時に表示する用
		go = Instantiate(prefabFriendMaskPopup) as GameObject;
		SetParent(go, transform);
		FriendMaskStatus friendmaskstatus = go.AddComponent<FriendMaskStatus>();
		friendmaskstatus.SetView(false);
		// The mask status popup is created here but only kept by the team select view, which shows
		// it when a helper cannot be lent.
		pvpTeamSelect.SetFriendMaskStatus(friendmaskstatus);


		// 勝利報酬ポップアップ
		go = Instantiate(prefabPrizePopup) as GameObject;
		SetParent(go, transform);
		this.pvpSuppressionPopup = go.AddComponent<PvpSuppressionPopup>();
		// Hidden at creation; SetViewMode never touches it, and it is shown only after the
		// district list loads with dialogFlag set.
		this.pvpSuppressionPopup.SetView(false);

		// The card detail root comes from the attached prefab object itself, not from an
		// instantiated copy.
		cardDetailRoot.InitObjects(true, true);

		go = Instantiate(prefabCardUp) as GameObject;
		SetParent(go, transform);
		cardUpWindow = go.AddComponent<CardUpWindow>();
		cardUpWindow.SetView(false);
		// The card-up window is linked into the card detail root, which then controls it.
		cardDetailRoot.SetCardUpWindow(cardUpWindow);



		go = Instantiate(prefabSkillWindow_Eq) as GameObject;
		SetParent(go, transform);
		_skillWindow_Eq = go.AddComponent<SkillWindow_Eq_Pvp>();
		// Kept only in _skillWindow_Eq; no view mode in SetViewMode shows or hides it.
		_skillWindow_Eq.SetView(false);
	}

	/// <summary>
	/// ビューモードを切り替える
	/// </summary>
	private void SetViewMode(ViewMode mode)
	{
		// Each mode except Friend_Eq sets the visibility of all eight views explicitly, so the
		// order of earlier mode changes does not matter. The map stays visible in every one of
		// those modes, and its button is shown only in Map.
		this.viewMode = mode;

		switch (mode)
		{
			case ViewMode.Map:
				// 基本UI表示
				if (this.pvpMapButton != null) this.pvpMapButton.SetView(true);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
				// レイド★あったりなかったり
				if (this.pvpBoss != null) this.pvpBoss.SetView(false);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(false);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(false);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(false);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(false);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(false);
				// Map passes null to the footer back button, while every other mode binds it to
				// OnBackButton by method name.
				LobbyFooterPartsController.SetBackBtnMethod(null, null);
				break;

			case ViewMode.QuestList:
                // 基本UI表示
                if (this.pvpMapButton != null) this.pvpMapButton.SetView(false);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
                // レイド★あったりなかったり
                if (this.pvpBoss != null) this.pvpBoss.SetView(false);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(false);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(true);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(false);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(false);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(false);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;

			case ViewMode.Boss:
                // 基本UI表示
                if (this.pvpMapButton != null) this.pvpMapButton.SetView(false);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
                // レイド★あったりなかったり
                if (this.pvpBoss != null) this.pvpBoss.SetView(true);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(false);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(false);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(false);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(false);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(false);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;

			case ViewMode.BossMenu:
                // 基本UI表示
                if (this.pvpMapButton != null) this.pvpMapButton.SetView(false);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
                // レイド★あったりなかったり
                if (this.pvpBoss != null) this.pvpBoss.SetView(false);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(true);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(false);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(false);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(false);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(false);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;

			case ViewMode.FriendList:
                // 基本UI表示
                if (this.pvpMapButton != null) this.pvpMapButton.SetView(false);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
                // レイド★あったりなかったり
                if (this.pvpBoss != null) this.pvpBoss.SetView(false);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(false);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(false);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(true);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(false);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(false);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;

			case ViewMode.TeamSelect:
                // 基本UI表示
                if (this.pvpMapButton != null) this.pvpMapButton.SetView(false);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
                // レイド★あったりなかったり
                if (this.pvpBoss != null) this.pvpBoss.SetView(false);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(false);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(false);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(false);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(true);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(false);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;

			// 詳細
			case ViewMode.NormalCardDetail:
			case ViewMode.NormalCardDetail2:
                // 基本UI表示
                if (this.pvpMapButton != null) this.pvpMapButton.SetView(false);
				if (this.pvpMap != null) this.pvpMap.SetView(true);
                // レイド★あったりなかったり
                if (this.pvpBoss != null) this.pvpBoss.SetView(false);
				if (this.pvpBossMenu != null) this.pvpBossMenu.SetView(false);
				if (this.pvpQuestList != null) this.pvpQuestList.SetView(false);
				if (this.pvpFriendList != null) this.pvpFriendList.SetView(false);
				if (this.pvpTeamSelect != null) this.pvpTeamSelect.SetView(false);
				if (this.cardDetailRoot != null) this.cardDetailRoot.SetView(true);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;

			// Only the back button binding changes; whatever views were visible stay as they were.
			case ViewMode.Friend_Eq:
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
				break;
		}
	}

	private void OnBackButton()
	{
		// Back input is ignored unless the step machine is idle, so a press during a load or an
		// open dialog does nothing.
		if (this.step != PvpQuestStep.Running)
			return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		switch (viewMode)
		{
			case ViewMode.Map:
				GoToHome();
				break;
			
			case ViewMode.Boss:
			case ViewMode.BossMenu:
			case ViewMode.QuestList:
				{
					SetViewMode(ViewMode.Map);
					break;
				}
			case ViewMode.FriendList:
				// Going back from the friend list depends on the stored battle. -1 and any
				// unlisted value go to the map, 0 to the boss view, and 1 to 3 to the boss menu.
				// For example, ReqBossBattle(data, 2) followed by back from the friend list shows
				// BossMenu.
				switch (battlemode)
				{
					default:
						SetViewMode(ViewMode.Map);
						break;
					case -1:
						SetViewMode(ViewMode.Map);
						break;
					case 0:
						SetViewMode(ViewMode.Boss);
						break;
					case 1:
					case 2:
					case 3:
						SetViewMode(ViewMode.BossMenu);
						break;
				}
				break;

			case ViewMode.TeamSelect:
				SetViewMode(ViewMode.FriendList);
				break;

			// カード詳細
			case ViewMode.NormalCardDetail:
				SetViewMode(ViewMode.FriendList);
				break;
			case ViewMode.NormalCardDetail2:
				SetViewMode(ViewMode.TeamSelect);
				break;

			case ViewMode.Friend_Eq:
				SetViewMode(ViewMode.TeamSelect);
				break;
			
			
		}
    }
	/// <summary>
	/// Throttles the reload: if fewer than Define._span_reload_pvpmenu seconds have passed since
	/// the last request and force is false, no request is made and the step goes straight to
	/// Running.
	/// </summary>
	private  void ReqGetPvpDistrictList(bool force=false)
	{
		//加速化対策：データを再取得していい時間が経っているかチェック。
		bool timecheck = true;

		//長押しで戻った瞬間にメニューを開かないようにする対策
		System.TimeSpan check = DateTime.Now - this.pre_time_LoadJsons_GetPvpDistrictList;
		if (check.TotalSeconds < Define._span_reload_pvpmenu)
		{
			timecheck = false;
		}

		if (timecheck || force)
		{
			// Any existing loader component is destroyed and a fresh one is added. The
			// WaitGetPvpDistrictList step then polls the shared loader instance through isLoaded.
			LoadJsons_GetPvpDistrictList component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpDistrictList>();
			if (component != null)
			{
				Destroy(component);
			}
			component = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpDistrictList>();
			step = PvpQuestStep.WaitGetPvpDistrictList;
			// Updated only when a request is made, so skipped calls do not push the throttle
			// window forward.
			pre_time_LoadJsons_GetPvpDistrictList = DateTime.Now;
		}
		else
		{
			step = PvpQuestStep.Running;
		}
	}

	/// <summary>
	/// Not throttled; each rival request replaces the previous loader component and waits in
	/// WaitGetPvpDistrictRivals.
	/// </summary>
	private void ReqGetPvpDistrictRivals()
	{
		LoadJsons_GetPvpDistrictRivals component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_GetPvpDistrictRivals>();
		if (component != null)
		{
			Destroy(component);
		}
		component = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_GetPvpDistrictRivals>();
		step = PvpQuestStep.WaitGetPvpDistrictRivals;
	}
	/// <summary>
	/// Fetches the helper list for the chosen battle; WaitGetHelper shows the friend list once it
	/// loads.
	/// </summary>
	private void ReqGetQuestCooper()
	{
		LoadJsons_QuestCooper component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_QuestCooper>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
		component = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_QuestCooper>();
		this.step = PvpQuestStep.WaitGetHelper;
	}

	private void ReqPvpStaminaRecovery()
	{
		// ポイントが足りてればサーバに回復を要求
		if (Define._paid_point_needed_to_pvp_stamina_recover <= UtilityGame.GetPaidPoint())
		{
			// Pvpスタ回復
			LoadJsons_RecoveryPvpEnergy component = LocationEntityBase<Lobby>.getInstance().gameObject.GetComponent<LoadJsons_RecoveryPvpEnergy>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
			component = LocationEntityBase<Lobby>.getInstance().gameObject.AddComponent<LoadJsons_RecoveryPvpEnergy>();
			// The step stays at WaitPvpStaminaRecovery, which updateControll does not handle,
			// until this callback runs.
			component.onFinish = new Action<RecoveryPvpEnergy>(OnFinishPvpStaminaRecovery);
			this.step = PvpQuestStep.WaitPvpStaminaRecovery;
		}
		else // 足りていなければクエスト不能をダイアログで表現し、所持ポイント確保のためホームへ行くように促す
		{
			this.step = PvpQuestStep.CheckGoToShop;
		}
	}
	/// <summary>
	/// A null result means recovery failed: the profile is left alone and the player is sent home.
	/// </summary>
	private void OnFinishPvpStaminaRecovery(RecoveryPvpEnergy result)
	{
		if (result != null)
		{
			// The owner profile is read, its PvP stamina replaced, and then assigned back.
			UserProfile user = ParameterUserProfile.OwnerProfile;
			user.pvpStamina = result.pvpStamina;
			ParameterUserProfile.OwnerProfile = user;
			// ローカルPush
			LocalPush.maxLifeTimeBP = -1; // 無理やりLocalPushを更新させます。
			// オーナープロフィールを取得。
			LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile, 0.0f);
		}

		// Even after a successful recovery, the helper list loads only if the new stamina reaches
		// Define._pvp_stamina_needed_to_pvp23; otherwise the step machine goes idle and the player
		// is sent home.
		if (result != null && Define._pvp_stamina_needed_to_pvp23 <= result.pvpStamina)
		{
			ReqGetQuestCooper();
		}
		else
		{
			this.step = PvpQuestStep.Running;
			this.GoToHome();
		}
	}

	/// <summary>
	/// These navigation helpers broadcast a message name on this GameObject and leave handling to
	/// whichever components on it respond.
	/// </summary>
	private void GoToHensei()
	{
		gameObject.SendMessage("OnSelect_Monster");
	}
	private void GoToHome()
	{
		gameObject.SendMessage("OnSelect_Home");
	}
	private void GoToShop()
	{
		gameObject.SendMessage("OnSelect_Shop");
	}

	#endregion
	#region Attacheds

	/// <summary>
	/// Each Attach_ handler stores one prefab from the message's gameObject. WaitPrefabLoad polls
	/// the IsReady properties every frame until the prefabs they check are present.
	/// </summary>
	private void Attach_MapButtonPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabMapButton = arg.gameObject;
	}
	private void Attach_MapPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabMap = arg.gameObject;
	}
	private void Attach_BossPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabBoss = arg.gameObject;
	}
	private void Attach_BossMenuPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabBossMenu = arg.gameObject;
	}
	private void Attach_QuestListPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabQuestList = arg.gameObject;
	}
	private void Attach_FriendListPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabFriendList = arg.gameObject;
	}
	private void Attach_FriendNonePrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabFriendNone = arg.gameObject;
	}
	private void Attach_TeamSelectPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabTeamSelect = arg.gameObject;
	}
	private void Attach_PrizePopupPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabPrizePopup = arg.gameObject;
	}
	private void Attach_CardDetailRootPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabCardDetailRoot = arg.gameObject;
	}
	private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabCardUp = arg.gameObject;
	}
	private void Attach_SkillWindow_Eq_Prefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabSkillWindow_Eq = arg.gameObject;
	}
	private void Attach_FriendMaskPopup(VALVORIASendMessageTelegram arg)
	{
		this.prefabFriendMaskPopup = arg.gameObject;
	}
	#endregion

	protected override void awakeControll()
	{
		// The step is reset so a reawakened root waits for prefabs again. The two event components
		// are added on this GameObject.
		this.step = PvpQuestStep.WaitPrefabLoad;
		gameObject.AddComponent<APEvent_Lobby_Pvp>();
		gameObject.AddComponent<APEvent_Lobby>();
	}

	protected override void startControll()
	{

	}

	protected override void updateControll()
	{
		switch (this.step)
		{
			// Stays in this step until every IsReady property passes, with no timeout.
			case PvpQuestStep.WaitPrefabLoad:
				// プレハブ読み込みが揃ったら初期化
				if (this.IsReadyQuestMenuPrefab && this.IsReadyMapPrefab && IsReadyTeamSelectPrefab && this.IsReadyHelperListPrefab && this.IsReadyprefabSkillWindow_EqPrefab)
				{
					step = PvpQuestStep.MapInit;
				}
				break;
			case PvpQuestStep.MapInit:
				// MapInit repeats each frame until the lobby state sets startMenu; only then are
				// the views created and the startup checks begun.
				this.lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Pvp>();
				if (this.lobbyclass.startMenu == true)
				{
					this.InitMap();
					SetViewMode(ViewMode.Map);
					this.step = PvpQuestStep.CheckUnitBox;
					//起動直後にホーム→スペシャルを行うと壊れるので、スペシャル誘導ダイアログを無慈悲に没収！
					lobbyclass.startMenu = false;
				}
				break;

			// A full box opens a dialog, and WaitCheckDialog stops it opening again on the next
			// frame. Choosing the formation screen leaves, while the other choice carries on to
			// the equip check through the callback.
			case PvpQuestStep.CheckUnitBox:
				// ユニット最大数チェック
				if (UtilityGame.IsFullUnitBox())
				{
					DialogController.openCommonDialog("CommonDialog.FullUnitBox"
																 , GoToHensei
																 , () =>
					{
						// はい　何もしない
						this.step = PvpQuestStep.CheckEquipBox;
					});
					this.step = PvpQuestStep.WaitCheckDialog;
				}
				else
				{
					this.step = PvpQuestStep.CheckEquipBox;
				}
				break;

			case PvpQuestStep.CheckEquipBox:
				// 装備最大数チェック
				if (UtilityGame.IsFullEquipBox())
				{
					DialogController.openCommonDialog("CommonDialog.FullEquipBox"
																 , GoToHensei
																 , () =>
					{
						// はい　何もしない
						this.step = PvpQuestStep.CheckFirstPlay;
					});
					this.step = PvpQuestStep.WaitCheckDialog;
				}
				else
				{
					this.step = PvpQuestStep.CheckFirstPlay;
				}
				break;
			// ReqGetPvpDistrictList sets the next step itself: WaitGetPvpDistrictList when it
			// loads, or Running when throttled.
			case PvpQuestStep.CheckFirstPlay:
				this.ReqGetPvpDistrictList();	
				break;

			// Unlike the startup check, both choices here leave the screen, to the formation
			// screen or home, so a full box blocks the battle.
			case PvpQuestStep.CheckUnitBox2:
				// ユニット最大数チェック
				if (UtilityGame.IsFullUnitBox())
				{
					DialogController.openCommonDialog("CommonDialog.FullUnitBoxToHome"
																 , GoToHensei
																 , GoToHome);
					this.step = PvpQuestStep.WaitCheckDialog;
				}
				else
				{
					this.step = PvpQuestStep.CheckEquipBox2;
				}
				break;

			case PvpQuestStep.CheckEquipBox2:
				// 装備最大数チェック
				if (UtilityGame.IsFullEquipBox())
				{
					DialogController.openCommonDialog("CommonDialog.FullEquipBoxToHome"
																 , GoToHensei
																 , GoToHome);
					this.step = PvpQuestStep.WaitCheckDialog;
				}
				else
				{
					this.step = PvpQuestStep.CheckPvpStamina;
				}
				break;

			case PvpQuestStep.CheckPvpStamina:
				// When stamina is short, the player may try a paid recovery or go back to the map.
				if (UtilityGame.GetPvpStamina() < Define._pvp_stamina_needed_to_pvp23)
				{
					DialogController.openCommonDialog("CommonDialog.NotEnoughPvpStamina"
																, ReqPvpStaminaRecovery
																, () =>
					{
						// 戻る
						SetViewMode(ViewMode.Map);
						this.step = PvpQuestStep.Running;
					});
					this.step = PvpQuestStep.WaitCheckDialog;
				}
				else
				{
					this.ReqGetQuestCooper();
				}
				break;

			case PvpQuestStep.CheckGoToShop:
				// Shown when paid points are too few for a recovery. The shop choice leaves the
				// screen, and the other returns to Running.
				DialogController.openCommonDialog("CommonDialog.NotEnoughPaidPoint", GoToShop, () =>
																						{
					// 戻る
					this.step = PvpQuestStep.Running;
				});
				this.step = PvpQuestStep.WaitCheckDialog;
				break;


				#region Loaders
			case PvpQuestStep.WaitGetPvpDistrictList:
				// 地域情報が取れたのを検知
				if (ILoadJsonUserNlib<JsonData_GetPvpDistrictList, PvpDistrictList>.GetInstance().isLoaded())
				{
					// マップに反映させる
					SetViewMode(ViewMode.Map);
					this.pvpMap.SetPvpDistrictList();
					this.pvpMapButton.UpdateParam();
					this.step = PvpQuestStep.Running;

					PvpDistrictList datalist = PvpDistrictListGetter.GetData();
					if (datalist != null)
					{
						// The boss arrival dialog takes priority; the suppression popup is shown
						// only when no boss arrival dialog is due.
						if (datalist.bossArrivalDialogFlag && datalist.bossArrivalDialog != null)
                        {
							List<PvpDistrictData> districts = new List<PvpDistrictData>(datalist.districtList);
							// The district is matched by number to the dialog's districtNumber.
							// The boss name stays empty if no district matches or its first boss
							// enemy has no master data.
							PvpDistrictData district = districts.Find(
								delegate (PvpDistrictData data)
								{
									return data.number == datalist.bossArrivalDialog.districtNumber;
								});

							string bossname = string.Empty;
							if (district != null)
							{
								MstMonster mst = MstMonsterGetter.GetMstMonster(district.bossEnemyList[0].inventoryId);
								if (mst != null)
								{
									bossname = mst.name;
								}
							}
							string str_boss_arrival = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.BossArrivalPopup", datalist.bossArrivalDialog.districtNumber, bossname);
							if (str_boss_arrival != null)
							{
								// Same comma format as the other popups: title and body first,
								// submit button label third.
								string[] elements = str_boss_arrival.Split(',');
								// ダイアログAを出して
								Dictionary<DialogController.selector, DialogController.Customize> custom = new Dictionary<DialogController.selector, DialogController.Customize>()
														{
															{ DialogController.selector.submit, new DialogController.Customize() { text = elements[2], action =
														delegate {
															// 装備やスキルビューを閉じる時と同様に邪道ですが、アップデートをなんとか誤魔化します。
															DialogController.setActive(false, false);
															return;
														} }
															},
														};
								DialogController.setActive(new string[] { elements[0], elements[1] }, custom);
							}
						}
						else if (datalist.dialogFlag)
						{
							// おめでとうダイアログ出る
							pvpSuppressionPopup.SetView(true);
							pvpSuppressionPopup.SetParam(datalist.dialog, datalist.completionDialog);
						}

                    }
				}
				break;

			// The quest list is shown and filled only once the rivals are loaded; until then the
			// previous view stays up.
			case PvpQuestStep.WaitGetPvpDistrictRivals:
				// クエスト地域情報が取れたのを検知
				if (ILoadJsonUserNlib<JsonData_GetPvpDistrictRivals, PvpDistrictRivals>.GetInstance().isLoaded())
				{
					this.SetViewMode(ViewMode.QuestList);
					// 一覧に反映させる
					this.pvpQuestList.UpdateRivalList();
					this.step = PvpQuestStep.Running;
				}
				break;

			case PvpQuestStep.WaitGetHelper:
				// 助っ人一覧の取得
				if (ILoadJsonUserNlib<JsonData_QuestCooper, QuestCooper>.GetInstance().isLoaded())
				{
					// Loading the helper list is what opens the friend list in the battle flow.
					this.SetViewMode(ViewMode.FriendList);
					pvpFriendList.SetQuestCooper();
					this.step = PvpQuestStep.Running;
				}
				break;
			#endregion

			// ユーザー操作待ち
			case PvpQuestStep.WaitCheckDialog:
			// While idle or waiting on a dialog, a new startMenu request starts the checks again
			// from CheckUnitBox. The views already exist, so InitMap is not repeated.
			case PvpQuestStep.Running:
				//スペシャルからホームを押して再度、クエストメニュー等を開いた際はLL_LobbyがSpecialに変化しているので
				//ホームに戻るとスペシャルが起動されるが、再度クエストメニュー等を開くと起動しないようになる。
				if (lobbyclass.startMenu == true)
				{
					this.SetViewMode(ViewMode.Map);
					this.step = PvpQuestStep.CheckUnitBox;
					lobbyclass.startMenu = false;
				}
				break;
		}

		//バックキーで戻る。
		if (lobbyclass != null && lobbyclass.onBackKey)
        {
			lobbyclass.onBackKey = false;
			if (this.step != PvpQuestStep.WaitCheckDialog)
			{
				// 下から出てくる確認ポップアップの挙動変更(通信終了待ち)
				if (pvpSuppressionPopup == null || !pvpSuppressionPopup.IsActive)
				{
					OnBackButton();
				}
				else//ダイアログでヒラメキの肩代わり、ダイアログでキャンセル
				{
					// While the suppression popup is open, the back key acts as its OK button
					// instead of navigating back.
					pvpSuppressionPopup.SendMessage("OnOkButton");
				}
			}
		}





	}

	protected override void destroyControll()
	{

	}
}
