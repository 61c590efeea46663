using UnityEngine;

/// <summary>The enemy turn banner: set up with the enemy that starts the turn.</summary>
public class EnemyTurnControl : SystemBase<EnemyTurnControl>
{
	public AppCharacter TurnChr;

	public void SetUp(AppCharacter chr)
	{
		TurnChr = chr;
		gameObject.SetActive(true);
	}
}
