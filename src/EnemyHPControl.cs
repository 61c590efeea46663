using UnityEngine;

/// <summary>The enemies' HP gauges of the battle UI (added to the battle UI by AddBattleUIControl).</summary>
public class EnemyHPControl : MonoBehaviour
{
}
