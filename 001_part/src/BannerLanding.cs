/// <summary>
/// Window that opens the page a "landing" banner points to (LLState_BannerLanding).
/// </summary>
public class BannerLanding : LocationDefault<BannerLanding>
{
}
