/*
 * Friend-invite screen: going back plays the cancel sound and returns to the friend menu, and the
 * tweet action sends a user ID on to the other-Twitter screen.
 */
using UnityEngine;

internal class APEvent_Lobby_FriendInvite : APEvent_Lobby_ChildBase
{
	protected override System.Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Friend);
	}
	
	/// <summary>
	/// 対象IDに対するツイート画面への遷移を行う
	/// </summary>
	public void Event_Tweet_process(string uid)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// The user ID and the origin flag go through static fields on the Twitter screen's class,
		// not as arguments.
		APEvent_Lobby_OtherTwitter.twitter_message_uid = uid;
		APEvent_Lobby_OtherTwitter.from_friendinvite = true;
		changeState(typeof(LLState_Lobby_OtherTwitter));
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_OtherTwitter));
	}
}
