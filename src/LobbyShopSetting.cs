using System;

/// <summary>
/// A row of the shop screen's settings table.
/// </summary>
[Serializable]
public class LobbyShopSetting : ISetting
{
}
