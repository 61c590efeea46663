/*
 * Lobby dungeon child state for Lobby_DungeonRemuneration; adds nothing beyond its base class.
 */
using UnityEngine;

public class LLState_Lobby_DungeonRemuneration : LLState_Lobby_DungeonChildBase<Lobby_DungeonRemuneration>
{
    public LLState_Lobby_DungeonRemuneration()
    {
    }
}
