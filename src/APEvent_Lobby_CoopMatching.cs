/// <summary>
/// Handler of the coop matching screen (location Lobby_CoopMatching). objectType names the parts the screen registers in its
/// listObject; the screen's parts give their own names.
/// </summary>
public class APEvent_Lobby_CoopMatching : APEvent_Lobby_ChildBase
{
	public enum objectType
	{
	}

	/// <summary>The coop quests (loaded with this screen) are listed: the coop menu opens.</summary>
	void Event_Select_Menu()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_CoopMenu));
	}
}
