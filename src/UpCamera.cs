/*
 * Places a battle camera on an orbit around a target point. The position is mCameraOfsVector,
 * rotated about the left axis by DefaultPitch plus a pitch, then about the up axis by a round
 * angle, then offset by the target. Each LateUpdate picks the target by view mode, clamps and
 * wraps the angles, places the camera looking at the target, and syncs the mode from
 * BattleSystem.GodsEyeViewMode. OnEnable prepares a blend from the previous camera.
 * QuarterCameraTargetCalc derives the quarter-view target and yaw from a player's distance to the
 * arena origin.
 */
using UnityEngine;

public class UpCamera : CameraBase
{
	/// <summary>
	/// The mOld fields hold the previous camera's pose, where a blend starts. The mStart fields
	/// hold this camera's destination.
	/// </summary>
	private Vector3 mOldPos = Vector3.zero;
	private Vector3 mStartPos;
	private Vector3 mStartTargetPos;
	private Vector3 mOldTargetPos;

	// スタンバイフラグ
	private bool mIsStandby = false;

	// スタンバイ時間とそのカウント
	private float mStandbySec_pos = 0.25f;	// 座標
	/// <summary>
	/// Counters grow by Time.deltaTime up to the matching Sec value. OnEnable resets them to 0, so
	/// a blend lasts 0.25 s by default.
	/// </summary>
	private float mStandbyCnt_pos = 0.25f;	// 座標
	private float mStandbySec_tgt = 0.25f;	// ターゲット
	private float mStandbyCnt_tgt = 0.25f;	// ターゲット

	// アップカメラのモード
	public enum eCameraMode{
		GodView,
		QuarterView,
		NearView,
		TPSView,	//!< 肩越し視点
	}

	public float mTargetHeight = 0.0f;
	public eCameraMode mCameraMode = eCameraMode.QuarterView;
	/// <summary>
	/// Only z is used as the orbit radius; CameraModeChange and OnEnable rewrite it per mode.
	/// </summary>
	public Vector3 mCameraOfsVector = new Vector3( 0.0f, 0.0f, 27.0f );			// 直線距離

	readonly float GodCamHeight;
	readonly float GodCamDistance = 50.0f;

	readonly float QuarterCamHeight;						// QuarterCamTarget+mTargetHeight が注視点
	readonly float QuarterCamDistance = 27.0f;

	readonly float NearCamHeight = 1.0f;
	readonly float NearCamDistance = 8.0f;					// !!プレイヤのスケールで変化する

	/// <summary>
	/// LateUpdate clamps mPitch to these limits. With DefaultPitch at 45, the effective tilt ranges
	/// from 15 to 89.9 degrees.
	/// </summary>
	public static readonly float MaxPitch = 44.9f;			// 60は危険。高すぎると重力のクォータニオンとぶつかって大変なことに
	public static readonly float MinPitch = -30.0f;
	readonly float DefaultPitch = 45.0f;					// 45度がクォータービュー
	/// <summary>
	/// Saved when switching to GodView and restored when switching to NearView.
	/// </summary>
	public float mQuarterPitchMem = -15.0f;					// アタック向きなどでPitch変更もする為。このpitchは引数指定なので注意
	public float mQuarterRoundMem = 180.0f;					// アタック向きなどでPitch変更もする為。このpitchは引数指定なので注意
	public float mPitchOrigin = -15.0f;						// 任意の向きに固定するがセット変更されたら挙動を変える
	public float mRoundOrigin = 180.0f;
	public float mPitch = -15.0f;							// 注視点 + mCameraOfsVector する際の傾き
	public float mRound = 180.0f;
	public Vector3 mQuarterCameraTarget = new Vector3( 0.0f, 0.0f, 0.0f );		// 盤面中央からのずれ（向きなどを保存しておく）
	/// <summary>
	/// A player farther than this from the origin shifts the quarter target toward them by the
	/// excess distance.
	/// </summary>
	public float mOutsizeOfsRange = 6.0f;						// プレイヤがサイド付近ならズレ補正を発動する距離
	public float mOutsizeAdd = 12.0f;							// プレイヤがサイドにいる時に加算する値(絶対この値の方が大きい)

	public Vector3 mDragDir = new Vector3();		// ユーザ操作によるドラッグで蓄積された情報

	/// <summary>
	/// Local copy of GodsEyeViewMode; LateUpdate compares the two to detect a mode change.
	/// </summary>
	public eCameraMode mbLocalGodView = eCameraMode.QuarterView;

	public override void Awake()
	{
		// 基本処理実行
		base.Awake();

		// 初期設定座標に移動
		Vector3 targetPos = Vector3.zero;
		targetPos.y += mTargetHeight;
		Vector3 newPos = mCameraOfsVector;
		// Example: (0, 0, 27) with mPitchOrigin -15 turns 30 degrees about left to about (0, 13.5,
		// 23.4), then 180 degrees about up to (0, 13.5, -23.4), before the target is added.
		newPos = Quaternion.AngleAxis( DefaultPitch + mPitchOrigin, Vector3.left ) * newPos;
		newPos = Quaternion.AngleAxis( mRoundOrigin, Vector3.up ) * newPos;
		newPos += targetPos;
		mOldPos = transform.position;
		mStartTargetPos = targetPos;
		mStartPos = newPos;
		transform.position = newPos;
		transform.LookAt( targetPos );
		CameraTarget = targetPos;

		// Without a BattleSystem instance, the field keeps its QuarterView default.
		if(BattleSystem.Instance){
			mbLocalGodView = BattleSystem.Instance.GodsEyeViewMode;
		}
	}

	void Start ()
	{
	}

	void LateUpdate ()
	{
		if(BattleCameraSystem.Instance == null) return;
		if(PlInputSystem.Instance == null) return;
		if(CameraObj == null){
			Debug.LogError( "BattleCamera: CameraObj not found!!!" );
			return;
		}

		// 急ぐ
		if(0.0001f > Time.deltaTime) return;

		// カメラのターゲットをプレイヤに指定(更新といった方がいいか)
		Vector3 targetPos = new Vector3();
		// Comparing with 0 matches GodView, the first enum member, which aims at the arena origin.
		if(0 == mbLocalGodView){
			targetPos = Vector3.zero;
		} else if(mbLocalGodView == eCameraMode.QuarterView) {
			targetPos = mQuarterCameraTarget;
		} else {
			AppCharacter pl = BattleSystem.Instance.PlChr1_Ctrl;
			if( pl ){
				targetPos = pl.transform.position;
			}else{
				// ありえない参照しているかもしれない...
				targetPos = mQuarterCameraTarget;
			}
		}
		targetPos.y += mTargetHeight;

		// カメラ角度が範囲内か確認する
		mPitch = Mathf.Min( mPitch, MaxPitch );
		mPitch = Mathf.Max( mPitch, MinPitch );

		// 360度以上は
		if( 360.0f < mRound ) mRound -= 360.0f;
		if( 0.0f > mRound ) mRound += 360.0f;

		// 現在位置
		Vector3 newPos = getUpCameraPosition( mPitch, mRound, targetPos );

		// 座標、角度適応
		transform.position = newPos;
		transform.LookAt( targetPos );
		CameraTarget = targetPos;

		mDragDir = PlInputSystem.Instance.DragDir;

		// Viewモード変更処理
		if( mbLocalGodView != BattleSystem.Instance.GodsEyeViewMode ){
			mbLocalGodView = BattleSystem.Instance.GodsEyeViewMode;
			CameraModeChange( mbLocalGodView );
		}
	}

	// mPitch,Round,ターゲットからカメラ位置を逆算
	Vector3 getUpCameraPosition( float setPitch, float setRound, Vector3 targetPos )
	{
		// カメラ位置計算
		Vector3 newPos = mCameraOfsVector;
		// Pitch is applied before round, matching Awake. Reversing the order would give a
		// different position.
		newPos = Quaternion.AngleAxis( DefaultPitch + setPitch, Vector3.left ) * newPos;
		newPos = Quaternion.AngleAxis( setRound, Vector3.up ) * newPos;
		newPos += targetPos;
		return newPos;
	}

	// 角度、座標のスタンバイ演出開始
	void OnEnable()
	{
		// カメラシステム
		if(BattleCameraSystem.Instance == null) return;

		// 前カメラと同じなら処理なし
		if(BattleCameraSystem.Instance.GetOldCameraId() != BattleCameraSystem.eBCamera.UP){

			// 前カメラ
			Camera prevCamera = BattleCameraSystem.Instance.GetOldCamera();
			mIsStandby = true;
			mStandbyCnt_pos = 0.0f;
			mStandbyCnt_tgt = 0.0f;

			// Starts from the previous camera's exact pose, so the switch does not jump.
			if( null != prevCamera ){
				transform.position = prevCamera.transform.position;
				transform.rotation = prevCamera.transform.rotation;
				mOldPos = prevCamera.transform.position;
				mOldTargetPos = BattleCameraSystem.Instance.GetOldCameraTarget();
			}

			switch(mbLocalGodView){
			case eCameraMode.GodView:
				QuarterCameraTargetCalc( true ) ;
				// God view locks pitch at MaxPitch and round at 180. The target blend ends at the
				// origin, while the position is computed around mQuarterCameraTarget.
				mPitch = mPitchOrigin = MaxPitch;
				mRound = mRoundOrigin = 180.0f;
				mStartTargetPos = Vector3.zero;
				mStartPos = getUpCameraPosition( mPitchOrigin, mRoundOrigin, mQuarterCameraTarget );
				CameraTarget = mOldTargetPos;
				break;

			case eCameraMode.QuarterView:
			case eCameraMode.NearView:

				QuarterCameraTargetCalc( true ) ;
				mPitch = mPitchOrigin = -15.0f;
				float newRound = 180.0f;

				// 初期位置から拝む角度を求める
				AppCharacter pl = BattleSystem.Instance.PlChr1_Ctrl;

				// While in READY or APPEAR_BOSS, the second player controller sets the facing
				// instead.
				if(BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.READY
					|| BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.APPEAR_BOSS)
				{
					pl = BattleSystem.Instance.PlChr2_Ctrl;	// load中にポーズした場合
				}

				if( pl ) {
					// Round is 180 plus the player's yaw: a facing of 90 gives 270, and a facing
					// of 270 gives 450, wrapped to 90.
					newRound += pl.transform.rotation.eulerAngles.y;
					if( 360.0f < newRound ) newRound -= 360.0f;
				}

				mRound = mRoundOrigin = newRound;

				if( mbLocalGodView == eCameraMode.NearView ){
					// Scales the near radius by player 1's CharaScale, so a scale of 1.5 gives 12
					// units.
					mCameraOfsVector.z = NearCamDistance * BattleSystem.Instance.PlChr1_Ctrl.CharaScale;
				}

				mStartTargetPos = mQuarterCameraTarget;
				mStartPos = getUpCameraPosition( mPitchOrigin, mRoundOrigin, mQuarterCameraTarget );
				// CameraTarget starts at the previous camera's target and is blended from there.
				CameraTarget = mOldTargetPos;
				break;
			}

			// 前カメラがない場合は開始座標にのみ移動
			if( prevCamera == null ){
				// Without a previous camera, the blend starts at its own end, so it finishes with
				// no visible motion.
				mOldPos = mStartPos;
				mOldTargetPos = mStartTargetPos;
				transform.position = mStartPos;
			}
		}
	}

	/// <summary>
	/// Advances the blend by one frame. The target lerps from mOldTargetPos to mStartTargetPos, and
	/// the position slerps toward mStartPos, each by counter divided by duration. Counters are
	/// tested before they are advanced, so completion is reported one frame after a counter reaches
	/// its duration. The reached pose then becomes the old pose.
	/// </summary>
	void UpdateStandbyCam()
	{
		// アップカメラの座標、角度比較値
		Vector3 upPos = mStartPos;

		// ターゲット座標計算
		if( 0.0001f >= mStandbySec_tgt ){
			CameraTarget = mStartTargetPos;
		}else{
			CameraTarget = Vector3.Lerp( mOldTargetPos, mStartTargetPos, mStandbyCnt_tgt/mStandbySec_tgt );
		}

		// ターゲットの原点からのポジションで処理する
		Vector3 tmpPos = mOldPos - CameraTarget;
		// 座標計算
		Vector3 newPos;
		if( 0.0001f >= mStandbySec_tgt ){
			newPos = upPos;
		}else{
			// Slerp interpolates direction and length separately, so the camera swings around
			// rather than cutting across.
			newPos = Vector3.Slerp( tmpPos, upPos, mStandbyCnt_pos/mStandbySec_pos );
		}

		// 計算値適用
		transform.position = newPos;
		transform.LookAt( CameraTarget );

		// 更新
		bool isFinishPos = false;
		bool isFinishTarget = false;

		// 座標計算終了
		if( mStandbyCnt_pos >= mStandbySec_pos ){ isFinishPos = true; }
		mStandbyCnt_pos = Mathf.Min( mStandbyCnt_pos + Time.deltaTime, mStandbySec_pos );

		// ターゲット座標計算終了
		if( mStandbyCnt_tgt >= mStandbySec_tgt ){ isFinishTarget = true; }
		mStandbyCnt_tgt = Mathf.Min( mStandbyCnt_tgt + Time.deltaTime, mStandbySec_tgt );

		// 旧カメラからの座標、角度変更は完了した
		if(isFinishPos && isFinishTarget){
			mIsStandby = false;
			mOldPos = transform.position;
			mOldTargetPos = CameraTarget;
		}
	}

	/// <summary>
	/// Sets the orbit radius and target height for the mode. GodView saves the current angles into
	/// the Mem fields and locks them. NearView recomputes the quarter target and restores the saved
	/// angles. QuarterView keeps the current angles.
	/// </summary>
	public void CameraModeChange( eCameraMode camMode )
	{
		mCameraMode = camMode;
		if( camMode == eCameraMode.QuarterView ){
			mCameraOfsVector.z = QuarterCamDistance;
			mTargetHeight = QuarterCamHeight;
			QuarterCameraTargetCalc( false ) ;

		// ジ/ャストビュー(Var.Mode)
		} else if(eCameraMode.GodView == camMode){
			mCameraOfsVector.z = GodCamDistance ;
			mTargetHeight = GodCamHeight ;

			// ジャスト時の回転を保存しておく(戻り用)
			mQuarterPitchMem = mPitch;
			mQuarterRoundMem = mRound;

			// ジャストビューの場合の回転は固定で
			mPitch = mPitchOrigin = MaxPitch;
			mRound = mRoundOrigin = 180.0f;
		} else if(camMode==eCameraMode.NearView){
			mCameraOfsVector.z = NearCamDistance * BattleSystem.Instance.PlChr1_Ctrl.CharaScale ;
			mTargetHeight = NearCamHeight ;

			// クォータービュー計算後、旧クォータービューからの回転に戻す
			QuarterCameraTargetCalc( false ) ;
			mPitch = mPitchOrigin = mQuarterPitchMem;
			mRound = mRoundOrigin = mQuarterRoundMem;
		}
	}

	/// <summary>
	/// Cycles QuarterView to GodView to NearView and back to QuarterView. TPSView matches no branch
	/// and stays as it is.
	/// </summary>
	public void CameraModeChange()
	{
		if(eCameraMode.GodView==mCameraMode){
		// 近接ビュー
			mCameraMode = eCameraMode.NearView;
		}else if(mCameraMode==eCameraMode.QuarterView){
		// グォッド？ビュー(Very Mode)
			mCameraMode = eCameraMode.GodView;
		}else if(mCameraMode==eCameraMode.NearView){
		// クォータービュー
			mCameraMode = eCameraMode.QuarterView;
		}
		CameraModeChange( mCameraMode );
	}

	// 初期フレームのみ自動アングル算出
	public void QuarterCameraTargetCalc( bool angledefault )
	{
		// 起点プレイヤに対するサイドの位置を求め、ずらす量を求める 初期位置で固定する
		AppCharacter pl = BattleSystem.Instance.PlChr1_Ctrl;
		// While in READY or APPEAR_BOSS, the second player controller is used. During ALL_REVIVE
		// with several players, the entry after PlChr1_Ctrl in PlList1 is used, wrapping around:
		// with 3 players and PlChr1_Ctrl at index 2, index 0 is chosen.
		if(BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.READY
			|| BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.APPEAR_BOSS)
		{
			// ロード途中でポーズした場合 or カットインカメラを使う場合
			pl = BattleSystem.Instance.PlChr2_Ctrl;
		}else if(BattleSystem.Instance.OrderGameStep == BattleSystem.eGSTEP.ALL_REVIVE){
		// 再スタートフレームでは
			if(1 >= BattleSystem.Instance.PlList1.Count){
			// プレイヤが一人だけ
				pl = BattleSystem.Instance.PlChr1_Ctrl;
			}else{
			// プレイヤが複数いる
				for(int i=0;i<BattleSystem.Instance.PlList1.Count;i++){
					if( BattleSystem.Instance.PlChr1_Ctrl.Equals(BattleSystem.Instance.PlList1[i])){
						if((i+1)>= BattleSystem.Instance.PlList1.Count){
							pl = BattleSystem.Instance.PlList1[0];
						}else{
							pl = BattleSystem.Instance.PlList1[i+1];
						}
						break;
					}
				}
			}
		}

		// 有り得ない場合処理しない
		if(null==pl){
			if(BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.WAVE_CUTIN
				|| BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.READY
				|| BattleSystem.Instance.GameStep == BattleSystem.eGSTEP.APPEAR_BOSS
				|| BattleSystem.Instance.GameStep ==BattleSystem.eGSTEP.SETUP){
				// プレイヤがいないスタート時はSetUp以降にだけ処理をする
				if(0 < BattleSystem.Instance.PlList1.Count){
					pl = BattleSystem.Instance.PlList1[0];
				}else{
					return;
				}
			}else{
				Debug.LogError( "Quarter Camera Target Error !!" ) ;
				return;
			}
		}
		Vector3 vz;
		vz = pl.transform.position - Vector3.zero;

		// ターゲットからずらす量は、文脈からは大きくする
		if(mOutsizeOfsRange < vz.magnitude){
			float rang = vz.magnitude - mOutsizeOfsRange;
			vz.Normalize();
			mQuarterCameraTarget = vz * rang;
		}else{
			mQuarterCameraTarget = Vector3.zero;
		}

		if(angledefault){
			Vector3 axis = Vector3.up;
			// ToAngleAxis returns the angle in degrees about an axis. A near-straight-down axis
			// gets 180 added before mRoundOrigin copies the result.
			Quaternion.LookRotation( vz ).ToAngleAxis( out mRound, out axis );
			if(Vector3.Dot(axis,Vector3.down)>=0.99999f){	// 真下の場合は、カメララインを外周に合わせる
				mRound += 180.0f;
			}
			mRoundOrigin = mRound;	
		}
	}
}
