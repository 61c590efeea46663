/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_Friend_Invite/Lobby_FriendInvite")]
public class Lobby_FriendInvite : Lobby_Basic<Lobby_FriendInvite>
{
}
