/*
 * Friend-notice screen: going back plays the cancel sound and returns to the friend menu, and the
 * skill dialog OK forwards to its close method.
 */
using UnityEngine;

internal class APEvent_Lobby_FriendNotice : APEvent_Lobby_ChildBase
{
	protected override System.Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Friend);
	}

	/// <summary>
	/// スキルダイアログ（OK）
	/// </summary>
	public void Event_SkillDialog_OK()
	{
        CardDetailSkillDialog.CardDetailSkillActionClose();
	}
}
