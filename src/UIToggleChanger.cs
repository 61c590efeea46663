/*
 * Turns on the lobby footer toggle that matches a given state name, finding it by object name
 * among the toggles in UIToggle.list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIToggleChanger
{
	private static readonly Dictionary<string, string> lobby_footer_name_list = new Dictionary<string, string>() {
		{"LLState_Lobby_Home",    "footer_button_01"},
		{"LLState_Lobby_Monster", "footer_button_02"},
		{"LLState_Lobby_Dungeon", "footer_button_03"},
		{"LLState_Lobby_Shop",    "footer_button_04"},
		{"LLState_Lobby_Gasha",   "footer_button_05"},
		{"LLState_Lobby_Friend",  "footer_button_06"},
		{"LLState_Lobby_Other",   "footer_button_07"},
	};

	/// <summary>
	/// Unknown keys do nothing. Only the first toggle with the mapped name is set, and none if no
	/// toggle has that name.
	/// </summary>
	private static void ChangeToggle( string key, Dictionary<string, string> object_list )
	{
		if( !object_list.ContainsKey( key ) ) {
			return;
		}
		foreach( UIToggle btn in UIToggle.list ) {
			if( btn.name.Equals( object_list[key] ) ) {
				btn.value = true;
				break;
			}
		}
	}

	public static void ChangeLobbyFooterToggle( string state_name )
	{
		ChangeToggle( state_name, lobby_footer_name_list );
	}
}
