/*
 * Adds only a public map from APEvent_Lobby_DungeonMenu.objectType to GameObject, which starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_DungeonMenu/DungeonMenu")]
public class Lobby_DungeonMenu : Lobby_Basic<Lobby_DungeonMenu>
{
	public Dictionary<APEvent_Lobby_DungeonMenu.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonMenu.objectType, GameObject>();
}
