using System;

/// <summary>
/// The login notice screen (news shown after login); the action runs once it has been closed.
/// </summary>
public class LLState_LoginNotice : LLState_Base<LoginNotice>
{
	Action closed;

	public LLState_LoginNotice(Action action = null)
	{
		closed = action;
	}

	public override void Close()
	{
		base.Close();
		Action a = closed;
		closed = null;
		if (a != null) a();
	}

	public override void OnBackButton()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
}
