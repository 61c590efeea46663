/// <summary>
/// Loads the serial code campaign table (LobbyOtherSerial) of the other menu.
/// </summary>
public class LoadJsons_LobbyOtherSerial : ILoadJsonUserDefault<LobbyOtherSerial>
{
}
