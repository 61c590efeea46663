using UnityEngine;

/// <summary>
/// Base of a slot of a scrolling card grid (ListGridControll): its position in the list, the size
/// its card is drawn at, the clipping panel of the grid, and whether the slot's base frame is to
/// show (the grid sets it for the slots of the first and last lines).
/// </summary>
public class ItemObjBase : MonoBehaviour
{
	public int IndexNo;
	public Vector3 widgetScale;
	public UIPanel uiGridPanel;
	public bool baseVisible;
}
