using System;

/// <summary>
/// Handler of the title screen (its location and ProfileDesignation's object): back to the profile.
/// </summary>
public class APEvent_Lobby_OtherDesignation : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_OtherProfile);
	}
}
