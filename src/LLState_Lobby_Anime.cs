/*
 * Lobby sub-state over Lobby_Anime that only passes its startup flag to the base.
 */
using UnityEngine;

/// initialize loop
public class LLState_Lobby_Anime : LLState_Lobby_Base<Lobby_Anime>
{
	public LLState_Lobby_Anime(bool startup_setactive=false) : base(startup_setactive)
	{
	}
}
