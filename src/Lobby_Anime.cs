/*
 * Adds no members and relies entirely on Lobby_Basic, including repositionNow.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Anime")]
public class Lobby_Anime : Lobby_Basic<Lobby_Anime>
{
}
