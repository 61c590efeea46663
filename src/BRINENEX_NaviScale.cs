/*
 * Scales this transform in x and y every frame by baseWidget.height divided by baseHeight; for
 * example, 540 over 1080 gives 0.5.
 */
using UnityEngine;

public class BRINENEX_NaviScale : MonoBehaviour
{
	public UIWidget baseWidget;
	public int baseHeight;

	void Update ()
	{
		if (baseWidget != null)
		{
			float scale = baseWidget.height;
			scale /= baseHeight;
			transform.localScale = new Vector3(scale, scale, 1);
		}
	}
}
