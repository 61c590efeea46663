using System;

/// <summary>
/// Contract terms window of the shop.
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_ShopContract : LLState_Lobby_ChildBase<Lobby_ShopContract>
{
	public LLState_Lobby_ShopContract(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
