using System;

/// <summary>
/// A row of the shop screen's menu table.
/// </summary>
[Serializable]
public class LobbyShopMenu : ISetting
{
}
