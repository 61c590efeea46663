/*
 * Adds only a public map from APEvent_Lobby_DungeonSideStory.objectType to GameObject, which
 * starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_DungeonSideStory/DungeonSideStory")]
public class Lobby_DungeonSideStory : Lobby_Basic<Lobby_DungeonSideStory>
{
	public Dictionary<APEvent_Lobby_DungeonSideStory.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonSideStory.objectType, GameObject>();
}
