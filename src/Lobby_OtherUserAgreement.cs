/*
 * Lobby screen with nothing of its own; getInstance returns it once Awake has run.
 */
using UnityEngine;

public class Lobby_OtherUserAgreement : Lobby_Basic<Lobby_OtherUserAgreement>
{
}
