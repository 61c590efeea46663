/*
 * Positions a battle camera that follows the characters. Each frame Update checks the singletons
 * and the frame time, then UpdateFollowCam does the work: it eases the look-at point toward the
 * center of the targets, sizes an offset so a sphere around the next target fits the view, and
 * blends that offset with the previous one. It then clamps the camera distance and aims the camera
 * above the look-at point. OnEnable hands over the old camera's position, rotation and look-at
 * point, and after the UP or ENEMY_ATK cameras also its offset direction and distance, so the
 * motion continues from the old view. mOldPos, mOldTargetPos and mOldCameraDist carry state from
 * one frame to the next.
 */
using UnityEngine;
/*! @class		AttackMoveCamera
 *  @brief		カメラがキャラクター移動に追従するときのカメラクラス
 *  @date		2013/10/18
 * 	@version	v1.0
 */
public class AttackMoveCamera : CameraBase
	{
	// ===== メンバ変数 =====//

	// カメラのオフセット位置
	public Vector3 mCameraOfs = new Vector3( 0.0f, 3.0f, -6.0f );
	/// <summary>
	/// Used directly as the camera offset when there is no next target or the battle system is in
	/// AllReflectMode.
	/// </summary>
	public Vector3 mCameraOfsBreak = new Vector3( 0.0f, 13.0f, -12.0f );
	/// <summary>
	/// Unit direction from the look-at point to the camera; it is replaced in OnEnable after
	/// certain cameras and blended toward the character's facing each frame.
	/// </summary>
	public Vector3 mCameraOfsDir = new Vector3( 0, 0, 0 );

	/// <summary>
	/// Normalized in Awake, then rotated into the character's facing to give the resting offset
	/// direction.
	/// </summary>
	public Vector3 mCameraDefaultDir = new Vector3( 0.0f, 0.0f, -12.0f );
	/// <summary>
	/// The y value the offset direction eases toward as mHeightLeaptime goes from 0 to 1.
	/// </summary>
	public float mCameraDefaultHeight= 0.3f;

	// カメラ上昇してから定点に下降するまでの予備時間
	private float mStandbySec = 0.2f;
	/// <summary>
	/// Advanced and clamped to mStandbySec on each follow frame, and reset when taking over from
	/// ENEMY_ATK.
	/// </summary>
	private float mStandbyCnt;
	private Vector3 mStandbyPos;
	private Vector3 mStandbyTargetPos;

	// 移動時にカメラを腕でオフセットする位置
	public Vector3 mGotoTgtCameraOfs = new Vector3( 6.0f, 6.0f, -12.0f );

	// 直前のカメラに引き継ぐ位置
	private Vector3 mOldPos;
	/// <summary>
	/// Smoothed look-at point of the previous frame; the next frame's look-at point is lerped from
	/// it.
	/// </summary>
	private Vector3 mOldTargetPos;

	/// <summary>
	/// Camera distance of the previous frame; the fitted distance is eased from it so the zoom
	/// changes gradually.
	/// </summary>
	private float mOldCameraDist = 0.0f;

	/// <summary>
	/// Minimum camera-to-target distance, also the distance scale passed to CalcDistanceRate.
	/// </summary>
	public readonly float mCameraLenMin = 12.0f;
	/// <summary>
	/// Caps the sphere radius when getFarTarget returns float.Epsilon.
	/// </summary>
	public readonly float mSphereLenMax = 6.0f;

	public float mCameraHeight = 0.0f;
	/// <summary>
	/// Blend factor from mCameraHeight to mCameraDefaultHeight, advanced by deltaTime and capped at
	/// 1, so the height settles about one second after OnEnable resets it.
	/// </summary>
	public float mHeightLeaptime = 0.0f;
	private float mAddOffset = 1.0f;

	// カメラのモード
	private enum eATTACK_CAMERA_MODE
		{
		ALL_VIEW = 0,
		GOTO_TARGET,
		ATTACK,
		}
	/// <summary>
	/// Reset to ALL_VIEW at the start of every UpdateFollowCam.
	/// </summary>
	private eATTACK_CAMERA_MODE mCameraMode = eATTACK_CAMERA_MODE.ALL_VIEW;


	// ===== 処理関数 =====//
	public override void Awake()
		{
		base.Awake();
		mCameraOfsDir = Vector3.Normalize( mCameraOfs );
		mOldPos = transform.position;
		mCameraDefaultDir = mCameraDefaultDir.normalized;
		}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( BattleCameraSystem.Instance == null )return;
		if( PlInputSystem.Instance == null )return;
		// Frustum planes are recalculated before the camera is moved.
		BattleCameraSystem.Instance.calcFrustumPlane();
		if( CameraObj == null )
			{
			Debug.LogError( "AttackMoveCamera: CameraObj not found!!!" );
			return;
			}
		// Skips frames with near-zero deltaTime, such as when Time.timeScale is zero.
		if( Time.deltaTime < 0.0001f )return;


		UpdateFollowCam();
	}

	// カメラがEnableになったとき
	void OnEnable()
		{
		if( BattleCameraSystem.Instance == null )return;
		GameObject oldCamObj = BattleCameraSystem.Instance.GetOldCameraObj();
		if( oldCamObj == null )return;
		// 直前のカメラを引き継ぐ
		transform.position = oldCamObj.transform.position;
		transform.rotation = oldCamObj.transform.rotation;

		// These seed the first follow frame, so the camera blends from the old view instead of
		// jumping.
		mOldPos = oldCamObj.transform.position;
		mOldTargetPos = BattleCameraSystem.Instance.GetOldCameraTarget();
		CameraTarget = mOldTargetPos;
		if( BattleCameraSystem.Instance.GetOldCameraId() == BattleCameraSystem.eBCamera.UP )
			{
			// The old camera's offset is split into a direction, a distance and a height. For
			// example, an old camera at (0,8,-6) with its target at the origin gives distance 10,
			// direction (0,0.8,-0.6) and height 0.8.
			mCameraOfsDir = mOldPos - mOldTargetPos;
			mOldCameraDist = mCameraOfsDir.magnitude;
			mCameraOfsDir.Normalize();
			mCameraHeight = mCameraOfsDir.y;
		}
		else if(BattleCameraSystem.Instance.GetOldCameraId() == BattleCameraSystem.eBCamera.ENEMY_ATK){
			// ENEMY_ATKの時前回の高さを引き継ぐ
			mCameraOfsDir = mOldPos - mOldTargetPos;
			mOldCameraDist = mCameraOfsDir.magnitude;
			mCameraOfsDir.Normalize();
			mCameraHeight = mCameraOfsDir.y;
			mStandbyCnt = 0.0f;
		}
		else
			{
			// For any other previous camera, a camera at or below 0.2 is lifted by one unit.
			if( transform.position.y <= 0.2f )
				{
				transform.position += new Vector3( 0.0f, 1.0f, 0.0f );
				}
			}
		mHeightLeaptime = 0.0f;
		}
	//------------------------------------------------------------------------------
	private void UpdateFollowCam()
		{
		if( BattleCameraSystem.Instance.Target == null )return;
		mCameraMode = eATTACK_CAMERA_MODE.ALL_VIEW;
		GameObject nextTarget = null;
		AppCharacter apc = BattleCameraSystem.Instance.Target.GetComponent<AppCharacter>();

		if( apc != null )
			{
			nextTarget = apc.GetTarget();
			}

		if( mCameraMode == eATTACK_CAMERA_MODE.ALL_VIEW )
			{
			// The new center is lerped from last frame's look-at point by a factor from
			// CalcDistanceRate, computed on the jump distance over mCameraLenMin.
			CameraTarget = BattleCameraSystem.Instance.getTargetsCenterPoint();
			// ターゲットは結構ポーン
			CameraTarget = Vector3.Lerp( mOldTargetPos, CameraTarget, CalcDistanceRate( mOldTargetPos, CameraTarget, mCameraLenMin ) );
			mOldTargetPos = CameraTarget;

			// 攻撃前
			Vector3 ofsdir;
			if( nextTarget != null && !SystemBase<BattleSystem>.Instance.AllReflectMode )
				{
				// float.Epsilon from getFarTarget makes the code use the distance to the next
				// target, capped at mSphereLenMax (a target 10 away gives 6); any other value is
				// halved.
				float fardist = BattleCameraSystem.Instance.getFarTarget( apc );
				// 遠いので開始時は2倍に開いておく
				if( fardist == float.Epsilon )
					{
					fardist = ( nextTarget.transform.position - CameraTarget ).magnitude;
					if( fardist > mSphereLenMax )
						{
						fardist = mSphereLenMax;
						}
					}
				else
					{
					fardist /= 2.0f;
					}

				// This is the distance at which a sphere of that radius fits CameraObj's view. It
				// is eased 20% per frame when closing in and 60% when pulling back; for example,
				// old 20 and needed 10 gives 18.
				float sphereincam = BattleCameraSystem.CalcSphereInCamera( fardist, CameraObj );
				if( mOldCameraDist > sphereincam )
					{
					sphereincam = Mathf.Lerp( mOldCameraDist, sphereincam, 0.2f );
					}
				else
					{
					sphereincam = Mathf.Lerp( mOldCameraDist, sphereincam, 0.6f );
					}
				mOldCameraDist = sphereincam;
				// dirは方向を示すのみ

				Vector3 defDir = Quaternion.LookRotation( apc.GetDir() ) * mCameraDefaultDir;
				defDir = defDir.normalized;
				// The horizontal part moves 2.5% per frame toward the facing-based direction, the
				// height comes from mHeightLeaptime, and the vector is renormalized so only its
				// direction counts.
				mCameraOfsDir.y = 0.0f;
				mCameraOfsDir = Vector3.Lerp( mCameraOfsDir, defDir, 0.0250f );
				mCameraOfsDir.y = Mathf.Lerp( mCameraHeight, mCameraDefaultHeight, mHeightLeaptime );
				mCameraOfsDir = mCameraOfsDir.normalized;
				mHeightLeaptime += Time.deltaTime;
				mHeightLeaptime = Mathf.Min( mHeightLeaptime, 1.0f );
				ofsdir = mCameraOfsDir * sphereincam * mAddOffset;
				}
			else
				{
				ofsdir = mCameraOfsBreak;
				}
			Vector3 processcampos = mOldPos - CameraTarget;

			// A half-way spherical blend between last frame's offset and the new one covers half
			// the remaining angle and length each frame.
			Vector3 processVec = Vector3.Slerp( processcampos, ofsdir, 0.5f);
			Vector3 currentCameraPosition = CameraTarget + processVec ;

			mStandbyCnt = Mathf.Min( mStandbyCnt + Time.deltaTime, mStandbySec );

			Vector3 distv3 = currentCameraPosition - CameraTarget;
			// An offset shorter than mCameraLenMin is stretched to that length, so length 4 is
			// scaled by 3 to give 12. A near-zero offset has no direction, so it is replaced by a
			// straight-up offset.
			if( distv3.magnitude < mCameraLenMin )
				{
					if( distv3.magnitude < 0.0001f ) // 前カメラと違いすぎて0になった場合
					{
						distv3 = Vector3.up * mCameraLenMin;
						currentCameraPosition = CameraTarget + distv3;
					}
					else{
						distv3 = distv3.normalized;
						distv3 *= mCameraLenMin;
						currentCameraPosition = CameraTarget + distv3;
					}
				}

			transform.position = currentCameraPosition;

			// Stored as the starting point of the next frame's blend.
			mOldPos = transform.position;
		}
		else if( mCameraMode == eATTACK_CAMERA_MODE.GOTO_TARGET )
			{
			if( apc.CurrentTargetInfo != null )
				{
				// rate is the distance the character has travelled from mStartPos divided by the
				// length of the whole move. Over the first 30% the eased look-at point is also
				// blended from the old one.
				float rate = ( apc.CurrentTargetInfo.mStartPos - apc.transform.position ).magnitude /
							 ( apc.CurrentTargetInfo.mMoveTargetPos - apc.CurrentTargetInfo.mStartPos ).magnitude;
				CameraTarget = Vector3.Lerp( apc.CurrentTargetInfo.mStartPos, apc.CurrentTargetInfo.mMoveTargetPos, Utility.EaseCurve.EaseInOut.Get( rate ) );
				if( rate < 0.3f )
				{
					CameraTarget = Vector3.Lerp( mOldTargetPos, CameraTarget, rate / 0.3f );
				}
				else
				{
					mOldTargetPos = CameraTarget;
					mOldPos = transform.position;
				}
				Debug.Log( "GOTO Camera Rate : {0}  / oldpos{1} : tgt{2}",rate, mOldTargetPos, CameraTarget );
				}
			else
				{
				Debug.LogWarning( "Camera System Error!!" );
				CameraTarget = apc.transform.position;
				}
			}
		// Aims the camera 1.5 units above the look-at point.
		CameraBase.setLookAtBreast( transform, CameraTarget );

		}


	//------------------------------------------------------------------------------
	private float CalcDistanceRate(Vector3 pos1, Vector3 pos2, float limit)
		{
		// Distance between the points as a fraction of limit, passed through the EaseIn curve.
		return Utility.EaseCurve.EaseIn.Get( ( pos2 - pos1 ).magnitude / limit );
		}

	//------------------------------------------------------------------------------
	private float CalcDistanceRate( float pos1, float pos2, float limit )
		{
		return Utility.EaseCurve.EaseIn.Get( pos2 - pos1 / limit );
		}
	}
