/*
 * Holds the camera at its opening pose and, when enabled after the UP camera, glides back to that
 * pose. Awake stores the pose as a look-at point plus an offset. The look-at point is the hit of
 * the view ray with the world axis planes that lies nearest the world origin. OnEnable copies the
 * old camera's transform and look-at point and starts a standby blend. LateUpdate then runs
 * UpdateStandbyCam each frame, which moves the look-at point linearly and the offset spherically
 * over mStandbySec_Normal seconds until both counters are done.
 */
using UnityEngine;

/*! @class		BeforeUpCamera
 *  @brief		カメラがバトル開始から始動するまでのカメラクラス
 *  @date		2013/10/18
 * 	@version	v1.0
 */
public class BeforeUpCamera : CameraBase 
	{
	// ===== 定数 =====//
	private static readonly float mStandbySec_Normal = 0.25f;

	// ===== メンバ変数 =====//
	// 待機中の円運動がわり
	private Vector3 mOldPos;
	/// <summary>
	/// After Awake this holds the offset from mStartTargetPos, not a world position.
	/// </summary>
	private Vector3 mStartPos;

	// 視点が向く点
	private Vector3 mStartTargetPos;
	private Vector3 mOldTargetPos;

	/// <summary>
	/// True while blending from the old camera; LateUpdate moves the camera only then.
	/// </summary>
	private bool mIsStandby = false;
	private float mStandbySec_pos = 0.5f;
	private float mStandbyCnt_pos = 0.5f;
	private float mStandbySec_tgt = 0.5f;
	private float mStandbyCnt_tgt = 0.5f;

	public override void Awake()
		{
		base.Awake();
		mStartPos = transform.position;
		mOldPos = transform.position;
		// カメラが向いている先の地点を求め
		mStartTargetPos = CalcTargetPos( transform.position, transform.rotation );
		// オフセットから位置求め
		mStartPos -= mStartTargetPos;
		}

	// Use this for initialization
	void Start ()
		{
		}

	// Update is called once per frame
	void LateUpdate ()
		{
		if( BattleCameraSystem.Instance == null )return;
		if( PlInputSystem.Instance == null )return;
		if( CameraObj == null )
			{
			Debug.LogError( "BattleCamera: CameraObj not found!!!" );
			return;
			}
		if( Time.deltaTime < 0.0001f )return;



		if( mIsStandby )
			{
			UpdateStandbyCam();
			}
		}

	void OnEnable()
		{
		if( BattleCameraSystem.Instance == null )return;
		// Only a handover from the UP camera starts the blend; otherwise the camera keeps its
		// transform.
		if( BattleCameraSystem.Instance.GetOldCameraId() == BattleCameraSystem.eBCamera.UP )
			{
			Camera oldCam = BattleCameraSystem.Instance.GetOldCamera();
			if( oldCam == null )return;
			mIsStandby = true;
			mStandbyCnt_pos = 0.0f;
			mStandbySec_pos = mStandbySec_Normal;
			mStandbyCnt_tgt = 0.0f;
			mStandbySec_tgt = mStandbySec_Normal;

			// 直前のカメラを引き継ぐ
			transform.position = oldCam.transform.position;
			transform.rotation = oldCam.transform.rotation;

			mOldPos =  oldCam.transform.position;

			mOldTargetPos = CalcTargetPos( transform.position, transform.rotation );
			}
	}

	void OnDisable()
		{
		}

	//------------------------------------------------------------------------------
	private void UpdateStandbyCam()
		{
		// Guards the division by a zero duration.
		if( mStandbySec_tgt <= 0.0001f )
			{
			CameraTarget = mStartTargetPos;
			}
		else
			{
			CameraTarget = Vector3.Lerp( mOldTargetPos, mStartTargetPos, mStandbyCnt_tgt / mStandbySec_tgt );
			}

		Vector3 camerapos = mStartPos;
		// The old camera's offset from the current look-at point; slerping it toward the stored
		// offset swings the camera around the target.
		Vector3 camorig = mOldPos - CameraTarget;
		Vector3 campos;
		if( mStandbySec_tgt <= 0.0001f )
			{
			campos = camerapos;
			}
		else
			{
			campos = Vector3.Slerp( camorig, camerapos, mStandbyCnt_pos / mStandbySec_pos );
			}

		Vector3 tgt = CameraTarget + campos;
		transform.position = tgt;
		transform.LookAt( CameraTarget );

		// The flags are read before the counters advance, so the blend ends one frame after both
		// counters reach their limits, after a frame drawn exactly at the start pose.
		bool chkcampos = false;
		bool chktgtpos = false;
		if( mStandbyCnt_pos >= mStandbySec_pos )
			{
			chkcampos = true;
			}
		mStandbyCnt_pos = Mathf.Min( mStandbyCnt_pos + Time.deltaTime, mStandbySec_pos );
		if( mStandbyCnt_tgt >= mStandbySec_tgt )
			{
			chktgtpos = true;
			}
		mStandbyCnt_tgt = Mathf.Min( mStandbyCnt_tgt + Time.deltaTime, mStandbySec_tgt );
		if( chkcampos && chktgtpos )
			{
			mIsStandby = false;
			mOldPos = transform.position;
			mOldTargetPos = CameraTarget;
			}
		}

	//------------------------------------------------------------------------------
	private Vector3 CalcTargetPos(Vector3 pos, Quaternion rot)
		{
		// カメラが向いている先の地点を求め
		Vector3 plpos = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
		Vector3 dir = rot * Vector3.forward; // カメラの向いている方向ベクトル
		// Planes through the origin: the ground and the two vertical axis planes. Plane.Raycast
		// returns false when the ray is parallel to a plane or points away from it.
		Plane plxz = new Plane( Vector3.up, 0.0f );
		Plane plyz = new Plane( Vector3.forward, 0.0f );
		Plane plxy = new Plane( Vector3.right, 0.0f );
		bool findtgt = false;

		float enter; // カメラの位置からの長さが代入される

		if( plxz.Raycast( new Ray( pos, dir ), out enter ) )
			{
			Vector3 target = pos + dir * enter; // カメラの位置からベクトル方向にenter分だけ進んだ地点
				// Keeps the hit nearest the world origin, not the nearest one along the ray.
				if( target.magnitude < plpos.magnitude )
					{
					plpos = target;
					findtgt = true;
					}
			}

		if( plyz.Raycast( new Ray( pos, dir ), out enter ) )
			{
			Vector3 target = pos + dir * enter;
				if( target.magnitude < plpos.magnitude )
					{
					plpos = target;
					findtgt = true;
					}
			}

		if( plxy.Raycast( new Ray( pos, dir ), out enter ) )
			{
			Vector3 target = pos + dir * enter;
				if( target.magnitude < plpos.magnitude )
					{
					plpos = target;
					findtgt = true;
					}
			}

		if( findtgt == true )
			{
			return plpos;
			}

		// Zero when the ray hits none of the planes.
		return Vector3.zero;
		}
	}
