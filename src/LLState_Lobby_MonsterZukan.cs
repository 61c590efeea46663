using System;

/// <summary>
/// Library (Zukan) screen inside the monster menu. The device's back is the lobby's back button (an open card
/// detail binds it to its close); leaving closes an open detail.
/// </summary>
public class LLState_Lobby_MonsterZukan : LLState_Lobby_ChildBase<Lobby_MonsterZukan>
{
	public LLState_Lobby_MonsterZukan(bool startup_setactive = false) : base(startup_setactive)
	{
	}

	public override void OnBackButton()
	{
		APEvent_Lobby.requestBackButton();
	}

	public override void callNonActive()
	{
		MonsterZukanDetail detail = location_instance != null ? location_instance.GetComponentInChildren<MonsterZukanDetail>() : null;
		if (detail != null) detail.Close();
		base.callNonActive();
	}
}
