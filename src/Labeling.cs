using UnityEngine;

/// <summary>
/// Where floating labels of a screen go: the layer object they are put under and the label piece
/// they are copied from (set by VALVORIALabeling when the screen is built).
/// </summary>
public class Labeling
{
	public static GameObject effect_layerObject { get; set; }

	public static GameObject effect_labelObject { get; set; }

	/// <summary>Forgets both objects, e.g. when the screen that held them closes.</summary>
	public static void Reset()
	{
		effect_layerObject = null;
		effect_labelObject = null;
	}
}
