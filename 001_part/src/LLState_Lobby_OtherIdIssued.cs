using System;
using UnityEngine;

/// <summary>
/// ID issue screen state (data transfer): shows the ID the account takes over with.
/// </summary>
public class LLState_Lobby_OtherIdIssued : LLState_Lobby_ChildBase<Lobby_OtherIdIssued>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherIdIssued(bool startup_setactive = false)
        : base(startup_setactive)
    {
    }

    /// <summary>Back does what the footer's back does here: the menu again.</summary>
    public override void OnBackButton()
    {
        APEvent_Lobby.requestBackButton();
    }
}
