using System;

/// <summary>
/// The maintenance notice; closing it (back key or its close button) runs the action, which
/// returns to the boot.
/// </summary>
public class LLState_ServerMaintenance : LLState_Base<ServerMaintenance>
{
	Action action;

	public LLState_ServerMaintenance(Action action = null)
	{
		this.action = action;
	}

	public override void OnBackButton()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
		if (action != null) action();
	}
}
