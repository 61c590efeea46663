/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Friend_Search/Lobby_FriendSearch")]
public class Lobby_FriendSearch : Lobby_Basic<Lobby_FriendSearch>
{
}
