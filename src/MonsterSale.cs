/*
 * Runs the sale screen for units and equipment through a step machine driven by updateControll.
 * The machine waits until every prefab field is set and the card detail root reports loaded, then
 * builds the unit list, equipment list, shared top and bottom menus, execution panel and dialogs
 * once the lobby state raises startMenu. The lists and the execution panel call back into this
 * object. Selling starts with ReqSellInventory or ReqSellEquip, chains equipment after units,
 * reloads MonsterManager and waits in WaitGetInventoryList until the reload finishes. Back keys
 * and the footer back button are routed through OnBackButton according to the current view mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSale : MonsterMenuRoot
{
	/// <summary>
	/// Steps of the updateControll state machine. WaitPrefabLoad moves to ListInit and then
	/// Running, and Running moves to WaitSellInventory and WaitGetInventoryList and back again.
	/// </summary>
	public enum SaleStep
	{
		WaitPrefabLoad,
		ListInit,
		WaitSellInventory,
		WaitGetInventoryList,
		Running
	}

	public enum ViewMode
	{
		CardList,
		EquipList,
		SaleExequte,
		NormalCardDetail,
		saleCardDetail,
		EvolutionCardDetail
	}

	/// <summary>
	/// Bit flags combined by SetViewMode and tested by SetMenuView with the literal masks 1, 2, 4,
	/// 8, 16 and 32, so these values and those masks must stay in step.
	/// </summary>
	private enum eSaleMenu
	{
		None = 0x0,
		UnitList,
		EquipList,
		ListTopMenu = 0x4,
		ListBottomMenu = 0x8,
		cardDetailRoot = 0x10,
		Execution = 0x20,
		ALL = 0xFFFF
	}

	public static readonly int sale_max = 10;

	private MonsterSale.SaleStep step;
	private MonsterSale.ViewMode viewMode;
	private MonsterSale.ViewMode prevViewMode;

	/// <summary>
	/// Each prefab check relies on UnityEngine.Object's bool conversion, which is false for null or
	/// destroyed objects.
	/// </summary>
	protected bool IsReadySortAndFilterDialogPrefab
	{
		get
		{
			return prefabSortPopup && prefabFiltersPopup;
		}
	}

	protected bool IsReadyDetailPrefab
	{
		get
		{
			return prefabCardDetailRoot && prefabCardUp;
		}
	}

	protected bool IsReadyExecutionPregab
	{
		get
		{
			return prefabSaleExecution;
		}
	}

	/// <summary>
	/// saleListTopMenu is part of this check, so SetSaleListTopMenu must run before WaitPrefabLoad
	/// can finish.
	/// </summary>
	protected bool IsReadyListPrefab
	{
		get
		{
			return prefabListView && prefabSelectWindow && prefabCard && prefabCardSelect && saleListTopMenu;
		}
	}

	private LoadJsons_SellInventory ljSellInventory;

	private LoadJsons_SellEquip ljSellEquip;

	private bool isSellInventoryError;

	private MonsterSaleExecution saleExecution;

	private MonsterSaleList saleList;

	private EquipSaleList saleEquipList;

	private MonsterSaleListTopMenu saleListTopMenu;

	private MonsterSaleListBottomMenu saleListBottomMenu;

	private Transform transformList;

	private Transform transformEquipList;

	private UnityEngine.Object prefabSaleExecution;

	private UnityEngine.Object prefabSelectWindow;

	private UnityEngine.Object prefabCardSelect;

	private LLState_Lobby_MonsterSale lobbyclass;

	/// <summary>
	/// Remembers the last list mode (CardList or EquipList) so DetailBack can return to it from the
	/// card detail.
	/// </summary>
	private MonsterSale.ViewMode CardDetailOn;

	private MonsterSale.ViewMode nowView = MonsterSale.ViewMode.CardList;

	private string onBackKeyMethod;

	/// <summary>
	/// Requires InitList to have run, because both lists are created there.
	/// </summary>
	public int GetAllSelectNum()
	{
		return this.saleList.GetSelectNum() + this.saleEquipList.GetSelectNum();
	}

	/// <summary>
	/// The sort and filter actions handed to the menu open whichever dialog matches the current
	/// viewMode.
	/// </summary>
	public void SetSaleListTopMenu(MonsterSaleListTopMenu menu)
	{
		this.saleListTopMenu = menu;
		if (this.saleListTopMenu != null)
		{
			this.saleListTopMenu.SetSortAndFilterDialogMethod(new System.Action(this.OpenSortDialog), new System.Action(this.OpenFilterDialog));
		}
	}

	/// <summary>
	/// Both lists are refreshed before the execution panel rebuilds its cards from the units and
	/// equipment it was last given.
	/// </summary>
	public void SetSaleList()
	{
		this.saleList.SetSaleUnitList();
		this.saleEquipList.SetSaleEquipList();
		this.saleExecution.SetSaleCardList();
	}

	/// <summary>
	/// Switches to the execution view first, then hands the selection to the panel, which stores it
	/// until SetSaleList rebuilds the cards; a null array changes nothing.
	/// </summary>
	public void SalelUnit(MonsterJoin[] mjs)
	{
		if (mjs == null)
		{
			return;
		}
		this.SetViewMode(MonsterSale.ViewMode.SaleExequte);
		this.saleExecution.SetSalelUnit(mjs);
	}

	public void SalelEquip(EquipJoin[] ejs)
	{
		if (ejs == null)
		{
			return;
		}
		this.SetViewMode(MonsterSale.ViewMode.SaleExequte);
		this.saleExecution.SetSalelEquip(ejs);
	}

	/// <summary>
	/// Ignored unless the machine is Running, so a second request cannot start while one is
	/// pending.
	/// </summary>
	public void ReqSellInventory(int[] inventory_ids)
	{
		if (this.step != MonsterSale.SaleStep.Running)
		{
			return;
		}
		// Any earlier request component is removed, so only one LoadJsons_SellInventory lives on
		// this object.
		if (this.ljSellInventory != null)
		{
			UnityEngine.Object.Destroy(this.ljSellInventory);
		}
		this.ljSellInventory = base.gameObject.AddComponent<LoadJsons_SellInventory>();
		this.ljSellInventory.onFinish = new Action<SellInventoryResult>(this.OnSellInventoryResult);
		this.ljSellInventory.onError = new Action(this.OnSellInventoryError);
		// The ID list is emptied before being refilled, so only the IDs passed in this call are
		// sent.
		this.ljSellInventory.inventory_ids.Clear();
		this.ljSellInventory.inventory_ids.AddRange(inventory_ids);
		this.CommunicationDialog();
		this.isSellInventoryError = false;
		// updateControll handles no case for WaitSellInventory. The step leaves this state only
		// through OnSellInventoryResult, OnSellEquipResult or OnSellInventoryError.
		this.step = MonsterSale.SaleStep.WaitSellInventory;
	}

	/// <summary>
	/// Same pattern as ReqSellInventory, for equipment IDs. OnSellInventoryResult also calls it
	/// after units are sold.
	/// </summary>
	public void ReqSellEquip(int[] inventory_ids)
	{
		if (this.step != MonsterSale.SaleStep.Running)
		{
			return;
		}
		if (this.ljSellEquip != null)
		{
			UnityEngine.Object.Destroy(this.ljSellEquip);
		}
		this.ljSellEquip = base.gameObject.AddComponent<LoadJsons_SellEquip>();
		this.ljSellEquip.onFinish = new Action<SellEquipResult>(this.OnSellEquipResult);
		// Equipment failures share the unit error handler, so both end in a reload and
		// WaitGetInventoryList.
		this.ljSellEquip.onError = new Action(this.OnSellInventoryError);
		this.ljSellEquip.equip_ids.Clear();
		this.ljSellEquip.equip_ids.AddRange(inventory_ids);
		this.CommunicationDialog();
		this.isSellInventoryError = false;
		this.step = MonsterSale.SaleStep.WaitSellInventory;
	}

	/// <summary>
	/// Each Attatch/Attach handler stores the prefab carried by a telegram, and the WaitPrefabLoad
	/// checks wait on these fields.
	/// </summary>
	private void Attatch_SaleExecutionPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabSaleExecution = arg.gameObject;
	}

	private void Attatch_SelectWindowPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabSelectWindow = arg.gameObject;
	}

	private void Attach_CardSelectPrefab(VALVORIASendMessageTelegram arg)
	{
		this.prefabCardSelect = arg.gameObject;
	}

	/// <summary>
	/// Builds every view once. The same list view prefab is instantiated twice, once for units and
	/// once for equipment. The bottom menu is parented under this object, and both lists under its
	/// parent. Each list gets its own sort and filter dialog.
	/// </summary>
	private void InitList()
	{
		UnityEngine.Object instance = UnityEngine.Object.Instantiate(this.prefabListView);
		UIControllBase.SetParent((UnityEngine.GameObject)instance, base.transform.parent);
		this.saleList = ((UnityEngine.GameObject)instance).AddComponent<MonsterSaleList>();
		this.transformList = this.saleList.transform;
		instance = UnityEngine.Object.Instantiate(this.prefabListView);
		UIControllBase.SetParent((UnityEngine.GameObject)instance, base.transform.parent);
		this.saleEquipList = ((UnityEngine.GameObject)instance).AddComponent<EquipSaleList>();
		// Moves the equipment list sideways by the card list offset so it sits apart from the unit
		// list.
		this.saleEquipList.transform.localPosition = new Vector3((float)Define._card_list_offset_x, 0f, 0f);
		this.transformEquipList = this.saleEquipList.transform;
		instance = UnityEngine.Object.Instantiate(this.prefabSelectWindow);
		UIControllBase.SetParent((UnityEngine.GameObject)instance, base.gameObject);
		this.saleListBottomMenu = ((UnityEngine.GameObject)instance).AddComponent<MonsterSaleListBottomMenu>();
		// Both lists report to this object and share one bottom menu and one top menu.
		this.saleList.SetReceiver(this, this.saleListBottomMenu, this.saleListTopMenu);
		this.saleEquipList.SetReceiver(this, this.saleListBottomMenu, this.saleListTopMenu);
		this.saleListBottomMenu.SetView(false);
		this.saleEquipList.SetView(false);
		// Method names passed to the top menu for tab one (unit list) and tab two (equipment
		// list).
		string[] tubMehtods = new string[]
		{
			"OnTubTggle_01",
			"OnTubTggle_02"
		};
		this.saleListTopMenu.SetTubButtonMethod(this, tubMehtods);
		this.saleList.UpdateNonSelectInfo();
		this.saleList.CreateList(this.prefabCard, this.prefabCardSelect);
		this.saleEquipList.CreateList(this.prefabCard, this.prefabCardSelect);
		instance = UnityEngine.Object.Instantiate(this.prefabSaleExecution);
		UIControllBase.SetParent((UnityEngine.GameObject)instance, base.transform);
		this.saleExecution = ((UnityEngine.GameObject)instance).AddComponent<MonsterSaleExecution>();
		this.saleExecution.SetView(false);
		this.saleExecution.SetReceiver(this);
		// The card detail root must already be set; the WaitPrefabLoad step fills it in before
		// ListInit.
		this.cardDetailRoot.InitObjects(false, false);
		instance = UnityEngine.Object.Instantiate(this.prefabCardUp);
		UIControllBase.SetParent((UnityEngine.GameObject)instance, base.transform);
		this.cardUpWindow = ((UnityEngine.GameObject)instance).AddComponent<CardUpWindow>();
		this.cardUpWindow.SetView(false);
		this.cardDetailRoot.SetCardUpWindow(this.cardUpWindow);
		this.sortDialog = TrnMonsterSortDialog.CreateDialog(this.prefabSortPopup, this.saleList.SortButtonText);
		this.filterDialog = TrnMonsterFilterDialog.CreateDialog(this.prefabFiltersPopup, this.saleList.FilterToggleText);
		UIControllBase.SetParent(this.sortDialog.gameObject, base.transform);
		UIControllBase.SetParent(this.filterDialog.gameObject, base.transform);
		this.sortEquipDialog = TrnMonsterSortDialog.CreateDialog(this.prefabSortPopup, this.saleEquipList.SortButtonText);
		this.filterEquipDialog = TrnMonsterFilterDialog.CreateDialog(this.prefabFiltersPopup, this.saleEquipList.FilterToggleText);
		UIControllBase.SetParent(this.sortEquipDialog.gameObject, base.transform);
		UIControllBase.SetParent(this.filterEquipDialog.gameObject, base.transform);
	}

	/// <summary>
	/// Saves the old mode in prevViewMode and clears onBackKeyMethod. saleCardDetail and
	/// EvolutionCardDetail match no case, so for them only these fields change.
	/// </summary>
	private void SetViewMode(MonsterSale.ViewMode mode)
	{
		this.prevViewMode = this.viewMode;
		this.viewMode = mode;
		this.onBackKeyMethod = null;
		switch (mode)
		{
		case MonsterSale.ViewMode.CardList:
			this.CardDetailOn = mode;
			// 1 | 4 | 8 = 13, which shows the unit list and both menus and hides the equipment
			// list, execution panel and detail root.
			this.SetMenuView(MonsterSale.eSaleMenu.UnitList | MonsterSale.eSaleMenu.ListTopMenu | MonsterSale.eSaleMenu.ListBottomMenu);
			LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "OnBackButton");
			this.SetsaleListTopMenuParam(TrnMonsterListTopMenuBase.TubToggle.Tub01, null);
			break;
		case MonsterSale.ViewMode.EquipList:
			this.CardDetailOn = mode;
			this.SetMenuView(MonsterSale.eSaleMenu.EquipList | MonsterSale.eSaleMenu.ListTopMenu | MonsterSale.eSaleMenu.ListBottomMenu);
			LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "OnBackButton");
			this.SetsaleListTopMenuParam(TrnMonsterListTopMenuBase.TubToggle.Tub02, null);
			break;
		case MonsterSale.ViewMode.NormalCardDetail:
			this.SetMenuView(MonsterSale.eSaleMenu.cardDetailRoot);
			LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "OnBackButton");
			break;
		case MonsterSale.ViewMode.SaleExequte:
			this.nowView = mode;
			this.SetMenuView(MonsterSale.eSaleMenu.Execution | MonsterSale.eSaleMenu.ListTopMenu | MonsterSale.eSaleMenu.ListBottomMenu);
			LobbyFooterPartsController.SetBackBtnMethod(base.gameObject, "OnBackButton");
			break;
		}
	}

	/// <summary>
	/// Shows or hides each view that exists from its bit. Views not yet created are skipped, so
	/// this is also safe to call before InitList.
	/// </summary>
	private void SetMenuView(MonsterSale.eSaleMenu viewMenuBit)
	{
		Transform tfList = null;
		if (this.saleList != null)
		{
			// The top menu receives the transform of whichever list is visible. If neither list
			// bit is set, for example during SaleExequte, it receives null.
			bool isUnitListView = ((int)viewMenuBit & 1) > 0;
			if (isUnitListView)
			{
				tfList = this.transformList;
			}
			this.saleList.SetView(isUnitListView);
		}
		if (this.saleEquipList != null)
		{
			bool isEquipListView = ((int)viewMenuBit & 2) > 0;
			if (isEquipListView)
			{
				tfList = this.transformEquipList;
			}
			this.saleEquipList.SetView(isEquipListView);
		}
		if (this.saleListTopMenu != null)
		{
			this.saleListTopMenu.SetView(((int)viewMenuBit & 4) > 0, tfList);
		}
		if (this.saleListBottomMenu != null)
		{
			this.saleListBottomMenu.SetView(((int)viewMenuBit & 8) > 0);
		}
		if (this.saleExecution != null)
		{
			this.saleExecution.SetView(((int)viewMenuBit & 32) > 0);
		}
		if (this.cardDetailRoot != null)
		{
			this.cardDetailRoot.SetView(((int)viewMenuBit & 16) > 0);
		}
	}

	/// <summary>
	/// In Running only the data and selection are refreshed and filters are kept. In ListInit or
	/// WaitGetInventoryList, filters and non-select info are reset as well. Other steps do nothing.
	/// </summary>
	private void SetsaleListParam()
	{
		if (this.saleList == null)
		{
			return;
		}
		if (this.step == MonsterSale.SaleStep.Running)
		{
			this.saleList.UpdateList();
			this.saleList.ResetMultiSelect();
		}
		else if (this.step == MonsterSale.SaleStep.WaitGetInventoryList || this.step == MonsterSale.SaleStep.ListInit)
		{
			this.saleList.ResetFilterFlag();
			this.saleList.ResetMultiSelect();
			this.saleList.UpdateNonSelectInfo();
			this.saleList.UpdateList();
		}
	}

	/// <summary>
	/// Matches SetsaleListParam except that no non-select info is refreshed; isResetMultiSelect is
	/// not read.
	/// </summary>
	private void SetsaleEquipListParam(bool isResetMultiSelect = true)
	{
		if (this.saleEquipList == null)
		{
			return;
		}
		if (this.step == MonsterSale.SaleStep.Running)
		{
			this.saleEquipList.UpdateList();
			this.saleEquipList.ResetMultiSelect();
		}
		else if (this.step == MonsterSale.SaleStep.WaitGetInventoryList || this.step == MonsterSale.SaleStep.ListInit)
		{
			this.saleEquipList.ResetFilterFlag();
			this.saleEquipList.ResetMultiSelect();
			this.saleEquipList.UpdateList();
		}
	}

	private void SetsaleListTopMenuParam(TrnMonsterListTopMenuBase.TubToggle mode, string title = null)
	{
		if (this.saleListTopMenu == null)
		{
			return;
		}
		if (title != null)
		{
			this.saleListTopMenu.SetTitle(title);
		}
		this.saleListTopMenu.SetTubToggle(mode);
	}

	private void GoToCardList()
	{
		this.SetViewMode(MonsterSale.ViewMode.CardList);
	}

	private void GoToEquipList()
	{
		this.SetViewMode(MonsterSale.ViewMode.EquipList);
	}

	/// <summary>
	/// Ignores result and returns to the unit list.
	/// </summary>
	private void GoToSellResult(SellInventoryResult result = null)
	{
		this.SetViewMode(MonsterSale.ViewMode.CardList);
	}

	/// <summary>
	/// The first back press closes an open card-up window. The next returns to the list saved in
	/// CardDetailOn and shows the footer buttons again.
	/// </summary>
	private void DetailBack()
	{
		if (this.cardDetailRoot.GetCardUpWindow().gameObject.activeSelf)
		{
			this.cardDetailRoot.GetCardUpWindow().SetView(false);
		}
		else
		{
			this.SetViewMode(this.CardDetailOn);
			LobbyFooterButtonController.SetVisibilty(true);
		}
	}

	/// <summary>
	/// False when mj or its trn is null; otherwise it compares the user inventory ID.
	/// </summary>
	private bool CheckUserInventoryId(MonsterJoin mj, int user_inventory_id)
	{
		return mj != null && mj.trn != null && mj.trn.userInventoryId == user_inventory_id;
	}

	/// <summary>
	/// After units are sold, any equipment still queued in the execution panel is sold next.
	/// Otherwise the monster data is reloaded.
	/// </summary>
	private void OnSellInventoryResult(SellInventoryResult result)
	{
		if (this.saleExecution.GetSaleEquipIdNum() > 0)
		{
			// Step must be Running first, because ReqSellEquip returns at once in any other step.
			this.step = MonsterSale.SaleStep.Running;
			this.ReqSellEquip(this.saleExecution.GetSaleEquipIds());
		}
		else
		{
			MonsterManager.Reload();
			this.step = MonsterSale.SaleStep.WaitGetInventoryList;
		}
	}

	private void OnSellEquipResult(SellEquipResult result)
	{
		MonsterManager.Reload();
		this.step = MonsterSale.SaleStep.WaitGetInventoryList;
	}

	/// <summary>
	/// The flag is only set here and cleared in the Req methods. After an error the inventory is
	/// reloaded and step moves to WaitGetInventoryList.
	/// </summary>
	private void OnSellInventoryError()
	{
		this.isSellInventoryError = true;
		MonsterManager.Reload();
		this.step = MonsterSale.SaleStep.WaitGetInventoryList;
	}

	private void CommunicationDialog()
	{
	}

	/// <summary>
	/// Only the two list modes open a dialog, each with its own list's dialog; other modes do
	/// nothing.
	/// </summary>
	private void OpenSortDialog()
	{
		switch (this.viewMode)
		{
		case MonsterSale.ViewMode.CardList:
			this.sortDialog.OpenDialog(this.saleList);
			break;
		case MonsterSale.ViewMode.EquipList:
			this.sortEquipDialog.OpenDialog(this.saleEquipList);
			break;
		}
	}

	private void OpenFilterDialog()
	{
		switch (this.viewMode)
		{
		case MonsterSale.ViewMode.CardList:
			this.filterDialog.OpenDialog(this.saleList);
			break;
		case MonsterSale.ViewMode.EquipList:
			this.filterEquipDialog.OpenDialog(this.saleEquipList);
			break;
		}
	}

	/// <summary>
	/// Plays the cancel sound for every mode. From a list it sends Event_Select_Back to this
	/// object's components, and from the execution view it returns to the unit list.
	/// </summary>
	private void OnBackButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		switch (this.viewMode)
		{
		case MonsterSale.ViewMode.CardList:
		case MonsterSale.ViewMode.EquipList:
			base.SendMessage("Event_Select_Back");
			break;
		case MonsterSale.ViewMode.NormalCardDetail:
			this.DetailBack();
			break;
		case MonsterSale.ViewMode.SaleExequte:
			this.GoToCardList();
			break;
		}
	}

	/// <summary>
	/// Tab handlers called by name from the top menu, as set up in InitList.
	/// </summary>
	private void OnTubTggle_01()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch", null);
		this.GoToCardList();
	}

	private void OnTubTggle_02()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch", null);
		this.GoToEquipList();
	}

	/// <summary>
	/// Starts the machine at WaitPrefabLoad and adds the lobby event component that goes with this
	/// screen.
	/// </summary>
	protected override void awakeControll()
	{
		this.step = MonsterSale.SaleStep.WaitPrefabLoad;
		base.gameObject.AddComponent<APEvent_Lobby_MonsterSale>();
	}

	protected override void startControll()
	{
	}

	/// <summary>
	/// Advances the step machine once per frame, then handles a pending back key whatever the step.
	/// </summary>
	protected override void updateControll()
	{
		switch (this.step)
		{
		case MonsterSale.SaleStep.WaitPrefabLoad:
			if (this.IsReadyListPrefab && this.IsReadyDetailPrefab && this.IsReadyExecutionPregab && this.IsReadySortAndFilterDialogPrefab)
			{
				// When no detail root was assigned, it is taken from the detail prefab, and the
				// step waits until that root reports IsLoadOk.
				if (this.cardDetailRoot == null)
				{
					this.cardDetailRoot = this.prefabCardDetailRoot.GetComponent<CardDetailRoot>();
				}
				if (!this.cardDetailRoot.IsLoadOk)
				{
					break;
				}
				this.step = MonsterSale.SaleStep.ListInit;
			}
			break;
		case MonsterSale.SaleStep.ListInit:
			// ListInit stays in place until the lobby state sets startMenu, and that flag is
			// cleared once consumed.
			this.lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterSale>();
			if (this.lobbyclass.startMenu)
			{
				this.InitList();
				this.SetViewMode(MonsterSale.ViewMode.CardList);
				this.SetsaleListParam();
				this.SetsaleEquipListParam(true);
				this.step = MonsterSale.SaleStep.Running;
				this.lobbyclass.startMenu = false;
			}
			break;
		case MonsterSale.SaleStep.WaitGetInventoryList:
			if (MonsterManager.isProgressFinish())
			{
				// Step becomes Running before the list refresh, so the lists keep their filters
				// and only reload data and clear selections.
				this.step = MonsterSale.SaleStep.Running;
				DialogController.setActive(false, false);
				this.SetsaleListParam();
				this.SetsaleEquipListParam(true);
				if (this.saleListTopMenu)
				{
					this.saleListTopMenu.UpdatePossessNum();
				}
				this.GoToSellResult(null);
			}
			break;
		case MonsterSale.SaleStep.Running:
			// A fresh startMenu resets to the unit list. Returning from the shop re-applies the
			// current mode and refreshes favorites on both lists.
			if (this.lobbyclass.startMenu)
			{
				this.SetViewMode(MonsterSale.ViewMode.CardList);
				this.SetsaleListParam();
				this.SetsaleEquipListParam(true);
				this.lobbyclass.startMenu = false;
			}
			else if (this.lobbyclass.returnFromShop)
			{
				this.SetViewMode(this.viewMode);
				this.SetsaleListParam();
				this.SetsaleEquipListParam(true);
				this.saleList.UpdateCardFavorite();
				this.saleEquipList.UpdateCardFavorite();
				this.lobbyclass.returnFromShop = false;
			}
			break;
		}
		// An open dialog consumes the back key through BackAllDialog; only if none was closed does
		// the screen itself go back.
		if (this.lobbyclass != null && this.lobbyclass.onBackKey)
		{
			this.lobbyclass.onBackKey = false;
			if (this.BackAllDialog())
			{
				return;
			}
			this.OnBackButton();
		}
	}

	protected override void destroyControll()
	{
	}

	/// <summary>
	/// Maps the base class detail modes onto this screen's view modes.
	/// </summary>
	protected override void SetDetailView(MonsterMenuRoot.DetailMode mode)
	{
		switch (mode)
		{
		case MonsterMenuRoot.DetailMode.Normal:
			this.SetViewMode(MonsterSale.ViewMode.NormalCardDetail);
			break;
		case MonsterMenuRoot.DetailMode.Strengthening:
			this.SetViewMode(MonsterSale.ViewMode.saleCardDetail);
			break;
		case MonsterMenuRoot.DetailMode.Evolution:
			this.SetViewMode(MonsterSale.ViewMode.EvolutionCardDetail);
			break;
		}
	}
}
