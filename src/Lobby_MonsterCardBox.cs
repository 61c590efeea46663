/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Prstate/MonsterCardBox")]
public class Lobby_MonsterCardBox : Lobby_Basic<Lobby_MonsterCardBox>
{
}
