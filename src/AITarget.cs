using UnityEngine;

/// <summary>
/// One candidate of the enemy AI: the character aimed at, the point and direction of the shot,
/// and whether the shot bounces or goes through a wall action.
/// </summary>
public class AITarget
{
	public AppCharacter chr;
	public AppCharacter assistChr;
	public Vector3 point;
	public Vector3 shotdir;
	public bool isBound;
	public bool isWallAction;
	public int chainNum;

	/// <summary>Distance from the attacker to the aimed point.</summary>
	public float getTargetDist(AppCharacter atkchr)
	{
		return (point - atkchr.transform.position).magnitude;
	}

	/// <summary>Direction from the attacker to the aimed point on the ground plane.</summary>
	public Vector3 getHitDir(AppCharacter atkchr)
	{
		Vector3 dir = point - atkchr.transform.position;
		dir.y = 0f;
		return dir.normalized;
	}
}
