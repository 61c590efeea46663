using System;

/// <summary>
/// Queued work that runs an action.
/// </summary>
public class QueEntity_Default : IQueEntity
{
	Action action;

	public QueEntity_Default(Action action)
	{
		this.action = action;
	}

	public void Execute()
	{
		if (action != null) action();
	}
}
