/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/Friend")]
public class Lobby_Friend : Lobby_Basic<Lobby_Friend>
{
}
