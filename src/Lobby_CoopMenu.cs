/*
 * Adds only a public map from APEvent_Lobby_CoopMenu.objectType to GameObject, which starts empty.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_CoopMenu/CoopMenu")]
public class Lobby_CoopMenu : Lobby_Basic<Lobby_CoopMenu>
{
	public Dictionary<APEvent_Lobby_CoopMenu.objectType, GameObject> listObject = new Dictionary<APEvent_Lobby_CoopMenu.objectType, GameObject>();
}
