/*
 * Lets the player pick monsters to sell from a card list, keeping the picked user inventory ids in
 * selectCardUserId and capping picks by MonsterSale.sale_max against the total reported by the
 * sale root. Each tap toggles an id and then runs UpdateBottomMenu. That method drops locked or
 * unlisted picks, totals the sell price and trade items, pushes them to both menus, and re-decides
 * which cards can be pressed. SetReceiver supplies the root and both menus these steps use, so it
 * must run before SetView(true) or any tap. UpdateNonSelectInfo fills the deck-use ids before
 * cards are set up. Sorting or filtering clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モンスター売却リストクラス
/// </summary>
public class MonsterSaleList : TrnMonsterListBase
{
	/// <summary>
	/// 売却呼び出しルート
	/// </summary>
	private MonsterSale saleRoot;
	
	/// <summary>
	/// 下部メニュースクリプト
	/// </summary>
	private MonsterSaleListBottomMenu saleListBottomMenu;

	/// <summary>
	/// 上部メニュースクリプト
	/// </summary>
	private MonsterSaleListTopMenu saleListTopMenu;
	
	/// <summary>
	/// 選択可能カードプレハブ
	/// </summary>
	private Object prefabSelectCard;
	
	/// <summary>
	/// 売却可能な最大数
	/// </summary>
	public int sale_max
	{
		// Reads the static cap on MonsterSale, so every list sees the same limit.
		get{ return MonsterSale.sale_max; }
	}
	
	/// <summary>
	/// 選択素材の保持リスト
	/// </summary>
	private List<int> selectCardUserId = new List<int>();
	
	/// <summary>
	/// 選択素材の現在の数
	/// </summary>
	public int AllSelectNum
	{
		// Comes from the sale root rather than from selectCardUserId. The cap checks and the
		// "n/max" label use this value, while the tab badge uses GetSelectNum.
		get{ return saleRoot.GetAllSelectNum(); }
	}

	/// <summary>
	/// デッキで使用中のユーザーインベントリID
	/// </summary>
	private List<int> myDeckUseInventoryIds = new List<int>();

	/// <summary>
	/// UI描画の有無を設定する
	/// </summary>
	/// <param name="flag"></param>
	public void SetView(bool flag)
	{
		//UIのレンダをon/off
		camraList.ForEach((obj) => {
			obj.enabled = flag;
			// Turning off the NGUI UICamera along with the camera also stops the hidden list from
			// taking taps.
			UICamera ui = obj.GetComponent<UICamera>();
			if(ui != null){
				ui.enabled = flag;
			}
		});
		// On show, totals are refreshed and the top menu's buttons are bound by name to
		// OnSaleButton and OnResetButton below. The top menu reaches them through SendMessage, so
		// the strings must match those private method names.
		if(flag) {
			UpdateBottomMenu();
			saleListTopMenu.SetOkBtnMethod(gameObject, "OnSaleButton");
			saleListTopMenu.SetResetBtnMethod(gameObject, "OnResetButton");
		}
	}
	
	/// <summary>
	/// イベントをセットする
	/// </summary>
	/// <param name="root"></param>
	/// <param name="bottomMenu"></param>
	/// <param name="topMenu"></param>
	public void SetReceiver(
		MonsterSale root,
		MonsterSaleListBottomMenu bottomMenu,
		MonsterSaleListTopMenu topMenu
	)
	{
		//参照元を把握する
		saleRoot = root;
		saleListBottomMenu = bottomMenu;
		saleListTopMenu = topMenu;
	}
	
	/// <summary>
	/// 選択素材をリセットする
	/// </summary>
	public void ResetMultiSelect()
	{
		// The list is cleared first so the loop turns off every visible selection mark.
		// UpdateBottomMenu then recomputes zero totals and card enablement.
		this.selectCardUserId.Clear();
		foreach(CardObjBase obj in this.ViewItemBases){
			UICardControll ucc = obj.uiCardControll;
			this.SetListToSelectMark(ucc);
		}
		this.UpdateBottomMenu();
	}

	/// <summary>
	/// デッキ情報から素材のユーザーインベントリIDを取得する
	/// </summary>
	public void UpdateNonSelectInfo()
	{
		// Builds a duplicate-free union of inventory ids across all decks. CardBaseSetting reads
		// it to flag cards as in a deck, so it should be refreshed before cards are built.
		Dictionary<string, DeckData> decks = DeckData.GetAll();
		myDeckUseInventoryIds.Clear();
		foreach(KeyValuePair<string, DeckData> kp in decks){
			foreach(int id in kp.Value.deckDataList){
				if(!myDeckUseInventoryIds.Contains(id)){
					myDeckUseInventoryIds.Add(id);
				}
			}
		}
	}
	
	/// <summary>
	/// 素材モンスターのリストをセットする
	/// </summary>
	public void SetSaleUnitList()
	{
		//選択中モンスターを元に素材を取得する
		var sale = this.mMonsterJoinList.FindAll(c => this.selectCardUserId.Contains(c.trn.userInventoryId));
		// The selection goes to the root only when it fits within the cap. Otherwise nothing is
		// sent.
		if (sale.Count <= MonsterSale.sale_max) {
			saleRoot.SalelUnit(sale.ToArray());
		}
	}
	
	/// <summary>
	/// 選択数を取得する
	/// </summary>
	/// <returns></returns>
	public int GetSelectNum()
	{
		return this.selectCardUserId.Count;
	}
	
	/// <summary>
	/// リスト生成（選択メーク付き）
	/// </summary>
	/// <param name="prefabSelect">選択</param>
	/// <param name="prefabCard">カード</param>
	public void CreateList(Object prefabCard, Object prefabSelect)
	{
		// Stored before the base CreateList runs, so the CreateCard override can attach a select
		// mark to each new card.
		this.prefabSelectCard = prefabSelect;
		this.CreateList(prefabCard);
	}
	
	/// <summary>
	/// 下部メニューを再計算する
	/// </summary>
	private void UpdateBottomMenu()
	{
		if(this.selectCardUserId == null){
			return;
		}
		int selectNum = 0;
		
		// Rebuilds the selection, keeping only ids whose monster is in mMonsterJoinList and not
		// locked. For example, picks {5,7,9} where 7 is locked and 9 is not listed become {5}.
		var mjList = this.mMonsterJoinList.FindAll(c => this.selectCardUserId.Contains(c.trn.userInventoryId));
		this.selectCardUserId.Clear();
		foreach(var mj in mjList){
			if(mj != null && mj.trn != null && !mj.trn.locked){
				this.selectCardUserId.Add(mj.trn.userInventoryId);
				++ selectNum;
			}
		}
		
		int unitPrice = 0;
		// 101,201,301 : 売却対象のモンスターから獲得できる素材数
		List<int> unit_tradeItemNum = new List<int>(){ 0, 0, 0 };
		int select_number = AllSelectNum;
		
		//モンスター
		mjList = this.mMonsterJoinList.FindAll(c => this.selectCardUserId.Contains(c.trn.userInventoryId));
		foreach (MonsterJoin obj in mjList) {
			if (obj != null && obj.trn != null) {
				// 売却価格
				unitPrice += UtilityGame.CalcSellPrice(obj.trn.level, obj.mst.sell_base, obj.trn.awkCount, obj.trn.limitbreakCount);
				// 100, 200, 300
				var tradeItemNum = UtilityGame.CalcTradeItemNum(obj.trn.mstId, obj.trn.awkCount);
				// Adds per-monster counts element by element and ignores entries past the third.
				// For example, {2,1,0} plus {1,0,0} gives {3,1,0}.
				for (int i = 0; i < tradeItemNum.Count; ++i) {
					if (i < unit_tradeItemNum.Count) {
						unit_tradeItemNum[i] += tradeItemNum[i];
					}
				}
			}
		}
		
		//選択ボタン制御
		saleListTopMenu.SetResetButtonEnable (select_number > 0);
		// Both buttons are pressable only while the root reports at least one pick.
		saleListTopMenu.SetDecisionButtonEnable (select_number > 0);
		
		// タブ上部
		saleListTopMenu.SetTub1Num(GetSelectNum());

		saleListBottomMenu.SetUnitTradeItemNum(unit_tradeItemNum);
		saleListBottomMenu.SetUnitPrice(unitPrice);
		// With 3 picked and a cap of 10, the label reads "3/10".
		saleListBottomMenu.select_number.text = string.Format("{0}/{1}", select_number, sale_max);
		// Runs last so card enablement sees the pruned selection and the new total.
		CheckSelectEnable();
	}
	
	/// <summary>
	/// リスト項目の選択制御
	/// </summary>
	private void CheckSelectEnable()
	{
		foreach(CardObjBase obj in this.ViewItemBases){
			UICardControll ucc = obj.uiCardControll;
			this.SetCardSelectEnable(ucc);
		}
	}

	/// <summary>
	/// A card is pressable while the root total is under the cap and the card is neither in a deck
	/// nor locked. A card that fails this but is already picked stays pressable so it can be
	/// deselected. If it is locked, it is removed from the selection instead. Failing cards get the
	/// CardCostShort look, labelled "編成中" when in a deck.
	/// </summary>
	private void SetCardSelectEnable(UICardControll ucc)
	{
		var mj = ucc.monsterJoin;
		bool isUse = false;
		bool isLock = false;
		if(mj != null && mj.mst != null && mj.trn != null){
			isUse = this.DeckUseInventoryIds.Contains(mj.trn.userInventoryId);
			isLock = mj.trn.locked;
		}

		bool isEnable = this.AllSelectNum < MonsterSale.sale_max && !isUse && !isLock;
		if(!isEnable){
			//選択済みかどうか
			if(mj != null && mj.trn != null && this.selectCardUserId.Contains(mj.trn.userInventoryId)){
				//ロック中の場合
				if(isLock){
					//強制的に選択外
					this.selectCardUserId.Remove(mj.trn.userInventoryId);
				}else{
					isEnable = true;
				}
			}
			
			ucc.CardState = UICardControll.CardViewState.CardCostShort;
			ucc.LabelCenter = isUse ? "編成中" : string.Empty;
		}

		//グレーにするなどの見た目変化と、押下不可とする
		this.SetButtonEnagle(ucc.gameObject, isEnable);
	}
	
	/// <summary>
	/// 選択マークビュー制御
	/// </summary>
	/// <param name="ucc"></param>
	private void SetListToSelectMark(UICardControll ucc)
	{
		// Cards without a controller, or before the selection list exists, are left untouched.
		if(ucc == null){
			return;
		}
		
		if(this.selectCardUserId == null){
			return;
		}

		var sel = ucc.selectMark;
		var mj = ucc.monsterJoin;
		bool isActive = false;
		if(mj != null){
			isActive = this.selectCardUserId.Contains(mj.trn.userInventoryId);
		}

		if (sel != null) {
		  sel.SetView (isActive);
		}
	}

	/// <summary>
	/// プレハブ再作成
	/// </summary>
	private void ChangeViewItem()
	{
		// Re-applies CardBaseSetting to every built item so looks, labels and enablement match the
		// current state.
		this.itemBases.ForEach(obj => {
			var cardItem = obj as CardObjBase;
			this.CardBaseSetting(ref cardItem);
		});
	}
	
	/// <summary>
	/// カードタイプ指定
	/// </summary>
	/// <param name="mj"></param>
	/// <param name="type"></param>
	/// <returns></returns>
	private bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type)
	{
		// Returns false when master data is missing.
		if(mj.mst != null){
			return mj.mst.card_type == (int)type;
		}
		return false;
	}
	
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	private void OnResetButton()
	{
		// Reached through the top menu's SendMessage, like OnSaleButton.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		this.ResetMultiSelect();
	}
	
	/// <summary>
	/// OKボタン
	/// </summary>
	private void OnSaleButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.saleRoot.SetSaleList();
	}
	
	/// <summary>
	/// 起動前の制御 シーン遷移時に必ず呼ばれる
	/// </summary>
	protected override void awakeControll()
	{
		base.awakeControll();
	}
	
	/// <summary>
	/// アクティブになった時の開始制御 最初のUpdate前に1度だけ呼ばれる
	/// </summary>
	protected override void startControll()
	{
		base.startControll();
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	protected override void updateControll()
	{
		base.updateControll();
	}
	
	/// <summary>
	/// 削除時
	/// </summary>
	protected override void destroyControll()
	{
		base.destroyControll();
	}

	/// <summary>
	/// カードのタップ
	/// </summary>
	/// <param name="ucc"></param>
	protected override void OnCardClick(UICardControll ucc)
	{
		// Taps act only when a root exists and the card holds a monster with transaction data.
		if(this.saleRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null){
			int id = ucc.monsterJoin.trn.userInventoryId;
			// Toggles the pick. A new pick is added only below the cap; at the cap the tap changes
			// nothing, but the menus are still refreshed.
			if(this.selectCardUserId.Contains(id)){
				//選択解除
				this.selectCardUserId.Remove(id);
				// Removes the gray mask so the deselected card looks normal again.
				ucc.CardState = UICardControll.CardViewState.GrayMaskOff;
				SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
				this.SetListToSelectMark(ucc);
			}else if(this.AllSelectNum < MonsterSale.sale_max){
				//選択
				SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
				this.selectCardUserId.Add(id);
				this.SetListToSelectMark(ucc);
			}
			this.UpdateBottomMenu();
		}
	}
	
	/// <summary>
	/// カードのロングプレス
	/// </summary>
	/// <param name="ucc"></param>
	protected override void OnCardLongPress(UICardControll ucc)
	{
		//トランザレーションあるかどうか
		if(this.saleRoot != null && ucc.monsterJoin != null && ucc.monsterJoin.trn != null){
			//SE再生
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			// Monster, equipment and item are checked in that order, and the first with
			// transaction data opens its detail view.
			this.saleRoot.SelectUnitDetail(ucc.monsterJoin, true);
		} else if(this.saleRoot != null && ucc.equipJoin != null && ucc.equipJoin.trn != null){
			//SE再生
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			this.saleRoot.SelectUnitDetail(ucc.equipJoin, true);
		} else if(this.saleRoot != null && ucc.itemJoin != null && ucc.itemJoin.trn != null){
			//SE再生
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			this.saleRoot.SelectUnitDetail(ucc.itemJoin);
		}
	}
	
	/// <summary>
	/// フィルタ判定
	/// </summary>
	/// <param name="mj"></param>
	/// <returns></returns>
	protected override bool CheckFilter(MonsterJoin mj)
	{
		// The base filter runs first. A passing card is then kept only if IsCardTypeNormal accepts
		// it or its type is EVOLUTION, SKILL_1 or HP_ATK. Cards without master data keep the base
		// result.
		bool check = base.CheckFilter(mj);
		
		//カードタイプフィルタ
		if(check && mj.mst != null){
			check = UtilityGame.IsCardTypeNormal(mj.mst.card_type) ||
				mj.mst.card_type == (int)ChrDefine.eCardType.EVOLUTION ||
					mj.mst.card_type == (int)ChrDefine.eCardType.SKILL_1 ||
					mj.mst.card_type == (int)ChrDefine.eCardType.HP_ATK;
		}
		
		return check;
	}
	
	/// <summary>
	/// 選択マーク設定
	/// </summary>
	/// <param name="cardBase"></param>
	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		// Uses the deck ids gathered by UpdateNonSelectInfo. SetCardSelectEnable runs first, so a
		// locked card is already out of the selection before the already-picked check keeps a card
		// enabled.
		base.CardBaseSetting(ref cardBase);
		MonsterJoin mj = cardBase.monsterJoin;
		bool isUse = false;
		bool isLock = false;
		if(mj != null && mj.mst != null && mj.trn != null){
			isUse = myDeckUseInventoryIds.Contains(mj.trn.userInventoryId);
			isLock = mj.trn.locked;
		}
		UICardControll ucc = cardBase.uiCardControll;
		if(ucc != null){
			SetCardSelectEnable(ucc);
			bool isEnable = AllSelectNum < sale_max && !(isUse || isLock);
			if(!isEnable && mj != null && mj.trn != null && selectCardUserId.Contains(mj.trn.userInventoryId)){
				isEnable = true;
			}
			ucc.SetButtonEnable(isEnable);
			ucc.Use = isUse;
			// Shows the price on each card.
			ucc.LabelParam = UICardControll.LabelParamEnum.Price;
			ucc.CardState = UICardControll.CardViewState.CardDefault;
			ucc.CardState = UICardControll.CardViewState.GrayMaskOff;
			if(!isEnable){
				ucc.CardState = UICardControll.CardViewState.CardCostShort;
				ucc.LabelCenter = isUse ? "編成中" : string.Empty;
			}
			SetListToSelectMark(ucc);
		}
	}
	
	/// <summary>
	/// お気に入り設定をリアルタイム反映
	/// </summary>
	public override void UpdateCardFavorite ()
	{
		// Card settings are rebuilt before the base refresh runs.
		this.ChangeViewItem();
		base.UpdateCardFavorite ();
	}
	
	/// <summary>
	/// ソート
	/// </summary>
	/// <param name="type"></param>
	protected override void SortList(int type)
	{
		// Clears picks first so no card hidden by the new order or filter stays selected.
		this.ResetMultiSelect();
		base.SortList(type);
	}
	
	/// <summary>
	/// フィルタ
	/// </summary>
	/// <param name="flags"></param>
	protected override void FilterList(bool[] flags)
	{
		this.ResetMultiSelect();
		base.FilterList(flags);
	}

	protected override UICardControll CreateCard(Object prefabCard)
	{
		var centre = base.CreateCard(prefabCard);
		if(centre != null && this.prefabSelectCard != null){
			// Each card gets a MonsterSaleSelectCard mark showing "1" on the menu_number_base
			// sprite. SetListToSelectMark toggles its visibility.
			MonsterSaleSelectCard selectCard = centre.CreateSelectMark<MonsterSaleSelectCard>(this.prefabSelectCard);
			selectCard.SetValue("1", SelectCardBase.eSpriteName.menu_number_base);
		}
		return centre;
	}
}
