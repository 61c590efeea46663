using System.Linq;
using UnityEngine;

/// <summary>
/// The friend notice screen (Lobby_FriendNotice): the requests received (GetFriendList,
/// friend_status 2), one row each with accept and refuse (ReplyRequestFriend). An answered request
/// leaves the list (the friend screen fetches its list again on its next visit); a reply the server
/// refuses shows its status.
/// </summary>
public class FriendNotice : FriendListBase<FriendItemBase>
{
	private LoadJsons_GetFriendList ljGetFriendList;
	private LoadJsons_ReplyRequestFriend ljReply;
	private UILabel Label_message;

	protected override void awakeControll()
	{
		base.awakeControll();
		Label_message = getWidget<UILabel>("message");
		Reload();
	}

	/// <summary>Fetches the requests received.</summary>
	private void Reload()
	{
		if (ljGetFriendList != null) Destroy(ljGetFriendList);
		ljGetFriendList = gameObject.AddComponent<LoadJsons_GetFriendList>();
		ljGetFriendList.friend_status = 2;
		ljGetFriendList.update_flag = 1;
		ljGetFriendList.onFinish = SetRequests;
	}

	private void SetRequests(GetFriendList value)
	{
		QuestCooper[] requests = (value != null && value.list != null) ? value.list : new QuestCooper[0];
		if (Label_num != null) Label_num.text = requests.Length.ToString();
		CreateListItem(requests.Length);
		for (int i = 0; i < items.Count; i++) {
			NGUITools.SetActive(items[i].gameObject, i < requests.Length);
			if (i < requests.Length) {
				items[i].SetFriendData(requests[i], true);
				items[i].onReply = Reply;
			}
		}
	}

	/// <summary>Answers the row's request (consent 1 accept, 0 refuse).</summary>
	private void Reply(FriendItemBase item, int consent)
	{
		QuestCooper player = item.frienddata as QuestCooper;
		if (player == null || ljReply != null) return;
		SystemBase<AudioManager2>.Instance.ReqSE(consent == 1 ? "se_Accept" : "se_Cancel");
		ljReply = gameObject.AddComponent<LoadJsons_ReplyRequestFriend>();
		ljReply.gameuser_id = player.gameuserId;
		ljReply.consent = consent;
		ljReply.onRegistFailure = status => SetMessage("status_" + status);
		ljReply.onFinish = loader => {
			if (loader.response_container.data_status == 0) {
				SetMessage(consent == 1 ? "accepted" : "refused");
			}
			Destroy(ljReply);
			ljReply = null;
			Reload();
		};
	}

	private void SetMessage(string index)
	{
		if (Label_message != null) Label_message.text = Messages.get(transform, "FriendNotice." + index);
	}
}
