/// <summary>
/// Loads the hint table (LobbyOtherHint) of the other menu.
/// </summary>
public class LoadJsons_LobbyOtherHint : ILoadJsonUserDefault<LobbyOtherHint>
{
}
