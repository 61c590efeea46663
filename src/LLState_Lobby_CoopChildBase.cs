/// <summary>
/// A screen inside the coop screen (LLState_Lobby_Coop): shown when that state switches to it. Back takes the step of the
/// screens' Back_button (APEvent_Lobby_Coop.StaticEvent_Select_Prev).
/// </summary>
public class LLState_Lobby_CoopChildBase<T> : LLState_Lobby_ChildBase<T> where T : class
{
	public LLState_Lobby_CoopChildBase(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		APEvent_Lobby_Coop.StaticEvent_Select_Prev();
	}
}
