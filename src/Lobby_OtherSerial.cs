using UnityEngine;

/// <summary>
/// Lobby screen of the serial code campaign list. It holds the campaign picked in the list (its
/// index, close date "yyyyMMddHHmm" and title) for the serial input screen.
/// </summary>
[AddComponentMenu("AP_Scripts/Lobby/OtherSerial")]
public class Lobby_OtherSerial : Lobby_Basic<Lobby_OtherSerial>
{
	public string index;
	public string limit_date_string;
	public string title;
}
