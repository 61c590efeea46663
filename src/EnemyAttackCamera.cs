using UnityEngine;

/// <summary>
/// Camera of an enemy's attack: placed behind the attacking enemy looking at the player it aims
/// at. EnemyUpWait is the time the camera takes to get there before the attack goes on.
/// </summary>
public class EnemyAttackCamera : CameraBase
{
	public static readonly float EnemyUpWait = 0.5f;
	public AppCharacter AtkEnemy;
	public AppCharacter AtkEnemyTargetPl;
	public float distance = 6f;
	public float height = 4f;

	/// <summary>Puts the camera behind the enemy on the line from the target player.</summary>
	public void SetupPosition_PlayerToEnemy()
	{
		if (AtkEnemy == null)
		{
			return;
		}
		Vector3 enemyPos = AtkEnemy.transform.position;
		Vector3 targetPos = AtkEnemyTargetPl != null ? AtkEnemyTargetPl.transform.position : enemyPos + Vector3.forward;
		Vector3 dir = enemyPos - targetPos;
		dir.y = 0f;
		if (dir == Vector3.zero)
		{
			dir = Vector3.back;
		}
		transform.position = enemyPos + dir.normalized * distance + Vector3.up * height;
		CameraTarget = (enemyPos + targetPos) * 0.5f;
		setLookAtBreast(transform, CameraTarget);
	}
}
