using UnityEngine;

/// <summary>
/// The hit plate over a character: shows whether the shot in flight will hit an ally or an
/// enemy. SetUp gives a character its plate (a child object).
/// </summary>
public class HitAnnounceControl : MonoBehaviour
{
	public enum eHitState
	{
		NONE,
		ALLY,
		ENEMY,
	}

	public eHitState State;

	public static void SetUp(GameObject chrObj)
	{
		if (chrObj.GetComponentInChildren<HitAnnounceControl>() != null)
		{
			return;
		}
		GameObject plate = new GameObject("HitAnnounce");
		plate.transform.parent = chrObj.transform;
		plate.transform.localPosition = Vector3.zero;
		plate.AddComponent<HitAnnounceControl>();
	}

	public void SetAllyHit()
	{
		State = eHitState.ALLY;
	}

	public void SetEnemyHit()
	{
		State = eHitState.ENEMY;
	}

	public void SetClear()
	{
		State = eHitState.NONE;
	}
}
