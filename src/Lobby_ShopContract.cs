using UnityEngine;

/// <summary>
/// Legal page of the shop: its web view shows the page, its close button removes it.
/// </summary>
public class Lobby_ShopContract : Lobby_Basic<Lobby_ShopContract>
{
	void Event_Select_Close()
	{
		state.RemoveLocation();
	}
}
