/*
 * Adds only a public map from APEvent_Lobby_DungeonSubMenu.objectType to GameObject, which starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_DungeonSubMenu/DungeonSubMenu")]
public class Lobby_DungeonSubMenu : Lobby_Basic<Lobby_DungeonSubMenu>
{
	public Dictionary<APEvent_Lobby_DungeonSubMenu.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonSubMenu.objectType, GameObject>();
}
