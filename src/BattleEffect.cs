using UnityEngine;

/// <summary>An effect of the battle; with EnableHitSlow it slows down with the battle's hit slow.</summary>
public class BattleEffect : MonoBehaviour
{
	public bool EnableHitSlow = true;
}
