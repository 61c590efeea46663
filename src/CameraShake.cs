/*
 * Shakes the camera by letting iTween shake a separate object created in Awake and copying that
 * object's local position onto this camera every Update. PlayShake stops any running shake and
 * starts the Play coroutine, which launches the preset for the shake type and calls Stop after
 * that preset's time. Stop cancels the tween and the coroutine and zeroes the shake object, so the
 * camera is back at local zero on the next Update. Shakes also stop on disable and on frames with
 * near-zero deltaTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/*! @class		CameraShake
 *  @brief		カメラの揺れ処理のクラス
 *  @date		2013/10/18
 * 	@version	v1.0
 */
public class CameraShake : MonoBehaviour
	{
	/// <summary>
	/// The values index both mHashList and mParamList, so the order of the two arrays must match
	/// this enum.
	/// </summary>
	public enum eShakeType
		{
		NORMAL_HIT = 0,		// 通常攻撃がヒット
		ENEMY_TURN_HIT = 1, // 敵のターンにHITした
		STRONG_HIT,
		WEAK_HIT
		};
	private struct ShakeParam
		{
		public Vector3 mAmount;
		public iTween.EaseType mEaseType;
		/// <summary>
		/// How long Play waits before calling Stop for this shake type.
		/// </summary>
		public float mTime;
		}

	private ShakeParam[] mParamList =
		new ShakeParam[] {
		new ShakeParam(){
			mAmount = new Vector3( 1.0f, 1.0f, 1.0f ) * 0.5f,
			mEaseType = iTween.EaseType.easeOutQuad,
			mTime = 0.2f,
		},
		new ShakeParam(){
			mAmount = new Vector3( 0.0f, 1.0f, 0.0f ) * 0.2f,
			mEaseType = iTween.EaseType.spring,
			mTime = 0.2f,
		},
		new ShakeParam(){
			mAmount = new Vector3( 0.0f, 1.0f, 0.0f ) * 0.5f,
			mEaseType = iTween.EaseType.spring,
			mTime = 0.3f,
		},
		new ShakeParam(){
			mAmount = new Vector3( 1.0f, 1.0f, 1.0f ) * 0.25f,
			mEaseType = iTween.EaseType.easeOutQuad,
			mTime = 0.1f,
		}
	};

	// ===== プロパティ =====//
	public bool IsITweenMove {
		get;
		set;
	}

	// ===== メンバ変数 =====//
	private GameObject mShakeObj = null;
	private Camera mCamera;
	/// <summary>
	/// iTween shake arguments per type; they share the name "cameraShake" so StopByName cancels any
	/// of them.
	/// </summary>
	private Hashtable[] mHashList = new Hashtable[]{

		iTween.Hash(
			"name", "cameraShake",
			"oncomplete", "OnComplete",
			"amount", new Vector3( 1.0f, 1.0f, 0.0f ) * 0.25f,
			"time", 0.2f,
			"easetype", iTween.EaseType.easeOutQuad
		),
		iTween.Hash(
			"name", "cameraShake",
			"oncomplete", "OnComplete",
			"amount", new Vector3( 1.0f, 1.0f, 0.0f ) * 0.1f,
			"time", 0.2f,
			"easetype", iTween.EaseType.spring
		),
		iTween.Hash(
			"name", "cameraShake",
			"oncomplete", "OnComplete",
			"amount", new Vector3( 0.0f, 1.0f, 0.0f ) * 0.5f,
			"time", 0.3f,
			"easetype", iTween.EaseType.spring
		),
		iTween.Hash(
			"name", "cameraShake",
			"oncomplete", "OnComplete",
			"amount", new Vector3( 1.0f, 1.0f, 0.0f ) * 0.25f,
			"time", 0.1f,
			"easetype", iTween.EaseType.easeOutQuad
		)
	};

	// ===== 処理関数 =====//

	// 初期化
	private void Awake()
		{
		mCamera = gameObject.GetComponent<Camera>();
		if( mCamera == null )
			{
			Debug.LogError( "CameraShake: camera not found" );
			// Destroy removes only this component, and the rest of Awake still runs.
			Destroy( this );
			}

		mShakeObj = FactoryPrefab.Initialize( new GameObject("ShakeObj"),this.gameObject );

		}

	// Use this for initialization
	private void Start ()
		{
		mShakeObj.transform.localPosition = Vector3.zero;
		mShakeObj.transform.localEulerAngles = Vector3.zero;
		}

	// Update is called once per frame
	private void Update ()
		{
		// カメラに反映
		gameObject.transform.localPosition = mShakeObj.transform.localPosition;

		if( Time.deltaTime < 0.0001f )
			{
			Stop();
			}
		}

	private void OnDisable()
		{
		Stop();
		}


	// 停止
	public void Stop()
		{
		iTween.StopByName( mShakeObj, "cameraShake" );
		// StopCoroutine with a string stops only coroutines started by name, which is how
		// PlayShake starts Play.
		StopCoroutine( "Play" );
		IsITweenMove = false;
		// 再配置
		mShakeObj.transform.localPosition = Vector3.zero;
		mShakeObj.transform.localEulerAngles = Vector3.zero;
		}

	//------------------------------------------------------------------------------
	/*!
	 * @brief   再生
	 */
	//------------------------------------------------------------------------------
	public void PlayShake( eShakeType type )
		{
		iTween.StopByName( mShakeObj, "cameraShake" );
		StopCoroutine( "Play" );

		StartCoroutine( "Play", type );
		}
		
		// 再生
	private IEnumerator Play( eShakeType type )
		{
		// 伝達開始
		iTween.ShakePosition( mShakeObj, mHashList[ (int)type ] );
		IsITweenMove = true;

		// 動作遅延
		yield return new WaitForSeconds( mParamList[ (int)type ].mTime );
		// 停止
		Stop();
		// コルーチン終了
		yield break;
		}
	}
