using UnityEngine;

/// <summary>
/// Keeps a list's scroll bar in step with its draggable camera: the bar size is the visible part
/// of the list, its value how far the camera has scrolled.
/// </summary>
public class ScrollBarControll : MonoBehaviour
{
	public UIScrollBar scrollBar;
	float top;
	float length;

	public void SetActive(bool flag)
	{
		if (scrollBar != null) scrollBar.gameObject.SetActive(flag);
	}

	/// <summary>Measures the list (the panel's widgets) against the camera's view.</summary>
	public void Recalculation(UIDraggableCamera camera, ref UIPanel panel)
	{
		if (camera == null || panel == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.transform);
		top = b.max.y;
		length = b.size.y;
		if (scrollBar != null) scrollBar.barSize = length > 0 ? Mathf.Clamp01(Screen.height / length) : 1.0f;
	}

	/// <summary>Sets the bar to the camera's place in the list.</summary>
	public void UpdateScrollBar(UIPanel panel, UIDraggableCamera camera)
	{
		if (scrollBar == null || camera == null || length <= 0) return;
		scrollBar.value = Mathf.Clamp01((top - camera.transform.localPosition.y) / length);
	}

	/// <summary>The camera place that matches the bar's value.</summary>
	public Vector3 UpdateScrollCamPos(ref Camera camera)
	{
		Vector3 pos = camera.transform.localPosition;
		if (scrollBar != null && length > 0) pos.y = top - scrollBar.value * length;
		return pos;
	}
}
