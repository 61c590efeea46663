/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Friend_Notice/Lobby_FriendNotice")]
public class Lobby_FriendNotice : Lobby_Basic<Lobby_FriendNotice>
{
}
