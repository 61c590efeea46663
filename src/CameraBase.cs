/*
 * Base for the battle cameras. It finds the Camera component, holds the look-at point that
 * subclasses compute, and offers helpers that aim slightly above a point or hide characters and
 * wall gimmicks. The hide helpers add entries to lists held by BattleCameraSystem and switch
 * drawing off for every entry. They return early unless the object is active and mIsVisible is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
/*! @class		CameraBase
 *  @brief		カメラ制御の基底クラス
 *  @date		2013/10/17
 * 	@version	v1.0
 */
public class CameraBase : MonoBehaviour
	{
	// ===== プロパティ =====//
	// カメラGameObject
	public Camera CameraObj {
		get;
		set;
	}

	// カメラのターゲットGameObject
	public Vector3 CameraTarget {
		// World-space look-at point, set by subclasses each frame.
		get;
		set;
	}

	// ===== メンバ変数 =====//
	protected bool mIsVisible;
	/// <summary>
	/// Radius of the sphere around the camera used to find overlapping characters and gimmicks.
	/// </summary>
	public float mVisibleSphereRad = 2.0f;

	// ===== 処理関数 =====//
	public virtual void Awake()
		{
		// The Camera is searched for on this object, then in its children, then on a child named
		// "Camera"; subclasses check each frame whether one was found.
		CameraObj = GetComponent<Camera>();
		if( CameraObj == null )
			{
			CameraObj = transform.GetComponentInChildren<Camera>();
			if( CameraObj == null )
				{
				Transform camChild = gameObject.transform.FindChild( "Camera" );
				if( camChild != null )
					{
					CameraObj = camChild.GetComponent<Camera>();
					}
				}
			}
		}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 注視点から顔位置当たりに視点を変える補正
	/// </summary>
	public static void setLookAtBreast(Transform trans, Vector3 target)
		{
		var tgt = target;
		// Raised by 1.5 units so the view aims toward the upper body rather than the feet.
		tgt.y += 1.5f;
		trans.LookAt( tgt );
		}

	//------------------------------------------------------------------------------
	/// <summary>
	/// Cameraを非表示にする
	/// </summary>
	public virtual void callActiveFalse()
		{
		}

	//------------------------------------------------------------------------------
	/// <summary>
	/// カメラに写っているオブジェクトを非表示にする　透明化はしていない
	/// プレイヤとエネミーはやらない
	/// </summary>
	protected void UpdateCameraVisible()
		{
		if( gameObject.activeSelf == false )return;
		if( mIsVisible == false )return;

		AppCharacter oldTarget = null;

		if( BattleCameraSystem.Instance.Target != null )
			{
			oldTarget = BattleCameraSystem.Instance.Target.GetComponent<AppCharacter>();
			}


		// Overlapping characters, except the current target, are appended to the shared list, and
		// every listed character has drawing turned off.
		BattleCameraSystem.Instance.mInvisibleChrList.AddRange(
			BattleCameraSystem.GetOverlapChr( mVisibleSphereRad, CameraObj.gameObject.transform.position,
											 new AppCharacter[1]{ oldTarget } ) );
		foreach( AppCharacter chr in BattleCameraSystem.Instance.mInvisibleChrList )
			{
			if( chr == null )continue;
			chr.setDraw( false );
			}
		
		// A gimmick counts only if a WallColorAnim or WallControl is among its children; each one
		// found gets mbVisible set to false.
		BattleCameraSystem.Instance.mInvisibleGmkList.AddRange( 
			BattleCameraSystem.GetOverlapGimmick( mVisibleSphereRad, CameraObj.gameObject.transform.position, null ) );
		foreach( StageGimmick gmk in BattleCameraSystem.Instance.mInvisibleGmkList )
			{
			if( gmk == null )continue;
			var walla = gmk.transform.GetComponentInChildren<WallColorAnim>();
			var wall = gmk.transform.GetComponentInChildren<WallControl>();
			if( walla == null && wall == null )
				{
				continue;
				}

			if( walla )walla.mbVisible = false;
			if( wall )wall.mbVisible = false;
			}
		}

	//------------------------------------------------------------------------------
	// 観戦モード　のちにsystemBase.mCameraTargetListと合わせます
	// csに直書きでタグ取ってるとこもあり
	protected void UpdateCameraVisibleTargets()
		{
		if( gameObject.activeSelf == false )return;
		if( mIsVisible == false )return;

		// カメラに写っていて-カメラターゲットであるものは非表示　他は表示
		BattleCameraSystem.Instance.mInvisibleChrList.AddRange( SystemBase<BattleSystem>.Instance.EmList );
		BattleCameraSystem.Instance.mInvisibleChrList.AddRange( SystemBase<BattleSystem>.Instance.PlList1 );

		// ターゲットにするので除外
		foreach( GameObject obj in BattleCameraSystem.Instance.CameraTargetList )
			{
			AppCharacter chtarget = obj.GetComponent<AppCharacter>();
			if( chtarget == null )continue;
			if( BattleCameraSystem.Instance.mInvisibleChrList.Contains(chtarget) )
				{
				// Remove drops only the first matching entry.
				BattleCameraSystem.Instance.mInvisibleChrList.Remove(chtarget);
				}
			}

		foreach( AppCharacter chr in BattleCameraSystem.Instance.mInvisibleChrList )
			{
			if( chr == null )continue;
			chr.setDraw( false );
			}
		}
	}
