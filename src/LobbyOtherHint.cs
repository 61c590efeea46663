using System;

/// <summary>
/// A row of the other menu's hint table.
/// </summary>
[Serializable]
public class LobbyOtherHint : ISetting
{
}
