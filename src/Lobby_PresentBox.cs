/*
 * Adds no members and relies entirely on Lobby_Basic.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_PresentBox/PresentBox")]
public class Lobby_PresentBox : Lobby_Basic<Lobby_PresentBox>
{
}
