/*
 * Bare Lobby_Basic subclass; as a separate type it keeps its own static instance slot.
 */
using UnityEngine;

public class Lobby_Pvp24Prize : Lobby_Basic<Lobby_Pvp24Prize>
{
}
