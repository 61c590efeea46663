/*
 * Shows a panel for a set time: Play activates it and restarts the timer, and each update hides it
 * once elapsed time reaches the duration.
 */
using UnityEngine;

public class MonsterStrengtheningSucces : UIControllBase
{
	private Animator animator;
	private float _elapsed = 0.0f;
	private float _duration = 1.0f;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
	
	public void Play(float duration)
	{
		SetView(true);
		// Fires the in trigger only when the out bool is set.
		if(animator.GetBool("out"))
		{
			animator.SetTrigger("in");
		}
        _duration = duration;
		_elapsed = 0.0f;
	}
	
	protected override void awakeControll ()
	{
		animator = GetComponent<Animator>();
	}
	
	protected override void startControll ()
	{

	}
	
	protected override void updateControll ()
	{
		_elapsed += Time.deltaTime;
		if(_duration <= _elapsed)
		{
			SetView(false);
		}
	}

	protected override void destroyControll ()
	{
		
	}
}
