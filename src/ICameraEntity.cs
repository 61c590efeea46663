using UnityEngine;

/// <summary>A camera the CameraController keeps (by its object name): it moves to a target as a camera setting says.</summary>
public interface ICameraEntity
{
	void Activate(GameObject target, CameraSetting setting);
}
