using UnityEngine;

/// <summary>
/// The friend search screen (Lobby_FriendSearch): the ID typed in "input_id" is looked up
/// (FindFriend); the player found is shown with a request button (RequestFriend). An empty ID, an
/// unknown one and each refused request (friend_max, already_friend, already_request) show their
/// message.
/// </summary>
public class FriendSearch : UIControllBase
{
	private UIInput input_id;
	private UILabel Label_message;
	private GameObject result;
	private FindFriendData found;
	private LoadJsons_FindFriend ljFind;
	private LoadJsons_RequestFriend ljRequest;

	protected override void awakeControll()
	{
		input_id = GetComponentInChildren<UIInput>(true);
		Label_message = getWidget<UILabel>("message");
		Transform t = findTransform("result");
		result = t != null ? t.gameObject : null;
		UIButton search = getWidgetContainer<UIButton>("btn_search");
		if (search != null) AddEventTrigger(search.gameObject, this, "OnSearch", "onClick");
		UIButton request = getWidgetContainer<UIButton>("btn_request");
		if (request != null) AddEventTrigger(request.gameObject, this, "OnRequest", "onClick");
		ShowResult(null);
	}

	private void OnSearch()
	{
		string id = input_id != null ? input_id.value.Trim() : string.Empty;
		ShowResult(null);
		if (id.Length == 0) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_CannotClick");
			SetMessage("empty");
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		SetMessage(null);
		if (ljFind != null) Destroy(ljFind);
		ljFind = gameObject.AddComponent<LoadJsons_FindFriend>();
		ljFind.gameuser_id = id;
		ljFind.onFinish = ShowResult;
		ljFind.onDataStatus = status => SetMessage("status_" + status);
	}

	private void OnRequest()
	{
		if (found == null || ljRequest != null) return;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		ljRequest = gameObject.AddComponent<LoadJsons_RequestFriend>();
		ljRequest.gameuser_id = found.gameuserId;
		ljRequest.onDataStatus = status => SetMessage("status_" + status);
		ljRequest.onFinish = () => {
			if (ljRequest.response_container.data_status == 0) SetMessage("sent");
			Destroy(ljRequest);
			ljRequest = null;
		};
		ljRequest.onError = () => ljRequest = null;
	}

	/// <summary>The player found (name, level, leader card's level), or none.</summary>
	private void ShowResult(FindFriendData data)
	{
		found = data;
		if (result == null) return;
		NGUITools.SetActive(result, data != null);
		if (data == null) return;
		getWidget<UILabel>("name").text = data.nickname;
		getWidget<UILabel>("level").text = data.level.ToString();
	}

	private void SetMessage(string index)
	{
		if (Label_message != null) Label_message.text = index == null ? string.Empty : Messages.get(transform, "FriendSearch." + index);
	}
}
