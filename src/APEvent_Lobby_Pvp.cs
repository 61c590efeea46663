/// <summary>
/// Handler of the PvP district screen (location Lobby_Pvp); PvpQuestRoot adds it and works the
/// screen itself.
/// </summary>
public class APEvent_Lobby_Pvp : APEvent_Lobby_ChildBase
{
}
