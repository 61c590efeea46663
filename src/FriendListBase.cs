/*
 * Base controller for a scrollable NGUI list of friend entries whose cells are components of type
 * T. awakeControll finds the sort button, the hidden row template "list_00", the scroll panel and
 * grid, and the labels. Prefabs arrive later through the Attach_ telegram handlers. CreateListItem
 * clones the template into the grid and then runs a coroutine that repositions the grid. Sorting
 * stores the chosen type and calls the virtual SortList and then SettingList, which are empty
 * here, so subclasses supply the real ordering and cell contents.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class FriendListBase<T> : UIControllBase where T : FriendItemBase
{
	/// <summary>
	/// Null unless assigned elsewhere; the SelectUnitDetail overloads skip the data update while it
	/// is null but still switch the view.
	/// </summary>
	protected CardDetailRoot cardDetailRoot = null;
	protected CardUpWindow cardUpWindow = null;

	protected GameObject prefabCardDetailRoot;
	protected UnityEngine.Object prefabCardUp;

	/// <summary>
	/// Sort types offered by default, in button order; GetSortValues returns this array unless a
	/// subclass overrides it.
	/// </summary>
	protected FriendSortType[] DefaltSortValues =
		new FriendSortType[] {
		FriendSortType.PlayTime,
		FriendSortType.UnitLevel,
		FriendSortType.UnitAttribute,
		FriendSortType.UnitHP,
		FriendSortType.UnitAttack
	};

	/// <summary>
	/// Values are implicit, PlayTime = 0 through UnitAttack = 4; Sort casts its int argument
	/// straight to this enum, so the int is the enum value, not a position in GetSortValues.
	/// </summary>
	public enum FriendSortType {
		PlayTime,			// 最終ログイン時間順
		UnitLevel,			// 代表キャラレベル
		UnitAttribute,		// 代表キャラ属性順
		UnitHP,				// 代表キャラ体力順
		UnitAttack,			// 代表キャラ攻撃力順
	}

	//--------------
	//セットアタッチ系
	// ダイアログ
	protected GameObject prefabSortDialog;
	// ダイアログスクロール
	protected GameObject prefabSortScroll;
	// ソートボタン
	protected GameObject prefabSortButton;
	// 詳細プレハブ
	protected GameObject prefabDetail;
	// 技ウインドウプレハブ
	protected GameObject prefabSkillWin;
	// カードプレハブ
	protected GameObject prefabCard;

	// データを生成するためのオリジナルオブジェクト
	private GameObject itemOrigin = null;

	// ボタンパネル
	private GameObject btn_sort = null;
	// リストパネル
	private UIPanel listPanel = null;
	// リストのグリッドアタッチ
	protected UIGrid listGrid = null;
	//詳細のオブジェクト一旦トレジャー削除
	protected GameObject Suppression_01 = null;
	protected GameObject Suppression_02 = null;

	// 何人登録してるか？
	protected UILabel Label_num = null;
	// NOTICE何人あるか？
	protected UILabel Label_NoticeNum = null;
	// フレンドたくさん何人あるか？
	protected UILabel Label_FriendNum = null;
	// リストのタイトル
	protected UILabel Label_Title = null;


	//---------------
	//データ系
	protected List<T> items;
	// ソートダイアログ
	protected FriendSortDialog sortDialog = null;
	// 現在のソートタイプ
	protected FriendSortType nowSortType;

	//---------------
	//サブクラス

	public enum DetailMode {
		/// <summary>
		/// Only mode, so SetDetailView receives Normal on every path shown.
		/// </summary>
		Normal,
	}
	//詳細ビューの切り替え
	protected virtual void SetDetailView( DetailMode mode )
	{
	}

	//メンバのデータを元に、詳細ビューを更新する
	public void SelectUnitDetail( MonsterJoin mj ) {
		// Only the monster overload also requires a normal card type; other card types leave the
		// view untouched.
		if (mj != null && mj.mst != null && UtilityGame.IsCardTypeNormal(mj.mst.card_type)) {
			//ノーマルビュー
			SetDetailView(DetailMode.Normal);
			if(cardDetailRoot) cardDetailRoot.SetMonsterJoin(mj);
		}
	}
	//メンバのデータを元に、詳細ビューを更新する
	public void SelectUnitDetail( EquipJoin ej ) {
		if (ej != null && ej.mst != null) {
			//ノーマルビュー
			if(cardDetailRoot) cardDetailRoot.SetEquipJoin( ej );
			SetDetailView(DetailMode.Normal);
		}
	}
	//メンバのデータを元に、詳細ビューを更新する
	public void SelectUnitDetail( ItemJoin ij ) {
		if (ij != null && ij.mst != null) {
			//ノーマルビュー
			if(cardDetailRoot) cardDetailRoot.SetItemJoin( ij );
			SetDetailView(DetailMode.Normal);
		}
	}


	/// <summary>
	/// Builds one label per entry of GetSortValues, in the same order, using the friend_sort_button
	/// table from the common master defines. A missing key falls back to the enum name, e.g. no
	/// "UnitHP" entry yields the text "UnitHP".
	/// </summary>
	protected 	string[] buttonTexts
    {
		get {
			FriendSortType[] sortTypes = GetSortValues();
			Dictionary<string, string> common_buttons = MstDefinesGetter.GetCommon().friend_sort_button;
			List<string> buttonTexts = new List<string>();
			foreach (FriendSortType sortType in sortTypes) {
				if( common_buttons.ContainsKey(sortType.ToString()) ) {
					buttonTexts.Add( common_buttons[sortType.ToString()] );
				}
				else {
					buttonTexts.Add( sortType.ToString() );
				}
			}
			return buttonTexts.ToArray();
		}
	}


	//プレハブがあるかどうか
	protected bool isPrefabCardDetailLoad
	{
		get {
			
			// Unity's bool conversion on UnityEngine.Object is false for null and for destroyed
			// objects, so this turns false again if the prefab is destroyed; the IsReady
			// properties below work the same way.
			return (bool)prefabCardDetailRoot;
		}
	}

	protected bool IsReadyDialogPrefab
	{
		get {
			return (bool)prefabSortDialog;
		}
	}
	
	protected bool IsReadyDetailPrefab {
		get {
			return (bool)prefabDetail;
		}
	}
	
	protected bool IsReadyListPrefab
	{
		get {
			return (bool)prefabCard;
		}
	}

	public FriendSortType GetNowSortType() {
		return this.nowSortType;
	}

	//詳細プレハブの作成
	public FriendUnitDetail CreateDetail( TrnMonster trnMonster ) {
		// Returns null until prefabDetail has been attached. The clone is parented to this list's
		// parent, so it sits beside the list. It gets this list object as its back target and then
		// hides the list.
		if (prefabDetail) {
			GameObject obj = UnityEngine.Object.Instantiate(prefabDetail) as GameObject;
			SetParent(obj, base.transform.parent);
			FriendUnitDetail detail = obj.AddComponent<FriendUnitDetail>();
			detail.SetTrnMonster( trnMonster );
			detail.SetBackObject( base.gameObject );
			detail.SetPrefabSkillWin( prefabSkillWin );
			// このオブジェクトはいったん隠しておく
			NGUITools.SetActive(gameObject, false);
			return detail;
		}
		return null;
	}


	//---------------
	//ダイアログ系
	public bool GetIsActiveDialog()
    {
		// No dialog yet counts as closed.
		if (sortDialog == null) {
			return false;
		}
		return sortDialog.IsActive;
	}

	//ダイアログを閉じるメソッド
	public void OnCloseDialog()
    {
		//閉じるボタン
		sortDialog.OnCloseButton();
	}

    //--------------------
    //メソッド系

    //ボタンが押されたときの返答を受ける
    private void Sort(int sorttype)
    {
		//ソートタイプの割り振り
		nowSortType = (FriendSortType)sorttype;

		//SEの音
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

        //--以下ソート
		this.SortList();
		// SortList must run first so that SettingList writes values into cells in the new order.
		this.SettingList();
	}

	//横スクロールを有効にするメソッド
	private void UIPanelStatic(bool value)
    {
		listPanel.widgetsAreStatic = false;
	}

	//縦スクロールの計算を行うメソッド
	private void UIReposition()
    {
		// A sorted grid orders its children by name, so the zero-padded names from CreateListItem
		// keep creation order.
		listGrid.sorted = true;
		// Cleared before the request so that a true left over from an earlier pass cannot end the
		// coroutine's wait early.
		gridRepositionFinish = false;
		listGrid.onReposition = this.OnRepositionGrid;
		listGrid.repositionNow = true;
    }

	//計算が終わったときを受信するコールバック受け取りメソッド
	private void OnRepositionGrid() {
		gridRepositionFinish = true;
	}

    //横スクロールを有効にする
    //縦スクロールの計算を行う
    //縦スクロールの計算が終わったら、横スクロールを有効にする
    private void refreshUIPanelStatic()
    {
		// Each call starts an independent coroutine; overlapping calls share gridRepositionFinish.
		StartCoroutine(RepositionCoroutine());
	}

    //コルーチン関数
    private IEnumerator RepositionCoroutine()
    {
        //横スクロールを無効にする
        UIPanelStatic(false);

        //1フレーム待つ
        yield return 0;

        //縦スクロールの計算を行う
        UIReposition();

        //1フレーム待つ
        yield return 0;

		//計算が終わったことがわかるまで待つ
		while (!gridRepositionFinish) {
			// Polls once per frame until OnRepositionGrid sets the flag; if the grid never reports
			// a reposition, this loop keeps running.
			yield return 0;
		}

		//さらに1フレーム待つ
		yield return 0;

		//横スクロールを有効にする
		UIPanelStatic(true);
	}


	//--------------------
	//受け取り系

	//アタッチ系
	//-------------

	/// <summary>
	/// 詳細プレハブから送られてくるアタッチ
	/// </summary>
	/// <param name="arg"></param>
	protected void Attach_DetailPrefab(VALVORIASendMessageTelegram arg) {
		// Each Attach_ handler stores the telegram's gameObject as a prefab for later cloning.
		prefabDetail = arg.gameObject;
	}

	/// <summary>
	/// カードプレハブから送られてくるアタッチ
	/// </summary>
	/// <param name="arg"></param>
	protected void Attach_CardPrefab(VALVORIASendMessageTelegram arg) {
		prefabCard = arg.gameObject;
	}

	/// <summary>
	/// ダイアログから送られてくるアタッチ
	/// </summary>
	/// <param name="arg"></param>
	protected void Attach_SortDialog(VALVORIASendMessageTelegram arg) {
		prefabSortDialog = arg.gameObject;
	}

	/// <summary>
	/// ダイアログスクロールから送られてくるアタッチ
	/// </summary>
	/// <param name="arg"></param>
	protected void Attach_SortScroll(VALVORIASendMessageTelegram arg)
	{
		prefabSortScroll = arg.gameObject;
	}

	/// <summary>
	/// ソートボタンから送られてくるアタッチ
	/// </summary>
	/// <param name="arg"></param>
	protected void Attach_SortButton(VALVORIASendMessageTelegram arg) {
		prefabSortButton = arg.gameObject;
	}

    /// <summary>
    /// 技ウインドウから送られてくるアタッチ
    /// </summary>
    /// <param name="arg"></param>
    private void Attach_SkillWinPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSkillWin = arg.gameObject;
    }

    /// <summary>
    /// カード詳細ウィンドウルートプレハブから送られてくるアタッチ
    /// </summary>
    /// <param name="arg"></param>
    private void Attach_CardDetailRootPrefab(VALVORIASendMessageTelegram arg) {
		prefabCardDetailRoot = arg.gameObject;
	}

    /// <summary>
    /// カードUPウィンドウから送られてくるアタッチ
    /// </summary>
    /// <param name="arg"></param>
    private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg) {
		prefabCardUp = arg.gameObject;
	}

	//---------------
	//データ生成


    /// <summary>
    /// データを増やすメソッド
    /// </summary>
    /// <param name="num"></param>
    protected void CreateListItem( int num ) {

  		// Starts at the current count, so only missing cells are made. With 3 items and num 5,
  		// item_0003 and item_0004 are created; with num ≤ 3 nothing is created but the reposition
  		// still runs. Needs itemOrigin and listGrid from awakeControll.
  		for( int sv = items.Count; sv < num; sv++ ) {
			//オリジナルからゲームオブジェクトを作成
			GameObject item = UnityEngine.Object.Instantiate(itemOrigin) as GameObject;
			// Four-digit padding keeps name order equal to index order up to item_9999.
			item.name = string.Format("item_{0:0000}", sv);
			UIControllBase.SetParent(item, listGrid.gameObject);
			NGUITools.SetActive(item, true);
			//GameObject作成したオブジェクトにスクリプトをAddして、戻り値を受け取ることでスクリプトのメソッドを使用できるようにする
			T cell = item.AddComponent<T>();
			// Uses prefabCard as it is at this moment; IsReadyListPrefab tells whether it has been
			// attached.
			cell.CreateIcon(prefabCard);

			items.Add(cell);
		}

        //リストを更新
        refreshUIPanelStatic();
	}

    /// <summary>
    /// データを減らすメソッド
    /// </summary>
    protected void ClearItemAll()
    {
		// Destroy takes effect at the end of the frame. Clearing the list resets numbering, so the
		// next CreateListItem starts again at item_0000.
		items.ForEach(obj =>UnityEngine.Object.Destroy(obj.gameObject) );
		items.Clear();
	}

    /// <summary>
    /// データのソートを行う
    /// </summary>
    protected virtual void SortList()
    {

	}

    /// <summary>
    /// データの値を変更するメソッド
    /// </summary>
    protected virtual void SettingList()
    {

	}

    /// <summary>
    /// ソートダイアログを閉じたり押されたときにリストの情報を初期状態に戻す場合に使用
    /// 上からに戻してるだけ
    /// </summary>
    protected virtual void ResettingList()
    {

	}

    /// <summary>
    /// ソートタイプの識別を行いフレンドに表示させる
    /// </summary>
    /// <returns></returns>
    protected virtual FriendSortType[] GetSortValues()
	{
		// Override to change which sort buttons appear and their order.
		return DefaltSortValues;
	}

	/// <summary>
	/// Creates the items list that CreateListItem and ClearItemAll rely on. Any child not found
	/// leaves its field null.
	/// </summary>
	protected override void awakeControll()
	{
		//NGUIにはリスト機能が用意されていない
		//リスト機能の実装に当たって必要なオブジェクトを作成
		items = new List<T>();

        //ソートボタン
        Transform nowObj = getWidgetContainerTransform<UIButton>("btn_sort");
		if (nowObj) {
			btn_sort = nowObj.gameObject;
			// The click handler is bound by the method name string "OnSortButton".
			AddEventTrigger(btn_sort, this, "OnSortButton", "onClick");

		}

		//リストフレーム
		nowObj = findTransform("list_00");
		if (nowObj) {
			itemOrigin = nowObj.gameObject;	
			// The template stays inactive so it never shows as a row; each clone is activated in
			// CreateListItem.
			NGUITools.SetActive(itemOrigin, false);
		}

		//フレンド表示の数
		Label_num = getWidget<UILabel>("Label_num");

		//リストの後ろ、横と縦のスクロール機能
		nowObj = findObject<Transform>("scroll_view");
		if (nowObj) {
			// GetComponentInChildren also checks the scroll_view object itself and takes the first
			// match.
			listPanel = nowObj.GetComponentInChildren<UIPanel>();
			listGrid = nowObj.GetComponentInChildren<UIGrid>();
		}

		//リストのタイトル
		Label_Title = getWidget<UILabel>("title_Label");
		// Matches the first entry of the default sort list.
		nowSortType = FriendSortType.PlayTime;
		m_InitFlg = false;
	}

	protected override void startControll()
	{

	}

	protected override void updateControll()
	{
	
	}
	protected override void destroyControll()
	{

	}
	protected bool m_InitFlg = false;

	/// <summary>
	/// Set false by UIReposition and true by OnRepositionGrid; RepositionCoroutine waits on it.
	/// </summary>
	private bool gridRepositionFinish = false;
}
