/*
 * Lobby dungeon child state for Lobby_DungeonAreaSelectPopup; adds nothing beyond its base class.
 */
using UnityEngine;

public class LLState_Lobby_DungeonAreaSelectPopup : LLState_Lobby_DungeonChildBase<Lobby_DungeonAreaSelectPopup>
{
    public LLState_Lobby_DungeonAreaSelectPopup()
    {
    }
}
