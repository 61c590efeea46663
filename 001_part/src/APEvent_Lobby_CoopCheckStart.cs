/// <summary>
/// Handler of the coop start check (location Lobby_CoopCheckStart), where the matched members
/// confirm before the quest. objectType names the parts the screen registers in its listObject.
/// </summary>
public class APEvent_Lobby_CoopCheckStart : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}

	/// <summary>
	/// Leaves the start check for the coop sub-quest list it was opened from.
	/// </summary>
	public static void GoBackPrevState()
	{
		changeState(typeof(LLState_Lobby_CoopSubMenu));
	}
}
