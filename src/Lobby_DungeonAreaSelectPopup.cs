/*
 * Adds a public, initially empty map from objectType to GameObject. After the base post action it
 * subscribes to OnLoaded, so each load calls repositionNow to re-lay out every child grid and
 * table.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_DungeonAreaSelectPopup/DungeonAreaSelectPopup")]
public class Lobby_DungeonAreaSelectPopup : Lobby_Basic<Lobby_DungeonAreaSelectPopup>
{
	public Dictionary<APEvent_Lobby_DungeonAreaSelectPopup.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_DungeonAreaSelectPopup.objectType, GameObject>();
	public override void AutoComponentPostAction()
	{
		base.AutoComponentPostAction();
		base.OnLoaded += delegate
		{
			this.repositionNow();
		};
	}
}
