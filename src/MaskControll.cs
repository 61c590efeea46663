using UnityEngine;

/// <summary>
/// One screen mask made by OneTimeMaskManager: InMask fades it in over fade_time, OutMask fades it
/// out and then removes it. onFinish runs when the fade has ended.
/// </summary>
public class MaskControll : MonoBehaviour
{
	public void InMask(float fade_time, EventDelegate onFinish = null)
	{
		Fade(fade_time, 1f, onFinish, false);
	}

	public void InMask(float fade_time, Color color, EventDelegate onFinish = null)
	{
		SetColor(color);
		Fade(fade_time, 1f, onFinish, false);
	}

	public void OutMask(float fade_time, EventDelegate onFinish = null)
	{
		Fade(fade_time, 0f, onFinish, true);
	}

	public void OutMask(float fade_time, Color color, EventDelegate onFinish = null)
	{
		SetColor(color);
		Fade(fade_time, 0f, onFinish, true);
	}

	void SetColor(Color color)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
		{
			widget.color = new Color(color.r, color.g, color.b, widget.alpha);
		}
	}

	void Fade(float fade_time, float alpha, EventDelegate onFinish, bool remove)
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, fade_time, alpha);
		EventDelegate.Add(tween.onFinished, () =>
		{
			if (onFinish != null)
			{
				onFinish.Execute();
			}
			if (remove)
			{
				Destroy(gameObject);
			}
		});
	}
}
