using System;
using UnityEngine;

/// <summary>
/// ID issue screen state (data transfer): shows the ID the account takes over with.
/// </summary>
public class LLState_Lobby_OtherIdIssued : LLState_Lobby_OtherChildBase<Lobby_OtherIdIssued>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LLState_Lobby_OtherIdIssued(bool startup_setactive = false)
        : base(startup_setactive)
    {
    }
}
