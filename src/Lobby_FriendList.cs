/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Friend_List/Lobby_FriendList")]
public class Lobby_FriendList : Lobby_Basic<Lobby_FriendList>
{
}
