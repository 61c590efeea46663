/// <summary>
/// Window that opens the page a "landing" banner points to (LLState_BannerLanding); its close
/// button closes it.
/// </summary>
public class BannerLanding : LocationDefault<BannerLanding>
{
	void Event_Select_Close()
	{
		state.callNonActive();
	}
}
