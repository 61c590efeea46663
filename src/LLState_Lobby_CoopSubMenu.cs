/*
 * Lobby co-op child state for Lobby_CoopSubMenu; adds nothing beyond its base class.
 */
using UnityEngine;

public class LLState_Lobby_CoopSubMenu : LLState_Lobby_CoopChildBase<Lobby_CoopSubMenu>
{
    public LLState_Lobby_CoopSubMenu()
    {
    }
}
