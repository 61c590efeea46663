/// <summary>
/// Matching screen of the coop quests.
/// </summary>
public class LLState_Lobby_CoopMatching : LLState_Lobby_CoopChildBase<Lobby_CoopMatching>
{
	public LLState_Lobby_CoopMatching(bool startup_setactive = false) : base(startup_setactive)
	{
	}
}
