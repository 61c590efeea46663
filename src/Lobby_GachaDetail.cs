/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Gasha_Detail/Lobby_GachaDetail")]
public class Lobby_GachaDetail : Lobby_Basic<Lobby_GachaDetail>
{
}
