/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Home")]
public class Lobby_Home : Lobby_Basic<Lobby_Home>
{
}
