/*
 * Friend-search screen: going back plays the cancel sound and returns to the friend menu. The
 * friend-request dialog's yes and no buttons forward to that dialog's static handlers.
 */
using UnityEngine;

internal class APEvent_Lobby_FriendSearch : APEvent_Lobby_ChildBase
{
	protected override System.Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Friend);
	}

	/// <summary>
	/// フレンドリクエスト（OK）
	/// </summary>
	public void Event_FriendRequestDialog_Yes()
	{
		FriendRequestDialogController.FriendRequestActionYes();
	}

	/// <summary>
	/// フレンドリクエスト（NG）
	/// </summary>
	public void Event_FriendRequestDialog_No()
	{
		FriendRequestDialogController.FriendRequestActionNo();
	}
}
