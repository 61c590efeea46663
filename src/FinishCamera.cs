/*
 * Places the slow finishing camera to one side of the attacker and its target, raised by mHeight
 * and looking at their midpoint.
 */
using UnityEngine;

/// <summary>
/// とどめのスロー演出カメラ: 攻撃したキャラとやられたキャラを横から収める
/// </summary>
public class FinishCamera : CameraBase
{
	/// <summary>攻撃したキャラクタ</summary>
	public AppCharacter AtkChr { get; set; }
	/// <summary>攻撃されたキャラクタ</summary>
	public AppCharacter AtkTargetChr { get; set; }

	/// <summary>カメラの距離と高さ</summary>
	public float mDistance = 8.0f;
	public float mHeight = 3.0f;

	/// <summary>二人の中間を注視する位置に置く。isFinish(最後の一体)なら寄る</summary>
	public void SetupPosition(bool isFinish)
	{
		if (AtkChr == null || AtkTargetChr == null) return;
		Vector3 a = AtkChr.transform.position;
		Vector3 b = AtkTargetChr.transform.position;
		Vector3 center = (a + b) * 0.5f;
		// Crossing the attacker-to-target line with up gives a level sideways direction. It is
		// near zero when the two share a spot or a vertical line, so forward is used instead.
		Vector3 side = Vector3.Cross(b - a, Vector3.up);
		if (side.magnitude < 0.0001f) side = Vector3.forward;
		// A finish comes closer: 8 × 0.75 = 6.
		float dist = isFinish ? mDistance * 0.75f : mDistance;
		transform.position = center + side.normalized * dist + Vector3.up * mHeight;
		CameraTarget = center;
		setLookAtBreast(transform, center);
	}
}
