/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_DungeonCoop/DungeonCoopDetail")]
public class Lobby_DungeonCoopDetail : Lobby_Basic<Lobby_DungeonCoopDetail>
{
}
