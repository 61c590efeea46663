using UnityEngine;

/// <summary>
/// 強敵出現演出: the drama shown when the survival battle has made the boss (strong enemy) arrive.
/// Play runs its "flash" animation once; when it has ended the result screen moves on to the
/// boss play menu (ReqStrongEnemy).
/// </summary>
public class Pvp24StrongEnemy : UIControllBase
{
	private const string FLASH_ANIMATION = "flash";

	private Pvp24QuestResultRoot pvp24QuestResultRoot;
	private Animator mAnimator;
	private bool mIsPlay;

	public void SetReceiver(Pvp24QuestResultRoot root)
	{
		pvp24QuestResultRoot = root;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>Shows the drama and starts its animation.</summary>
	public void Play()
	{
		SetView(true);
		if (mAnimator != null)
		{
			mAnimator.Play(FLASH_ANIMATION, 0, 0f);
		}
		mIsPlay = true;
	}

	protected override void awakeControll()
	{
		mAnimator = GetComponentInChildren<Animator>();
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		if (!mIsPlay)
		{
			return;
		}
		// Without an animator there is nothing to wait for.
		if (mAnimator != null && mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
		{
			return;
		}
		mIsPlay = false;
		if (pvp24QuestResultRoot != null)
		{
			pvp24QuestResultRoot.ReqStrongEnemy();
		}
	}

	protected override void destroyControll()
	{
	}
}
