/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Prstate/MonsterHensei")]
public class Lobby_MonsterHensei : Lobby_Basic<Lobby_MonsterHensei>
{
}
