/*
 * Runs the lobby screen for evolving owned units and equipment. It waits until every prefab it
 * needs has been handed in, builds the screen objects once, and then drives everything from a step
 * machine in updateControll. Which panels are visible follows _viewmode, and only SetViewMode
 * changes it: that method shows or hides each panel, the lobby footer and the profile, and rebinds
 * each back button to a method named by string. An evolution request switches to a waiting step;
 * the request's callback stores the result and reloads MonsterManager, and once the reload
 * finishes either the drama plays or an error dialog returns to a list. While Running, the same
 * update also polls the lobby flags for re-entry, return from shop and the back key, and starts
 * the evolution tutorials.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SPSupport;
using Network;

/// <summary>
/// Prefab fields, cardDetailRoot, cardUpWindow, the sort and filter dialogs, the card detail
/// panels, SetParent, SelectUnitDetail and BackAllDialog are not declared here, so they come from
/// MonsterMenuRoot, whose awake, start, update and destroy hooks are overridden below.
/// </summary>
public class MonsterEvolution : MonsterMenuRoot {
	/// <summary>
	/// Normal progression is WaitPrefabLoad, then ListInit, then Running. A request moves Running
	/// to WaitEvolveInventory or WaitEvolveEquip. updateControll has no case for those two, so
	/// nothing advances until the result callback sets WaitGetInventoryList or WaitGetEquipList,
	/// and those steps go back to Running.
	/// </summary>
	public enum EvolutionStep {
		WaitPrefabLoad,
		ListInit,

		WaitEvolveInventory,
		WaitGetInventoryList,
		WaitEvolveEquip,
		WaitGetEquipList,
		Running,
	}

	/// <summary>
	/// StrengtheningEvolutionResult has no case in SetViewMode, so passing it only updates
	/// _viewmode and leaves every panel as it was.
	/// </summary>
	public enum ViewMode {
		CardList,
        EquipList,
		EvolutionExequte,
        EvolutionEquipExequte,
		NormalCardDetail,
		EvolutionCardDetail,
		EvolutionDrama,
		EvolutionResult,
        EvolutionEquipResult,
        StrengtheningCardDetail,
        StrengtheningEvolutionResult,
	}

	/// <summary>
	/// Holds the last mode passed to SetViewMode. OnBackButton, OpenSortDialog, OpenFilterDialog
	/// and the subquinque tutorial check all branch on it.
	/// </summary>
	private ViewMode _viewmode;

	/// <summary>
	/// This is the screen DetailBack returns to. Only the CardList, EquipList, EvolutionExequte and
	/// EvolutionEquipExequte cases write it, and before any write it holds the enum default,
	/// CardList.
	/// </summary>
	private ViewMode CardDetailOn;

	/// <summary>
	/// Reset again in awakeControll, and read by the Req methods, which accept requests only while
	/// it is Running.
	/// </summary>
	private EvolutionStep step = EvolutionStep.WaitPrefabLoad;

	/// <summary>
	/// Request components added to this GameObject. Each is destroyed and replaced when a new
	/// request of the same kind starts, so at most one of each kind is kept referenced.
	/// </summary>
	private LoadJsons_CombineInventoryItem ljCombineInventoryItem;
    private LoadJsons_CombineEquipItem ljCombineEquipItem;
    private LoadJsons_InventoryFreeLimitbreak ljInventoryFreeLimitbreak;
    
    /// <summary>
    /// Set by the result callbacks and never cleared here. The WaitGet steps and
    /// GoToResult/GoToEquipResult test them for null to choose between the drama or result screen
    /// and the error path.
    /// </summary>
    private CombineInventoryItemResult combineInventoryItemResult = null;
    private CombineEquipItemResult combineEquipItemResult = null;

    private MonsterEvolutionExecution evolutionExecution = null;
	private MonsterEvolutionList evolutionList;
    private MonsterEvolutionListTopMenu evolutionListTopMenu;
	private MonsterEvolutionDrama evolutionDrama;
	private MonsterEvolutionPopup evolutionPopup;
	private MonsterEvolutionResult evolutionResult;
    private EquipEvolutionList evolutionEquipList;

	private Transform transformList;
    private Transform transformEquipList;

    /// <summary>
    /// Looked up in ListInit. Its startMenu, returnFromShop and onBackKey flags are polled and then
    /// cleared in updateControll, so each flag is acted on once per setting.
    /// </summary>
    private LLState_Lobby_MonsterShinka lobbyclass;

    /// <summary>
    /// Filled in by the Attach handlers and null until then; WaitPrefabLoad does not continue until
    /// all of them are set.
    /// </summary>
    private UnityEngine.Object prefabEvolutionExecution;
    private UnityEngine.Object prefabDrama;
    private UnityEngine.Object prefabPopup;
    private UnityEngine.Object prefabResult;

    /// <summary>
    /// These rely on UnityEngine.Object's bool conversion, which is false for null or destroyed
    /// objects, so each property is true only when every prefab it names is present.
    /// </summary>
    protected bool IsReadySortAndFilterDialogPrefab { get { return prefabSortPopup && prefabFiltersPopup; } }
    protected bool IsReadyExecutionPregab { get { return prefabEvolutionExecution; } }
    protected bool IsReadyDetailPrefab { get { return prefabCardDetailRoot && prefabCardUp; } }
	protected bool IsReadyDetailPrefab2 { get { return prefabCardDetailRoot && prefabCardUp; } }
    protected bool IsReadyListPrefab { get { return prefabListView && prefabCard; } }

    /// <summary>
    /// Hands the menu this screen's sort and filter openers and registers this screen as its
    /// receiver. Passing null just clears the menu, and SetViewMode then skips it.
    /// </summary>
    public void SetEvolutionListTopMenu(MonsterEvolutionListTopMenu menu)
    {
        evolutionListTopMenu = menu;

        if (evolutionListTopMenu != null)
        {
            evolutionListTopMenu.SetSortAndFilterDialogMethod(OpenSortDialog, OpenFilterDialog);
            evolutionListTopMenu.SetReceiver(this);
        }
    }

	#region EvolutionExquteから呼ばれる動作

	/// <summary>
	/// Switches the view before passing the data, so the execution panel is visible when it
	/// receives the unit. evolutionExecution exists only after InitList, so this needs the step to
	/// have passed ListInit.
	/// </summary>
	public void SelectUnitEvolution(MonsterJoin mj, EvolutionConfirmationData data)
    {
        SetViewMode(ViewMode.EvolutionExequte);
        evolutionExecution.SetUnitData(mj, data);
	}

    /// <summary>
    /// Equipment counterpart of SelectUnitEvolution. It uses the equip view mode, so the execution
    /// panel's back button leads to the equipment list.
    /// </summary>
    public void SelectEquipEvolution(EquipJoin ej, EvolutionConfirmationData data)
    {
        SetViewMode(ViewMode.EvolutionEquipExequte);
        evolutionExecution.SetEquipData(ej, data);
    }

	/// <summary>
	/// Starts a unit evolution for base_id using item_ids as material. The drama gets the same ids
	/// before the result arrives, so it can be set up while the request is pending.
	/// </summary>
	public void ReqEvolveInventory(int base_id, int[] item_ids) {

		// Refuses a request while another is in flight or before initialisation finishes, because
		// the step is not Running in either case.
		if (step != EvolutionStep.Running) {
			return;
		}

		if (ljCombineInventoryItem != null) {
			GameObject.Destroy(ljCombineInventoryItem);
		}

		// Skipped when the drama is missing; the WaitGet step later also needs evolutionDrama to
		// show the drama at all.
		if (evolutionDrama != null) {
			evolutionDrama.SetMonster(base_id, item_ids);
		}
		
		// The callback is attached before the step changes, and it is what moves the step to
		// WaitGetInventoryList. item_ids are copied into the component's list after Clear, so
		// later changes to the caller's array do not reach it.
		ljCombineInventoryItem = gameObject.AddComponent<LoadJsons_CombineInventoryItem>();
		ljCombineInventoryItem.onFinish = OnEvolveInventoryResult;
		ljCombineInventoryItem.base_id = base_id;
		ljCombineInventoryItem.item_ids.Clear();
		ljCombineInventoryItem.item_ids.AddRange(item_ids);
		
		CommunicationDialog();
		
		step = EvolutionStep.WaitEvolveInventory;
	}

    /// <summary>
    /// Same flow as ReqEvolveInventory, but the component gets only base_id, and item_ids go only
    /// to the drama. It shares OnEvolveInventoryResult and WaitEvolveInventory, so the result is
    /// handled exactly like a unit evolution.
    /// </summary>
    public void ReqInventoryFreeLimitBreak(int base_id, int[] item_ids)
    {
        if (step != EvolutionStep.Running)
        {
            return;
        }

        if (ljInventoryFreeLimitbreak != null)
        {
            GameObject.Destroy(ljInventoryFreeLimitbreak);
        }

        if (evolutionDrama != null)
        {
            evolutionDrama.SetMonster(base_id, item_ids);
        }

        ljInventoryFreeLimitbreak = gameObject.AddComponent<LoadJsons_InventoryFreeLimitbreak>();
        ljInventoryFreeLimitbreak.onFinish = OnEvolveInventoryResult;
        ljInventoryFreeLimitbreak.base_id = base_id;

        CommunicationDialog();

        step = EvolutionStep.WaitEvolveInventory;
    }

    /// <summary>
    /// Equipment version. The drama is set up with SetEquip, and the callback moves to
    /// WaitGetEquipList, which searches owned equipment by userEquipId instead of units.
    /// </summary>
    public void ReqEvolveEquip(int base_id, int[] item_ids)
    {
        if (step != EvolutionStep.Running)
        {
            return;
        }

        if (ljCombineEquipItem != null)
        {
            GameObject.Destroy(ljCombineEquipItem);
        }

        if (evolutionDrama != null)
        {
            evolutionDrama.SetEquip(base_id, item_ids);
        }

        ljCombineEquipItem = gameObject.AddComponent<LoadJsons_CombineEquipItem>();
        ljCombineEquipItem.onFinish = OnEvolveEquipResult;
        ljCombineEquipItem.base_id = base_id;
        ljCombineEquipItem.item_ids.Clear();
        ljCombineEquipItem.item_ids.AddRange(item_ids);

        CommunicationDialog();

        step = EvolutionStep.WaitEvolveEquip;
    }

    /// <summary>
    /// Presses the execution panel's start button for the tutorial. It does nothing before InitList
    /// has created the panel.
    /// </summary>
    public void requestTutorialEvolution()
    {
        if (evolutionExecution != null)
        {
            evolutionExecution.OnEvolutionStartButton();
        }
    }

	#endregion

	#region prefabをもらう

	/// <summary>
	/// The Attach handlers keep the GameObject carried by the telegram argument as a prefab.
	/// WaitPrefabLoad polls these fields until all are non-null.
	/// </summary>
	private void Attatch_EvolutionExecutionPrefab(VALVORIASendMessageTelegram arg) {
		prefabEvolutionExecution = arg.gameObject;
	}

	private void Attatch_EvolutionDramaPrefab(VALVORIASendMessageTelegram arg) {
		prefabDrama = arg.gameObject;
	}

	private void Attach_LimitsBreakPopupPrefab(VALVORIASendMessageTelegram arg) {
		prefabPopup = arg.gameObject;
	}
	
	private void Attatch_ResultPrefab(VALVORIASendMessageTelegram arg) {
		prefabResult = arg.gameObject;
	}

	#endregion


	#region プレハブから画面のgameObjectをインスタンス化

	/// <summary>
	/// Builds every panel once, from the prefabs. The order matters: the unit list must exist
	/// before the execution panel's SetReceiver, and the execution panel must exist before the
	/// list's SetReceiver and InitEquipList. Both lists are parented to transform.parent, next to
	/// this object, while the other panels go under this transform.
	/// </summary>
	private void InitList() {
		GameObject obj;

		obj = GameObject.Instantiate(prefabListView) as GameObject;
		SetParent(obj, transform.parent);
		evolutionList = obj.AddComponent<MonsterEvolutionList>();
		evolutionList.CreateList(prefabCard);
		transformList = evolutionList.transform;

		// Created hidden; SetViewMode shows it only in the two execution modes.
		obj = GameObject.Instantiate(prefabEvolutionExecution) as GameObject;
		SetParent(obj, transform);
		evolutionExecution = obj.AddComponent<MonsterEvolutionExecution>();
		evolutionExecution.SetView(false);
		evolutionExecution.SetReceiver(this, evolutionList);
		evolutionExecution.SetBackButtonMethod(this.gameObject, "GoToCardList");
		evolutionExecution.CreateMaterials(prefabCard);

		// This completes the mutual link: the list and the execution panel each hold the other, so
		// a selection in the list can feed the execution panel directly.
		evolutionList.SetReceiver(this, evolutionExecution);

		obj = GameObject.Instantiate(prefabDrama) as GameObject;
		SetParent(obj, transform);
		evolutionDrama = obj.AddComponent<MonsterEvolutionDrama>();
		evolutionDrama.SetView(false);
		evolutionDrama.SetReceiver(this);

		cardDetailRoot.InitObjects(false, false); // new lobby

		obj = GameObject.Instantiate(prefabResult) as GameObject;
		SetParent(obj, transform);
		evolutionResult = obj.AddComponent<MonsterEvolutionResult>();
		evolutionResult.SetView(false);
		evolutionResult.SetReceiver(this);
		
		// The card-up window has to be created and stored before SetCardUpWindow, because
		// DetailBack later reads it back through cardDetailRoot.GetCardUpWindow().
		obj = GameObject.Instantiate(prefabCardUp) as GameObject;
		SetParent(obj, transform);
		cardUpWindow = obj.AddComponent<CardUpWindow>();
		cardUpWindow.SetView(false);
		cardDetailRoot.SetCardUpWindow(cardUpWindow);

		// ダイアログ画面を初期化する
		sortDialog = TrnMonsterSortDialog.CreateDialog(prefabSortPopup, evolutionList.SortButtonText);
		// Each dialog is built with the list's own button and toggle text, so it updates the
		// labels of the list it belongs to.
		filterDialog = TrnMonsterFilterDialog.CreateDialog(prefabFiltersPopup, evolutionList.FilterToggleText);
		SetParent(sortDialog.gameObject, transform);
		SetParent(filterDialog.gameObject, transform);

        InitEquipList();
    }

    /// <summary>
    /// Needs evolutionExecution, so it runs only at the end of InitList. The list starts hidden and
    /// is moved to the card-list x offset with y of -2.
    /// </summary>
    private void InitEquipList()
    {
        GameObject obj;

        obj = GameObject.Instantiate(prefabListView) as GameObject;
        SetParent(obj, transform.parent);
        evolutionEquipList = obj.AddComponent<EquipEvolutionList>();
        // A Vector3 built from two arguments gets z = 0.
        evolutionEquipList.transform.localPosition = new Vector3(Define._card_list_offset_x, -2);
        evolutionEquipList.SetView(false);
        evolutionEquipList.SetReceiver(this, evolutionExecution);
        evolutionEquipList.CreateList(prefabCard);
        transformEquipList = evolutionEquipList.transform;

        // ダイアログ画面を初期化する
        sortEquipDialog = TrnMonsterSortDialog.CreateDialog(prefabSortPopup, evolutionEquipList.SortButtonText);
        // The equipment list gets its own sort and filter dialogs, separate from the unit ones, so
        // each list keeps its own settings; the openers below pick one by _viewmode.
        filterEquipDialog = TrnMonsterFilterDialog.CreateDialog(prefabFiltersPopup, evolutionEquipList.FilterToggleText);
        SetParent(sortEquipDialog.gameObject, transform);
        SetParent(filterEquipDialog.gameObject, transform);
    }

	#endregion


	#region 画面の切り替え

	/// <summary>
	/// Every case sets the visibility of every panel explicitly, so the result does not depend on
	/// the previous mode. Back buttons are bound by method name strings, so renaming GoToCardList,
	/// GoToEquipList or the GoToEvolution methods also needs these strings changed.
	/// </summary>
	private void SetViewMode(ViewMode mode) {

		_viewmode = mode;

		switch (mode) {
			// The unit list: the top menu is bound to the unit list's transform with the first tab
			// toggled, and every detail panel's back button leads back here.
			case ViewMode.CardList :
			{
                CardDetailOn = mode;
				if (evolutionExecution != null) {
					evolutionExecution.SetView(false);
				}
				if (evolutionList != null) {
					evolutionList.SetView(true);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(true, transformList);
                    evolutionListTopMenu.SetTubToggle(TrnMonsterListTopMenuBase.TubToggle.Tub01);
                }
				if (evolutionResult != null) {
					evolutionResult.SetView(false);
				}
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(false);
					cardDetailRoot.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}

				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(false);
					evolutionCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(false);
					strengtheningCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}

				LobbyFooterButtonController.SetVisibilty(true);
				LobbyFooterPartsController.SetVisibilty(true);
				ParameterUserProfile.SetVisibilty(true);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
			}
			break;

            // The equipment list: same as CardList, but the top menu is bound to
            // transformEquipList with the second tab.
            case ViewMode.EquipList:
            {
                CardDetailOn = mode;
                if (evolutionExecution != null) {
                    evolutionExecution.SetView(false);
                }
                if (evolutionList != null) {
                    evolutionList.SetView(false);
                }
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(true);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(true, transformEquipList);
                    evolutionListTopMenu.SetTubToggle(TrnMonsterListTopMenuBase.TubToggle.Tub02);
                }
                if (evolutionResult != null) {
                    evolutionResult.SetView(false);
                }
                if (cardDetailRoot != null) {
                    cardDetailRoot.SetView(false);
                    cardDetailRoot.SetBackButtonMethod(this.gameObject, "GoToCardList");
                }

                // new lobby
                if (evolutionCardDetail != null) {
                    evolutionCardDetail.SetView(false);
                    evolutionCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
                }
                if (strengtheningCardDetail != null) {
                    strengtheningCardDetail.SetView(false);
                    strengtheningCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
                }

                LobbyFooterButtonController.SetVisibilty(true);
                LobbyFooterPartsController.SetVisibilty(true);
                ParameterUserProfile.SetVisibilty(true);
                LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
            }
            break;
			// CardDetailOn is left alone here, so leaving the detail returns to whichever list or
			// execution screen was shown before. Footer buttons and profile are hidden, but the
			// footer parts stay with the back button.
			case ViewMode.NormalCardDetail:
			{
				if (evolutionExecution != null) {
					evolutionExecution.SetView(false);
				}
				LobbyFooterPartsController.SetVisibilty(true);
				if (evolutionList != null) {
					evolutionList.SetView(false);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(true);
				}
				if (evolutionResult != null) {
					evolutionResult.SetView(false);
				}

				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(false);
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(false);
				}

				// 一覧は戻るを押さないと戻れない
				LobbyFooterButtonController.SetVisibilty(false);
				ParameterUserProfile.SetVisibilty(false);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
			}
			break;

			// Shows the evolution detail panel. The footer and back button stay available, and the
			// back handler routes through DetailBack.
			case ViewMode.EvolutionCardDetail :
			{
				if (evolutionExecution != null) {
					evolutionExecution.SetView(false);
				}
				if (evolutionList != null) {
					evolutionList.SetView(false);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(false);
				}
				if (evolutionResult != null) {
					evolutionResult.SetView(false);
				}

				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(true);
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(false);
				}

				LobbyFooterButtonController.SetVisibilty(true);
				LobbyFooterPartsController.SetVisibilty(true);
				ParameterUserProfile.SetVisibilty(true);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
			}
			break;

			// Hides every panel and all footer UI, and rebinds no footer back button. OnBackButton
			// also ignores this mode, so the drama cannot be left by back.
			case ViewMode.EvolutionDrama :
			{
				if (evolutionExecution != null) {
					evolutionExecution.SetView(false);
				}
				if (evolutionList != null) {
					evolutionList.SetView(false);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionResult != null) {
					evolutionResult.SetView(false);
				}
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(false);
					cardDetailRoot.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}
				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(false);
					evolutionCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(false);
					strengtheningCardDetail.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}
				
				LobbyFooterButtonController.SetVisibilty(false);
				LobbyFooterPartsController.SetVisibilty(false);
				ParameterUserProfile.SetVisibilty(false);		
			}
			break;

			// Every detail panel's back button returns to the execution screen, so a card viewed
			// from there comes back to the selection in progress.
			case ViewMode.EvolutionExequte:
			{
                CardDetailOn = mode;
				if (evolutionExecution != null) {
					evolutionExecution.SetView(true);
					evolutionExecution.SetBackButtonMethod(this.gameObject, "GoToCardList");
				}
				if (evolutionList != null) {
					evolutionList.SetView(false);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
				if (evolutionResult != null) {
					evolutionResult.SetView(false);
				}
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(false);
					cardDetailRoot.SetBackButtonMethod(this.gameObject, "GoToEvolutionExequte");
				}

				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(false);
					evolutionCardDetail.SetBackButtonMethod(this.gameObject, "GoToEvolutionExequte");
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(false);
					strengtheningCardDetail.SetBackButtonMethod(this.gameObject, "GoToEvolutionExequte");
				}

				LobbyFooterButtonController.SetVisibilty(true);
				LobbyFooterPartsController.SetVisibilty(true);
				ParameterUserProfile.SetVisibilty(true);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
			}
			break;

            // Equipment execution: the panel's own back leads to the equipment list, and the
            // detail panels return to the equipment execution screen.
            case ViewMode.EvolutionEquipExequte:
            {
                CardDetailOn = mode;
                if (evolutionExecution != null) {
                    evolutionExecution.SetView(true);
                    evolutionExecution.SetBackButtonMethod(this.gameObject, "GoToEquipList");
                }
                if (evolutionList != null) {
                    evolutionList.SetView(false);
                }
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
                if (evolutionResult != null) {
                    evolutionResult.SetView(false);
                }
                if (cardDetailRoot != null) {
                    cardDetailRoot.SetView(false);
                    cardDetailRoot.SetBackButtonMethod(this.gameObject, "GoToEvolutionEquipExequte");
                }

                // new lobby
                if (evolutionCardDetail != null) {
                    evolutionCardDetail.SetView(false);
                    evolutionCardDetail.SetBackButtonMethod(this.gameObject, "GoToEvolutionEquipExequte");
                }
                if (strengtheningCardDetail != null) {
                    strengtheningCardDetail.SetView(false);
                    strengtheningCardDetail.SetBackButtonMethod(this.gameObject, "GoToEvolutionEquipExequte");
                }

                LobbyFooterButtonController.SetVisibilty(true);
                LobbyFooterPartsController.SetVisibilty(true);
                ParameterUserProfile.SetVisibilty(true);
                LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
            }
            break;

			// Both result modes share the same result panel and hide the footer. Back is handled
			// in OnBackButton by sending OnOk to the result panel.
			case ViewMode.EvolutionResult:
            case ViewMode.EvolutionEquipResult:
			{
				if (evolutionExecution != null) {
					evolutionExecution.SetView(false);
				}
				if (evolutionList != null) {
					evolutionList.SetView(false);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
				if (evolutionResult != null) {
					evolutionResult.SetView(true);
				}
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(false);
				}

				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(false);
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(false);
				}

				LobbyFooterButtonController.SetVisibilty(false);
				LobbyFooterPartsController.SetVisibilty(false);
				ParameterUserProfile.SetVisibilty(false);
			}
			break;

			// Shows only the strengthening detail panel, with the normal footer and back button.
			case ViewMode.StrengtheningCardDetail:
			{
				if (evolutionExecution != null) {
					evolutionExecution.SetView(false);
				}
				if (evolutionList != null) {
					evolutionList.SetView(false);
				}
                if (evolutionEquipList != null)
                {
                    evolutionEquipList.SetView(false);
                }
                if (evolutionListTopMenu != null)
                {
                    evolutionListTopMenu.SetView(false, null);
                }
				if (evolutionResult != null) {
					evolutionResult.SetView(false);
				}
				if (cardDetailRoot != null) {
					cardDetailRoot.SetView(false);
				}

				// new lobby
				if (evolutionCardDetail != null) {
					evolutionCardDetail.SetView(false);
				}
				if (strengtheningCardDetail != null) {
					strengtheningCardDetail.SetView(true);
				}

				LobbyFooterButtonController.SetVisibilty(true);
				LobbyFooterPartsController.SetVisibilty(true);
				ParameterUserProfile.SetVisibilty(true);
				LobbyFooterPartsController.SetBackBtnMethod(this.gameObject, "OnBackButton");
			}
			break;
		}
	}
	#endregion

	#region viewModeからコールされる

	/// <summary>
	/// The GoTo methods are targets of the back-button bindings above, which name them by string.
	/// </summary>
	private void GoToCardList() {
		SetViewMode(ViewMode.CardList);
	}

    private void GoToEquipList()
    {
        SetViewMode(ViewMode.EquipList);
    }

	private void GoToEvolutionExequte() {
		SetViewMode(ViewMode.EvolutionExequte);
	}

    private void GoToEvolutionEquipExequte()
    {
        SetViewMode(ViewMode.EvolutionEquipExequte);
    }

	/// <summary>
	/// Two-level back: an open card-up window is closed first, and only the next back leaves the
	/// detail. For example, a detail opened from EvolutionExequte returns to EvolutionExequte,
	/// because that case stored CardDetailOn.
	/// </summary>
	private void DetailBack() {
		if (cardDetailRoot.GetCardUpWindow().gameObject.activeSelf) {
			// カード強化中の場合はそっちを閉じる
			cardDetailRoot.GetCardUpWindow().SetView(false);
		} else {
			SetViewMode( CardDetailOn );
		}
	}

	#endregion

	#region 古い画面操作

	/// <summary>
	/// Null-safe match used by GoToCardDetail; entries with no mj or trn never match.
	/// </summary>
	private bool CheckUserInventoryId(MonsterJoin mj, int user_inventory_id) {
		return mj != null && mj.trn != null && mj.trn.userInventoryId == user_inventory_id;
	}

	/// <summary>
	/// Single throws InvalidOperationException when no owned unit, or more than one, has this
	/// userInventoryId, so the id must belong to exactly one owned unit.
	/// </summary>
	private void GoToCardDetail(int user_inventory_id) {

		MonsterJoin mj = MonsterManager.JoinOfHaving().Where(
			c => CheckUserInventoryId(c, user_inventory_id)
		).Single();

		SelectUnitDetail(mj, true);
	}

	/// <summary>
	/// Refreshes both lists and clears the execution selection. It switches to the result screen
	/// only if a unit result was stored; otherwise the view stays as it is.
	/// </summary>
	private void GoToResult() {

		evolutionList.ListReset();
		if (evolutionList != null) {
			evolutionList.ResetFilterFlag();
			evolutionList.UpdateList();
		}
        evolutionEquipList.ListReset();
        if (evolutionEquipList != null)
        {
            evolutionEquipList.ResetFilterFlag();
            evolutionEquipList.UpdateList();
        }

		if (evolutionExecution != null) {
			evolutionExecution.ResetUnitData();
		}


		// 進化終了
		if (combineInventoryItemResult != null) {

			// The mode is set before SetResult, so the result panel is already visible when it
			// receives the data.
			SetViewMode(ViewMode.EvolutionResult);
			evolutionResult.SetResult(combineInventoryItemResult);
		}

	}

    /// <summary>
    /// Equipment counterpart of GoToResult; it shows EvolutionEquipResult and passes the stored
    /// equip result.
    /// </summary>
    private void GoToEquipResult()
    {
        evolutionList.ListReset();
        if (evolutionList != null) {
            evolutionList.ResetFilterFlag();
            evolutionList.UpdateList();
        }
        evolutionEquipList.ListReset();
        if (evolutionEquipList != null)
        {
            evolutionEquipList.ResetFilterFlag();
            evolutionEquipList.UpdateList();
        }

        if (evolutionExecution != null)
        {
            evolutionExecution.ResetUnitData();
        }


        // 進化終了
        if (combineEquipItemResult != null)
        {

            SetViewMode(ViewMode.EvolutionEquipResult);
            evolutionResult.SetResult(combineEquipItemResult);
        }
    }

	#endregion

	
	#region LoadJsonsからのコールバック

	/// <summary>
	/// A null result is stored as is; WaitGetInventoryList then takes the error-dialog branch.
	/// </summary>
	private void OnEvolveInventoryResult(CombineInventoryItemResult result) {
		combineInventoryItemResult = result;
		// The reload runs first, and the step change below makes updateControll wait on
		// MonsterManager.isProgressFinish, so the drama reads the updated owned units.
		MonsterManager.Reload();
	
		step = EvolutionStep.WaitGetInventoryList;	
	}

    /// <summary>
    /// Same as OnEvolveInventoryResult, but for equipment; it leads to WaitGetEquipList.
    /// </summary>
    private void OnEvolveEquipResult(CombineEquipItemResult result)
    {
        combineEquipItemResult = result;
        MonsterManager.Reload();

        step = EvolutionStep.WaitGetEquipList;
    }

	#endregion

	#region ダイアログ系

	private void CommunicationDialog()
    {
	}

	/// <summary>
	/// Plays the cancel sound for every back press, then acts by _viewmode. Only the list modes
	/// leave the whole screen, by sending Event_Select_Back to this GameObject's components. The
	/// detail modes go through DetailBack, and the execution modes return to their own list.
	/// </summary>
	private void OnBackButton() {

        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");

		switch (_viewmode) {
			case ViewMode.CardList:
            case ViewMode.EquipList:
				// ボタンを押せるのはここだけ
				SendMessage("Event_Select_Back");
				break;
            case ViewMode.NormalCardDetail:
			case ViewMode.EvolutionCardDetail:
			case ViewMode.StrengtheningCardDetail:
				DetailBack();
				break;
			case ViewMode.EvolutionExequte:
				GoToCardList();
				break;
            case ViewMode.EvolutionEquipExequte:
                GoToEquipList();
                break;
			// The result panel handles back as if OK had been pressed, which leads on from the
			// result.
			case ViewMode.EvolutionResult:
				if (evolutionResult != null) {
					evolutionResult.SendMessage("OnOk");
				}
				break;
            case ViewMode.EvolutionEquipResult:
                if (evolutionResult != null) {
                    evolutionResult.SendMessage("OnOk");
                }
                break;
            // Back is swallowed during the drama, which matches that mode rebinding no back
            // button.
            case ViewMode.EvolutionDrama:
                break;
			default:
				break;
		}
	}

	/// <summary>
	/// Opens the sort dialog for whichever list is visible; in any other mode the request is
	/// ignored.
	/// </summary>
	private void OpenSortDialog() {

		switch (_viewmode) {
			case ViewMode.CardList:
				sortDialog.OpenDialog(evolutionList);
				break;
            case ViewMode.EquipList:
                sortEquipDialog.OpenDialog(evolutionEquipList);
                break;
			default:
				break;
		}

	}

	/// <summary>
	/// Same dispatch as OpenSortDialog, for the filter dialogs.
	/// </summary>
	private void OpenFilterDialog() {
		
		switch (_viewmode) {
			case ViewMode.CardList:
				filterDialog.OpenDialog(evolutionList);
				break;
            case ViewMode.EquipList:
                filterEquipDialog.OpenDialog(evolutionEquipList);
                break;
			default:
				break;
		}
		
	}
	#endregion
	
	#region WebKit

	/// <summary>
	/// The step is reset here, so a re-awakened screen starts again from waiting for prefabs.
	/// </summary>
	protected override void awakeControll()
	{
		gameObject.AddComponent<APEvent_Lobby_MonsterShinka>();
		
		step = EvolutionStep.WaitPrefabLoad;
	}

	protected override void startControll()
	{
	}

	/// <summary>
	/// Each call advances the step machine by at most one case, then checks the back key whatever
	/// the step.
	/// </summary>
	protected override void updateControll()
	{
		switch (step) {
			case EvolutionStep.WaitPrefabLoad :
			{
				// Waits for all prefabs. cardDetailRoot is taken from the prefab's component only
				// if unset, and break leaves the step unchanged until IsLoadOk, so the check
				// repeats on later calls.
				if (IsReadyListPrefab && IsReadyDetailPrefab2 && IsReadyExecutionPregab && IsReadySortAndFilterDialogPrefab && prefabDrama && prefabResult) {
					
					if (cardDetailRoot == null) {
						cardDetailRoot = prefabCardDetailRoot.GetComponent<CardDetailRoot>();
					}
					
					if (!cardDetailRoot.IsLoadOk) {
						break;
					}

					step = EvolutionStep.ListInit;
				}
			}
			break;

			case EvolutionStep.ListInit :
			{
				// The lobby state is fetched on every ListInit pass, and panels are built only
				// once startMenu is true. Clearing the flag afterwards keeps the Running case from
				// treating the same entry as a re-entry.
				lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterShinka>();
				
                if (lobbyclass.startMenu)
                {
					InitList();
					SetViewMode(ViewMode.CardList);
                    
					step = EvolutionStep.Running;
					lobbyclass.startMenu = false;
				}
			}
			break;

			// Entered after a unit result arrives; nothing happens until MonsterManager finishes
			// reloading.
			case EvolutionStep.WaitGetInventoryList :
			{
				if (MonsterManager.isProgressFinish()) {

					// The step returns to Running before the drama starts, so new requests are
					// accepted again once the result screen has been reached.
					step = EvolutionStep.Running;

					DialogController.setActive(false);

					if (evolutionList != null) {
						evolutionList.ResetList();
					}

					// Without a drama panel or a stored result, the error dialog is shown instead.
					if (evolutionDrama != null && combineInventoryItemResult != null) {

						SetViewMode(ViewMode.EvolutionDrama);

						// Searches the reloaded owned units for the evolved base. If none matches,
						// the drama plays without a limit-break count.
						List<MonsterJoin> unit_list = MonsterManager.JoinOfHaving().Where(c => c.trn != null).ToList();
						MonsterJoin mj = unit_list.Find(c => c.trn.userInventoryId == combineInventoryItemResult.base_id);
						
						// Passes new count, old count and maximum: an old count of 2 that became 3
						// with a maximum of 4 gives SetLimitBreakCount(3, 2, 4).
						if (mj != null && mj.mst != null && mj.trn != null) {
							evolutionDrama.SetLimitBreakCount(mj.trn.limitbreakCount, combineInventoryItemResult.old_limitbreakCount, mj.trn.maxLimitbreakCount);
						}
						
						evolutionDrama.Play();
					} else {
						// The message is split on commas. Parts 0 and 1 are passed as the dialog's
						// strings and part 2 becomes the submit text, so the message needs at
						// least three parts or indexing throws IndexOutOfRangeException.
						var error = Messages.get(transform, "MonsterEvolution.EvolutionResultError").Split(',');
						if (error != null) {
					
							Dictionary<DialogController.selector,DialogController.Customize> customized;
							
							// Pressing submit refreshes the unit list, clears the selection,
							// returns to CardList and closes the dialog.
							customized = new Dictionary<DialogController.selector,DialogController.Customize>{
								{DialogController.selector.submit, new DialogController.Customize{text = error[2], action = () => {
									if (evolutionList != null) {
										evolutionList.ResetFilterFlag();
										evolutionList.UpdateList();
									}
									if (evolutionExecution != null) {
										evolutionExecution.ResetUnitData();
									}
									
									SetViewMode(ViewMode.CardList);
									
									step = EvolutionStep.Running;
									
									DialogController.setActive(false);
								}}},
							};
							DialogController.setActive(new string[]{error[0], error[1]}, customized);
						} else {
							if (evolutionList != null) {
								evolutionList.ResetFilterFlag();
								evolutionList.UpdateList();
							}
							if (evolutionExecution != null) {
								evolutionExecution.ResetUnitData();
							}
							
							SetViewMode(ViewMode.CardList);
							
							step = EvolutionStep.Running;
							
							DialogController.setActive(false);
						}
					}
				}
			}
			break;
            // Equipment version of WaitGetInventoryList. It refreshes the equipment list and, on
            // error, returns to EquipList instead of CardList.
            case EvolutionStep.WaitGetEquipList:
                {
                    if (MonsterManager.isProgressFinish()) 
                    {
                        step = EvolutionStep.Running;

                        DialogController.setActive(false);

                        if (evolutionList != null) 
                        {
                            evolutionEquipList.ResetList();
                        }

                        if (evolutionDrama != null && combineEquipItemResult != null) 
                        {
                            SetViewMode(ViewMode.EvolutionDrama);

                            // The evolved equipment is found by userEquipId, compared with the
                            // base_id from the result.
                            List<EquipJoin> unit_list = MonsterManager.JoinOfHavingEquip().Where(c => c.trn != null).ToList();
                            EquipJoin ej = unit_list.Find(c => c.trn.userEquipId == combineEquipItemResult.base_id);

                            if (ej != null && ej.mst != null && ej.trn != null) {
                                evolutionDrama.SetLimitBreakCount(ej.trn.limitbreakCount, combineEquipItemResult.old_limitbreakCount, ej.trn.maxLimitbreakCount);
                            }

                            evolutionDrama.Play();
                            evolutionDrama.Play();
                        } 
                        else 
                        {
                            var error = Messages.get(transform, "MonsterEvolution.EvolutionResultError").Split(',');
                            if (error != null) {

                                Dictionary<DialogController.selector,DialogController.Customize> customized;

                                customized = new Dictionary<DialogController.selector,DialogController.Customize>{
                                    {DialogController.selector.submit, new DialogController.Customize{text = error[2], action = () => {
                                        if (evolutionList != null) {
                                            evolutionEquipList.ResetFilterFlag();
                                            evolutionEquipList.UpdateList();
                                        }
                                        if (evolutionExecution != null) {
                                            evolutionExecution.ResetUnitData();
                                        }

                                        SetViewMode(ViewMode.EquipList);

                                        step = EvolutionStep.Running;

                                        DialogController.setActive(false);
                                    }}},
                                };
                                DialogController.setActive(new string[]{error[0], error[1]}, customized);

                            } 
                            else 
                            {
                                if (evolutionEquipList != null) {
                                    evolutionEquipList.ResetFilterFlag();
                                    evolutionEquipList.UpdateList();
                                }
                                if (evolutionExecution != null) {
                                    evolutionExecution.ResetUnitData();
                                }

                                SetViewMode(ViewMode.EquipList);

                                step = EvolutionStep.Running;

                                DialogController.setActive(false);
                            }
                        }
                    }
                }
                break;

			// Running handles lobby re-entry: startMenu shows the unit list with filters reset and
			// the possession count refreshed.
			case EvolutionStep.Running :
			{
				if (lobbyclass.startMenu) {
					SetViewMode(ViewMode.CardList);
					if (evolutionList != null) {
						evolutionList.ResetFilterFlag();
						evolutionList.UpdateList();
					}
					if (evolutionListTopMenu != null) {
						evolutionListTopMenu.UpdatePossessNum();
					}
					lobbyclass.startMenu = false;
				}else if (lobbyclass.returnFromShop) {
					// After returning from the shop, the current mode is applied again, restoring
					// panel and footer visibility, and the unit list is refreshed without
					// resetting filters.
					SetViewMode(_viewmode);
					if (evolutionList != null) {
						evolutionList.UpdateList();
					}
					lobbyclass.returnFromShop = false;
				}
				
				// Tutorials start only after account tutorial step 3 and when none is playing. The
				// evolution tutorial is checked first; setting mIsPlayTutorial keeps either
				// tutorial from being triggered again on later updates.
				if(Account.getTutorial.Step >= 3 && !SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial){//バトルチュートリアルの2章まで進んでいる状態
					if(!Account.isReaded(Define.eTutorialID.evolution) && !Account.isFreeLimitbreakEnd() && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 10 && LobbyTutorialSystem.isCheckEvolutionTutorial()){
						SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 10;
						SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
						
						Account.setState(Define.eTutorialID.evolution, Define.eTutorialState.INIT);
						SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
					}else if(!Account.isReaded(Define.eTutorialID.subquinque) && SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 13 && LobbyTutorialSystem.isCheckSubQuinqueTutorial() && _viewmode == ViewMode.CardList){
						// The subquinque tutorial is checked only when the evolution one did not
						// start, and only while the unit list is shown.
						SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep = 13;
						SystemBase<TutorialWindowController>.Instance.TutorialPartStep = 1;
						
						Account.setState(Define.eTutorialID.subquinque, Define.eTutorialState.INIT);
						SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial = true;
					}
				}
			}
			break;
		}
		
		#region Android端末：また支援バックキー対応
		// The flag is cleared before handling, so one press acts once. If BackAllDialog returns
		// true it has closed a dialog, and the screen's back action is skipped.
		if (lobbyclass != null&&lobbyclass.onBackKey == true) {
			lobbyclass.onBackKey = false;
			if (BackAllDialog() == true) {
				return;
			}
			OnBackButton();
		}
		
		#endregion
	}
	
	protected override void destroyControll()
	{
	}
	
	#endregion

	/// <summary>
	/// Maps each DetailMode to its view mode, so detail screens opened through the base class get
	/// this screen's panel and footer layout.
	/// </summary>
	protected override void SetDetailView(DetailMode mode)
	{
		switch (mode)
		{
			case DetailMode.Normal:
			SetViewMode(ViewMode.NormalCardDetail);
			break;
			case DetailMode.Strengthening:
			SetViewMode(ViewMode.StrengtheningCardDetail);
			break;
			case DetailMode.Evolution:
			SetViewMode(ViewMode.EvolutionCardDetail);
			break;
		}
	}

	//===========================================
	//該当ボイスの再生
	//WaitTime：画面切り替え後、何秒待機して再生されるか
	//===========================================
	private IEnumerator DelayVoice(string VoiceName,string BundleName, float WaitTime){
		// Coroutine: it adds frame time and waits for the end of each frame until the total
		// reaches WaitTime, then plays the voice. A WaitTime of 0.5 takes about 30 frames at 60
		// frames per second; 0 or less plays at once.
		float Timer = 0.0f;
		
		while (Timer < WaitTime)
		{
			Timer += Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		};
		
		// The voice name and bundle name are passed to AudioManager2 unchanged.
		SystemBase<AudioManager2>.Instance.ReqVoice( VoiceName,  BundleName );
	}

}
