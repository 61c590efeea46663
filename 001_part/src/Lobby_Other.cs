using UnityEngine;

/// <summary>
/// Lobby screen of the other menu (settings, profile, help, social…); no behaviour beyond what
/// Lobby_Basic gives.
/// </summary>
[AddComponentMenu("AP_Scripts/Lobby/Other")]
public class Lobby_Other : Lobby_Basic<Lobby_Other>
{
}
