using UnityEngine;

/// <summary>
/// Full screen fade of the background frame: FadeStart(true) fades to black, false fades back in,
/// over fadeTime seconds.
/// </summary>
public class SimpleFader : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public Color fadeColor = Color.black;
	private float mAlpha;
	private float mTarget;

	public float Alpha
	{
		get { return mAlpha; }
	}

	public bool IsFading
	{
		get { return mAlpha != mTarget; }
	}

	public void FadeStart(bool fadeOut)
	{
		mTarget = fadeOut ? 1f : 0f;
	}

	void Update()
	{
		float step = fadeTime > 0f ? Time.deltaTime / fadeTime : 1f;
		mAlpha = Mathf.MoveTowards(mAlpha, mTarget, step);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = mAlpha;
		}
	}
}
