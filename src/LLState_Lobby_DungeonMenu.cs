/*
 * Lobby dungeon child state for Lobby_DungeonMenu; adds nothing beyond its base class.
 */
using UnityEngine;

public class LLState_Lobby_DungeonMenu : LLState_Lobby_DungeonChildBase<Lobby_DungeonMenu>
{
    public LLState_Lobby_DungeonMenu()
    {
    }
}
