using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The friend list screen (Lobby_FriendList): the friends the friend screen fetched
/// (LLState_Lobby_Friend.friendList) as "n/max" and one row each, in the order of the sort chosen
/// in the sort dialog (last play, or the leader card's level, attribute, hit points, attack). A tap
/// on a friend's leader card opens its detail, where the mock battle starts.
/// </summary>
public class FriendList : FriendListBase<FriendItemBase>
{
	private GetFriendList shown;
	private List<QuestCooper> friends = new List<QuestCooper>();

	protected override void awakeControll()
	{
		base.awakeControll();
		prefabDetail = template("detail");
		prefabSortDialog = template("sort_dialog");
	}

	/// <summary>A hidden part of the view that stands for a prefab: copies of it are made.</summary>
	private GameObject template(string name)
	{
		Transform t = findTransform(name);
		if (t == null) return null;
		NGUITools.SetActive(t.gameObject, false);
		return t.gameObject;
	}

	/// <summary>A copy of the template, made while it is active so the copy wakes up.</summary>
	private T fromTemplate<T>(GameObject prefab, System.Func<T> create)
	{
		NGUITools.SetActive(prefab, true);
		T made = create();
		NGUITools.SetActive(prefab, false);
		return made;
	}

	protected override void updateControll()
	{
		LLState_Lobby_Friend state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Friend>();
		if (state == null || state.friendList == null || state.friendList == shown) return;
		shown = state.friendList;
		if (Label_num != null) Label_num.text = string.Format("{0}/{1}", shown.friendNum, ParameterUserProfile.OwnerProfile.maxFriend);
		CreateListItem((shown.list ?? new QuestCooper[0]).Length);
		SortList();
		SettingList();
	}

	private static TrnMonster leader(QuestCooper f)
	{
		return f.inventoryLeader ?? new TrnMonster();
	}

	/// <summary>Last play keeps the server's order (last play first); the others put the highest first, attribute in its order.</summary>
	protected override void SortList()
	{
		IEnumerable<QuestCooper> all = shown.list ?? new QuestCooper[0];
		switch (nowSortType) {
		case FriendSortType.UnitLevel: all = all.OrderByDescending(f => leader(f).level); break;
		case FriendSortType.UnitAttribute: all = all.OrderBy(f => leader(f).chara_element); break;
		case FriendSortType.UnitHP: all = all.OrderByDescending(f => leader(f).hitPoint); break;
		case FriendSortType.UnitAttack: all = all.OrderByDescending(f => leader(f).attack); break;
		}
		friends = all.ToList();
	}

	protected override void SettingList()
	{
		for (int i = 0; i < items.Count; i++) {
			NGUITools.SetActive(items[i].gameObject, i < friends.Count);
			if (i < friends.Count) {
				items[i].SetFriendData(friends[i], false);
				items[i].onSelect = OnSelectFriend;
			}
		}
	}

	private void OnSortButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		if (sortDialog == null && IsReadyDialogPrefab) {
			sortDialog = fromTemplate(prefabSortDialog, () => FriendSortDialog.CreateDialog(prefabSortDialog, buttonTexts));
			SetParent(sortDialog.gameObject, transform.parent);
		}
		if (sortDialog != null) sortDialog.OpenDialog(gameObject, (int)nowSortType, "Sort");
	}

	private void OnSelectFriend(FriendItemBase item)
	{
		QuestCooper friend = item.frienddata as QuestCooper;
		if (friend == null || !IsReadyDetailPrefab) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		FriendUnitDetail detail = fromTemplate(prefabDetail, () => CreateDetail(friend.inventoryLeader));
		detail.friend = friend;
	}
}
