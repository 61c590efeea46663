/*
 * Forwards NGUI press and drag events on this object to a BRINENEX_AutoScrollView, but only while
 * this component is enabled and its object is active.
 */
using UnityEngine;

public class BRINENEX_SwipeAutoScrollView : MonoBehaviour
{
	public BRINENEX_AutoScrollView autoScrollView;

	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && autoScrollView != null)
			autoScrollView.Press(isPressed);
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && autoScrollView != null)
			autoScrollView.Drag(delta);
	}
}
