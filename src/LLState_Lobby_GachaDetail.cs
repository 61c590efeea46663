using System;

/// <summary>
/// Detail window of a gacha: shows the page URL over the gacha screen, and the prizes of the page
/// the gacha screen shows. Closing it removes it, so the gacha screen takes draws again.
/// </summary>
public class LLState_Lobby_GachaDetail : LLState_Lobby_ChildBase<Lobby_GachaDetail>
{
	public string URL;

	public LLState_Lobby_GachaDetail(string url) : base(true)
	{
		URL = url;
		callback = () => LocationEntityBase<Lobby_GachaDetail>.getInstance().OnLoaded += ShowPrizes;
	}

	void ShowPrizes()
	{
		GachaTopDetail detail = location_instance != null ? location_instance.GetComponentInChildren<GachaTopDetail>(true) : null;
		GachaTopMenu menu = GachaTopMenu.getInstance();
		if (detail != null && menu != null) {
			detail.SetParam(menu.GetComponent<GachaTopItem>().PageData);
		}
	}

	public override void callNonActive()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}
}
