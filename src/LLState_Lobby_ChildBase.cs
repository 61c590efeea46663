/// <summary>
/// A screen state inside a lobby screen (a sub-state of a lobby state).
/// </summary>
public class LLState_Lobby_ChildBase<T> : LLState_Lobby_Base<T> where T : class
{
	public LLState_Lobby_ChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	/// <summary>Sends the screen's own back (its handler's Event_Select_Back); false where the screen has no handler.</summary>
	protected bool SelectHandlerBack()
	{
		APEvent_Lobby_ChildBase[] handlers = location_instance != null ? location_instance.GetComponentsInChildren<APEvent_Lobby_ChildBase>() : new APEvent_Lobby_ChildBase[0];
		if (handlers.Length == 0) return false;
		handlers[0].SendMessage("Event_Select_Back");
		return true;
	}
}
