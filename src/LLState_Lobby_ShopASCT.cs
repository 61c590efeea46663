using System;

/// <summary>
/// Legal notice window (act on specified commercial transactions) of the shop.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_ShopASCT : LLState_Lobby_ChildBase<Lobby_ShopASCT>
{
	public LLState_Lobby_ShopASCT(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
