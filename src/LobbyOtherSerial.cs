using System;

/// <summary>
/// A row of the serial code campaign table: index is the campaign id, name its title, closedate
/// its last minute as "yyyyMMddHHmm" (Japan time).
/// </summary>
[Serializable]
public class LobbyOtherSerial : ISetting
{
	public string name { get; set; }
	public string closedate { get; set; }
}
