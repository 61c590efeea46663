/// <summary>
/// Loads the LobbyShopMenu table of the shop screen.
/// </summary>
public class LoadJsons_LobbyShopMenu : ILoadJsonUserDefault<LobbyShopMenu>
{
}
