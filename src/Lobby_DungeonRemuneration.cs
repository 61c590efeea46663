/*
 * Holds two public maps keyed by IAPEvent_Remuneration.objectType, one to Transform and one to
 * GameObject, both empty at first, and adds no behaviour.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[AddComponentMenu("AP_Scripts/Lobby_DungeonRemuneration/DungeonRemuneration")]
public class Lobby_DungeonRemuneration : Lobby_Basic<Lobby_DungeonRemuneration>
{
	public Dictionary<IAPEvent_Remuneration.objectType, Transform> stackTransform = new Dictionary<IAPEvent_Remuneration.objectType, Transform>();
	public Dictionary<IAPEvent_Remuneration.objectType, GameObject> listObject = new Dictionary<IAPEvent_Remuneration.objectType, GameObject>();
}
