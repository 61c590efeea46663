/*
 * Lobby co-op child state for Lobby_CoopMenu; adds nothing beyond its base class.
 */
using UnityEngine;

public class LLState_Lobby_CoopMenu : LLState_Lobby_CoopChildBase<Lobby_CoopMenu>
{
    public LLState_Lobby_CoopMenu()
    {
    }
}
