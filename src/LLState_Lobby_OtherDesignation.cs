using System;

/// <summary>
/// Title (honour) screen opened from the profile. Raising isReset makes ProfileDesignation take
/// the saved titles again: each opening raises it, so picks left unsaved are dropped. ProfileDesignation
/// watches onBackKey: back closes an open title pop-up, else goes back to the profile.
/// </summary>
public class LLState_Lobby_OtherDesignation : LLState_Lobby_OtherChildBase<Lobby_OtherDesignation>
{
	public bool isReset = false;

	public LLState_Lobby_OtherDesignation(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void callActive()
	{
		isReset = true;
		base.callActive();
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
