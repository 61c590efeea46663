/*
 * Runs the arousal screen, where a monster card or an equipment is awakened with items. A
 * per-frame step machine in updateControll waits until every prefab group has arrived through the
 * Attatch_ methods and the detail root has loaded. It then builds the card list, equipment list,
 * execution, drama, result, card-up and sort/filter views. SetViewMode decides which of those
 * views is visible, along with the lobby footer and profile. ReqInventoryAwakeItem and
 * ReqEquipAwakeItem add a loader component whose callback stores the result and reloads
 * MonsterManager. The step machine waits for that reload, refreshes the lists and plays the drama,
 * and the GoTo...Result methods later show the stored result.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MonsterArousal : MonsterMenuRoot {

	/// <summary>
	/// Steps of the update loop in updateControll. WaitPrefabLoad moves to ListInit, then Running.
	/// An awake request moves to WaitInventoryAwakeItem or WaitEquipAwakeItem, which have no case
	/// in the loop, so the screen idles until the loader callback moves to WaitGetInventoryList or
	/// WaitGetEquipList. Those return to Running once MonsterManager finishes reloading.
	/// </summary>
	public enum ArousalStep
	{
		WaitPrefabLoad,
		ListInit,
		WaitInventoryAwakeItem,
		WaitEquipAwakeItem,
		WaitGetInventoryList,
		WaitGetEquipList,
		Running,
	}
	/// <summary>
	/// Only Running accepts new awake requests, so a second request made while one is in flight is
	/// ignored.
	/// </summary>
	private ArousalStep mStep;
	
	/// <summary>
	/// Which panel SetViewMode shows. OnBackButton also branches on it to choose the back action,
	/// and OpenSortDialog and OpenFilterDialog branch on it to choose a dialog.
	/// </summary>
	public enum ViewMode
	{
		None,
		CardList,
		EquipList,
		ArousalExequte,
		ArousalEquipExequte,
		ArousalDrama,
		ArousalResult,
		ArousalEquipResult,
		cardDetailRoot,
	}
	
	private string onBackKeyMethod;
	private ViewMode viewMode;
	/// <summary>
	/// Remembers the last list or execution mode. It is set only by the CardList, EquipList,
	/// ArousalExequte and ArousalEquipExequte cases of SetViewMode, so DetailBack can return there
	/// after the card detail view closes.
	/// </summary>
	private ViewMode CardDetailOn = ViewMode.CardList;

	/// <summary>
	/// Loader components added to this GameObject per request; the previous one is destroyed before
	/// a new one is added.
	/// </summary>
	private LoadJsons_InventoryAwakeItem ljInventoryAwakeItem;
	private LoadJsons_EquipAwakeItem ljEquipAwakeItem;

	/// <summary>
	/// The awake result is held here from the loader callback until GoToResult or GoToEquipResult
	/// shows it and sets it back to null.
	/// </summary>
	private InventoryAwakeItemResult resultInventoryAwakeItemResult; 
	private EquipAwakeItemResult resultEquipAwakeItemResult; 

	/// <summary>
	/// These readiness checks use Unity's object-to-bool conversion, so each is false while any
	/// listed prefab is still unassigned.
	/// </summary>
	protected bool IsReadySortAndFilterDialogPrefab {
		get { return (prefabSortPopup && prefabFiltersPopup); }
	}

	protected bool IsReadyDetailPrefab {
		get { return (prefabCardDetailRoot && prefabCardUp); }
	}

	protected bool IsReadyResultPrefab {
		get { return (prefabArousalResult && prefabAbilityPopup); }
	}

	protected bool IsReadyExecutionPregab {
		get { return prefabArousalExecution; }
	}

	protected bool IsReadyListPrefab {
		get { return (prefabListView && arousalListTopMenu); }
	}

	private MonsterArousalExecution arousalExecution;
	private MonsterArousalList arousalList;
	private EquipArousalList arousalEquipList;
	private MonsterArousalListTopMenu arousalListTopMenu;
	private MonsterArousalResult arousalResult;
	private MonsterArousalDrama arousalDrama;

	private Transform transformList;
	private Transform transformEquipList;
	
	private Object prefabArousalExecution;
	private Object prefabDrama;
	private Object prefabArousalResult;
	private Object prefabAbilityPopup;
	/// <summary>
	/// Lobby state fetched in ListInit. Its startMenu, returnFromShop and onBackKey flags are
	/// polled and cleared every frame by updateControll. It stays null before ListInit, which is
	/// why the back-key check tests it.
	/// </summary>
	private LLState_Lobby_MonsterArousal lobbyclass ;


	/// <summary>
	/// Both material lists stay null until UpdateMaterialJoin first runs, in ListInit, and are
	/// rebuilt after every awake and every list refresh.
	/// </summary>
	public List<ItemJoin> MatrialItemJoin{
		get{return material_ijs; }
	}
	
	public List<ItemData> MatrialItemMaster{
		get{return material_item_mst; }
	}

	private List<ItemJoin> material_ijs;
	private List<ItemData> material_item_mst;


	/// <summary>
	/// Hooks the top menu's sort and filter buttons to OpenSortDialog and OpenFilterDialog. A null
	/// menu is stored but left unwired.
	/// </summary>
	public void SetArousalListTopMenu(MonsterArousalListTopMenu menu) {
		arousalListTopMenu = menu;

		if (arousalListTopMenu != null) {
			arousalListTopMenu.SetSortAndFilterDialogMethod(OpenSortDialog, OpenFilterDialog);
		}
	}

	/// <summary>
	/// Needs arousalExecution from InitList. The previous unit data is reset before the new base is
	/// set, so no leftover selection carries into the execution view.
	/// </summary>
	public void SelectUnit(MonsterJoin mj) {
		arousalExecution.ResetUnitData();
		arousalExecution.SetBaseUnitData(mj);
		SetViewMode(ViewMode.ArousalExequte);
	}

	public void SelectEquip(EquipJoin ej) {
		arousalExecution.ResetUnitData();
		arousalExecution.SetBaseEquipData(ej);
		SetViewMode(ViewMode.ArousalEquipExequte);
	}
	/// <summary>
	/// Ignored unless the step is Running. The drama is told the base, item and count before the
	/// loader starts, so it already holds them when the step machine later plays it. Example: base
	/// 12, item 5, count 3 sets those three loader fields and moves to WaitInventoryAwakeItem.
	/// </summary>
	public void ReqInventoryAwakeItem(int base_id, int item_id, int itemUseNum)
	{
		if (mStep != ArousalStep.Running)
			return;
		
		if (ljInventoryAwakeItem != null) {
			Destroy(ljInventoryAwakeItem);
		}
		if (arousalDrama != null) {
			arousalDrama.SetMonster(base_id, item_id, itemUseNum);
		}
		ljInventoryAwakeItem = gameObject.AddComponent<LoadJsons_InventoryAwakeItem> ();
		ljInventoryAwakeItem.onFinish = OnInventoryAwakeItemResult;
		ljInventoryAwakeItem.base_id = base_id;
		ljInventoryAwakeItem.item_id = item_id;
		ljInventoryAwakeItem.use_count = itemUseNum;

		mStep = ArousalStep.WaitInventoryAwakeItem;
	}	
	/// <summary>
	/// Equipment counterpart of ReqInventoryAwakeItem. It has the same Running guard and loader
	/// replacement, and its callback leads to WaitGetEquipList.
	/// </summary>
	public void ReqEquipAwakeItem(int base_id, int item_id, int itemUseNum)
	{
		if (mStep != ArousalStep.Running)
			return;
		
		if (ljEquipAwakeItem != null) {
			Destroy(ljEquipAwakeItem);
		}
		if (arousalDrama != null) {
			arousalDrama.SetEquip(base_id, item_id, itemUseNum);
		}
		ljEquipAwakeItem = gameObject.AddComponent<LoadJsons_EquipAwakeItem> ();
		ljEquipAwakeItem.onFinish = OnEquipAwakeItemResult;
		ljEquipAwakeItem.base_id = base_id;
		ljEquipAwakeItem.item_id = item_id;
		ljEquipAwakeItem.use_count = itemUseNum;
		
		mStep = ArousalStep.WaitEquipAwakeItem;
	}

	/// <summary>
	/// Sends the message to both list objects, so InitList must have run first.
	/// </summary>
	public void UpdateBottomMenu() {
		arousalList.SendMessage("UpdateBottomMenu");
		arousalEquipList.SendMessage("UpdateBottomMenu");
	}
	
	/// <summary>
	/// Each Attatch_ method stores a delivered prefab. The WaitPrefabLoad step polls these fields
	/// until all are set.
	/// </summary>
	private void Attatch_ArousalExecutionPrefab(VALVORIASendMessageTelegram arg) {
		prefabArousalExecution = arg.gameObject;
	}

	private void Attatch_ArousalDramaPrefab(VALVORIASendMessageTelegram arg) {
		prefabDrama = arg.gameObject;
	}

	private void Attatch_ArousalResultPrefab(VALVORIASendMessageTelegram arg) {
		prefabArousalResult = arg.gameObject;
	}

	private void Attatch_AbilityPopupPrefab(VALVORIASendMessageTelegram arg) {
		prefabAbilityPopup = arg.gameObject;
	}

	/// <summary>
	/// Creates two list views from the same prefab. The equipment list is shifted right by
	/// Define._card_list_offset_x so the two sit side by side. Both lists must exist before the
	/// sort and filter dialogs are built, because those take the lists' button and toggle texts.
	/// The card-up window is handed to cardDetailRoot after it is created.
	/// </summary>
	private void InitList() {
		var obj = Instantiate (prefabListView) as GameObject;
		UIControllBase.SetParent (obj, transform.parent);
		arousalList = obj.AddComponent<MonsterArousalList> ();
		transformList = arousalList.transform;

		obj = Instantiate (prefabListView) as GameObject;
		UIControllBase.SetParent (obj, transform.parent);
		arousalEquipList = obj.AddComponent<EquipArousalList> ();
		arousalEquipList.transform.localPosition = new Vector3 (Define._card_list_offset_x, 0, 0);
		transformEquipList = arousalEquipList.transform;

		arousalList.SetReceiver (this);
		arousalEquipList.SetReceiver (this);

		arousalList.CreateList(prefabCard);
		arousalEquipList.CreateList(prefabCard);

		obj = Instantiate (prefabArousalExecution) as GameObject;
		UIControllBase.SetParent (obj, transform);
		arousalExecution = obj.AddComponent<MonsterArousalExecution>();
		arousalExecution.SetView (false);
		arousalExecution.SetReceiver (this);

		obj = Instantiate (prefabDrama) as GameObject;
		UIControllBase.SetParent (obj, transform);
		arousalDrama = obj.AddComponent<MonsterArousalDrama>();
		arousalDrama.SetView (false);
		arousalDrama.SetReceiver (this);

		obj = Instantiate (prefabArousalResult) as GameObject;
		UIControllBase.SetParent (obj, transform);
		arousalResult = obj.AddComponent<MonsterArousalResult>();
		arousalResult.CreateAbilityPopup (prefabAbilityPopup);
		arousalResult.SetView (false);
		arousalResult.SetReceiver (this);


		if (cardDetailRoot) {
			cardDetailRoot.InitObjects (false, false);
		}

		obj = Instantiate (prefabCardUp) as GameObject;
		UIControllBase.SetParent (obj, transform);
		cardUpWindow = obj.AddComponent<CardUpWindow>();
		cardUpWindow.SetView (false);
		cardDetailRoot.SetCardUpWindow (cardUpWindow);

		sortDialog = TrnMonsterSortDialog.CreateDialog (prefabSortPopup, arousalList.SortButtonText);
		filterDialog = TrnMonsterFilterDialog.CreateDialog (prefabFiltersPopup, arousalList.FilterToggleText);
		UIControllBase.SetParent (sortDialog.gameObject, transform);
		UIControllBase.SetParent (filterDialog.gameObject, transform);
		sortEquipDialog = TrnMonsterSortDialog.CreateDialog (prefabSortPopup, arousalEquipList.SortButtonText);
		filterEquipDialog = TrnMonsterFilterDialog.CreateDialog (prefabFiltersPopup, arousalEquipList.FilterToggleText);
		UIControllBase.SetParent (sortEquipDialog.gameObject, transform);
		UIControllBase.SetParent (filterEquipDialog.gameObject, transform);
	}

	/// <summary>
	/// Each case sets the visibility of every sub-view for one mode and points the detail view's
	/// back button at the method that returns to that mode. Drama and Result also hide the footer
	/// and profile. Modes without a case, None and ArousalEquipResult, only change viewMode.
	/// </summary>
	private void SetViewMode(ViewMode mode) {
		onBackKeyMethod = null;
		ViewMode prevMode = viewMode;
		viewMode = mode;

		switch (mode) {
		case ViewMode.CardList:
			CardDetailOn = mode;
			if (arousalExecution != null) {
				arousalExecution.SetView (false);
			}
			if (arousalList != null) {
				arousalList.SetView (true);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (false);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (true, transformList);
				arousalListTopMenu.SetTubToggle(TrnMonsterListTopMenuBase.TubToggle.Tub01);
			}
			if (arousalResult != null) {
				arousalResult.SetView (false);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (false);
				cardDetailRoot.SetBackButtonMethod (gameObject, "GoToCardList");
			}
			LobbyFooterButtonController.SetVisibilty (true);
			LobbyFooterPartsController.SetVisibilty(true);
			ParameterUserProfile.SetVisibilty (true);
			LobbyFooterPartsController.SetBackBtnMethod (gameObject, "OnBackButton");
			break;
		case ViewMode.EquipList:
			CardDetailOn = mode;
			if (arousalExecution != null) {
				arousalExecution.SetView (false);
			}
			if (arousalList != null) {
				arousalList.SetView (false);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (true);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (true, transformEquipList);
				arousalListTopMenu.SetTubToggle(TrnMonsterListTopMenuBase.TubToggle.Tub02);
			}
			if (arousalResult != null) {
				arousalResult.SetView (false);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (false);
				cardDetailRoot.SetBackButtonMethod (gameObject, "GoToCardList");
			}
			LobbyFooterButtonController.SetVisibilty (true);
			LobbyFooterPartsController.SetVisibilty(true);
			ParameterUserProfile.SetVisibilty (true);
			LobbyFooterPartsController.SetBackBtnMethod (gameObject, "OnBackButton");
			break;
		// Detail mode leaves CardDetailOn unchanged, so DetailBack returns to whichever list or
		// execution mode opened it.
		case ViewMode.cardDetailRoot:
			if (arousalExecution != null) {
				arousalExecution.SetView (false);
			}
			LobbyFooterPartsController.SetVisibilty (true);
			if (arousalList != null) {
				arousalList.SetView (false);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (false);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (false, null);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (true);
			}
			if (arousalResult != null) {
				arousalResult.SetView (false);
			}
			LobbyFooterButtonController.SetVisibilty (false);
			ParameterUserProfile.SetVisibilty (false);
			LobbyFooterPartsController.SetBackBtnMethod (gameObject, "OnBackButton");
			break;
		case ViewMode.ArousalExequte:
			CardDetailOn = mode;
			if (arousalExecution != null) {
				arousalExecution.SetView (true);
			}
			if (arousalList != null) {
				arousalList.SetView (false);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (false);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (false, null);
			}
			if (arousalResult != null) {
				arousalResult.SetView (false);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (false);
				cardDetailRoot.SetBackButtonMethod (gameObject, "GoToArousalExequte");
			}
			LobbyFooterButtonController.SetVisibilty (true);
			LobbyFooterPartsController.SetVisibilty (true);
			ParameterUserProfile.SetVisibilty (true);
			LobbyFooterPartsController.SetBackBtnMethod (gameObject, "OnBackButton");
			break;
		case ViewMode.ArousalEquipExequte:
			CardDetailOn = mode;
			if (arousalExecution != null) {
				arousalExecution.SetView (true);
			}
			if (arousalList != null) {
				arousalList.SetView (false);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (false);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (false, null);
			}
			if (arousalResult != null) {
				arousalResult.SetView (false);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (false);
				cardDetailRoot.SetBackButtonMethod (gameObject, "GoToArousalEquipExequte");
			}
			LobbyFooterButtonController.SetVisibilty (true);
			LobbyFooterPartsController.SetVisibilty (true);
			ParameterUserProfile.SetVisibilty (true);
			LobbyFooterPartsController.SetBackBtnMethod (gameObject, "OnBackButton");
			break;
		// The drama hides every footer element, and OnBackButton ignores this mode, so the back
		// key has no effect while the drama plays.
		case ViewMode.ArousalDrama:
			if (arousalExecution != null) {
				arousalExecution.SetView (false);
			}
			if (arousalList != null) {
				arousalList.SetView (false);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (false);
			}
			if (arousalResult != null) {
				arousalResult.SetView (false);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (false, null);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (false);
				cardDetailRoot.SetBackButtonMethod (gameObject, "GoToCardList");
			}
			LobbyFooterButtonController.SetVisibilty (false);
			LobbyFooterPartsController.SetVisibilty(false);
			ParameterUserProfile.SetVisibilty (false);
			break;
		case ViewMode.ArousalResult:
			if (arousalExecution != null) {
				arousalExecution.SetView (false);
			}
			if (arousalList != null) {
				arousalList.SetView (false);
			}
			if (arousalEquipList != null) {
				arousalEquipList.SetView (false);
			}
			if (arousalListTopMenu != null) {
				arousalListTopMenu.SetView (false, null);
			}
			if (arousalResult != null) {
				arousalResult.SetView (true);
			}
			if (cardDetailRoot != null) {
				cardDetailRoot.SetView (false);
			}
			LobbyFooterButtonController.SetVisibilty (false);
			LobbyFooterPartsController.SetVisibilty(false);
			ParameterUserProfile.SetVisibilty (false);
			break;
		}
		// Runs after every case, so the lobby back button always routes to OnBackButton, even in
		// the Drama and Result modes.
		LobbyFooterPartsController.SetBackBtnMethod (gameObject, "OnBackButton");
	}

	/// <summary>
	/// Keeps only entries whose category is 3, both from the items the player holds and from the
	/// full item master.
	/// </summary>
	private void UpdateMaterialJoin(){
		material_ijs = MonsterManager.JoinOfHavingItem (null, null, true).Where (c => c.mst.category == 3).ToList ();
		material_item_mst = ISettingGetter<LitJson.JsonData, ItemData>.GetAll().Values.Where(c=>c.category == 3).ToList();
	}

	private void GoToCardList() {
		SetViewMode (ViewMode.CardList);
	}

	private void GoToEquipList() {
		SetViewMode (ViewMode.EquipList);
	}

	private void GoToArousalExequte() {
		SetViewMode (ViewMode.ArousalExequte);
	}

	private void GoToArousalEquipExequte() {
		SetViewMode (ViewMode.ArousalEquipExequte);
	}

	/// <summary>
	/// A first back press closes an open card-up window. Only a second press leaves the detail view
	/// for CardDetailOn and restores the footer.
	/// </summary>
	private void DetailBack() {
		if (cardDetailRoot.GetCardUpWindow ().gameObject.activeSelf) {
			cardDetailRoot.GetCardUpWindow ().SetView(false);
			return;
		}
		SetViewMode (CardDetailOn);
		LobbyFooterButtonController.SetVisibilty (true);
		LobbyFooterPartsController.SetVisibilty(true);
	}
	
	/// <summary>
	/// A null join or null trn counts as no match. Monsters compare userInventoryId, and the
	/// equipment overload compares userEquipId.
	/// </summary>
	private bool CheckUserInventoryId(MonsterJoin mj,int user_inventory_id)
	{
		if (mj != null && mj.trn != null) {
			return mj.trn.userInventoryId == user_inventory_id;
		}
		
		return false;
	}
	private bool CheckUserInventoryId(EquipJoin ej,int user_inventory_id)
	{
		if (ej != null && ej.trn != null) {
			return ej.trn.userEquipId == user_inventory_id;
		}
		
		return false;
	}

	/// <summary>
	/// Single throws unless exactly one owned monster matches the stored base id, so this must run
	/// only after the reload has finished. Clearing the result afterwards makes a repeated call do
	/// nothing.
	/// </summary>
	private void GoToResult() {
		if (resultInventoryAwakeItemResult != null) {
			MonsterJoin ret = MonsterManager.JoinOfHaving(null, null, true).Single((c) =>
				CheckUserInventoryId(c, resultInventoryAwakeItemResult.base_id)
			);
			arousalExecution.SetBaseUnitData (ret);
			GoToCombineResult(resultInventoryAwakeItemResult);
			resultInventoryAwakeItemResult = null;
		}
	}
	private void GoToEquipResult() {
		if (resultEquipAwakeItemResult != null) {
			EquipJoin ret = MonsterManager.JoinOfHavingEquip(null, null, true).Single((c) =>
				CheckUserInventoryId(c, resultEquipAwakeItemResult.base_id)
			);
			arousalExecution.SetBaseEquipData (ret);
			GoToCombineResult(resultEquipAwakeItemResult);
			resultEquipAwakeItemResult = null;
		}
	}
	
	private void GoToCombineResult(InventoryAwakeItemResult result) {
		SetViewMode (ViewMode.ArousalResult);
		arousalResult.SetResult (result);
	}
	private void GoToCombineResult(EquipAwakeItemResult result) {
		SetViewMode (ViewMode.ArousalResult);
		arousalResult.SetResult (result);
	}

	/// <summary>
	/// Loader callback: it stores the result and starts a MonsterManager reload. The step machine
	/// then waits for the reload before touching the lists.
	/// </summary>
	private void OnInventoryAwakeItemResult(InventoryAwakeItemResult result) {
		resultInventoryAwakeItemResult = result;
		MonsterManager.Reload ();
		mStep = ArousalStep.WaitGetInventoryList;
	}	

	private void OnEquipAwakeItemResult(EquipAwakeItemResult result) {
		resultEquipAwakeItemResult = result;
		MonsterManager.Reload ();
		mStep = ArousalStep.WaitGetEquipList;
	}	

	/// <summary>
	/// Plays the cancel sound first, then acts by mode. The list modes send Event_Select_Back to
	/// this GameObject to leave the screen. Execution modes go back to their list, and result modes
	/// press OK on the result view.
	/// </summary>
	private void OnBackButton() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		switch (viewMode) {
		case ViewMode.CardList:
		case ViewMode.EquipList:
			SendMessage("Event_Select_Back");
			break;
		case ViewMode.cardDetailRoot:
			DetailBack ();
			break;
		case ViewMode.ArousalDrama:
			break;
		case ViewMode.ArousalExequte:
			GoToCardList ();
			break;
		case ViewMode.ArousalResult:
			if (arousalResult != null) {
				arousalResult.SendMessage ("OnOk");
			}
			break;
		case ViewMode.ArousalEquipExequte:
			GoToEquipList ();
			break;
		case ViewMode.ArousalEquipResult:
			if (arousalResult != null) {
				arousalResult.SendMessage ("OnOk");
			}
			break;
		}
	}

	private void OpenSortDialog()
	{
		switch (viewMode) {
		case ViewMode.CardList:
			sortDialog.OpenDialog (arousalList);
			break;
		case ViewMode.EquipList:
			sortEquipDialog.OpenDialog (arousalEquipList);
			break;
		}
	}
	
	private void OpenFilterDialog()
	{
		switch (viewMode) {
		case ViewMode.CardList:
			filterDialog.OpenDialog (arousalList);
			break;
		case ViewMode.EquipList:
			filterEquipDialog.OpenDialog (arousalEquipList);
			break;
		}
	}

	/// <summary>
	/// Sets the first step before any frame runs and adds the event component to this GameObject.
	/// </summary>
	protected override void awakeControll() {
		mStep = ArousalStep.WaitPrefabLoad;
		gameObject.AddComponent<APEvent_Lobby_MonsterKyouka>(); 
	}
	
	protected override void startControll() {
	}
	
	protected override void updateControll() {

		switch (mStep) {
		case ArousalStep.WaitPrefabLoad:
			// The screen stays in WaitPrefabLoad and rechecks every frame until all prefab
			// groups are attached and the detail root reports IsLoadOk.
			if (IsReadyListPrefab &&
				IsReadyDetailPrefab &&
				IsReadyResultPrefab &&
				IsReadyExecutionPregab &&
				prefabDrama &&
				IsReadySortAndFilterDialogPrefab) {
				// If no detail root was assigned, it is taken from the detail-root prefab. The
				// step still waits here until that root reports IsLoadOk.
				if (cardDetailRoot == null) {
					cardDetailRoot = prefabCardDetailRoot.GetComponent<CardDetailRoot>();
				}
				if (cardDetailRoot.IsLoadOk == false) {
					break;
				}
				mStep = ArousalStep.ListInit;
			}
			break;
		// Waits until the lobby raises startMenu. Clearing the flag after setup stops the Running
		// step from handling the same entry again.
		case ArousalStep.ListInit:
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterArousal>();
			if (lobbyclass.startMenu) {
				UpdateMaterialJoin();
				InitList ();
				SetViewMode (ViewMode.CardList);
				mStep = ArousalStep.Running;
				lobbyclass.startMenu = false;
			}
			break;
		// Once the reload finishes, the step returns to Running and any open dialog is closed. The
		// list and materials are refreshed before the drama plays, so they show post-awake data.
		case ArousalStep.WaitGetInventoryList:
			if (MonsterManager.isProgressFinish ()) {
				mStep = ArousalStep.Running;
				DialogController.setActive(false, false);
				if (arousalList != null) {
					arousalList.ResetFilterFlag();
					arousalList.UpdateList ();
				}
				UpdateMaterialJoin();
				if (arousalDrama != null) {
					SetViewMode (ViewMode.ArousalDrama);
					arousalDrama.Play ();
				} else {
					// The fallback message is split on commas. The first two parts become the
					// dialog texts and the third becomes the submit button label, so the message
					// needs at least three parts. The submit action refreshes the list, resets the
					// selection and returns to the card list.
					string[] arr = Messages.get(transform, "MonsterArousal.ArousalResultError").Split(',');
					if(arr != null){
						Dictionary<DialogController.selector, DialogController.Customize> dictionary = new Dictionary<DialogController.selector, DialogController.Customize>();
						dictionary.Add(DialogController.selector.submit, new DialogController.Customize(){
							text = arr[2],
							action = () =>
							{
								if (arousalList != null) {
									UpdateMaterialJoin();
									arousalList.ResetFilterFlag();
									arousalList.UpdateList();
								}
								if (arousalExecution != null) {
									arousalExecution.ResetUnitData();
								}
								SetViewMode (ViewMode.CardList);
								mStep = ArousalStep.Running;
								DialogController.setActive(false, false);
							},
						});
						DialogController.setActive(new string[]{ arr[0], arr[1] }, dictionary);
					}else{
						if (arousalList != null) {
							UpdateMaterialJoin();
							arousalList.ResetFilterFlag();
							arousalList.UpdateList();
						}
						if (arousalExecution != null) {
							arousalExecution.ResetUnitData();
						}
						SetViewMode (ViewMode.CardList);
						mStep = ArousalStep.Running;
						DialogController.setActive(false, false);
					}
				}
			}
			break;
		// Same flow as WaitGetInventoryList, but it refreshes the equipment list and returns to
		// EquipList when there is no drama.
		case ArousalStep.WaitGetEquipList:
			if (MonsterManager.isProgressFinish ()) {
				mStep = ArousalStep.Running;
				DialogController.setActive(false, false);
				if (arousalEquipList != null) {
					arousalEquipList.ResetFilterFlag();
					arousalEquipList.UpdateList ();
				}
				UpdateMaterialJoin();
				if (arousalDrama != null) {
					SetViewMode (ViewMode.ArousalDrama);
					arousalDrama.Play ();
				} else {
					string[] arr = Messages.get(transform, "MonsterArousal.ArousalResultError").Split(',');
					if(arr != null){
						Dictionary<DialogController.selector, DialogController.Customize> dictionary = new Dictionary<DialogController.selector, DialogController.Customize>();
						dictionary.Add(DialogController.selector.submit, new DialogController.Customize(){
							text = arr[2],
							action = () =>
							{
								if (arousalList != null) {
									UpdateMaterialJoin();
									arousalEquipList.ResetFilterFlag();
									arousalEquipList.UpdateList();
								}
								if (arousalExecution != null) {
									arousalExecution.ResetUnitData();
								}
								SetViewMode (ViewMode.EquipList);
								mStep = ArousalStep.Running;
								DialogController.setActive(false, false);
							},
						});
						DialogController.setActive(new string[]{ arr[0], arr[1] }, dictionary);
					}else{
						if (arousalEquipList != null) {
							UpdateMaterialJoin();
							arousalEquipList.ResetFilterFlag();
							arousalEquipList.UpdateList();
						}
						if (arousalExecution != null) {
							arousalExecution.ResetUnitData();
						}
						SetViewMode (ViewMode.EquipList);
						mStep = ArousalStep.Running;
						DialogController.setActive(false, false);
					}
				}
			}
			break;
		// startMenu means the screen was entered again: it returns to the card list and refreshes
		// it with filters reset. returnFromShop reapplies the current mode and refreshes the card
		// list while keeping its filters.
		case ArousalStep.Running:
			if (lobbyclass.startMenu) {
				SetViewMode (ViewMode.CardList);
				if (arousalList != null) {
					UpdateMaterialJoin();
					arousalList.ResetFilterFlag();
					arousalList.UpdateList ();
				}
				lobbyclass.startMenu = false;
			}else if (lobbyclass.returnFromShop) {
				SetViewMode (viewMode);
				if (arousalList != null) {
					UpdateMaterialJoin();
					arousalList.UpdateList ();
				}
				lobbyclass.returnFromShop = false;
			}
			break;
		}

		// Checked every frame after the step switch, whatever the step. The flag is cleared first,
		// and BackAllDialog gets the first chance to consume the key before OnBackButton runs.
		if (lobbyclass != null) {
						if (lobbyclass.onBackKey) {
								lobbyclass.onBackKey = false;
								if (BackAllDialog ())
										return;
								OnBackButton ();
						}
				}
	}

	
	protected override void destroyControll() {
	}
	
	/// <summary>
	/// Only DetailMode.ViewDetail is handled; it switches to the detail view, and other modes are
	/// ignored.
	/// </summary>
	protected override void SetDetailView (MonsterMenuRoot.DetailMode mode) {
		switch (mode) {
		case DetailMode.ViewDetail:
			SetViewMode(ViewMode.cardDetailRoot);
			break;
		}
	}
}
