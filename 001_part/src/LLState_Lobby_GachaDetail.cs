using System;

/// <summary>
/// Detail window of a gacha: shows the page URL over the gacha screen.
/// </summary>
public class LLState_Lobby_GachaDetail : LLState_Lobby_ChildBase<Lobby_GachaDetail>
{
	public string URL;

	public LLState_Lobby_GachaDetail(string url) : base(true)
	{
		URL = url;
	}
}
