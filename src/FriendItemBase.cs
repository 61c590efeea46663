using UnityEngine;

/// <summary>
/// One row of a friend list (friends, pending requests, quest helpers): the player's name, level
/// and last play, and the leader card. SetFriendData keeps the row's player in _frienddata and
/// shows it; a row of a pending request also shows its accept and refuse buttons.
/// </summary>
public class FriendItemBase : UIControllBase
{
	protected FriendData _frienddata;
	protected UICardControll uiCardControll;

	private UILabel Label_name;
	private UILabel Label_level;
	private UILabel Label_login;
	private GameObject btn_accept;
	private GameObject btn_refuse;

	/// <summary>The player the row shows.</summary>
	public FriendData frienddata { get { return _frienddata; } }
	/// <summary>Told when the leader card is tapped.</summary>
	public System.Action<FriendItemBase> onSelect;
	/// <summary>Told the answer to a pending request: 1 accept, 0 refuse.</summary>
	public System.Action<FriendItemBase, int> onReply;

	protected override void awakeControll()
	{
		Label_name = getWidget<UILabel>("name");
		Label_level = getWidget<UILabel>("level");
		Label_login = getWidget<UILabel>("login");
		UIButton accept = getWidgetContainer<UIButton>("btn_accept");
		UIButton refuse = getWidgetContainer<UIButton>("btn_refuse");
		btn_accept = accept != null ? accept.gameObject : null;
		btn_refuse = refuse != null ? refuse.gameObject : null;
		if (btn_accept != null) AddEventTrigger(btn_accept, this, "OnAccept", "onClick");
		if (btn_refuse != null) AddEventTrigger(btn_refuse, this, "OnRefuse", "onClick");
	}

	/// <summary>The leader card of the row: a copy of the card prefab under the row's "UI_parts_card" part, or that part itself.</summary>
	public void CreateIcon(GameObject prefabCard)
	{
		if (uiCardControll != null)
		{
			return;
		}
		Transform card = findTransform("UI_parts_card");
		if (prefabCard != null)
		{
			GameObject obj = Object.Instantiate(prefabCard) as GameObject;
			SetParent(obj, card != null ? card : transform);
			card = obj.transform;
		}
		if (card == null)
		{
			return;
		}
		uiCardControll = card.gameObject.AddComponent<UICardControll>();
		uiCardControll.SetViewMode(UICardControll.ViewMode.Normal);
		uiCardControll.SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
	}

	/// <summary>Shows the player; isRequest shows the accept and refuse buttons of a pending request.</summary>
	public void SetFriendData(FriendData data, bool isRequest)
	{
		_frienddata = data;
		QuestCooper player = data as QuestCooper;
		if (player != null)
		{
			if (Label_name != null) Label_name.text = player.nickname;
			if (Label_level != null) Label_level.text = player.level.ToString();
			if (Label_login != null) Label_login.text = player.timeAgoString;
			if (uiCardControll != null) uiCardControll.monsterJoin = new MonsterJoin() { mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(player.inventoryLeader.mstId), trn = player.inventoryLeader };
		}
		if (btn_accept != null) NGUITools.SetActive(btn_accept, isRequest);
		if (btn_refuse != null) NGUITools.SetActive(btn_refuse, isRequest);
	}

	/// <summary>A tap on the leader card.</summary>
	protected virtual void OnCardClick(UICardControll ucc)
	{
		if (onSelect != null) onSelect(this);
	}

	/// <summary>A long press on the leader card.</summary>
	protected virtual void OnCardLongPress(UICardControll ucc)
	{
	}

	void OnAccept()
	{
		if (onReply != null) onReply(this, 1);
	}

	void OnRefuse()
	{
		if (onReply != null) onReply(this, 0);
	}
}
