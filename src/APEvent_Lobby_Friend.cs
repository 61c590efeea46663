/*
 * Handles the friend menu in the lobby. Each selection plays the accept sound and switches the
 * lobby to the matching friend state. The two delete handlers hide this object according to flags
 * in the common master definitions.
 */
using UnityEngine;

#pragma warning disable 0108
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>
/// ロビー用ステート入力基底クラス フレンド.
/// </summary>
class APEvent_Lobby_Friend : APEvent_Lobby_ChildBase
{
	void Event_Select_List()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_FriendList));
	}

	void Event_Select_Notice()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_FriendNotice));
	}

	void Event_Select_Search()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_FriendSearch));
	}

	void Event_Select_Invite()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_FriendInvite));
	}

	void Event_DeleteReview()
	{
		if (!MstDefinesGetter.GetCommon().review_bool)
			return;

		gameObject.SetActive(false);
	}

	/// <summary>
	/// The early return keeps the object visible while friend invitations are enabled, so it is
	/// hidden only when they are disabled.
	/// </summary>
	void Event_DeleteUseInvite()
	{
		if (MstDefinesGetter.GetCommon().friend_invite_enable)
			return;

		gameObject.SetActive(false);
	}
}
