using System;

/// <summary>
/// Profile screen of the other menu. Clearing isReload makes ProfileTop fetch the titles again.
/// Back closes the navigator choice while it is open, else goes back as the other pages do.
/// </summary>
public class LLState_Lobby_OtherProfile : LLState_Lobby_OtherChildBase<Lobby_OtherProfile>
{
	public bool isReload = false;

	public LLState_Lobby_OtherProfile(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		if (NaviCharaDialogControll.getInstance() != null) NaviCharaDialogControll.getInstance().OnBackButton();
		else base.OnBackButton();
	}
}
