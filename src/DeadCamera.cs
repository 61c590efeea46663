using UnityEngine;

/// <summary>Camera of a character's death: follows the character it is pointed at.</summary>
public class DeadCamera : CameraBase
{
	public Transform Target;
	public Vector3 offset = new Vector3(0f, 3f, -5f);

	/// <summary>Moves the camera to its place by the target.</summary>
	public void paramUpdate()
	{
		if (Target == null)
		{
			return;
		}
		transform.position = Target.position + offset;
		CameraTarget = Target.position;
		setLookAtBreast(transform, CameraTarget);
	}
}
