using UnityEngine;

/// <summary>The back attack banner of the battle: shown when an attack hits an enemy from behind.</summary>
public class BackAttackController : MonoBehaviour
{
	public float showTime = 1.5f;
	private float mTime;

	public bool IsShowing
	{
		get { return mTime > 0f; }
	}

	public void requestBackAttack()
	{
		mTime = showTime;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (mTime <= 0f)
		{
			return;
		}
		mTime -= Time.deltaTime;
		if (mTime <= 0f)
		{
			gameObject.SetActive(false);
		}
	}
}
