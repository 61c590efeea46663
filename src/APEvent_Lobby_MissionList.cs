/*
 * Mission list screen: going back plays the cancel sound, clears the navi character's load-cancel
 * flag and returns home.
 */
using UnityEngine;

/// <summary>
/// ミッション
/// </summary>
internal class APEvent_Lobby_MissionList : APEvent_Lobby_ChildBase
{
	protected override System.Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		NaviCharacterController.CharaLoadCancel     = false;
		return typeof(LLState_Lobby_Home);
	}
}
