using System;

/// <summary>
/// Home screen of the lobby, loaded first (LLState_Lobby.awake_states). The present box and the
/// mission list open inside it.
/// </summary>
public class LLState_Lobby_Home : LLState_Lobby_Base<Lobby_Home>
{
	ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_PresentBox(),
		new LLState_Lobby_MissionList(),
	};

	/// <summary>
	/// Raised each time home is shown; HomeBannerController rebuilds the banners and clears it.
	/// </summary>
	public bool resetBanner = true;

	public LLState_Lobby_Home(bool startup_setactive = false) : base(startup_setactive)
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

	public override void callActive()
	{
		resetBanner = true;
		base.callActive();
	}
}
