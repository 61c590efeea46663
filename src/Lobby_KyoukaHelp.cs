/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Prstate/KyoukaHelp")]
public class Lobby_KyoukaHelp : Lobby_Basic<Lobby_KyoukaHelp>
{
}
