/*
 * Serves as a base for monster menu screens, holding the detail views, sort and filter dialogs and
 * prefab references that subclasses use. The SelectUnitDetail overloads pick a detail view from
 * the kind of join passed in and route it through SetDetailView, which does nothing here and is
 * left to subclasses. BackAllDialog closes open dialogs one at a time for a back action, and the
 * Attach_ methods store objects carried by telegrams into the prefab fields.
 */
using UnityEngine;

public class MonsterMenuRoot : UIControllBase
{
	public enum DetailMode
	{
		Normal,//通常の詳細
		Strengthening,//強化
		Evolution,//進化
		/// <summary>
		/// ViewDetail shares the value of Normal, so a switch on DetailMode cannot hold case labels
		/// for both.
		/// </summary>
		ViewDetail = Normal,
	}

	protected CardDetailRoot				cardDetailRoot = null;			//詳細
	protected StrengtheningCardDetail		strengtheningCardDetail = null;	//強化
	protected EvolutionCardDetail			evolutionCardDetail = null;		//進化
	protected CardUpWindow					cardUpWindow = null;			//限界突破

	protected Execution						execution1 = null;
	protected Execution						execution2 = null;
	protected Execution						execution3 = null;

	protected TrnMonsterSortDialog			sortDialog = null;
	protected TrnMonsterFilterDialog		filterDialog = null;
	protected TrnMonsterSortDialog			sortEquipDialog = null;
	protected TrnMonsterFilterDialog		filterEquipDialog = null;
	protected TrnMonsterSortDialog			sortItemDialog = null;
	protected TrnMonsterFilterDialog		filterItemDialog = null;

	protected LibrarySortDialog				sortLibraryDialog = null;
	protected LibraryFilterDialog			filterLibraryDialog = null;
	protected LibraryFilterDialog			filterEquipLibraryDialog = null;
	protected LibraryFilterDialog			filterItemLibraryDialog = null;

	/// <summary>
	/// With only UnityEngine imported, Object here is UnityEngine.Object; these fields are filled
	/// by the Attach_ methods below.
	/// </summary>
	protected Object						prefabSortPopup = null;
	protected Object						prefabFiltersPopup = null;
	protected Object						prefabListView = null;
	protected Object						prefabCard = null;
	protected Object						csm = null;
	protected UIAtlas						prefabIconAtlas = null;
	protected Object						prefabCardUp = null;

	protected GameObject					prefabCardDetailRoot = null;

	//詳細エリアのビュー変更
	protected virtual void SetDetailView(DetailMode mode)
	{
	}

	//ダイアログを戻す処理
	protected virtual bool BackAllDialog()
	{
		// Dialogs are checked in a fixed order and only the first open one is closed, returning
		// true; one call closes one dialog, and false means none was open.
		if (sortDialog != null && sortDialog.IsActive)
		{
			sortDialog.OnCloseButton();
			return true;
		}

		if (filterDialog != null && filterDialog.IsActive)
		{
			filterDialog.OnCloseButton();
			return true;
		}

		if (sortEquipDialog != null && sortEquipDialog.IsActive)
		{
			sortEquipDialog.OnCloseButton();
			return true;
		}

		if (filterEquipDialog != null && filterEquipDialog.IsActive)
		{
			filterEquipDialog.OnCloseButton();
			return true;
		}

		if (sortItemDialog != null && sortItemDialog.IsActive)
		{
			sortItemDialog.OnCloseButton();
			return true;
		}

		if (filterItemDialog != null && filterItemDialog.IsActive)
		{
			filterItemDialog.OnCloseButton();
			return true;
		}

		//図鑑のダイアログ
		if (sortLibraryDialog != null && sortLibraryDialog.IsActive)
		{
			sortLibraryDialog.OnCloseButton();
			return true;
		}

		if (filterLibraryDialog != null && filterLibraryDialog.IsActive)
		{
			filterLibraryDialog.OnCloseButton();
			return true;
		}

		if (filterEquipLibraryDialog != null && filterEquipLibraryDialog.IsActive)
		{
			filterEquipLibraryDialog.OnCloseButton();
			return true;
		}

		if (filterItemLibraryDialog != null && filterItemLibraryDialog.IsActive)
		{
			filterItemLibraryDialog.OnCloseButton();
			return true;
		}

		return false;
	}

	//ユニットの詳細表示
	public void SelectUnitDetail(MonsterJoin mj, bool button=true, bool view_skill=false)
	{
		// A null join, or one without master data, leaves every view unchanged.
		if (mj != null && mj.mst != null)
		{
			// Normal cards get their join before the view switch; strengthening and evolution
			// cards switch the view first and then receive the join.
			if (UtilityGame.IsCardTypeNormal(mj.mst.card_type))
			{
				//通常
				cardDetailRoot.SetMonsterJoin(mj);
				SetDetailView(DetailMode.Normal);
			}
			else if (mj.mst.card_type == (uint)ChrDefine.eCardType.STRENGTH)
			{
				//強化
				SetDetailView(DetailMode.Strengthening);
				strengtheningCardDetail.monsterJoin = mj;
			}
			else if (mj.mst.card_type == (uint)ChrDefine.eCardType.EVOLUTION)
			{
				//進化
				SetDetailView(DetailMode.Evolution);
				evolutionCardDetail.monsterJoin = mj;
			}

			// Runs for every branch, including a card type that matched none, so the button state
			// can change while the view stays as it was.
			cardDetailRoot.SetButtonVisible(button);
		}
	}

	//装備品の詳細表示
	public void SelectUnitDetail(EquipJoin ej, bool button = true, bool view_skill = false)
	{
		if (ej != null && ej.mst != null)
		{
			//通常
			cardDetailRoot.SetEquipJoin(ej);
			SetDetailView(DetailMode.Normal);

			cardDetailRoot.SetButtonVisible(button);
		}
	}

	//アイテムの詳細表示
	public void SelectUnitDetail(ItemJoin ij)
	{
		// Unlike the other overloads, this one leaves the button visibility of cardDetailRoot
		// untouched.
		if (ij != null && ij.mst != null)
		{
			//通常
			cardDetailRoot.SetItemJoin(ij);
			SetDetailView(DetailMode.Normal);
		}
	}


	#region - Prefab receive methods

	/// <summary>
	/// Each receiver keeps the telegram's gameObject, and a later telegram replaces the earlier
	/// one.
	/// </summary>
	void Attach_SortPopupPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabSortPopup = arg.gameObject;
	}

	void Attach_FiltersPopupPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabFiltersPopup = arg.gameObject;
	}

	//CardDetailRootのプレハブを受け取る
	void Attach_CardDetailRootPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCardDetailRoot = arg.gameObject;
	}

	//CardUpWindowのプレハブを受け取る
	void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCardUp = arg.gameObject;
	}

	//ListViewのプレハブを受け取る
	void Attach_ListViewPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabListView = arg.gameObject;
	}

	//CardSelectのプレハブを受け取る
	void Attach_CardSelectPrefab(VALVORIASendMessageTelegram arg)
	{
		csm = arg.gameObject;
	}

	//Cardのプレハブを受け取る
	void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabCard = arg.gameObject;
	}

	//アイコン用のアトラスを受け取る
	void Attach_Atlas(VALVORIASendMessageTelegram arg)
	{
		// A telegram without a gameObject keeps the current atlas; otherwise the field takes its
		// UIAtlas component, which may be null.
		if (arg.gameObject != null)
		{
			prefabIconAtlas = arg.gameObject.GetComponent<UIAtlas>();
		}
	}
	#endregion
	
}
