/*
 * Adds only a public map from APEvent_Lobby_CoopSubMenu.objectType to GameObject, which starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_CoopSubMenu/CoopSubMenu")]
public class Lobby_CoopSubMenu : Lobby_Basic<Lobby_CoopSubMenu>
{
	public Dictionary<APEvent_Lobby_CoopSubMenu.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_CoopSubMenu.objectType, GameObject>();
}
