using UnityEngine;

/// <summary>
/// Forwards the presses and drags on its object to the draggable camera of a list.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void OnPress(bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null) draggableCamera.Press(isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null) draggableCamera.Drag(delta);
	}
}
