using UnityEngine;

/// <summary>
/// Coop quest screen of the lobby (LLState_Lobby_Coop); no behaviour beyond what Lobby_Basic gives.
/// </summary>
[AddComponentMenu("AP_Scripts/Lobby/Coop")]
public class Lobby_Coop : Lobby_Basic<Lobby_Coop>
{
}
