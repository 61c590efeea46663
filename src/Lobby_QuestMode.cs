/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby/QuestMode")]
public class Lobby_QuestMode : Lobby_Basic<Lobby_QuestMode>
{
}
