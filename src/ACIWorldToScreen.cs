using System;
using UnityEngine;

/// <summary>
/// Keeps a UI object over a 3D object: each frame the target's position plus offsetposition_3D is
/// taken through the target camera to the viewport and from there through the UI camera (the
/// camera that draws this object's layer) to the UI, then offsetposition is added. A fixity
/// height keeps the UI y fixed. The setters return the component so that calls chain.
/// </summary>
public class ACIWorldToScreen : MonoBehaviour
{
	public GameObject target_object;
	public Camera target_camera;
	public Vector3 offsetposition = Vector3.zero;
	public Vector3 offsetposition_3D = Vector3.zero;
	public Vector3 cam_offset = Vector3.zero;
	private Func<Camera> mGetCamera;
	private float mFixityHeight;
	private bool mIsFixity;
	private bool mIsIn;

	public ACIWorldToScreen setTargetObject(GameObject target)
	{
		target_object = target;
		return this;
	}

	/// <summary>The camera is asked for each frame (the battle switches cameras).</summary>
	public ACIWorldToScreen setTargetCamera(Func<Camera> getCamera)
	{
		mGetCamera = getCamera;
		return this;
	}

	public ACIWorldToScreen setOffsetPosition(Vector3 offset)
	{
		offsetposition = offset;
		return this;
	}

	public ACIWorldToScreen setOffsetPosition_3D(Vector3 offset)
	{
		offsetposition_3D = offset;
		return this;
	}

	public ACIWorldToScreen setCamOffset(Vector3 offset)
	{
		cam_offset = offset;
		return this;
	}

	public ACIWorldToScreen setFixityHeight(float height)
	{
		mFixityHeight = height;
		mIsFixity = true;
		return this;
	}

	/// <summary>Starts following the target.</summary>
	public ACIWorldToScreen toActionOfIn()
	{
		mIsIn = true;
		UpdatePosition();
		return this;
	}

	void LateUpdate()
	{
		if (mIsIn)
		{
			UpdatePosition();
		}
	}

	void UpdatePosition()
	{
		if (mGetCamera != null)
		{
			target_camera = mGetCamera();
		}
		if (target_object == null || target_camera == null)
		{
			return;
		}
		Vector3 viewport = target_camera.WorldToViewportPoint(target_object.transform.position + offsetposition_3D + cam_offset);
		Camera ui = NGUITools.FindCameraForLayer(gameObject.layer);
		Vector3 pos = ui != null ? ui.ViewportToWorldPoint(viewport) : viewport;
		pos.z = transform.position.z;
		pos += offsetposition;
		if (mIsFixity)
		{
			pos.y = mFixityHeight;
		}
		transform.position = pos;
	}
}
