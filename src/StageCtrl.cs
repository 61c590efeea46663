/*
 * Hides the renderer each LateUpdate when the current battle camera looks along the object's face
 * normal. UpdateCulling places a plane through the object's position with that normal, casts the
 * camera's view ray at it and sets renderer.enabled. OnDrawGizmos repeats the same vector math to
 * draw both vectors in the editor.
 */
using UnityEngine;

public class StageCtrl : MonoBehaviour {
	public enum eAxisType {
		POSITIVE_X, //X+
		NEGATIVE_X, //X-
		POSITIVE_Y, //Y+
		NEGATIVE_Y, //Y-
		POSITIVE_Z, //Z+
		NEGATIVE_Z, //Z-
	}

	/// <summary>
	/// Only POSITIVE_Z and NEGATIVE_Z are handled; any other value logs an error each frame and
	/// leaves the renderer as it was.
	/// </summary>
	public eAxisType mAxisType = eAxisType.POSITIVE_Z;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
		UpdateCulling();
	}

	void UpdateCulling()
	{
		//ワールド空間の法線ベクトル取得
		Vector3 v = Vector3.forward;
		switch (mAxisType) {
		case eAxisType.POSITIVE_Z:
			v = transform.localToWorldMatrix.GetRow(2);
			v.Normalize();
			break;
		case eAxisType.NEGATIVE_Z:
			v = -transform.localToWorldMatrix.GetRow(2);
			v.Normalize();
			break;
		default:
			Debug.LogError("UpdateCulling: not process axis type");
			return;
		}
		
		//カメラの視線を取得.
		//@memo CullingGroupでやろうとしたが、CameraでIsVisibleが取れない. 独自に負荷をおさえて実装する
		Camera mainCamera = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
		if( mainCamera == null) {
			return;
		}
		Vector3 cameraforward = -mainCamera.cameraToWorldMatrix.GetRow(2);
		cameraforward.Normalize();

		Plane p = new Plane(v, this.transform.position);
		Ray r = new Ray(mainCamera.gameObject.transform.position, cameraforward);
		
		float raycastDist = 0.0f;
		// Plane.Raycast returns false when the ray runs parallel to the plane or the plane lies
		// behind the camera, and the object is then shown.
		if( p.Raycast(r,out raycastDist) ) {
			float dot = Vector3.Dot(v, cameraforward);
			// Example with the plane ahead of the camera: normal (0,0,1) and view (0,0,1) give dot
			// 1, so the face points away and is hidden; view (0,0,-1) gives -1 and it is shown.
			if( dot >= 0 ) {
				//向いていない
				renderer.enabled = false;
			}else {
				renderer.enabled = true;
			}
		}else {
			renderer.enabled = true;
		}
	}

	void OnDrawGizmos()
	{
		Vector3 v = Vector3.forward;
		switch (mAxisType) {
		case eAxisType.POSITIVE_Z:
			v = transform.localToWorldMatrix.GetRow(2);
			v.Normalize();
			break;
		case eAxisType.NEGATIVE_Z:
			v = -transform.localToWorldMatrix.GetRow(2);
			v.Normalize();
			break;
		default:
			Debug.LogError("UpdateCulling: not process axis type");
			return;
		}
		
		//カメラの視線を取得.
		//@memo CullingGroupでやろうとしたが、CameraでIsVisibleが取れない. 独自に負荷をおさえて実装する
		Camera mainCamera = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
		if( mainCamera == null) {
			return;
		}
		Vector3 cameraforward = -mainCamera.cameraToWorldMatrix.GetRow(2);
		cameraforward.Normalize();
		
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(this.transform.position, 0.2f);
		Gizmos.DrawRay (this.transform.position, v);

		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(mainCamera.gameObject.transform.position, 0.2f);
		Gizmos.DrawRay (mainCamera.gameObject.transform.position , cameraforward);
	}
}
