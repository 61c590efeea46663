using UnityEngine;

/// <summary>
/// A row of pages (the children) moved by drags, wrapping round at its ends.
/// </summary>
public class BRINENEX_WrapView : MonoBehaviour
{
	/// <summary>Width of one page.</summary>
	public float itemSize = 640f;

	public void Drag(Vector2 delta)
	{
		int count = transform.childCount;
		float span = count * itemSize;
		for (int i = 0; i < count; i++) {
			Transform t = transform.GetChild(i);
			float x = t.localPosition.x + delta.x;
			if (span > 0) {
				if (x > span / 2) x -= span;
				if (x < -span / 2) x += span;
			}
			t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
		}
	}

	/// <summary>On release, snaps the pages to whole page places.</summary>
	public void Press(bool isPressed)
	{
		if (isPressed || itemSize <= 0) return;
		foreach (Transform t in transform)
			t.localPosition = new Vector3(Mathf.Round(t.localPosition.x / itemSize) * itemSize, t.localPosition.y, t.localPosition.z);
	}
}
