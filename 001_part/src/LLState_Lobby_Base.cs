using System;

/// <summary>
/// A lobby screen state: its screen is shown at start only when startup_setactive is true, else
/// it waits for callActive. onBackKey tells the screen the back key was pressed.
/// </summary>
public class LLState_Lobby_Base<T> : LLState_Base<T> where T : class
{
	public bool onBackKey { get; set; }

	public LLState_Lobby_Base(bool startup_setactive = false)
	{
		setactive = startup_setactive;
	}

	/// <summary>
	/// A sub-screen not yet loaded is added when it is the target; the target is shown and the
	/// other shown sub-screens are hidden. A type that is none of them hides them all.
	/// </summary>
	public override void changeSubState(Type t)
	{
		foreach (var state in subStateArray())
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
}
