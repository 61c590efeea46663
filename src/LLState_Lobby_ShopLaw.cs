using System;

/// <summary>
/// Legal notice window of the shop (its law page).
/// Added straight as an additive state, so it is shown as soon as it is loaded.
/// </summary>
public class LLState_Lobby_ShopLaw : LLState_Lobby_ChildBase<Lobby_ShopLaw>
{
	public LLState_Lobby_ShopLaw(bool startup_setactive = true) : base(startup_setactive)
	{
	}
}
