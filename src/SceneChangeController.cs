using UnityEngine;

/// <summary>
/// The change effect between battle blocks: ChangeIn covers the screen, ChangeOut uncovers it,
/// each over changeTime seconds; IsChangeEnd says the last change has finished. The boss warning
/// shows on top while it is enabled.
/// </summary>
public class SceneChangeController : SystemBase<SceneChangeController>
{
	public float changeTime = 0.5f;
	public GameObject warningObject;
	private float mCover;
	private float mTarget;
	private bool mWarning;

	public void ChangeIn()
	{
		mTarget = 1f;
	}

	public void ChangeOut()
	{
		mTarget = 0f;
	}

	public bool IsChangeEnd()
	{
		return mCover == mTarget;
	}

	public bool IsWarning
	{
		get { return mWarning; }
	}

	public void SetWarningEnable(bool enable)
	{
		mWarning = enable;
		if (warningObject != null)
		{
			warningObject.SetActive(enable);
		}
	}

	void Update()
	{
		float step = changeTime > 0f ? Time.deltaTime / changeTime : 1f;
		mCover = Mathf.MoveTowards(mCover, mTarget, step);
	}
}
