using System;
using System.Linq;

/// <summary>
/// Handler of the ID issue screen (data transfer): shows the ID that the server issued to the
/// account (the owner profile's userUidD12, the ID the title shows), which the player takes the
/// data over with; back returns to the other menu.
/// </summary>
class APEvent_Lobby_OtherIdIssued : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Other);
	}

	bool bindBack;

	/// <summary>
	/// Each time the screen shows: the ID is shown, and the footer's back is taken on the next
	/// frame (the screen change that shows it drops the back button's target when it ends).
	/// </summary>
	void OnEnable()
	{
		bindBack = true;
		UILabel id = GetComponentsInChildren<UILabel>(true).FirstOrDefault(l => l.name == "user_id_text");
		if (id != null)
		{
			id.text = ParameterUserProfile.OwnerProfile.userUidD12;
		}
	}

	void Update()
	{
		if (bindBack)
		{
			LobbyFooterPartsController.SetBackBtnMethod(gameObject, "Event_Select_Back");
			bindBack = false;
		}
	}
}
