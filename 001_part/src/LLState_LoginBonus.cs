using System;

/// <summary>
/// The daily login bonus sheet, shown over the lobby after login: its location (LoginBonus) gets
/// today's sheet from the server (GetLoginBonus, which stamps the day); closing it shows the event
/// bonus sheet when there is one (LLState_LoginEventBonus).
/// </summary>
public class LLState_LoginBonus : LLState_Base<LoginBonus>
{
	/// <summary>Closes the sheet that is up: the daily one goes on to the event one.</summary>
	public static void Close_Bonus()
	{
		BackGroundFrame frame = LocationEntityBase<BackGroundFrame>.getInstance();
		LLState_LoginEventBonus ev = frame.getAdditionStateInstance<LLState_LoginEventBonus>();
		if (ev != null) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(ev);
			return;
		}
		LLState_LoginBonus daily = frame.getAdditionStateInstance<LLState_LoginBonus>();
		if (daily != null) {
			LocationEntityBase<BackGroundFrame>.RemoveLocation(daily);
			BackGroundFrame.additive_state = new LLState_LoginEventBonus();
		}
	}

	public override void OnBackButton()
	{
		Close_Bonus();
	}
}

/// <summary>The event login bonus sheet (location LoginEventBonus, API GetEventLoginBonus).</summary>
public class LLState_LoginEventBonus : LLState_Base<LoginEventBonus>
{
	public override void OnBackButton()
	{
		LLState_LoginBonus.Close_Bonus();
	}
}
