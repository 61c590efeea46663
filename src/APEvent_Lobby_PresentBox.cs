/*
 * Present box screen: going back plays the cancel sound, clears the navi character's load-cancel
 * flag and returns to the home screen.
 */
using UnityEngine;

/// <summary>
/// プレゼントボックス
/// </summary>
internal class APEvent_Lobby_PresentBox : APEvent_Lobby_ChildBase
{
    protected override System.Type backState()
    {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		NaviCharacterController.CharaLoadCancel     = false;
		return typeof(LLState_Lobby_Home);
    }

	/// <summary>
	/// 戻る
	/// </summary>
	protected void Event_Select_Back()
	{
		base.Event_Select_Back();
	}
}
