using UnityEngine;

/// <summary>
/// The card box: the owned monsters and equipment, one list a tab of the top menu ("tub_01", "tub_02"); a tap
/// on a card opens its detail (CardDetailRoot), whose favourite toggle locks the card; back (the footer's or
/// the device's) closes the detail, then leaves for the monster menu.
/// </summary>
public class MonsterCardBox : MonsterMenuRoot
{
	private TrnMonsterListBase unitList;
	private TrnEquipListBase equipList;
	private LLState_Lobby_MonsterCardBox lobbyclass;
	private bool isEquip;

	private bool IsReady
	{
		get { return prefabListView && prefabCard && prefabCardDetailRoot && prefabCardUp; }
	}

	private void InitList()
	{
		GameObject obj = Instantiate(prefabListView) as GameObject;
		SetParent(obj, transform.parent);
		obj.name = "MonsterList";
		unitList = obj.AddComponent<TrnMonsterListBase>();
		unitList.detailReceiver = this;
		unitList.CreateList(prefabCard);

		obj = Instantiate(prefabListView) as GameObject;
		SetParent(obj, transform.parent);
		obj.name = "EquipList";
		equipList = obj.AddComponent<TrnEquipListBase>();
		equipList.detailReceiver = this;
		equipList.CreateList(prefabCard);

		cardDetailRoot = prefabCardDetailRoot.GetComponent<CardDetailRoot>();
		cardDetailRoot.InitObjects(false, true);
		obj = Instantiate(prefabCardUp) as GameObject;
		SetParent(obj, transform);
		cardUpWindow = obj.AddComponent<CardUpWindow>();
		cardUpWindow.SetView(false);
		cardDetailRoot.SetCardUpWindow(cardUpWindow);
		cardDetailRoot.SetBackButtonMethod(gameObject, "OnBackButton");

		Transform tub = FindInScreen("tub_01");
		if (tub != null) AddEventTrigger(tub.gameObject, this, "OnTub01");
		tub = FindInScreen("tub_02");
		if (tub != null) AddEventTrigger(tub.gameObject, this, "OnTub02");
		ShowList(false);
	}

	private Transform FindInScreen(string name)
	{
		return findTransform(transform.parent.gameObject, name);
	}

	private void ShowList(bool equip)
	{
		isEquip = equip;
		NGUITools.SetActive(unitList.gameObject, !equip);
		NGUITools.SetActive(equipList.gameObject, equip);
		cardDetailRoot.SetView(false);
		LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnBackButton");
	}

	void OnTub01()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		unitList.UpdateList();
		ShowList(false);
	}

	void OnTub02()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		equipList.UpdateList();
		ShowList(true);
	}

	protected override void SetDetailView(DetailMode mode)
	{
		NGUITools.SetActive(unitList.gameObject, false);
		NGUITools.SetActive(equipList.gameObject, false);
		cardDetailRoot.SetView(true);
		LobbyFooterPartsController.SetBackBtnMethod(gameObject, "OnBackButton");
	}

	void OnBackButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		if (cardDetailRoot != null && cardDetailRoot.gameObject.activeSelf)
		{
			// The favourite may have changed: the list, shown again, shows the card again.
			ShowList(isEquip);
			if (isEquip) equipList.UpdateCardFavorite(); else unitList.UpdateCardFavorite();
			return;
		}
		SendMessage("Event_Select_Back");
	}

	/// <summary>Shown again (another visit): the lists and the tabs' counts show the cards owned now.</summary>
	void OnEnable()
	{
		if (unitList == null) return;
		unitList.UpdateList();
		equipList.UpdateList();
		FindInScreen("top_menu").GetComponent<TrnMonsterListTopMenuBase>().UpdatePossessNum();
	}

	protected override void awakeControll()
	{
		gameObject.AddComponent<APEvent_Lobby_MonsterCardBox>();
	}

	protected override void updateControll()
	{
		if (unitList == null && IsReady)
		{
			InitList();
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MonsterCardBox>();
		}
		if (lobbyclass != null && lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			if (!BackAllDialog())
			{
				OnBackButton();
			}
		}
	}
}
