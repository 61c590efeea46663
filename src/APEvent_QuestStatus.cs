/*
 * Prefab-event component with no members of its own beyond AttachPrefabEvent_Base.
 */
using UnityEngine;

public class APEvent_QuestStatus : AttachPrefabEvent_Base {
}
