/*
 * Runs the battle cameras. Each camera GameObject is found by its scene path, deactivated, and
 * cached in a slot indexed by eBCamera. SelectCamera then activates the chosen slot and
 * deactivates the rest. In each frame, LateUpdate first re-finds any missing cameras. It then
 * fires a delayed shake order and a delayed camera switch, and finally marks walls in the view as
 * transparent or hidden. Update restores characters and gimmicks queued as invisible and runs a
 * callback whose call is deferred by at least one Update. A deduplicated target list feeds the
 * center-point, farthest-distance and on-screen checks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleCameraSystem : SystemBase<BattleCameraSystem> {
	// カメラ種別列挙
	public enum eBCamera {
		/// <summary>
		/// Default value of every eBCamera field, so mCurrentCamera and mOldCamera start here; its
		/// slot is never filled, so the current-camera getters return null until the first real
		/// selection.
		/// </summary>
		NONE,                 //!< (数値なし)
		DEMO,             //!< デモ演出カメラ
		BEFORE_UP,        //!< 全体的に見渡すカメラ
		UP,               //!< メインカメラ
		FINISH,           //!< 戦闘終了カメラ
		PLAYER_TURN,         //!<キャラのスローカメラ
		ENEMY_ATK,        //!<敵の攻撃カメラ
		ATK_MOVE,		  //!<攻撃動作時カメラ
		DEAD,             //!<死んだときカメラ
		SCRIPT,   //!<ステージギミック用操作カメラ
		/// <summary>
		/// Used only as the length of mCameraList, so adding a camera kind before MAX grows the
		/// slot array automatically.
		/// </summary>
		MAX,              //!< 最大カメラ数
	}

	// シェイクタイプ
	private enum eShakeOrder {
		CURRENT,              // カレントカメラ
		SELECT,               // セレクトカメラ
	};

	/// <summary>
	/// With zero delay, a shake requested during a frame plays in that frame's LateUpdate, or in
	/// the next one if LateUpdate has already run.
	/// </summary>
	private const float DefaultShakeDelay = 0.0f;		// デフォルトのシェイクディレイ

	private GameObject mCameraTarget;
	private GameObject mCameraTargetofTarget;
	/// <summary>
	/// Set on every SelectCamera call, even when the camera does not change, so reselecting the
	/// current camera makes old and current equal.
	/// </summary>
	private eBCamera mOldCamera;
	private eBCamera mCurrentCamera;
	/// <summary>
	/// Last camera from mAutoBackEnableList that was selected while a different camera was current;
	/// DEMO, FINISH, DEAD and SCRIPT never overwrite it.
	/// </summary>
	private eBCamera mAutoBackCamera;
	private eBCamera mOrderCamera;
	/// <summary>
	/// Countdown for SelectCameraOrder. It is only ever raised, so overlapping orders wait for the
	/// longest delay while the last camera requested wins.
	/// </summary>
	private float mSelectCameraOrderTime;
	private bool mReqSelectCameraOrder;
	/// <summary>
	/// Shake order state is a single slot, so a newer ShakeCurrentCamera or ShakeSelectCamera call
	/// replaces a pending one.
	/// </summary>
	private eBCamera mShakeOrderCamera;
	private float mShakeOrderTime;
	private CameraShake.eShakeType mShakeOrderType;
	private bool mReqShakeOrder;
	private eShakeOrder mShakeOrder;

	private static int mDebugCount;		// デバッグカウント

	private eBCamera[] mAutoBackEnableList = { eBCamera.BEFORE_UP, eBCamera.UP, eBCamera.PLAYER_TURN, eBCamera.ENEMY_ATK, eBCamera.ATK_MOVE};//自動復帰カメラリスト

	public List<GameObject> CameraTargetList {
		get{ return mCameraTargetList; }
	}

	/// <summary>
	/// Index is (int)eBCamera; slots stay null until UpdateCameraObj finds the matching object.
	/// </summary>
	private GameObject[] mCameraList = new GameObject[(int)eBCamera.MAX];
	private List<GameObject> mCameraTargetList = new List<GameObject>();

	public eBCamera PrevSlowCameraId { get; set; }

	public bool RevTargetDir { get; set; }
	//非表示にしているキャラクター達なので終わったら復活させす
	public List<AppCharacter> mInvisibleChrList = new List<AppCharacter>();
	//非表示にしているギミック達なので終わったら復活させす
	public List<StageGimmick> mInvisibleGmkList = new List<StageGimmick>();

	void Start() {
		// カメラオブジェクトを探す
		UpdateCameraObj();
	}
	void Update() {
		//非表示にしているキャラクター達なので終わったら復活させす
		foreach (AppCharacter chr in mInvisibleChrList) {
			// Skips entries whose object has been destroyed since it was queued.
			if(chr == null){ continue; }
			chr.setDraw( true );
		}
		mInvisibleChrList.Clear();
		//非表示にしているギミック達なので終わったら復活させす
		foreach (StageGimmick gmk in mInvisibleGmkList) {
			if(gmk == null){ continue; }
			gmk.gameObject.SetActive( true );
		}
		mInvisibleGmkList.Clear();

		// mbReserveCallback holds the callback back for one Update. Example: if the callback is
		// registered after this Update has run in frame N, frame N+1 only clears the flag and
		// frame N+2 runs it. If it is registered before this Update, frame N clears the flag and
		// frame N+1 runs it.
		if (!mbReserveCallback) {
			if (mNextCallback != null) {
				mNextCallback();
			}
			mNextCallback = null;
		}
		mbReserveCallback = false;
	}
	/// <summary>
	/// Order matters: cameras are located first so the shake and the delayed switch see them.
	/// SelectCamera calls ShakeStop, so a delayed switch firing here stops a shake started earlier
	/// in the same LateUpdate.
	/// </summary>
	void LateUpdate() {
		// カメラオブジェクト更新
		UpdateCameraObj();
		// カメラシェイクを更新
		UpdateShakeCamera();

		// カメラ指定
		if (mReqSelectCameraOrder) {
			mSelectCameraOrderTime -= Time.deltaTime;
			// The flag is cleared inside SelectCamera, so the countdown stops after it fires.
			if (mSelectCameraOrderTime <= 0.0f) {
				SelectCamera(mOrderCamera);
			}
		}
		UpdateVisibleCheckObject();
	}

	/// <summary>
	/// Each slot is searched only while it is null. Unity's GameObject.Find returns only active
	/// objects, so the cached reference is what keeps a camera reachable after it is deactivated
	/// here. A destroyed camera compares equal to null and is searched for again.
	/// </summary>
	void UpdateCameraObj() {
		// デモ演出カメラ
		if( mCameraList[(int)eBCamera.DEMO] == null ) {
			mCameraList[(int)eBCamera.DEMO] = GameObject.Find("/QuestMainMenu/Camerabox/CameraDemo");
			if( mCameraList[(int)eBCamera.DEMO] != null ) {
				mCameraList[(int)eBCamera.DEMO].SetActive( false );
			}
		}
		// 全体的に見渡すカメラ
		if( mCameraList[(int)eBCamera.BEFORE_UP] == null ) {
			mCameraList[(int)eBCamera.BEFORE_UP] = GameObject.Find("/QuestMainMenu/Camerabox/CameraBeforeUp");
			if( mCameraList[(int)eBCamera.BEFORE_UP] != null ) {
				mCameraList[(int)eBCamera.BEFORE_UP].SetActive( false );
			}
		}
		// メインカメラ
		if( mCameraList[(int)eBCamera.UP] == null ) {
			mCameraList[(int)eBCamera.UP] = GameObject.Find("/QuestMainMenu/Camerabox/CameraUp");
			if( mCameraList[(int)eBCamera.UP] != null ) {
				mCameraList[(int)eBCamera.UP].SetActive( false );
			}
		}
		// 戦闘終了カメラ
		if( mCameraList[(int)eBCamera.FINISH] == null ) {
			mCameraList[(int)eBCamera.FINISH] = GameObject.Find("/QuestMainMenu/Camerabox/CameraFinish");
			if( mCameraList[(int)eBCamera.FINISH] != null ) {
				mCameraList[(int)eBCamera.FINISH].SetActive( false );
			}
		}
		if (mCameraList[(int)eBCamera.ENEMY_ATK] == null) {
			mCameraList[(int)eBCamera.ENEMY_ATK] = GameObject.Find("/QuestMainMenu/Camerabox/CameraEnemyAttack");
			if (mCameraList[(int)eBCamera.ENEMY_ATK] != null) {
				mCameraList[(int)eBCamera.ENEMY_ATK].SetActive(false);
			}
		}
		if (mCameraList[(int)eBCamera.ATK_MOVE] == null) {
			mCameraList[(int)eBCamera.ATK_MOVE] = GameObject.Find("/QuestMainMenu/Camerabox/CameraAttackMove");
			if (mCameraList[(int)eBCamera.ATK_MOVE] != null) {
				mCameraList[(int)eBCamera.ATK_MOVE].SetActive(false);
			}
		}
		//スローカメラ
		if (mCameraList[(int)eBCamera.PLAYER_TURN] == null) {
			mCameraList[(int)eBCamera.PLAYER_TURN] = GameObject.Find("/QuestMainMenu/Camerabox/CameraPlayerTurn");
			if (mCameraList[(int)eBCamera.PLAYER_TURN] != null) {
				mCameraList[(int)eBCamera.PLAYER_TURN].SetActive(false);
			}
		}
		//死亡カメラ
		if (mCameraList[(int)eBCamera.DEAD] == null) {
			mCameraList[(int)eBCamera.DEAD] = GameObject.Find("/QuestMainMenu/Camerabox/CameraDead");
			if (mCameraList[(int)eBCamera.DEAD] != null) {
				mCameraList[(int)eBCamera.DEAD].SetActive(false);
			}
		}
		if (mCameraList[(int)eBCamera.SCRIPT] == null) {
			mCameraList[(int)eBCamera.SCRIPT] = GameObject.Find("/QuestMainMenu/Camerabox/CameraScriptControl");
			if (mCameraList[(int)eBCamera.SCRIPT] != null) {
				mCameraList[(int)eBCamera.SCRIPT].SetActive(false);
			}
		}
	}

	// 開発、デバッグ用カメラ指定
	public eBCamera DevSelectCamera {
		get {return GetCurrentCameraId();}
		set {SelectCamera(value);}
	}

	/**
	 * カメラ指定
	 * @param	select		指定カメラ
	 * @param	target 		指定カメラ先ターゲット
	 */
	private	bool		mbReserveCallback = false;
	private System.Action	mNextCallback;
	/// <summary>
	/// Registers the optional deferred callback and stops every shake. It records the target and
	/// updates the auto-back and old ids. Unless the camera is already current, it then activates
	/// the selected slot and deactivates the others. The camera's GameObject is returned, or null
	/// if its slot is empty.
	/// </summary>
	public GameObject	SelectCamera( eBCamera select, GameObject target = null, System.Action callback = null ) {
		// A null callback leaves any earlier pending callback in place; a non-null one replaces
		// it.
		if( callback != null ) {
			mNextCallback = callback;
			mbReserveCallback = true;
		}

		//カメラ動作中シェイクがしていたら止める
		SystemBase<BattleCameraSystem>.Instance.ShakeStop();
		// ターゲットオブジェクト指定
		if( target != null ) {
			Target = target;
			// The target is added to the target list without clearing it, so targets build up
			// until clearTargetList is called.
			addTargetList(target);
		}
		foreach (eBCamera autoBackenable in mAutoBackEnableList){
			if (select != mCurrentCamera && autoBackenable == select)
			{
				mAutoBackCamera = select;
			}
		}
			mOldCamera = mCurrentCamera;

		// Any explicit selection cancels a pending SelectCameraOrder.
		mReqSelectCameraOrder = false;
		// Reselecting the current camera neither reactivates it nor touches the other cameras.
		if( mCurrentCamera == select ) {
			return( GetCurrentCameraObj() );
		}

		GameObject retobj = null;

		mCurrentCamera = select;
		// カメラ全部に指定
		for( int i = 0; i < mCameraList.Length; i++ ) {
			if( mCameraList[i] == null ) {
				continue;
			}
			if( i == (int)select ) {
				// 指定カメラ自身
				mCameraList[i].SetActive( true );
				retobj = mCameraList[i];
			} else {
				// それ以外
				if( mCameraList[i].activeSelf ) {
					mCameraList[i].GetComponent<CameraBase>().callActiveFalse();
				}
				mCameraList[i].SetActive( false );
			}
		}
		// Null when the selected slot is empty. Example: SelectCamera(NONE) deactivates every
		// camera and returns null.
		return( retobj );
	}

	// カメラ指定予約
	public void SelectCameraOrder( eBCamera select, float time ) {
		// Example: ordering (UP, 1.0) and then (FINISH, 0.5) keeps the timer at 1.0 and switches
		// to FINISH when it runs out.
		mOrderCamera = select;
		if( mSelectCameraOrderTime < time )
			mSelectCameraOrderTime = time;
		mReqSelectCameraOrder = true;
	}

	//! ドラマチックカメラ
	/*! ドラマチックカメラの取得＆モーションをスタートする
	 *
	 * @param	waittime		[out]	モーション終了までの時間
	 * @param	anmName			[in]	再生モーション名
	 * @param	target			[in]	ターゲット
	 * @param	isAutoReset		[in]	演出終了後自動でカレントカメラに戻すか
	 * @param	isVisible		[in]	演出終了後描画フラグを戻すか
	 * @param	lockflg			[in]	ロックフラグ
	 * 
	 * @return	カメラを取得できたか
	 */
	public bool DemoCameraRequest(out float waittime,
	                              string anmName,
	                              GameObject target = null,
	                              bool isAutoReset = true,
	                              bool isVisible = true,
	                              uint lockflg = 0 ) {
		waittime = 0.0f;
		// The switch to DEMO happens before the component check, so a false return can still leave
		// DEMO active with all other cameras off.
		GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera( eBCamera.DEMO, target );
		if( camObj == null ) {
			Debug.LogError("MstepWallActionDemoWait: camObj not found");
			return false;
		}
		DemoCamera cam = camObj.GetComponent<DemoCamera>();
		if( cam == null ) {
			Debug.LogError("MstepWallActionDemoWait: cam not found");
			return false;
		}
		// waittime comes from PlayDemo; it stays 0 on any failure path.
		waittime = cam.PlayDemo( anmName, isAutoReset, isVisible, lockflg);

		return true;
	}

	//! ステージギミックデモ
	/*! ステージギミック用操作カメラの取得＆スクリプトをスタートする
	 * @param	scriptCamera	[out]	操作カメラ
	 * @param	type			[in]	スクリプト種別
	 * @param	target			[in]	ターゲット
	 * 
	 * @return	カメラを取得できたか
	 */
	public bool ScriptCameraRequest(out ScriptControlCamera scriptCamera, ScriptControlCamera.eScriptType type,
	                                GameObject target = null,
	                                bool isAutoReset = true,
	                                bool isVisible = true,
	                                Action callback = null ) {
		scriptCamera = null;
		// The callback is stored here because the SelectCamera call below passes none, so
		// SelectCamera leaves it in place.
		if( callback != null ) {
			mNextCallback = callback;
			mbReserveCallback = true;
		}
		
		GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera( eBCamera.SCRIPT, target );
		if( camObj == null ) {
			Debug.LogError("MstepWallActionDemoWait: camObj not found");
			return false;
		}
		ScriptControlCamera cam = camObj.GetComponent<ScriptControlCamera>();
		if( cam == null ) {
			Debug.LogError("MstepWallActionDemoWait: cam not found");
			return false;
		}
		cam.PlayScript( type, isAutoReset, isVisible);

		scriptCamera = cam;
		return true;
	}

	/**
	 * カメラ取得
	 * @param	select		選択カメラに対応するカメラ
	 * @return	カメラ
	 */
	public Camera GetCamera( eBCamera select ) {
		// Rejects ids at or past the slot count, such as MAX.
		if( mCameraList.Length <= (int)select ) {
			return( null );
		}
		if( mCameraList[(int)select] == null ) {
			return( null );
		}

		CameraBase cb = mCameraList[(int)select].GetComponent<CameraBase>();
		// Returns the Camera held by the slot's CameraBase, not the GameObject itself.
		return( cb.CameraObj );

	}
	/**
	 * カメラ取得
	 * @param	select		選択カメラに対応するカメラ
	 * @return	カメラオブジェクト
	 */
	public GameObject GetCameraObject( eBCamera select ) {
		if( mCameraList.Length <= (int)select ) {
			return( null );
		}

		return( mCameraList[(int)select] );

	}

	/**
	 * カレントカメラオブジェクト取得
	 * @return	カメラオブジェクト
	 */
	public GameObject GetCurrentCameraObj() {
		if( mCameraList[(int)mCurrentCamera] == null ) {
			return( null );
		}

		return( mCameraList[(int)mCurrentCamera] );
		
	}
	/**
	 * カレントカメラ取得
	 * @return	カメラ
	 */
	public Camera GetCurrentCamera() {
		if( mCameraList[(int)mCurrentCamera] == null ) {
			return( null );
		}

		CameraBase cb = mCameraList[(int)mCurrentCamera].GetComponent<CameraBase>();
		return( cb.CameraObj );
	}
	/**
	 * カレントカメラベース取得
	 * @return	カメラ
	 */
	public CameraBase GetCurrentCameraBase() {
		if( mCameraList[(int)mCurrentCamera] == null ) {
			return( null );
		}
		return( mCameraList[(int)mCurrentCamera].GetComponent<CameraBase>() );
	}

	/**
	 * カレントカメラＩＤ取得
	 * @return	カメラＩＤ
	 */
	public eBCamera GetCurrentCameraId() {
		return( mCurrentCamera );
	}

	public Vector3 GetCurrentCameraTarget() {
		GameObject cur = GetCurrentCameraObj() as GameObject;
		CameraBase cb = cur.GetComponent<CameraBase>();
		if( cb == null ) {
			return( Vector3.zero );
		}
		return( cb.CameraTarget );
	}
	public Vector3 GetOldCameraTarget() {
		GameObject cur = GetOldCameraObj() as GameObject;
		// Unlike GetCurrentCameraTarget, an empty old-camera slot yields Vector3.zero.
		CameraBase cb = ( cur != null )? cur.GetComponent<CameraBase>(): null;
		if( cb == null ) {
			return( Vector3.zero );
		}
		return( cb.CameraTarget );
	}

	/**
	 * 前回カメラオブジェクト取得
	 * @return	前回カメラオブジェクト
	 */
	public GameObject GetOldCameraObj() {
		if( mCameraList[(int)mOldCamera] == null ) {
			return( null );
		}
		
		return( mCameraList[(int)mOldCamera] );
		
	}
	/**
	 * 前回カメラ取得
	 * @return	カメラ
	 */
	public Camera GetOldCamera() {
		if( mCameraList[(int)mOldCamera] == null ) {
			return( null );
		}
		
		CameraBase cb = mCameraList[(int)mOldCamera].GetComponent<CameraBase>();
		return( cb.CameraObj );
	}
	/**
	 * 前回カメラＩＤ取得
	 * @return	カメラＩＤ
	 */
	public eBCamera GetOldCameraId() {
		return( mOldCamera );
	}

	/**
	 * 一時カメラＩＤ取得
	 * @return	カメラＩＤ
	 */
	public eBCamera GetAutoBackCameraId() {
		return( mAutoBackCamera );
	}

	/**
	 * ターゲット取得＆セット
	 */
	public GameObject Target {
		get {
						return mCameraTarget;
				}

		set {
						mCameraTarget = value;
				}
	}
	
	/**
	 * ターゲットのターゲット取得＆セット
	 */
	public GameObject TargetOfTarget {
		get {
						return mCameraTargetofTarget;
				}

		set {
						mCameraTargetofTarget = value;
				}
	}
	
	/*
	カメラターゲットリスト指定
	*/
	public void addTargetList(GameObject obj)
	{
		// Duplicates are found by reference in a linear scan, so each object appears at most once.
		foreach (GameObject targetobj in mCameraTargetList)
		{
			if(targetobj == obj)
			{
				return;
			}
		}
		mCameraTargetList.Add(obj);
	}
	/*
	カメラターゲットリスト取得
	*/
	public GameObject getTargetListForNum(int num)
	{
		if(mCameraTargetList.Count <= num)
		{
			return null;
		}
		return mCameraTargetList[num];
	}

	public void clearTargetList()
	{
		mCameraTargetList.Clear();
	}

	public int getTargetListCount()
	{
		return mCameraTargetList.Count;
	}


	#region カメラシェイク

	/// <summary>
	/// カレントカメラのシェイク予約
	/// </summary>
	/// <param name="type">シェイク、シェイクタイプ</param>
	/// <param name="time">起動するまでにかける時間</param>
	public void	ShakeCurrentCamera( CameraShake.eShakeType type, float time = BattleCameraSystem.DefaultShakeDelay ) {
		// CURRENT defers the choice of camera to the moment the shake fires, not the moment of the
		// request.
		mShakeOrderTime = time;
		mShakeOrderType = type;
		mReqShakeOrder = true;
		mShakeOrder = eShakeOrder.CURRENT;
	}

	/// <summary>
	/// 指定カメラのシェイク予約
	/// </summary>
	/// <param name="type">シェイク、シェイクタイプ</param>
	/// <param name="select">シェイク予約しているカメラ</param>
	/// <param name="time">起動するまでにかける時間</param>
	public void	ShakeSelectCamera( CameraShake.eShakeType type, eBCamera select, float time = BattleCameraSystem.DefaultShakeDelay ) {
		mShakeOrderCamera = select;
		mShakeOrderTime = time;
		mShakeOrderType = type;
		mReqShakeOrder = true;
		mShakeOrder = eShakeOrder.SELECT;
	}

	/**
	 * カメラシェイクストップ
	 * @return	なし
	 */
	public  void	ShakeStop() {
		for( int i = 0; i < mCameraList.Length; i++ ) {
			if( mCameraList[i] == null ) {
				continue;
			}
			CameraShake cs = mCameraList[i].GetComponent<CameraShake>();
			if( cs == null ) {
				continue;
			}
			cs.Stop();
		}
	}

	private void	UpdateShakeCamera() {
		mDebugCount++;

		// Example: a 0.05 delay with a 0.02 frame time counts 0.03, 0.01 and then clamps to 0, so
		// the shake fires on the fourth LateUpdate.
		if( mReqShakeOrder ) {

			if( mShakeOrderTime <= 0.0f ) {
				// カレント指定ならカレントカメラを対象にする
				if( mShakeOrder == eShakeOrder.CURRENT ) {
					mShakeOrderCamera = GetCurrentCameraId();
				}
				Camera orderCamObj = GetCamera( mShakeOrderCamera );
				// Returning here skips both the clear and the countdown, so the order is retried
				// each frame until the camera exists.
				if( orderCamObj == null ) {
					// 指定カメラなし
					return;
				}
				CameraShake cs = orderCamObj.GetComponent<CameraShake>();
				if( cs == null ) {
					// シェイクなし
					return;
				}
	
				// During the finish slow-down the shake is dropped, but the request is still
				// cleared below.
				if( !SystemBase<BattleSystem>.Instance.IsFinishSlow ) {//スロー中はシェイクしない 1F前にシェイク予約された場合もあるので
					cs.PlayShake( mShakeOrderType );
				}
				mReqShakeOrder = false;
			}

			mShakeOrderTime = Mathf.Max( mShakeOrderTime - Time.deltaTime, 0.0f );
		}
	}
	#endregion


	#region カメラユーティリティ
	/// <summary>
	/// Gives the camera distance at which a sphere of radius r fits the view: r / sin(fov/2).
	/// Example: fov 60 and aspect at least 1 give sin 30° = 0.5, so r = 2 gives 4. With aspect 0.5
	/// the angle becomes 30°, so r = 2 gives about 7.73.
	/// </summary>
	public static float	CalcSphereInCamera( float r, Camera cam ) {
		// 垂直FOV
		float yFov = ( cam.aspect >= 1.0f )? cam.fieldOfView: cam.fieldOfView * cam.aspect;
		return( r / Mathf.Sin( yFov / 2.0f * (Mathf.PI / 180.0f) ) );
	}

	public static AppCharacter[] GetOverlapChr( float r, Vector3 pos, AppCharacter[] ignore = null ) {
		List<AppCharacter> hitlist = new List<AppCharacter>();

		//3Dキャラと地形
		int layer = ( 1 << LayerMask.NameToLayer("Layer3D") ) | ( 1 << LayerMask.NameToLayer("Map") ) ;
		// Colliders on the 3D-character and Map layers are tested. Results are not deduplicated,
		// so a character with several colliders in range appears once per collider.
		Collider[] cols = Physics.OverlapSphere( pos, r, layer );
		foreach( Collider co in cols ) {
			AppCharacter chr = co.gameObject.GetComponent<AppCharacter>();
			if( chr == null )
				continue;
			if( ignore != null ) {
				bool isIgnore = false;
				foreach (AppCharacter ign in ignore) {
					if( ign == null )
						continue;
					// Ignore entries are matched by GameObject, and null entries are skipped.
					if(ign.gameObject==chr.gameObject) {
						isIgnore = true;
						break;
					}
				}
				if( isIgnore )
					continue;
			}
			hitlist.Add(chr);
		}
		return( hitlist.ToArray() );
	}

	public static StageGimmick[] GetOverlapGimmick( float r, Vector3 pos, StageGimmick[] ignore = null ) {
		List<StageGimmick> hitlist = new List<StageGimmick>();

		//地形
		int layer = ( 1 << LayerMask.NameToLayer("Map") ) ;
		Collider[] cols = Physics.OverlapSphere( pos, r, layer );
		foreach( Collider co in cols ) {
			// The gimmick is looked up on the collider's grandparent, so each Map collider in
			// range needs a parent and a grandparent.
			StageGimmick col = co.transform.parent.parent.gameObject.GetComponent<StageGimmick>();
			if( col == null )
				continue;
			if( ignore != null ) {
				bool isIgnore = false;
				foreach (StageGimmick ign in ignore) {
					if( ign == null )
						continue;
					if(ign.gameObject==col.gameObject) {
						isIgnore = true;
						break;
					}
				}
				if( isIgnore )
					continue;
			}
			hitlist.Add(col);
		}
		return( hitlist.ToArray() );
	}
	#endregion

	/// <summary>
	/// デモ演出カメラ呼び出し
	/// </summary>
	/// <param name="animName">デモ名</param>
	/// <param name="time">デモ時間</param>
	/// <param name="target">対象</param>
	/// <param name="isAutoReset">演出終了後自動でカレントカメラに戻すか</param>
	/// <param name="isVisible">演出終了後描画フラグを戻すか</param>
	public  bool   PlayDemoCamera(string animName, out float time, GameObject target = null, bool isAutoReset = false, bool isVisible = true) {
		time = 0.0f;
		
		// Unlike DemoCameraRequest, no target goes to SelectCamera, so the target list is not
		// changed. Target is then overwritten, even with null, and the lock flag is always 0.
		GameObject camObj = SelectCamera(BattleCameraSystem.eBCamera.DEMO, null);
		if (camObj == null)
		{
			Debug.LogError("PlayDemoCamera: camObj not found");
			return false;
		}
		DemoCamera cam = camObj.GetComponent<DemoCamera>();
		if (cam == null)
		{
			Debug.LogError("PlayDemoCamera: cam not found");
			return false;
		}

		Target = target;
		time = cam.PlayDemo(animName, isAutoReset, isVisible, 0);
		
		return true;
	}
	//デモ時間取得
	public  bool   getDemoCameraTime(string animName, out float animTime) {
		animTime = 0.0f;
		
		// Reads the demo length without switching cameras.
		GameObject camObj = GetCameraObject(BattleCameraSystem.eBCamera.DEMO);
		if (camObj == null)
		{
			Debug.LogError("PlayDemoCamera: camObj not found");
			return false;
		}
		DemoCamera cam = camObj.GetComponent<DemoCamera>();
		if (cam == null)
		{
			Debug.LogError("PlayDemoCamera: cam not found");
			return false;
		}

		animTime = cam.getDemoTime(animName);
		
		return true;
	}
	

	//カメラフラスタムの切り出し判定しようかと思ったが…長さを求めるのに時間かかりすぎるので却下
	public void calcFrustumPlane(){
	}

	
	// 注視点が画面に映っているかチェック
	public bool isTargetVisible(GameObject target, ref float outRangeRate){
		Camera cam = GetCurrentCamera();
		if(cam == null){
			return false;
		}
		Vector3 targetpos = target.transform.position;
		targetpos = cam.worldToCameraMatrix.inverse.MultiplyPoint(targetpos);
		
		Vector3 viewPos = cam.WorldToViewportPoint(target.transform.position);
		viewPos.z = target.transform.position.z;
		// Counts as visible only inside the middle box from 0.3 to 0.7 of the viewport on both
		// axes.
		if(viewPos.x >= 0.3f && viewPos.x <= 0.7f && viewPos.y >= 0.3f && viewPos.y <= 0.7f){
			outRangeRate = 0;
			return true;
		}
		//指定ターゲット点からのずれを計測する
		Vector3 vWork = new Vector3(0.5f,0.5f,viewPos.z);
		outRangeRate = Vector3.Distance(vWork , viewPos);
		return false;
	}

	// 攻撃に参加しているキャラ達が全て画面内にいるかチェック
	// 戻り値は画面内からずれているかどうか、第二引数は外であればどの程度なのか
	public bool isTargetsFocus(ref float outRangeRate){
		// Starts at float.Epsilon rather than 0. An empty list or all targets inside the box
		// returns true with outRangeRate equal to Epsilon. Example: offsets 0.2 and 0.4 return
		// false with 0.4.
		float maxOutrange = float.Epsilon;
		foreach(GameObject target in mCameraTargetList){
			float outRange = 0f;
			if ( !isTargetVisible(target,ref outRange) ){
				if (outRange > maxOutrange){
					maxOutrange = outRange;
				}
			}
		}
		outRangeRate = maxOutrange;
		if (maxOutrange > float.Epsilon){
			return false;
		}
		return true;
	}
	
	// 命中しているキャラ中で一番遠い距離を返す
	public float getFarTarget(AppCharacter chr){
		// An empty target list returns float.Epsilon, not 0.
		float maxLength = float.Epsilon;
		foreach(GameObject target in mCameraTargetList){
			Vector3 vWork =  chr.transform.position - target.transform.position;
			if( vWork.magnitude > maxLength){
				maxLength = vWork.magnitude;
			}
		}
		return maxLength;
	}
	
	// 命中しているキャラ中で中心点から一番遠い距離を返す
	public float getFarTargetDist(){
		float maxLength = float.Epsilon;
		Vector3 CenterPoint = getTargetsCenterPoint();
		foreach(GameObject target in mCameraTargetList){
			Vector3 vWork =  CenterPoint - target.transform.position;
			if( vWork.magnitude > maxLength){
				maxLength = vWork.magnitude;
			}
		}
		return maxLength;
	}
	
	// 命中しているキャラ達の中心点を返す
	public Vector3 getTargetsCenterPoint(){
		Vector3 centerPosition =  Vector3.zero;
		// With no list entries the single Target is used, so Target must be set then. Example:
		// targets at (0,0,0) and (4,0,2) average to (2,0,1).
		if (mCameraTargetList.Count == 0){
			centerPosition = Target.transform.position;
		}
		else if(mCameraTargetList.Count == 1){
			centerPosition = mCameraTargetList[0].transform.position;
		}
		else{
			foreach(GameObject target in mCameraTargetList){
				centerPosition += target.transform.position;
			}
			centerPosition = centerPosition / mCameraTargetList.Count;
		}
		return centerPosition;
	}
	

	/// <summary>
	/// 入力用カメラモードを取得する
	/// </summary>
	public bool getInputCameraMode(out UpCamera.eCameraMode cammode){
		// QuarterView is reported whenever the current camera has no UpCamera, together with a
		// false return.
		cammode = UpCamera.eCameraMode.QuarterView;
		GameObject currentCamObj = GetCurrentCameraObj();
		if( GetCurrentCameraObj() != null ) {
			UpCamera mUpCamera = currentCamObj.GetComponent<UpCamera>();
			if( mUpCamera != null ) {
				cammode = mUpCamera.mCameraMode;
				return true;
			}
		}
		return false;
	}
	
	

	/// <summary>
	/// 描画されてはいけないオブジェクトを透過にする
	/// </summary>
	public void UpdateVisibleCheckObject() {
		// Works in three phases. Sample rays from the camera mark WallColorAnim objects as
		// transparent. The wall-attack demo marks the last hit gimmick. Objects tagged VanishObj
		// near the camera get mbVisible set to false.
		CameraBase cam = GetCurrentCameraBase();
		if (cam == null){
			return;
		}

		Vector3 camPos   = cam.transform.position;		//カメラ位置
		// Stays at the world origin except under DEMO with a controlled character, so for other
		// cameras the ray length comes from the camera's distance to the origin.
		Vector3 lookPos  = Vector3.zero;		//カメラ注視点

		if (GetCurrentCameraId() == BattleCameraSystem.eBCamera.DEMO) {
			// フレーム演出
			Transform anch = cam.transform.FindChild("Controller");
			// The DEMO camera must have a child named Controller; the rays are measured from that
			// child's position.
			camPos = anch.position;

			if (SystemBase<BattleSystem>.Instance.PlChr1_Ctrl) {
				lookPos = SystemBase<BattleSystem>.Instance.PlChr1_Ctrl.transform.position;	//操作キャラ位置
			}

			DemoCamera democam = GetCameraObject(BattleCameraSystem.eBCamera.DEMO).GetComponent<DemoCamera>();
			if (democam.CurrentAnimName == DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Attack_End_Range)) {//地形ダメデモ用ラベル
				GameObject obj = SystemBase<BattleSystem>.Instance.mLastHitGimmick as GameObject;
				if (obj != null) {
					WallColorAnim anim = obj.GetComponentInChildren<WallColorAnim>();
					if (anim != null) {
						anim.mbTrans = true;
					}
				}
			}
		}
		int layer = ( 1 << LayerMask.NameToLayer("Layer3D") ) | ( 1 << LayerMask.NameToLayer("Map") ) ;

		float dist = Vector3.Distance(lookPos, camPos);
		// A zero distance skips the whole ray phase.
		if(dist != 0.0f ) {
			Ray ray		= new Ray();
			Camera cam2 = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
			Vector3 screenPos = new Vector3();

			for( int j = 0; j < 6; j++ ) {				//画面横のサンプリング取得
				// Samples an 18-point grid: x runs from 0.3 to 0.8 in steps of 0.1, and y takes
				// 0.3, 0.5 and 0.7.
				screenPos.x = (0.1f * j) + 0.3f;
				for( int i = 0; i < 3; i++ ) {			//画面縦のサンプリング取得
					screenPos.y = (0.2f * i) + 0.3f;
					ray = cam2.ViewportPointToRay(screenPos);

					float picOfDist	= Mathf.Abs( screenPos.x - 0.5f );
					//radは中間半径0.5f
					float rad		= dist * ( 1.0f - picOfDist ) - 3.0f;
					
					//ここでキャラの位置にも当たり判定
					RaycastHit[] hits = Physics.SphereCastAll ( ray , 2f ,rad , layer);
					
					foreach ( RaycastHit hit in hits) {
						WallColorAnim	gr = hit.transform.GetComponentInChildren<WallColorAnim>();
						if( gr == null ) {
							continue;
						}
						gr.mbTrans = true;
					}
				}
			}
		}
		
		if (GetCurrentCameraId() == eBCamera.DEMO) {
			DemoCamera democam = GetCurrentCamera().GetComponent<DemoCamera>();
			// While the End_02 demo plays, the vanish phase below is skipped.
			if (democam && democam.isMotionPlaying(DemoCamera.eBDemoID.End_02)) {
				return;
			}
		}
		
		Camera pCurrentCamera = cam.GetComponentInChildren<Camera>();
		// Maps the stage id onto 1 to 5. Example: stage 7 gives 2, and stage 10 gives 0, which
		// becomes 5.
		int StageID = SystemBase<StageController>.Instance.stageID % 5;
		if (StageID == 0){
			StageID = 5;
		}
		Collider[] cols = Physics.OverlapSphere( pCurrentCamera.transform.position, Define.CameraVanishDistance[StageID], layer );
		foreach( Collider co in cols ) {
			WallColorAnim vanishObj = co.transform.GetComponentInChildren<WallColorAnim>();
			WallControl vanishwallObj = co.transform.GetComponentInChildren<WallControl>();
			if( vanishObj == null && vanishwallObj == null ) {
				continue;
			}
			// Only colliders tagged VanishObj are hidden; untagged ones with these components are
			// left alone.
			if (co.transform.tag == "VanishObj"){
				if (vanishObj){
					vanishObj.mbVisible = false;
				}
				if (vanishwallObj){
					vanishwallObj.mbVisible = false;
				}
			}
		}
	}
}
