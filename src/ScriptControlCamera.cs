using UnityEngine;

/// <summary>
/// Camera moved by the script of a skill or wall attack: it sits at an offset from its target,
/// looks at the target and uses the field of view it is given.
/// </summary>
public class ScriptControlCamera : CameraBase
{
	public enum eScriptType
	{
		SkillControlCamera,
		WallAttack_Pierce,
	}

	public eScriptType ScriptType;
	private Vector3 mOffset = new Vector3(0f, 12f, -10f);
	private bool mIsAutoReset;

	public Vector3 CameraOffset
	{
		get { return mOffset; }
	}

	public Vector3 CameraTargetPos
	{
		get { return CameraTarget; }
	}

	public void PlayScript(eScriptType type, bool isAutoReset, bool isVisible)
	{
		ScriptType = type;
		mIsAutoReset = isAutoReset;
		mIsVisible = isVisible;
		if (SystemBase<BattleCameraSystem>.Instance != null && SystemBase<BattleCameraSystem>.Instance.Target != null)
		{
			setCameraTarget(SystemBase<BattleCameraSystem>.Instance.Target.transform.position);
		}
	}

	public void setOfset(Vector3 offset)
	{
		mOffset = offset;
		UpdatePosition();
	}

	public void setFieldOfView(float fov)
	{
		if (CameraObj != null)
		{
			CameraObj.fieldOfView = fov;
		}
	}

	public void setCameraTarget(Vector3 target)
	{
		CameraTarget = target;
		UpdatePosition();
	}

	/// <summary>Turns the camera; it stays at its distance from the target, looking at it along the rotation.</summary>
	public void setRotation(Quaternion rotation)
	{
		transform.rotation = rotation;
		transform.position = CameraTarget - rotation * Vector3.forward * mOffset.magnitude;
	}

	void UpdatePosition()
	{
		transform.position = CameraTarget + mOffset;
		transform.LookAt(CameraTarget);
	}
}
