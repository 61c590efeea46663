using UnityEngine;

/// <summary>
/// A row of pages (the children) that scrolls around a centre page: drags move it, the release
/// settles on the nearest page, and the row wraps round at its ends.
/// </summary>
public class BRINENEX_AutoScrollView : MonoBehaviour
{
	/// <summary>Width of one page.</summary>
	public float itemSize = 640f;
	int centerId;
	float offset;

	/// <summary>Makes the page of the index the centre one.</summary>
	public void SetCenterId(int id)
	{
		int count = transform.childCount;
		centerId = count > 0 ? ((id % count) + count) % count : 0;
		offset = 0;
	}

	/// <summary>Places the pages around the centre, wrapping round.</summary>
	public void WrapContent()
	{
		int count = transform.childCount;
		for (int i = 0; i < count; i++) {
			int rel = i - centerId;
			if (rel > count / 2) rel -= count;
			if (rel < -(count - 1) / 2) rel += count;
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(rel * itemSize + offset, t.localPosition.y, t.localPosition.z);
		}
	}

	public void Drag(Vector2 delta)
	{
		offset += delta.x;
		WrapContent();
	}

	/// <summary>On release, settles on the page nearest the centre.</summary>
	public void Press(bool isPressed)
	{
		if (isPressed || itemSize <= 0) return;
		int pages = Mathf.RoundToInt(offset / itemSize);
		SetCenterId(centerId - pages);
		WrapContent();
	}
}
