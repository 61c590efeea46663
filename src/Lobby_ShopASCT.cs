using UnityEngine;

/// <summary>
/// Legal page of the shop: its web view shows the page, its close button removes it.
/// </summary>
public class Lobby_ShopASCT : Lobby_Basic<Lobby_ShopASCT>
{
	void Event_Select_Close()
	{
		state.RemoveLocation();
	}
}
