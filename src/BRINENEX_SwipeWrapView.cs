/*
 * Passes NGUI press and drag events on this object to a BRINENEX_WrapView, but only while this
 * component is enabled and its object is active.
 */
using UnityEngine;

public class BRINENEX_SwipeWrapView : MonoBehaviour
{
	public BRINENEX_WrapView wrapView;
	
	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && wrapView != null)
			wrapView.Press(isPressed);
	}
	
	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && wrapView != null)
			wrapView.Drag(delta);
	}
}
