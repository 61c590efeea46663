/// <summary>
/// A screen state inside a lobby screen (a sub-state of a lobby state).
/// </summary>
public class LLState_Lobby_ChildBase<T> : LLState_Lobby_Base<T> where T : class
{
	public LLState_Lobby_ChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
