/// <summary>
/// The current selection of the quest screen; Lobby_Dungeon makes a fresh one each time it loads.
/// </summary>
public class LobbyDungeonCurrent
{
}
