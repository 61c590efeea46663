using System;

/// <summary>
/// Twitter screen of the other menu. isInit tells whether the screen has bound the footer's back button since it was loaded.
/// </summary>
public class LLState_Lobby_OtherTwitter : LLState_Lobby_OtherChildBase<Lobby_OtherTwitter>
{
	public bool isInit = false;

	public LLState_Lobby_OtherTwitter(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	/// <summary>
	/// Each opening of the screen loaded before makes it again with its handler's statics cleared
	/// (APEvent_Lobby_OtherTwitter.Clear), so its Awake puts in a friend invite's text (twitter_message_uid set) or the
	/// default wording, and hands the saved sign-in to the new Twitter caller.
	/// </summary>
	public override void callActive()
	{
		if (location_instance != null)
		{
			APEvent_Lobby_OtherTwitter.Clear();
			RemoveLocation();
			isInit = false;
			BackGroundFrame.additive_state = this;
		}
		base.callActive();
	}
}
