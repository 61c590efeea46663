/*
 * Finds the camera under the Fieldbox object, falling back to Camera.main when there is none.
 */
using UnityEngine;

/// <summary>
/// 画面上の物を映すカメラの取得
/// </summary>
public class ObjectCamera
{
	/// <summary>フィールドを映すカメラ(Fieldbox の下、無ければメインカメラ)</summary>
	public static Camera Fieldbox()
	{
		GameObject box = GameObject.Find("Fieldbox");
		Camera cam = box != null ? box.GetComponentInChildren<Camera>() : null;
		return cam != null ? cam : Camera.main;
	}
}
