using System;

/// <summary>
/// Window over the lobby that shows the page a "landing" banner points to.
/// </summary>
public class LLState_BannerLanding : LLState_Base<BannerLanding>
{
	public string URL;

	public LLState_BannerLanding(string url)
	{
		URL = url;
	}
}
