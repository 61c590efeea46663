/*
 * Empty screen type: Lobby_Basic supplies its loading, state and location handling unchanged.
 */
using UnityEngine;

public class Lobby_OtherSpecific : Lobby_Basic<Lobby_OtherSpecific>
{
}
