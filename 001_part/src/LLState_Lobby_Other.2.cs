using System;

/// <summary>
/// Other menu of the lobby footer; the profile, settings, serial code (campaign list and input),
/// social, Twitter, inquiry and name change screens open inside it.
/// </summary>
public class LLState_Lobby_Other : LLState_Lobby_Base<Lobby_Other>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_OtherProfile(),
		new LLState_Lobby_OtherSettings(),
		new LLState_Lobby_OtherSerial(),
		new LLState_Lobby_OtherSerialInput(),
		new LLState_Lobby_OtherSocial(),
		new LLState_Lobby_OtherTwitter(),
		new LLState_Lobby_OtherInquiry(),
		new LLState_Lobby_OtherNameModify(),
	};

	public LLState_Lobby_Other(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override ILocationLoaderOnState[] subStateArray() { return states; }
	public override void changeSubState(Type t) { changeLobbyState(t); }

	/// <summary>
	/// A sub-screen not yet loaded is added when it is the target; the target is shown and the
	/// other shown sub-screens are hidden. A type that is none of them hides them all.
	/// </summary>
	public void changeLobbyState(Type t)
	{
		foreach (var state in states)
		{
			if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == null && state.GetType() == t)
			{
				BackGroundFrame.additive_state = state;
			}
			if (state.GetType() == t)
			{
				state.callActive();
			}
			else if (state.isActive())
			{
				state.callNonActive();
			}
		}
	}

	/// <summary>
	/// Nothing on this screen watches onBackKey: back returns home as the footer's back does.
	/// </summary>
	public override void OnBackButton()
	{
		APEvent_Lobby.requestBackButton();
	}
}
