/*
 * Runs a deck-formation screen as a per-frame state machine in updateControll. It first waits for
 * its prefabs, then builds the unit list, equipment list, cost, sort, filter and random-pick
 * parts, and after that switches between Running and server round-trips that save a deck, clear
 * it, mark it as main, or reload every deck. listDeck holds the decks, and nowDeckIndex picks the
 * one shown and edited. User actions edit that entry in place and move step to a request state;
 * the next frame sends the request, and success leads to a full reload. SetViewMode picks the
 * visible parts through bit flags, and CardDetailOn remembers where card detail returns to.
 */
using System.Linq;
using UnityEngine;

public class MonsterHensei : MonsterMenuRoot {
	private MonsterHensei.eAnim mAnimState;

	/// <summary>
	/// Setting this resets every animator bool and then fires the trigger for the new state. It is
	/// only set from PlayAnim, which checks that mAnim exists.
	/// </summary>
	private MonsterHensei.eAnim AnimState {
		get { return this.mAnimState; }
		set 
		{ 
			ClearAnimState();
			this.mAnimState = value; 
			this.mAnim.SetTrigger(this.anmName[(int)value]);
		}
	}
	
	/// <summary>
	/// Indexed by eAnim values, so the order must match the enum: NONE=0 maps to null, FLICKL=1 to
	/// "flickL", FLICKR=2 to "flickR".
	/// </summary>
	private string[] anmName = new string[]{
		null,		// NONE
		"flickL",	// すすむ
		"flickR",	// もどる
	};

	private void ClearAnimState()
	{
		this.mAnimState = eAnim.NONE;
		// Null entries are skipped so that only real parameter names reach the animator.
		for (int i = 0; i < this.anmName.Length; i++) {
			if (this.anmName[i] == null) {
				continue;
			}
			this.mAnim.SetBool(this.anmName[i], false);
		}
	}

	private void PlayAnim(eAnim Anim)
	{
		if (this.mAnim != null) {
			this.AnimState = Anim;
		}
	}



	public enum HenseiStep
	{
		WaitPrefabLoad,
		ListInit,
		ReqGetDeckData,
		WaitGetDeckData,
		Running,
		ReqSetDeckData,
		WaitSetDeckData,
		ReqResetDeckData,
		WaitResetDeckData,
		ReqGetDeckDataAll,
		WaitGetDeckDataAll,
		ReqSetMainDeck,
		WaitSetMainDeck
	}

	public enum ViewMode
	{
		HenseiMenu,
		CardList,
		CardListMultiSelect,
		NormalCardDetail,
		WeaponList,
	}
	private ViewMode _viewmode;

	
	public enum eAnim
	{
		NONE = 0,
		FLICKL,
		FLICKR,
	}


	/// <summary>
	/// Bit flags combined with | for SetMenuView. Each screen part tests its own bit, so a new part
	/// needs a distinct power of two.
	/// </summary>
	enum eHenseiMenu
	{
		None                    = 0,
		henseiMenu              = 1,
		UnitList                = 2,
		EquipList               = (1 << 2),
		ListTopMenu             = (1 << 3),
		CostMenu                = (1 << 4),
		EquipCharMenu           = (1 << 5),
		cardDetailRoot          = (1 << 6),
		ALL                     = 0xFFFF
	}

	public enum eRestrictType
	{
		none = -1,
		normal = 0,
		card,
		element
	}

	// 選んでいるカードを保存しておく
	private MonsterHenseiMenuCard currentMHMC;

	// プレハブの状態
	private HenseiStep step;

	/// <summary>
	/// True until the matching list has built its cards in SetHenseiListParam /
	/// SetHenseiEquipListParam; InitList sets both back to true after creating new list objects.
	/// </summary>
	private bool unitList_first = true;
	private bool equipList_first = true;

	// デッキの情報
	private System.Collections.Generic.List<DeckData> listDeck = new System.Collections.Generic.List<DeckData>();

	// パーツ
	private LoadJsons_SetDeckData ljSetDeckData;
	private LoadJsons_SetMainDeck ljSetMainDeck;
	private MonsterHenseiMenu henseiMenu;
	private MonsterHenseiList unitList;
	private EquipHenseiList equipList;
	private MonsterHenseiListTopMenu listTopMenu;
	private MonsterHenseiListCostMenu costMenu;
	private MonsterHenseiListEquipCharMenu equipCharMenu;
	private MonsterHenseiRandomDialog randomDialog;

	private System.Collections.Generic.List<MonsterJoin> nowDeck;
	private UnityEngine.Transform transformList;
	private UnityEngine.Transform transformEquipList;
	private int nowDeckIndex;
	/// <summary>
	/// Index in listDeck of the deck the profile marks as main. When it equals nowDeckIndex, the
	/// reset and main-team buttons are disabled.
	/// </summary>
	private int mainDeckIndex;
    /// <summary>キャラカード詳細から戻れる画面</summary>
    private ViewMode CardDetailOn = ViewMode.HenseiMenu;

	/// <summary>
	/// Attach_* handlers store objects delivered by message telegrams; the IsReady* checks below
	/// wait until these references are set.
	/// </summary>
	private void Attatch_SelectWindowPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabSelectWindow = arg.gameObject;
	}

	private void Attach_RandomDialogPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabRandomDialog = arg.gameObject;
	}

	private void Attach_CostViewPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabCostView = arg.gameObject;
	}

	private void Attach_EquipCharViewPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabEquipCharView = arg.gameObject;
	}

	private void Attach_RemoveCardPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabRemoveCard = arg.gameObject;
	}

	private UnityEngine.Object prefabSelectWindow;
	private UnityEngine.Object prefabRandomDialog;
	private UnityEngine.Object prefabCostView;
	private UnityEngine.Object prefabEquipCharView;
	private UnityEngine.Object prefabRemoveCard;

	/// <summary>
	/// Unity objects convert to false when missing, so each property stays false until every prefab
	/// it lists has arrived.
	/// </summary>
	protected bool IsReadySortAndFilterDialogPrefab
	{
		get { return prefabSortPopup && prefabFiltersPopup; }
	}

	protected bool IsReadyDetailPrefab {
		get { return prefabCardDetailRoot && prefabCardUp; }
	}

	protected bool IsReadyListPrefab
	{
		get { return this.prefabListView && this.prefabCard 
			&& this.csm && this.prefabCostView && this.prefabEquipCharView && this.prefabRandomDialog; }
	}

	/// <summary>
	/// Gives the top menu callbacks for the sort and filter buttons. OpenSortDialog and
	/// OpenFilterDialog then pick the unit or equipment dialog from the current view mode.
	/// </summary>
	public void SetHenseiListTopMenu(MonsterHenseiListTopMenu menu)
	{
		listTopMenu = menu;
		if (listTopMenu != null) {
			listTopMenu.SetSortAndFilterDialogMethod (OpenSortDialog, OpenFilterDialog);
		}
	}

	public void SetHenseiMenu(MonsterHenseiMenu menu)
	{
		this.henseiMenu = menu;
	}

	public MonsterHenseiMenu GetHenseiMenu()
	{
		return this.henseiMenu;
	}

	// モンスター変更
	public void SetSelectUnit(MonsterJoin mj)
	{
		// The chosen unit goes onto the card that was tapped in OnMenuCardClick. A save is still
		// requested, and ReqSetDeckData only moves to a request step if the ids really changed.
		if(this.currentMHMC != null){
			this.currentMHMC.SetCardInfo(mj, this.henseiMenu.GetHenseiMenuCard());
		}
		this.henseiMenu.SendReqSetDeckData();

		this.SetViewMode(ViewMode.HenseiMenu, false);
	}

	// デッキ一括変更
	public void SetSelectUnit(MonsterJoin[] mjs)
	{
		// Flags each of the three slots whose stored id differs from the pick, or whose pick is
		// null. Example: stored ids {5,8,0} and picks with ids {5,9,null} give flags
		// {false,true,true}, so only the second and third slots are set. mjs must have at least
		// three elements.
		bool[] sel_flg = new bool[3];
		if(mjs[0]==null || this.listDeck[this.nowDeckIndex].deckDataList[0] != mjs[0].trn.userInventoryId) sel_flg[0] = true;
		if(mjs[1]==null || this.listDeck[this.nowDeckIndex].deckDataList[1] != mjs[1].trn.userInventoryId) sel_flg[1] = true;
		if(mjs[2]==null || this.listDeck[this.nowDeckIndex].deckDataList[2] != mjs[2].trn.userInventoryId) sel_flg[2] = true;

		if(sel_flg[0]){
			this.henseiMenu.SetLearderCard(mjs[0]);
		}
		if(sel_flg[1]){
			this.henseiMenu.SetSub01Card(mjs[1]);
		}
		if(sel_flg[2]){
			this.henseiMenu.SetSub02Card(mjs[2]);
		}
		
		// 一括で編成変更したら、全部のカードの武器を解除
		this.henseiMenu.ClearAllEquip();

		this.henseiMenu.SendReqSetDeckData();

		this.SetViewMode(ViewMode.HenseiMenu, false);
	}

	public void SetSelectRandomUnit(MonsterJoin[] mjs)
	{
		// Greedy pick in array order: a unit is taken only if its chara_book_id is not already
		// used and the running total stays within the profile's maxDeckCost. Example: max 30 and
		// costs 12,10,9,7 take 12 (total 12), 10 (22), skip 9 (31 > 30), then take 7 (29).
		int cnt = 0;
		int deck_total_cost = 0;
		System.Collections.Generic.List<int> un_id;
		un_id = new System.Collections.Generic.List<int>();

		// クリアする
		this.henseiMenu.SetLearderCard(null);
		this.henseiMenu.SetSub01Card(null);
		this.henseiMenu.SetSub02Card(null);

		foreach(MonsterJoin mj in mjs){
			// 三体決まったら抜ける
			if(cnt >= 3) break;

			// 既に挿入されているキャラは入れない
			bool new_flg = true;
			for(int i=0; i<un_id.Count; i++){
				if(un_id[i]==mj.mst.chara_book_id){
					new_flg = false;
				}
			}
			int mj_cost = UtilityGame.CalcCost(int.Parse(mj.mst.index), mj.mst.cost, mj.trn.awakeCount);

			// コストオーバーしたらスキップ
			if( new_flg && (mj_cost+deck_total_cost) <= ParameterUserProfile.OwnerProfile.maxDeckCost){
				switch(cnt){
				case 0:
					this.henseiMenu.SetLearderCard(mj);
					un_id.Add(mj.mst.chara_book_id);
					break;
				case 1:
					this.henseiMenu.SetSub01Card(mj);
					un_id.Add(mj.mst.chara_book_id);
					break;
				case 2:
					this.henseiMenu.SetSub02Card(mj);
					un_id.Add(mj.mst.chara_book_id);
					break;
				default:
					break;
				}
				cnt++;
				deck_total_cost += mj_cost;
			}
		}
		
		// 一括で編成変更したら、全部のカードの武器を解除
		this.henseiMenu.ClearAllEquip();

		this.henseiMenu.SendReqSetDeckData();

		this.SetViewMode(ViewMode.HenseiMenu, false);
	}

	// 武器変更
	public void SetSelectEquip(EquipJoin ej)
	{
		// Without a tapped card there is no target, so nothing is saved, but the view still goes
		// back to the formation menu.
		if(this.currentMHMC != null){
			this.currentMHMC.SetEquipInfo(ej, this.henseiMenu.GetHenseiMenuCard());
			this.henseiMenu.SendReqSetDeckData();
		}

		this.SetViewMode(ViewMode.HenseiMenu, false);
	}

	// 武器はずす
	public void RemoveSelectEquip()
	{
		if(this.currentMHMC != null){
			this.currentMHMC.SetEquipInfo(null, this.henseiMenu.GetHenseiMenuCard());
			this.henseiMenu.SendReqSetDeckData();
		}

		// 一つ前の画面に戻る
		this.SetViewMode(ViewMode.HenseiMenu, false);
	}

	// 表示する武器のタイプをセットする
	public void SetEquipType(EquipHenseiList.SelectMode type)
	{
		this.equipList.SetSelectMode(type);
	}

	// コストメニュー
	public void SetCostNum(int cost, int max)
	{
		if(this.costMenu != null){
			this.costMenu.SetCostNum(cost, max);
		}
	}

	/// <summary>
	/// True when the deck being viewed is the main deck.
	/// </summary>
	public bool isMainDeckSelect()
	{
		if(this.nowDeckIndex==this.mainDeckIndex){
			return true;
		}else{
			return false;
		}
	}

	public bool isLeaderUnit(int userInventoryId)
	{
		// Slot 0 of the current deck is the leader slot; SetSelectUnit fills it through
		// SetLearderCard.
		return this.listDeck[this.nowDeckIndex].deckDataList[0]==userInventoryId;
	}

	public int GetCurrentIdx()
	{
		// Takes the slot number from the last character of the selected card object's name. A name
		// ending in '2' returns 2; a non-digit ending returns 0 because TryParse writes 0 on
		// failure. Returns -1 when no card or no unit is selected.
		if(this.currentMHMC!=null && this.currentMHMC.monsterJoin != null){
			int tmp = 0;
			int len = this.currentMHMC.name.Length;
			string last_chr = this.currentMHMC.name.Substring(len-1,1);
			int.TryParse(last_chr,out tmp);
			return tmp;
		}
		return -1;
	}

	// 武器変更時対応
	public int GetCurrentEquipPoint()
	{
		return this.equipCharMenu.GetCurrentEquipPoint();
	}

	public int GetCurrentEquipCost()
	{
		return this.equipCharMenu.GetCurrentEquipCost();
	}

	public MonsterJoin GetCurrentMj()
	{
		return this.equipCharMenu.GetBaseChar();
	}
	
	/// <summary>	選択中タイプの武器コストを取得する      </summary>
	public int GetSelectTypeEquipCost()
	{
		return this.equipCharMenu.GetSelectTypeEquipCost();
	}

	public MonsterJoin[] GetSelectUnit()
	{
		return this.henseiMenu.GetSelectUnit();
	}

	public EquipJoin[] GetSelectEquip()
	{
		return this.henseiMenu.GetSelectEquip();
	}

	public void ReqSetDeckData(int[] uerInventoryIds, int[] uerEquipIds, int[] uerSubEquipIds)
	{
		// Edits are accepted only while idle in Running, so a save already in progress cannot be
		// overwritten by a second request.
		if (this.step != HenseiStep.Running)
		{
			return;
		}
		
		bool b = false;
		
		// An array shorter than Define._deck_unit_num is ignored completely. Longer arrays only
		// have their first Define._deck_unit_num entries copied.
		if (Define._deck_unit_num <= uerInventoryIds.Length)
		{
			for (int index = 0; index < Define._deck_unit_num; index++)
			{
				if (this.listDeck[this.nowDeckIndex].deckDataList[index] != uerInventoryIds[index])
				{
					this.listDeck[this.nowDeckIndex].deckDataList[index] = uerInventoryIds[index];
					b = true;
				}
			}
		}
		
		if (Define._deck_unit_num <= uerEquipIds.Length)
		{
			for (int index = 0; index < Define._deck_unit_num; index++)
			{
				if (this.listDeck[this.nowDeckIndex].deckEquipDataList[index] != uerEquipIds[index])
				{
					this.listDeck[this.nowDeckIndex].deckEquipDataList[index] = uerEquipIds[index];
					b = true;
				}
			}
		}
		
		if (Define._deck_unit_num <= uerSubEquipIds.Length)
		{
			for (int index = 0; index < Define._deck_unit_num; index++)
			{
				if (this.listDeck[this.nowDeckIndex].deckSubEquipDataList[index] != uerSubEquipIds[index])
				{
					this.listDeck[this.nowDeckIndex].deckSubEquipDataList[index] = uerSubEquipIds[index];
					b = true;
				}
			}
		}
		
		// A request is queued only when at least one id changed, so re-selecting the same
		// formation causes no server call.
		if (b)
		{
			this.step = HenseiStep.ReqSetDeckData;
		}
	}

	/// <summary>
	/// リストを初期化する
	/// 
	/// モンスターリスト、武器リスト、共通のソートリスト、
	/// </summary>
	private void InitList()
	{
		// The unit list and equipment list are parented to this object's parent, not to this
		// object. They sit beside the menu; the equipment list is shifted by
		// Define._card_list_offset_x.
		var go = UnityEngine.Object.Instantiate(this.prefabListView) as UnityEngine.GameObject;
		UIControllBase.SetParent(go, this.transform.parent);
		unitList = go.AddComponent<MonsterHenseiList>();
		unitList.name = "MonsterHenseiList";
		unitList.transform.localPosition = new UnityEngine.Vector3(0.0f, -2.0f, 0.0f);
		unitList.SetView(false);
		unitList.SetReceiver(this,listTopMenu);
		unitList_first = true;

		go = UnityEngine.Object.Instantiate(this.prefabEquipCharView) as UnityEngine.GameObject;
		UIControllBase.SetParent(go, this.transform);
		this.equipCharMenu = go.AddComponent<MonsterHenseiListEquipCharMenu>();
		henseiMenu.SetEquipCharMenu(equipCharMenu);

		// 武器キャラリスト
		go = UnityEngine.Object.Instantiate(this.prefabListView) as UnityEngine.GameObject;
		UIControllBase.SetParent(go, this.transform.parent);
		equipList = go.AddComponent<EquipHenseiList>();
		equipList.name = "EquipHenseiList";
		equipList.transform.localPosition = new UnityEngine.Vector3((float)Define._card_list_offset_x, -2.0f, 0.0f);
		equipList.SetView(false);
		equipList.SetReceiver(this,listTopMenu);
		equipList_first = true;

		this.transformList = unitList.transform;
		this.transformEquipList = equipList.transform;

		// cardDetailRoot is set in updateControll before step reaches ListInit, so this check only
		// covers the case where it is missing.
		if (cardDetailRoot)
		{
			cardDetailRoot.InitObjects(false, false);
		}
		
		// コストメニュー
		go = UnityEngine.Object.Instantiate(this.prefabCostView) as UnityEngine.GameObject;
		UIControllBase.SetParent(go, this.transform);
		this.costMenu = go.AddComponent<MonsterHenseiListCostMenu>();
		unitList.SetCostMenu(costMenu);

		// カード中（１枚絵）
		go = UnityEngine.Object.Instantiate(this.prefabCardUp) as UnityEngine.GameObject;
		UIControllBase.SetParent(go, this.transform);
		this.cardUpWindow = go.AddComponent<CardUpWindow>();
		this.cardUpWindow.SetView(false);
		this.cardDetailRoot.SetCardUpWindow(this.cardUpWindow);

		// The unit list and equipment list each get their own sort and filter dialog pair. Each
		// dialog is created with that list's button text, so the two lists keep separate labels.
		sortDialog = TrnMonsterSortDialog.CreateDialog (prefabSortPopup, unitList.SortButtonText);
		filterDialog = TrnMonsterFilterDialog.CreateDialog (prefabFiltersPopup, unitList.FilterToggleText);
		UIControllBase.SetParent (sortDialog.gameObject, base.transform);
		UIControllBase.SetParent (filterDialog.gameObject, base.transform);

		sortEquipDialog = TrnMonsterSortDialog.CreateDialog (prefabSortPopup, equipList.SortButtonText);
		filterEquipDialog = TrnMonsterFilterDialog.CreateDialog (prefabFiltersPopup, equipList.FilterToggleText);
		UIControllBase.SetParent (sortEquipDialog.gameObject, base.transform);
		UIControllBase.SetParent (filterEquipDialog.gameObject, base.transform);
		
		// ランダム編成ダイアログ
		go = UnityEngine.Object.Instantiate(this.prefabRandomDialog) as UnityEngine.GameObject;
		this.randomDialog = go.AddComponent<MonsterHenseiRandomDialog>();
		this.henseiMenu.SetRandomDialog(this.randomDialog);
		this.randomDialog.SetView(false);
	}

	string[] _list_title;
	private string onBackKeyMethod;

	/// <summary>表示モードを設定する</summary>
	/// <param name="mode">見たい画面</param>
	/// <param name="detailback">詳細画面から戻るならtrue</param>
	private void SetViewMode(ViewMode mode, bool detailback = false)
	{
		_viewmode = mode;
		// onBackKeyMethod is cleared on every view change. The footer back button is always
		// re-pointed to OnBackButton at the end of this method.
		onBackKeyMethod = null;

		if (_list_title == null)
		{
			// Loaded once and split on commas. Index 0 is the menu title, 1 the unit list title
			// and 2 the weapon list title, so the message must contain at least three entries.
			_list_title = Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.HenseiListTitle").Split(',');
		}

		switch(mode)
		{
		case ViewMode.HenseiMenu:
			// Each list-like screen records itself in CardDetailOn so DetailBack knows where to
			// return. NormalCardDetail leaves it unchanged.
			CardDetailOn = mode;
			this.SetMenuView(eHenseiMenu.henseiMenu | eHenseiMenu.ListTopMenu | eHenseiMenu.CostMenu);
			this.SetHenseiMenuParam();
			this.SetHenseiListTopMenuParam(mode, _list_title[0]);
			
			break;
		case ViewMode.NormalCardDetail:
			this.SetMenuView(eHenseiMenu.cardDetailRoot);
			break;
			
		case ViewMode.WeaponList:
			CardDetailOn = mode;
			// When detailback is true the list keeps its current contents instead of being reset
			// and rebuilt.
			if (!detailback) {		// 詳細から戻ってきた場合はリストパラメータは再設定しない
				this.SetHenseiEquipListParam();
				this.SetHenseiListTopMenuParam(mode, _list_title[2]);
			}
			this.SetMenuView(eHenseiMenu.EquipList | eHenseiMenu.ListTopMenu | eHenseiMenu.EquipCharMenu);
			break;
		case ViewMode.CardList:
			CardDetailOn = mode;
			if (!detailback) {		// 詳細から戻ってきた場合はリストパラメータは再設定しない
				this.SetHenseiListParam(MonsterHenseiList.SelectMode.OnceSelect);
				this.SetHenseiListTopMenuParam(mode, _list_title[1]);
			}
			this.SetMenuView(eHenseiMenu.UnitList | eHenseiMenu.ListTopMenu | eHenseiMenu.CostMenu);
			break;

		case ViewMode.CardListMultiSelect:
			// The multi-select list is rebuilt only when arriving from another screen. Coming back
			// from card detail finds CardDetailOn already set to this mode, so the list stays as
			// it was.
			if(this.CardDetailOn != mode){
				this.CardDetailOn = mode;
				this.SetHenseiListParam(MonsterHenseiList.SelectMode.MultiSelect);
				this.SetHenseiListTopMenuParam(mode, _list_title[1]);
			}
			this.SetMenuView(eHenseiMenu.UnitList | eHenseiMenu.ListTopMenu | eHenseiMenu.CostMenu);
			break;
		}

		LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
	}

	/// <summary>ビュー制御</summary>
	/// <param name="viewMenuBit">
	/// MonsterHenseiMenu = 1 << n
	/// </param>
	private void SetMenuView(eHenseiMenu viewMenuBit)
	{
		// The list top menu gets the root of whichever list is visible. If both list bits were
		// set, the equipment list wins because it is checked later; with neither set it gets null.
		UnityEngine.Transform tmp_listRoot = null;
		if (this.henseiMenu != null)
		{
			this.henseiMenu.SetView((viewMenuBit & eHenseiMenu.henseiMenu) > 0);
		}
		if (this.unitList != null)
		{
			var isView = (viewMenuBit & eHenseiMenu.UnitList) > 0;
			if (isView)
			{
				tmp_listRoot = this.transformList;
			}
			this.unitList.SetView(isView);
		}
		if (this.equipList != null)
		{
			var isView = (viewMenuBit & eHenseiMenu.EquipList) > 0;
			if (isView)
			{
				tmp_listRoot = this.transformEquipList;
			}
			this.equipList.SetView(isView);
		}
		if (this.listTopMenu != null)
		{
			this.listTopMenu.SetView((viewMenuBit & eHenseiMenu.ListTopMenu) > 0, tmp_listRoot);
		}
		if (this.costMenu != null)
		{
			this.costMenu.SetView((viewMenuBit & eHenseiMenu.CostMenu) > 0);
		}
		if (this.equipCharMenu != null)
		{
			this.equipCharMenu.SetView((viewMenuBit & eHenseiMenu.EquipCharMenu) > 0);
		}
		if (this.cardDetailRoot != null)
		{
			this.cardDetailRoot.SetView((viewMenuBit & eHenseiMenu.cardDetailRoot) > 0);
		}
	}

	/// <summary>[編成トップ]メニューのパラメータ設定を行う</summary>
	private void SetHenseiMenuParam()
	{
		if (this.henseiMenu == null)
			return;

		this.henseiMenu.UpdateTotalValue();
		this.henseiMenu.UpdateCardFavorite();
		// Reset and main-team actions are offered only for decks other than the main deck.
		this.henseiMenu.SetResetButtonEnable(!(this.nowDeckIndex == this.mainDeckIndex));
		this.henseiMenu.SetMainTeamButtonEnable(!(this.nowDeckIndex == this.mainDeckIndex));
	}

	/// <summary>[編成モンスターリスト]メニューのパラメータ設定を行う</summary>
	/// <param name="selectMode">リストの選択モード</param>
	private void SetHenseiListParam(MonsterHenseiList.SelectMode selectMode)
	{
		if (this.unitList == null)
			return;

		// Building the list cards and the remove card happens only on the first call. Later calls
		// only reset the list, set its mode and selection, and refresh it.
		if (this.unitList_first)
		{
			// テンプレート外のリストで、初回のみ、ここで初回作成する。
			this.unitList.CreateList(this.prefabCard, this.csm);	
			var go = UnityEngine.Object.Instantiate(this.prefabRemoveCard) as UnityEngine.GameObject;
			this.unitList.SetRemoveCard(go);
			this.unitList_first = false;
		}
		
		this.unitList.ResetList();
		this.unitList.SetSelectMode(selectMode);
		this.unitList.SetSelectCard(this.GetSelectUnit());
		this.unitList.UpdateList();		
		switch(selectMode)
		{
		// Single-select highlights the unit on the tapped card. Multi-select has no single current
		// unit, so the highlight is cleared.
		case MonsterHenseiList.SelectMode.OnceSelect:
			if (currentMHMC != null)
				this.unitList.SetCurrentMj(currentMHMC.monsterJoin);
			break;
		default:
			this.unitList.SetCurrentMj(null);
			break;
		}
	}

	/// <summary>[編成リストリスト]メニューのパラメータ設定を行う</summary>
	private void SetHenseiEquipListParam()
	{
		if (this.equipList == null)
			return;
		
		if (this.equipList_first)
		{
			// テンプレート外のリストで、初回のみ、ここで初回作成する。
			this.equipList.CreateList(this.prefabCard, this.csm);	
			var go = UnityEngine.Object.Instantiate(this.prefabRemoveCard) as UnityEngine.GameObject;
			this.equipList.SetRemoveCard(go);
			this.equipList_first = false;
		}
		
		this.equipList.ResetList();
		this.equipList.SetSelectCard(this.GetSelectEquip());
		this.equipList.UpdateList();		
	}

	/// <summary>[編成リスト共通]トップメニューのパラメータ設定を行う</summary>
	/// <param name="mode">現在の編成メニューモード</param>
	private void SetHenseiListTopMenuParam(ViewMode mode, string title = null)
	{
		if (this.listTopMenu == null)
			return;

		if (title != null)
		{
			this.listTopMenu.SetTitle(title);
		}

		// The tab set follows the list type; other modes leave the tabs unchanged.
		switch(mode)
		{
		case ViewMode.CardList:
		case ViewMode.CardListMultiSelect:
			this.listTopMenu.SetUnitModeTub();
			break;
		case ViewMode.WeaponList:
			this.listTopMenu.SetEquipModeTub();
			break;
		}
	}

	/// <summary>カード（1枚絵）を押したときイベント</summary>
	private void OnMenuCardClick(MonsterHenseiMenuCard mhmc){
		// Taps are ignored while a server request is in flight.
		if (this.step != HenseiStep.Running)
			return;

		this.currentMHMC = mhmc;

		// まずはモンスターリストへ遷移
		this.SetViewMode(ViewMode.CardList);
		return;
		
	}

	private void OnMenuCardLongPress(MonsterHenseiMenuCard mhmc)
	{
		Debug.Log("OnMenuCardLongPress");

		if (this.step != HenseiStep.Running)
			return;

		this.currentMHMC = mhmc;

		// A long press opens detail for the tapped card's unit directly, skipping the list;
		// DetailBack later returns to CardDetailOn.
		this.SelectUnitDetail(mhmc.monsterJoin, true);
	}

	/// <summary>[一括編成]ボタンを押したときイベント</summary>
	private void GoToCardListMultiSelect(){
		if (this.step != HenseiStep.Running)
			return;
		
		// まずはモンスターリスト（一括編成）へ遷移
		this.currentMHMC = null;
		this.SetViewMode(ViewMode.CardListMultiSelect);
		return;
		
	}

	/// <summary>[武器]ボタンを押したときイベント</summary>
	private void GoToWeaponList(MonsterHenseiMenuCard mhmc){
		if (this.step != HenseiStep.Running)
			return;
		
		// まずは武器リストへ遷移
		this.currentMHMC = mhmc;
		this.SetViewMode(ViewMode.WeaponList);
		return;
		
	}

	/// <summary>デッキページ次へ処理</summary>
	private void OnMenuNextPage()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// Wraps around: with 3 decks, index 2 moves to 3, which is >= Count, so it wraps to 0.
		this.nowDeckIndex++;
		if (this.listDeck.Count <= this.nowDeckIndex)
		{
			this.nowDeckIndex = 0;
		}

		this.UpdateHenseiMenu();
		this.PlayAnim(eAnim.FLICKL);
	}

	/// <summary>デッキページ前へ処理</summary>
	private void OnMenuPrevPage()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// Wraps the other way: index 0 becomes -1 and wraps to Count - 1, so with 3 decks it
		// becomes 2.
		this.nowDeckIndex--;
		if (this.nowDeckIndex < 0)
		{
			this.nowDeckIndex = this.listDeck.Count - 1;
		}

		this.UpdateHenseiMenu();
		this.PlayAnim(eAnim.FLICKR);
	}

	/// <summary>編成メニューに戻る</summary>
	private void GoToHenseiMenu()
	{
		this.SetViewMode(ViewMode.HenseiMenu);
	}

	/// <summary>
	/// [キャラカード詳細]戻る処理
	/// </summary>
	private void DetailBack()
	{
		// If the single card image is open it is closed first, and the detail screen stays. A
		// second back then leaves detail.
		if(this.cardDetailRoot.GetCardUpWindow().gameObject.activeSelf)
		{
			this.cardDetailRoot.GetCardUpWindow().SetView(false);
			return;
		}

		this.SetViewMode(this.CardDetailOn, true);

		LobbyFooterButtonController.SetVisibilty(true);
	}

	/// <summary>
	/// 設定中のデッキに設定を行う
	/// </summary>
	private void ReqSetNowMainDeck()
	{
		// Only queues the step; updateControll sends the main-deck request on the next frame.
		if (this.step != HenseiStep.Running)
			return;

		this.step = HenseiStep.ReqSetMainDeck;
	}

	/// <summary>
	/// 設定中のデッキをリセットして保存する
	/// </summary>
	private void ReqResetDeckData()
	{
		if (this.step != HenseiStep.Running)
			return;
		
		// Set if any of the nine unit, main-equip or sub-equip ids is non-zero. A deck that is
		// already empty causes no request.
		bool bsame = false;

		// リセットが必要な場合は処理をする。
		if (this.listDeck[nowDeckIndex].deckDataList[0] != 0) bsame = true;
		if (this.listDeck[nowDeckIndex].deckDataList[1] != 0) bsame = true;
		if (this.listDeck[nowDeckIndex].deckDataList[2] != 0) bsame = true;

		if (this.listDeck[nowDeckIndex].deckEquipDataList[0] != 0) bsame = true;
		if (this.listDeck[nowDeckIndex].deckEquipDataList[1] != 0) bsame = true;
		if (this.listDeck[nowDeckIndex].deckEquipDataList[2] != 0) bsame = true;

		if (this.listDeck[nowDeckIndex].deckSubEquipDataList[0] != 0) bsame = true;
		if (this.listDeck[nowDeckIndex].deckSubEquipDataList[1] != 0) bsame = true;
		if (this.listDeck[nowDeckIndex].deckSubEquipDataList[2] != 0) bsame = true;

		if (bsame)
		{
			// The local copy is cleared before the request so the shown deck matches what the
			// server is told to store.
			this.listDeck[nowDeckIndex].deckDataList[0] = 0;
			this.listDeck[nowDeckIndex].deckDataList[1] = 0;
			this.listDeck[nowDeckIndex].deckDataList[2] = 0;

			this.listDeck[nowDeckIndex].deckEquipDataList[0] = 0;
			this.listDeck[nowDeckIndex].deckEquipDataList[1] = 0;
			this.listDeck[nowDeckIndex].deckEquipDataList[2] = 0;

			this.listDeck[nowDeckIndex].deckSubEquipDataList[0] = 0;
			this.listDeck[nowDeckIndex].deckSubEquipDataList[1] = 0;
			this.listDeck[nowDeckIndex].deckSubEquipDataList[2] = 0;

			this.step = HenseiStep.ReqResetDeckData;
		}
	}

	/// <summary>
	/// デッキデータを持つ
	/// </summary>
	private void SetDeckData()
	{
		UserProfile shared_Profile = ParameterUserProfile.OwnerProfile;
		
		// Replaces listDeck only when data exists; otherwise the previous decks stay.
		var deck_data = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToArray();
		if (deck_data != null)
		{
			this.listDeck.Clear();
			this.listDeck.AddRange(deck_data);
		}

		if (shared_Profile != null) {
			// The main deck is found by matching deckId to the profile's mainDeckId. The screen
			// then opens on that deck.
			this.mainDeckIndex = this.listDeck.FindIndex(obj => (obj.deckId == shared_Profile.mainDeckId));
		} else {
			this.mainDeckIndex = 0;
		}

		this.nowDeckIndex = this.mainDeckIndex;

		// デッキ情報をアプリに反映する
		this.UpdateHenseiMenu();
	}

	/// <summary>
	/// 編成メニューの更新
	///  - 編成メニューに表示中の編成情報を反映する
	/// </summary>
	private void UpdateHenseiMenu()
	{
		// 編成パーツにデータを渡す
		this.henseiMenu.SetAllCard(this.listDeck[nowDeckIndex].deckDataList);
		this.henseiMenu.SetAllMainEquip(this.listDeck[nowDeckIndex].deckEquipDataList);
		this.henseiMenu.SetAllSubEquip(this.listDeck[nowDeckIndex].deckSubEquipDataList);


		this.henseiMenu.SetResetButtonEnable(!(this.nowDeckIndex == this.mainDeckIndex));
		this.henseiMenu.SetMainTeamButtonEnable(!(this.nowDeckIndex == this.mainDeckIndex));
		
		this.henseiMenu.UpdateTotalValue();
		
		// Page number is 1-based for display, while the team name is looked up by the 0-based
		// index.
		this.henseiMenu.SetPageNum((this.nowDeckIndex + 1), this.listDeck.Count);
		this.henseiMenu.SetTeamName((this.nowDeckIndex));
	}

	
	/// <summary>
	/// デッキ編成が成功したら、このメソッドが呼ばれる
	/// </summary>
	private void OnFinishSetDeckData()
	{
		// デッキを全て取得して再構築する
		this.step = HenseiStep.ReqGetDeckDataAll;
	}

	/// <summary>
	/// メインデッキ設定が成功したら、このメソッドが呼ばれる
	/// </summary>
	private void OnFinishSetMainDeck()
	{
		// 表示を更新する
		this.mainDeckIndex = this.nowDeckIndex;
		
		this.henseiMenu.SetResetButtonEnable(false);
		this.henseiMenu.SetMainTeamButtonEnable(false);

		// デッキを全て取得して再構築する
		this.step = HenseiStep.ReqGetDeckDataAll;
	}

	/// <summary>
	/// 下フッター戻るボタンクリック
	/// </summary>
	private void OnBackButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		// From the formation menu, back leaves the screen. From detail it goes to DetailBack. From
		// any list it returns to the formation menu.
		switch (this._viewmode) {
		case ViewMode.HenseiMenu:
			// メインメニューに戻る
			this.SendMessage("Event_Select_Back");
			break;
		case ViewMode.NormalCardDetail:
			this.DetailBack();
			break;
		case ViewMode.CardList:
		case ViewMode.CardListMultiSelect:
		case ViewMode.WeaponList:
			this.GoToHenseiMenu();
			break;
		}
	}

	private void GoToCardList()
	{
		this.SetViewMode(ViewMode.CardList);
	}

	private void OpenSortDialog()
	{
		switch (this._viewmode)
		{
		case ViewMode.CardList:
		case ViewMode.CardListMultiSelect:
			sortDialog.OpenDialog (unitList);
			break;
		case ViewMode.WeaponList:
			sortEquipDialog.OpenDialog (equipList);
			break;
		}
	}

	private void OpenFilterDialog()
	{
		switch (this._viewmode)
		{
		case ViewMode.CardList:
		case ViewMode.CardListMultiSelect:
			filterDialog.OpenDialog (unitList);
			break;
		case ViewMode.WeaponList:
			filterEquipDialog.OpenDialog (equipList);
			break;
		}
	}

	protected override void awakeControll ()
	{
		// step starts at WaitPrefabLoad, so updateControll does nothing until every required
		// prefab has arrived.
		this.gameObject.AddComponent<APEvent_Lobby_MonsterHensei>();
		
		this.step = HenseiStep.WaitPrefabLoad;
	}

	protected override void startControll()
	{
	}

	LLState_Lobby_MonsterHensei lobbyclass;
	protected override void updateControll()
	{
		switch (this.step)
		{
		case HenseiStep.WaitPrefabLoad:
			// resourceのprefab読み込みを待つ
			if (this.IsReadyListPrefab && IsReadyDetailPrefab && this.henseiMenu != null && this.IsReadySortAndFilterDialogPrefab)
			{
				if ( cardDetailRoot == null ) {
					cardDetailRoot = prefabCardDetailRoot.GetComponent<CardDetailRoot>();
				}
				
				if (!cardDetailRoot.IsLoadOk)
				{
					break;
				}

				this.step = HenseiStep.ListInit;
			}
			break;
		
		case HenseiStep.ListInit:
			// Until the first SetViewMode call, the footer back button returns to the formation
			// menu; SetViewMode then points it to OnBackButton.
			LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "GoToHenseiMenu");

			this.InitList();

			// The lobby state object carries flags (requestGetDeck, returnFromShop, onBackKey)
			// that this loop reads and clears. Running dereferences it, so it must be assigned
			// here before step can reach Running.
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterHensei>();
			if (lobbyclass.requestGetDeck)
			{
				Debug.Log ("requestGetDeck");
				this.step = HenseiStep.ReqGetDeckData;
				lobbyclass.requestGetDeck = false;
				this.SetViewMode(ViewMode.HenseiMenu);
			} else {
				// ここでRunningにして、各リストを表示する。
				this.step = HenseiStep.Running;
			}
			break;
		
		case HenseiStep.ReqGetDeckData:
			if (this.henseiMenu != null)
			{
				SetDeckData();
				this.step = HenseiStep.Running;
			}
			break;
		
		case HenseiStep.Running:
			// A deck reload request from the lobby brings the view back to the formation menu.
			// Returning from the shop re-applies the current view so its parts refresh.
			if (lobbyclass.requestGetDeck)
			{
				Debug.Log ("requestGetDeck");
				this.step = HenseiStep.ReqGetDeckData;
				this.SetViewMode(ViewMode.HenseiMenu);
				lobbyclass.requestGetDeck = false;
			} else if (lobbyclass.returnFromShop) {
				this.SetViewMode(this._viewmode);
				lobbyclass.returnFromShop = false;
			}

			if (SystemBase<TutorialWindowController>.Instance) {
				SystemBase<TutorialWindowController>.Instance.TutorialReady = true;
			}
			break;
		
		case HenseiStep.ReqSetDeckData:
			// Any earlier request component is destroyed so only one save is in flight. Its three
			// id lists are refilled with the current deck's values as strings.
			if (this.ljSetDeckData != null)
			{
				UnityEngine.Object.Destroy(this.ljSetDeckData);
			}
			
			this.ljSetDeckData = this.gameObject.AddComponent<LoadJsons_SetDeckData>();
			this.ljSetDeckData.deck_id = this.listDeck[nowDeckIndex].deckId.ToString();
			this.ljSetDeckData.user_inventory_ids.Clear();
			this.ljSetDeckData.user_inventory_ids.Add(this.listDeck[nowDeckIndex].deckDataList[0].ToString());
			this.ljSetDeckData.user_inventory_ids.Add(this.listDeck[nowDeckIndex].deckDataList[1].ToString());
			this.ljSetDeckData.user_inventory_ids.Add(this.listDeck[nowDeckIndex].deckDataList[2].ToString());
			this.ljSetDeckData.user_equip_ids.Clear();
			this.ljSetDeckData.user_equip_ids.Add(this.listDeck[nowDeckIndex].deckEquipDataList[0].ToString());
			this.ljSetDeckData.user_equip_ids.Add(this.listDeck[nowDeckIndex].deckEquipDataList[1].ToString());
			this.ljSetDeckData.user_equip_ids.Add(this.listDeck[nowDeckIndex].deckEquipDataList[2].ToString());
			this.ljSetDeckData.user_equip_ids_sub.Clear();
			this.ljSetDeckData.user_equip_ids_sub.Add(this.listDeck[nowDeckIndex].deckSubEquipDataList[0].ToString());
			this.ljSetDeckData.user_equip_ids_sub.Add(this.listDeck[nowDeckIndex].deckSubEquipDataList[1].ToString());
			this.ljSetDeckData.user_equip_ids_sub.Add(this.listDeck[nowDeckIndex].deckSubEquipDataList[2].ToString());

			this.step = HenseiStep.WaitSetDeckData;
			break;
		
		case HenseiStep.WaitSetDeckData:
			// Success leads to a full deck reload. If the request component has disappeared, the
			// loop falls back to Running without reloading.
			if (this.ljSetDeckData != null)
			{
				if (this.ljSetDeckData.isLoaded())
				{
					// 正常に完了した。あらためてデッキ情報を取得しよう
					this.step = HenseiStep.ReqGetDeckDataAll;
				}
			}
			else
			{
				this.step = HenseiStep.Running;
			}

			break;
		
		case HenseiStep.ReqResetDeckData:
			if (this.ljSetDeckData != null)
			{
				UnityEngine.Object.Destroy(this.ljSetDeckData);
			}
			
			this.ljSetDeckData = this.gameObject.AddComponent<LoadJsons_SetDeckData>();
			this.ljSetDeckData.deck_id = this.listDeck[nowDeckIndex].deckId.ToString();
			this.ljSetDeckData.user_inventory_ids.Clear();
			// The reset sends only the deck id. Completion is signalled through onFinish, which
			// moves step on; until then WaitResetDeckData hits the default case and waits.
			this.ljSetDeckData.onFinish = OnFinishSetDeckData;

			this.step = HenseiStep.WaitResetDeckData;
			break;

		case HenseiStep.ReqGetDeckDataAll:

			var jsonGetDeckDataAll = ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance() as LoadJsons_GetDeckDataAll;
			
			// Starts the all-decks load; the next step polls the shared loader instance until it
			// reports loaded.
			LoadStreamPolling.Create(jsonGetDeckDataAll);
			
			this.step = HenseiStep.WaitGetDeckDataAll;
			break;
		case HenseiStep.WaitGetDeckDataAll:
			if(ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance().isLoaded())
			{
				var deck_data = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.ToArray();
				if (deck_data != null)
				{
					this.listDeck.Clear();
					this.listDeck.AddRange(deck_data);
					this.UpdateHenseiMenu();
					this.step = HenseiStep.Running;
				}
			}
			break;
			
		case HenseiStep.ReqSetMainDeck:
			if (this.ljSetMainDeck != null)
			{
				UnityEngine.Object.Destroy(this.ljSetMainDeck);
			}
			
			this.ljSetMainDeck = this.gameObject.AddComponent<LoadJsons_SetMainDeck>();
			this.ljSetMainDeck.deck_id = this.listDeck[nowDeckIndex].deckId.ToString();
			// Completion arrives through OnFinishSetMainDeck; until then WaitSetMainDeck waits in
			// the default case.
			this.ljSetMainDeck.onFinish = OnFinishSetMainDeck;
			this.step = HenseiStep.WaitSetMainDeck;
			break;

		default:
			break;
		}

		// Back-key handling runs after the state switch on every frame. Open dialogs closed by
		// BackAllDialog come first, then the random-pick dialog, and only then the screen-level
		// back action.
		if(lobbyclass!=null && lobbyclass.onBackKey){

			lobbyclass.onBackKey = false;
			if(BackAllDialog()){
			}else if(randomDialog.gameObject.activeSelf){
				randomDialog.SetView(false);
			}else{
				this.OnBackButton();
			}
		}
	}

	protected override void destroyControll()
	{
	}

	protected override void SetDetailView(DetailMode mode)
	{
		// Every detail mode uses the same normal card detail view.
		this.SetViewMode(ViewMode.NormalCardDetail);
	}

	private Animator mAnim;

	private void Attach_FlickEvent(VALVORIASendMessageTelegram args)
	{
		UnityEngine.Debug.Log ("============================ Attach_FlickEvent"); 
		FlickEventObj FlickEvent = base.GetComponentInChildren<FlickEventObj>();
		if(FlickEvent == null)
		{
			return;
		}
		// A left flick moves to the next deck page and a right flick to the previous one, matching
		// the FLICKL and FLICKR animations those handlers play.
		FlickEvent.AddEvent(FlickEventObj.EventType.LEFT, this.OnMenuNextPage);
		FlickEvent.AddEvent(FlickEventObj.EventType.RIGHT, this.OnMenuPrevPage);
	}

	private void Attach_Anim(VALVORIASendMessageTelegram args)
	{
		// PlayAnim checks mAnim, so a missing Animator only disables page-flip animations.
		this.mAnim = args.gameObject.transform.GetComponent<Animator>();
		if(this.mAnim == null) {
			UnityEngine.Debug.LogError("Error: Animator is not found!!!");
		}
	}


}
