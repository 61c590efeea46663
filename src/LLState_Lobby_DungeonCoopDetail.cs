/*
 * Lobby dungeon child state for Lobby_DungeonCoopDetail; adds nothing beyond its base class.
 */
using UnityEngine;

public class LLState_Lobby_DungeonCoopDetail : LLState_Lobby_DungeonChildBase<Lobby_DungeonCoopDetail>
{
    public LLState_Lobby_DungeonCoopDetail()
    {
    }
}
