/*
 * Drives a character's wall actions and the animation switching behind them. WallJumpActionStart
 * checks a wall hit through WallJumpCalcCheck, fills mWallDash and queues the common wall-jump
 * action. FlowWallJumpActionStart, FlowWallThrowActionStart and OneMoreDemoMain are step machines
 * keyed on mActionFlow.mStep; each returns 0 while running and 1 when finished. Queued delegates
 * move the step forward, and the ErrorCheckWallAction coroutine resets a throw that never lands.
 * Animation changes go through animReq, which swaps the AnimBase component and calls anmInit to
 * reset the flag words; UpdateMain feeds it each frame through anmUpdate, and playback speeds
 * derive from TotalSpeed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AppCharacter : MonoBehaviour
{
	/// <summary>
	/// Step machine that throws mActionFlow.mTarget off a wall, acting on this character and the
	/// target together; it returns 1 only after step 99 has cleared the flags. The bits below are
	/// applied again on every call until then, so they hold for the whole flow even if something
	/// clears them between calls.
	/// </summary>
	int FlowWallThrowActionStart()
	{
		Utility.orFLAG(ref mNotF, 2048);//ラストアタック中
		Utility.orFLAG(ref mActionFlow.mTarget.mNotF, 2048);//ラストアタック中
		
		Utility.orFLAG(ref mEt2F, 0x40000000);
		Utility.orFLAG(ref mEt2F, 0x80000000);
		Utility.orFLAG(ref mActionFlow.mTarget.mEt2F, 0x80000000);

		switch( mActionFlow.mStep )
		{
			case 0:

				Utility.orFLAG(ref mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
				Utility.orFLAG(ref mActionFlow.mTarget.mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);

				//演出開始！！　カットイン発動
				SystemBase<AudioManager2>.Instance.ReqSE("se_Action");
				SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.wallatk_voice,this);
				float camFrame = 0f;
				//演出カメラ確認
				if( false == SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camFrame, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_ThrowCutin), gameObject, false, true) )
				{
					//カメラ要求に失敗
					Debug.LogError("MstepWallActionDemoWait: cam not found");
					// If the demo camera cannot be found, the flow goes from step 0 to step 99,
					// which clears the flags set above.
					mActionFlow.mStep = 99;
					break;
				}
				
				// Reached only when the demo camera request succeeded.
				mActionFlow.mStep++;
				break;
				
			case 1:
				// The delegate runs 0.01 seconds later from the queue. Step 1 moves to step 2 at
				// once, and step 2 idles until the delegate sets step 3, so nothing from step 3
				// onward starts before the throw animations are requested.
				QueboxCollection.Que.Add(new QueEntity_Default((System.Action)delegate()
				{
					animReq(AnimBase.eANIMNO.WALLTHROW);
					mActionFlow.mTarget.animReq(AnimBase.eANIMNO.WALLTHROWED);

					// animReq on the target runs its anmInit, which clears every mAnmF bit, so the
					// LASTATK set in step 0 has to be applied again here.
					Utility.orFLAG(ref mActionFlow.mTarget.mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);

					mActionFlow.mTarget.CreateTextEft( this, ChrDefine.eTextEft.GRAP, "breast_j2", "Joint" );

					
					float camFrame2 = 0f;
					// The demo camera depends on the thrower's tag: the player variant for
					// "Players", the enemy variant for any other tag.
					if (tag == "Players")
					{   
						//演出カメラ確認
						if( false == SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camFrame2, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Throw_Player), gameObject, false, true) )
						{
							//カメラ要求に失敗
							Debug.LogError("MstepWallActionDemoWait: cam not found");
							mActionFlow.mStep = 99;
						}
					}
					else
					{   
						//演出カメラ確認
						if( false == SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camFrame2, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Throw_Enemy), gameObject, false, true) )
						{
							//カメラ要求に失敗
							Debug.LogError("MstepWallActionDemoWait: cam not found");
							mActionFlow.mStep = 99;
						}
					}
	
					// This nested delegate runs a further 0.15 seconds after the outer one, so the
					// cut-in, aura and hit slow start after the throw animations and camera.
					QueboxCollection.Que.Add(new QueEntity_Default((System.Action)delegate()
					{                   
						APEvent_QuestMainMenu.Event_CutIn_Wall(this);
						SystemBase<AudioManager2>.Instance.ReqSE("se_SkillStart");
						
						WallActionAuraEffect();
						
						SystemBase<BattleSystem>.Instance.setHitSlow(0.0f, 0.50f, 0f);
					}), 0.15f, true);

					mActionFlow.mStep = 3;
				}), 0.01f, true);

				mActionFlow.mStep++;
				break;
	
			case 2:
				break;
	
			case 3:
				// Step 3 holds until the target's current animation is anything other than
				// WALLTHROWED.
				if( mActionFlow.mTarget.CurrentAnimNo != AnimBase.eANIMNO.WALLTHROWED )
				{
					// When checkAvoid returns true, the damage, buff, confusion and hit sound are
					// all skipped, but the target still falls and the flow goes on.
					bool bPlus = mActionFlow.mTarget.checkAvoid(this);
					if(!bPlus)
					{
						mActionFlow.mTarget.ReqTextEft(ChrDefine.eTextEft.WALLBASH);
						// The request is forced, so it replaces the current animation even if the
						// same AnimBase component is already attached.
						mActionFlow.mTarget.animReq(AnimBase.eANIMNO.BACK_DAMAGE_HIGH_BUTT,0f,true);
						// The buff goes on the thrower, not the target. Its rate is read from the
						// WallAttack_ReflectDamageRate battle parameter, and it uses
						// FIRST_HIT_ENEMY timing.
						addBuff(Buff.CreateBuff(this, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttack_ReflectDamageRate"), Buff.eEffectiveType.ADD_DAMAGE, Buff.eBuffTiming.FIRST_HIT_ENEMY, Buff.eCountTiming.INVALID, 1, Buff.mBuffNameList[Buff.BuffName.WallActionReflect], true, true), true, false);
						countAdd();
						mActionFlow.mTarget.GetPlayerAtkDamage(this);
						AttackHit(mActionFlow.mTarget);

						//混乱チェック
						if( checkVitality(mActionFlow.mTarget) )
						{
							mActionFlow.mTarget.setConfuse();
							SystemBase<AudioManager2>.Instance.ReqSE("se_Confusion");
							mActionFlow.mTarget.addBuff( Buff.CreateBuff_ConfuseChain(this), true, false);
						}
						ReqHitSE( ChrDefine.eHitSE.BASH_FINISH );
					}

					// Applied on both paths. On the hit path it restores the bit that the forced
					// animReq above cleared through anmInit.
					Utility.orFLAG(ref mActionFlow.mTarget.mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
					
					SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Reflect_WallThrow);

					//ターゲットを落下させる
					mActionFlow.mTarget.collider.isTrigger = false;
					// From step 4 the target is pushed down and away from the wall with a
					// non-trigger collider.
					mActionFlow.mStep++;
				}
				else
				{
					// While the target is still in WALLTHROWED, the step stays at 3 and is tested
					// again on the next call.
					break;
				}
				break;
				
			case 4:
				// The push is the thrower's stored wall normal tilted downward. A normal of
				// (0,0,1) gives (0,-1,1), normalised to about (0,-0.707,0.707), a 45-degree drop
				// away from the wall.
				Vector3 pushTarget = mWallDash.wallNormal + Vector3.down;
				pushTarget.Normalize();

				mActionFlow.mTarget.SetDir(pushTarget);
				mActionFlow.mTarget.SetFront(pushTarget);

				//めり込みを避ける為GapをずらしErrorメッセージ回避
				Vector3 adjustpos = ChrDefine.WALL_THROW_OFFSET;
				// WALL_THROW_OFFSET is given in the target's local space; rotating it by the
				// target's current rotation turns it into a world offset added to the position.
				adjustpos = mActionFlow.mTarget.transform.rotation * adjustpos;
				mActionFlow.mTarget.transform.position = mActionFlow.mTarget.transform.position + adjustpos;

				mActionFlow.mTarget.mIsTargetUpdate = true;
				Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 2147483648);
				Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 256);

				mActionFlow.mTarget.SetSpeed( 18f );
								
				// The watchdog starts only once the fall begins. If step 5 never sees the floor
				// within WALL_ERROR_TIME, it calls WallActionDemoReset.
				StartCoroutine( ErrorCheckWallAction() );
				
				mActionFlow.mStep++;
				break;
						
			case 5:
			{
				float height = 0f;

				// The fall speed of 18 is set again on every call, so the push keeps going for as
				// long as the target is in the air.
				mActionFlow.mTarget.SetSpeed( 18f );
				
				// isFloor snaps the target to y = 0 once it is at or below 1.0. Setting bWallEndOk
				// then ends the ErrorCheckWallAction loop at its next frame without a reset.
				if( mActionFlow.mTarget.isFloor(ref height) )
				{
					//終了タイミング確認
					bWallEndOk = true;
					
					Utility.clrFLAG(ref mActionFlow.mTarget.mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
					
					// Height is forced to zero and the direction flattened, so after landing the
					// target stands and moves on the ground plane.
					Vector3 pos = new Vector3(mActionFlow.mTarget.transform.position.x, 0f, mActionFlow.mTarget.transform.position.z);
					mActionFlow.mTarget.transform.position = pos;

					Vector3 dir = mActionFlow.mTarget.mDir;
					dir.y = 0f;
					mActionFlow.mTarget.SetDir(dir);
					mActionFlow.mTarget.SetFront(dir);

					SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE);

					//落下終わり！
					if( Utility.tstFLAG(mActionFlow.mTarget.mAnmF, (uint)AppCharacter.eAnmFlag.WALLTHROWED_FORWARD) )
					{
						// Only a target carrying WALLTHROWED_FORWARD is knocked back, using the
						// Tale_WallThrow_KnockBack parameter; any other target stops dead on
						// landing.
						CalcKnockBack(mActionFlow.mTarget, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Tale_WallThrow_KnockBack"));
					}
					else
					{
						mActionFlow.mTarget.SetSpeed( 0f );
					}

					mActionFlow.mTarget.mIsTargetUpdate = true;
					Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 2048);
					
					//SE再生
					SystemBase<AudioManager2>.Instance.ReqSE("se_battle_wall");
					mActionFlow.mStep = 99;
				}
			}
				break;

			// Cleanup shared by a normal landing and by a failed camera request in step 0. It
			// clears each bit that the top of the method and step 0 set, on both characters, then
			// reports the flow finished.
			case 99:				
				Utility.clrFLAG(ref mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
				Utility.clrFLAG(ref mEt2F, 0x40000000);
				Utility.clrFLAG(ref mEt2F, 0x80000000);
				Utility.clrFLAG(ref mNotF, 2048);
				
				Utility.clrFLAG(ref mActionFlow.mTarget.mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
				Utility.clrFLAG(ref mActionFlow.mTarget.mNotF, 2048);
				Utility.clrFLAG(ref mActionFlow.mTarget.mEt2F, 0x80000000);
					
				return 1;
		}
		return 0;
	}	
	
	/// <summary>
	/// Decides whether a wall hit can be jumped through and, if so, fills walldash. Every rejection
	/// returns false before any walldash field is written.
	/// </summary>
	public bool WallJumpCalcCheck( ref WallDash walldash, Vector3 dir, RaycastHit hit )
	{
		//壁チェック
		if( hit.transform.gameObject.name == "StageCollision" ) return false;

		// Normal components are rounded down to four places, and |x| or |z| must reach 0.9998 for
		// the wall to count as axis-aligned. A normal of (0.7071,0,0.7071) is rejected; (0,0,-1)
		// passes.
		double x = Utility.ToRoundDown(hit.normal.x, 4);
		double z = Utility.ToRoundDown(hit.normal.z, 4);

		//直進壁判定
		if( Mathf.Abs((float)x) < (0.9998f)
		&& Mathf.Abs((float)z) < (0.9998f) )
		{
			return false;
		}
		
		//StaticGimmickに限定
		int layerMask = 1 << LayerMask.NameToLayer("Gimmick");
		// Only colliders on the Gimmick layer within 3 units of the hit point count, and only the
		// first one returned is used for the size.
		Collider[] gclolize = Physics.OverlapSphere(hit.point, 3f, layerMask);
		
		Collider gimobj = null;
		
		if (gclolize.Length > 0)
		{
			foreach (var gclo in gclolize)
			{
				gimobj = gclo;
				
				break;
			}
		}
		else
		{
			return false;
		}
		
		//取れない時
		if( gimobj == null ) return false;
		
		//壁オブジェクト情報取得
		Vector3 scale = gimobj.gameObject.transform.localScale;
		Vector3 rotationAxis;
		float rotationAngle;
		// Only rotationAngle is read below.
		gimobj.gameObject.transform.rotation.ToAngleAxis(out rotationAngle, out rotationAxis);
		
		//X90度で90度到達、この辺を調整すると 0.5f < ? < 1.0f のどこかの設定になる？
		if( Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * rotationAngle)) > 0.5f ) 
		{
			//swap
			float tmpX = scale.x;
			// |sin| above 0.5 means an angle between 30 and 150 degrees (or 210 and 330), so width
			// and depth swap. A wall at 90 degrees with localScale (4,3,1) becomes (1,3,4), then
			// (3,3,4). Either way, the axis taken as depth gets 2 added.
			scale.x = scale.z;
			scale.z = tmpX;
			
			//足りない分を補う感じ......
			scale.x += 2.0f;
		}
		else
		{
			//足りない分を補う感じ......
			scale.z += 2.0f;
		}
		
		
		//抜け先の制限
		Vector3 endpoint = hit.point;
		
		//点がの位置指定
		if( Mathf.Abs(hit.normal.z) > Mathf.Abs(hit.normal.x) )
		{
			//スケールに関する制限
			if( scale.z > scale.x )
			{
				// A wall facing along z is rejected when it is deeper in z than it is wide in x.
				return false;
			}
			
			// endpoint is pushed through the wall against the normal by half the padded depth plus
			// 1.1 times the hit-sphere radius. A depth of 3 and a radius of 0.5 give 1.5 + 0.55 =
			// 2.05, so a hit at z = 10 with normal +z ends at z = 7.95.
			float rad = scale.z / 2 + BattleSystem.calcHitSphereRad(gameObject) * 1.1f;
			
			if( hit.normal.z > 0f )
				endpoint.z -= rad;
			else
				endpoint.z += rad;
			
			// rightdir is true for walls facing along z and false for walls facing along x.
			walldash.rightdir = true;
		}
		else
		{
			//スケールに関する制限
			if( scale.x > scale.z )
			{
				return false;
			}
			
			float rad = scale.x / 2 + BattleSystem.calcHitSphereRad(gameObject) * 1.1f;
			
			if( hit.normal.x > 0f )
				endpoint.x -= rad;
			else
				endpoint.x += rad;
			
			walldash.rightdir = false;
		}

		
		
		// slideDir keeps the contact point and intoDir the incoming direction. The jump flow
		// places the character at slideDir plus 1.5 times wallNormal, then at endPoint; the throw
		// uses wallNormal for its push.
		walldash.slideDir = hit.point;                                              
		walldash.endPoint = endpoint;                             
		walldash.wallNormal = hit.normal;                         
		walldash.intoDir = dir;                                                        
		// endPoint is put on the ground plane, so the character comes out at y = 0 on the far
		// side.
		walldash.endPoint.y = 0f;
		
		return true;
	}
	
	// キャラクータッチ動作(壁キック)
	private bool WallJumpActionStart( RaycastHit hit, GameObject hitgmk )
	{
		// Cleared before the check, so after a rejection mWallDash holds cleared values rather
		// than a previous jump's.
		mWallDash.clear();
		
		//壁チェック
		if( !WallJumpCalcCheck(ref mWallDash, mDir, hit) ) return false;

		// The collider is a trigger for the pass through the wall. FlowWallJumpActionStart turns
		// it back when the jump animation reaches AnimStep 2 or when the camera request fails.
		collider.isTrigger = true;
		
		// The current mSpeed is handed to the queued action before it is zeroed below.
		SystemBase<BattleSystem>.Instance.RequestCommonActironQue( this ,
		                                                          BattleSystem.eCommonActType.ACTTYPE_WALL_JUMP , 
		                                                          mSpeed );
		
		//無敵!
		Utility.orFLAG(ref mEt2F, 0x40000000);
		Utility.orFLAG(ref mEt2F, 0x80000000);

		//壁Aga
		mDir = -hit.normal;
		SetFront( mDir );
		transform.position = hit.point;

		mSpeed = 0f;
		
		Quest quest = (Quest)LocationEntityBase<Quest>.getInstance();
		// Counts each accepted wall jump in the quest play log.
		quest.playlog.WallAttack++;
		
		return true;
	}
	
	/// <summary>
	/// Step machine for the jump through the wall, using the mWallDash filled by
	/// WallJumpActionStart. It returns 1 once step 2 has restored speed, flags and camera.
	/// </summary>
	private int FlowWallJumpActionStart()
	{
		Utility.orFLAG(ref mNotF, 2048);//ラストアタック中
		switch( mActionFlow.mStep )
		{
		case 0:
			Utility.orFLAG(ref mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
			
			animReq(AnimBase.eANIMNO.WALLJUMP);
			// During the jump animation the character is held 1.5 units out from the wall along
			// its normal: contact (5,1,10) with normal (0,0,1) gives (5,1,11.5).
			transform.position = mWallDash.slideDir + mWallDash.wallNormal * 1.5f;
			
			//演出開始！！　効果音発動
			SystemBase<AudioManager2>.Instance.ReqSE("se_Action");
			SystemBase<AudioManager2>.Instance.ReqSE("se_hit2");
			

			////演出開始！！　エフェクト発動

			////マチア共通---------------------
			////壁アサルトオーラ　でかいほうのエフェクト
			WallActionAuraEffect();

			{
				// Only the SHOOT and KNOCK attack types gain a buff here; other types get none.
				if( AttackType == ChrDefine.eAtkType.SHOOT )
				{
					addBuff( Buff.CreateBuff_WingBleedAdd(this), true, false );//出血状態付与になります。
				}	
				else if( AttackType == ChrDefine.eAtkType.KNOCK )
				{
					addBuff( Buff.CreateBuff_Crucifixion(this), true, false );//被磔刑状態付与になります。
				}
			}

			APEvent_QuestMainMenu.Event_CutIn_Wall( this );
			
			SystemBase<BattleSystem>.Instance.setHitSlow(0.0f, 0.50f, 0f);

			////演出開始！！　最後にカメラ設定（決して最初では無いです）
			//カメラ確認
			float camFrame = 0f;
			//演出カメラ確認
			if( false == SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camFrame, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Wall_Jump), gameObject, false, true) )
			{
				//カメラ要求に失敗
				Debug.LogError("MstepWallActionDemoWait: cam not found");
				// If the camera fails here, the aura, buff, cut-in and hit-slow have already
				// started. The flow then goes to step 2, which clears the flags.
				collider.isTrigger = false;
				mActionFlow.mStep = 2;
				break;
			}
			////演出開始！！　　ここまで

			mActionFlow.mStep++;
			break;
		case 1:
			// Waits until the current animation's AnimStep reaches 2. It then ends the trigger
			// pass and moves the character to endPoint on the far side.
			if(CurrentAnim.AnimStep == 2)
			{
				collider.isTrigger = false;
				mActionFlow.mStep++;
				
				//時間差でリジットによるワイヤーフレーム表示消え
				animReq(AnimBase.eANIMNO.DASH);
				SetDir(mWallDash.intoDir);
				
				transform.position = mWallDash.endPoint;
				
				//押し出し判定。間にキャラがいたらズラす！
				PushChrOn();
				mIsTargetUpdate = true;
			}
			break;
		case 2:
			// Speed is taken from mActionFlow.mValue, since WallJumpActionStart left mSpeed at
			// zero.
			SetSpeed( mActionFlow.mValue );

			////演出開始！！　　ここまで
			Utility.clrFLAG(ref mAnmF, (uint)AppCharacter.eAnmFlag.LASTATK);
			
			Utility.clrFLAG(ref mEt2F, 0x40000000);
			Utility.clrFLAG(ref mEt2F, 0x80000000);
			
			//演出開始！！　　最後にカメラ設定
			Utility.clrFLAG(ref mNotF, 2048);
			// A missing ATK_MOVE camera is only logged; the flow still reports finished.
			GameObject camObj = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.ATK_MOVE);
			if( camObj == null )
			{
				Debug.LogError("MstepWallActionDemoWait: camObj not found");
			}
			
			return 1;
		}
		return 0;
	}
	
	//もう一度演出フラグ
	public void OneMoreDemo()
	{
		// Resets the shared mActionFlow so OneMoreDemoMain starts again from its camera request;
		// the flow target is dropped too.
		mActionFlow.mStep = 0;
		mActionFlow.mValue = 0f;
		mActionFlow.mTarget = null;
		mActionFlow.mVector = Vector3.zero;
	}

	//もう一度攻撃演出開始
	public int OneMoreDemoMain()
	{
		// Step 0 starts the camera and the voice. Steps 1 and 3 wait for queued delegates to jump
		// to steps 2 and 4, and step 4 returns 1. A failed camera request also returns 1 at once.
		switch( mActionFlow.mStep )
		{
		case 0:
			//演出カメラ確認
			float camFrame = 0f;

			string camName = string.Empty;
			// A per-character camera is looked up only when mGhoulUniqueMotionID is set; the
			// common camera is the fallback when the lookup yields nothing.
			if (mGhoulUniqueMotionID != string.Empty)
			{   
				//乱数でセット
				camName = DemoCamera.GetOnemoreDemoCamName(mGhoulUniqueMotionID);
				
				//抜けてきた場合キャラ毎もしくは種族毎のカメラが入っていない為デフォルトを使います
				if( string.IsNullOrEmpty(camName) )
				{
					 camName = DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.OneMore_Cmn);
				}
			}

			Debug.Log("<color=yellow>CamDemo : {0}</color>",camName);

			if( false == SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camFrame, camName, gameObject, false, true) )
			{
				//カメラ要求に失敗
				Debug.LogError("MstepWallActionDemoWait: cam not found");
				return 1;
			}

			// A camera with zero frames counts as unusable, and the common one-more camera is
			// requested instead.
			if( camFrame < float.Epsilon )
			{
				//カメラ要求に失敗
				if( false == SystemBase<BattleCameraSystem>.Instance.DemoCameraRequest(out camFrame, DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.OneMore_Cmn), gameObject, false, true) )
				{
					//カメラ要求に失敗
					Debug.LogError("MstepWallActionDemoWait: cam not found");
					return 1;
				}
			}
			
			SystemBase<AudioManager2>.Instance.ReqVoice(AudioManager2.eSituation.onemore_voice,this);
				
			// Step 2 starts 0.5 seconds after the voice; until then step 1 does nothing.
			QueboxCollection.Que.Add(new QueEntity_Default((System.Action)delegate()
			{
				//0.5秒後から表示ｽﾀｰﾄ時間まで
				mActionFlow.mStep = 2;
			}), 0.5f, true);

			mActionFlow.mStep++;
			break;
		case 1:
			break;
		case 2:
			////演出開始！！　エフェクト発動
			//カットイン表示時間
			AttackMenusetting_Getter getter = APEvent_QuestMainMenu.Event_OnemoreCutIn();
			//特殊カットイン処理で40キャラ存在しない子が戻り値のgetterがnullになる問題修正
			float t = 0f;
			// Without a getter, t stays 0, so the delegate that sets step 4 is queued with no
			// delay.
			if (getter != null)
			{
				// The step 4 delay follows the cut-in tween: a start wait of 0.3 plus a move of
				// 0.5 ends the demo after 0.8 seconds.
				t = getter.tween_movetime + getter.tween_start_waittime;
			}
			
			//演出開始！！　効果音発動
			QueboxCollection.Que.Add(new QueEntity_Default((System.Action)delegate()
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_OneMore");
			}), 0.2f, true);
				
			QueboxCollection.Que.Add(new QueEntity_Default((System.Action)delegate()
			{
				//カメラ終了の表示指
				SystemBase<AudioManager2>.Instance.ReqSE("se_SkillStart");
			}), 0.9f, true);

			//暗転			
			beginExtendMode();
			
			QueboxCollection.Que.Add(new QueEntity_Default((System.Action)delegate()
			{
				mActionFlow.mStep = 4;
			}), t, true);
			
			mActionFlow.mStep++;
			break;
		case 3:
			break;
		case 4:
			return 1;
		}

		return 0;
	}	
	
	//演出安全装置
	private IEnumerator ErrorCheckWallAction()
	{
		// StartCoroutine runs this up to the first yield at once, so the flag is cleared before
		// step 5 can set it.
		bWallEndOk = false;
		
		float countTime = 0f;

		while( !bWallEndOk )
		{
			// Time.deltaTime is added after each end-of-frame wait; the character's DeltaTime is
			// not used, so hit slow does not stretch the limit.
			yield return new WaitForEndOfFrame();
			countTime += Time.deltaTime;
			
			if( countTime > WALL_ERROR_TIME )
			{
				//ʘER発生！
				WallActionDemoReset();//安全装置
				yield break;
			}
		}
		
		yield break;
	}
	
	private void OnDestroy()
	{
		// Destroys the mini status object this character holds, if there is one, when the
		// character itself is destroyed.
		if( mMiniStatusPrefab != null )
		{
			GameObject.Destroy( mMiniStatusPrefab );
		}
	}
		
    public float DeltaTime
    {
        // Per-frame time for this character. With deltaTime 0.02, AnimSpeed 1, hit-slow rate 0.5
        // and boost 2, it is 0.02.
        get { return Time.deltaTime * TotalSpeed; }
    }

    public float TotalSpeed
    {
        // AnimSpeed multiplied by the battle-wide hit-slow rate and play boost rate, so a hit slow
        // reaches every character that uses this value.
        get { return AnimSpeed * SystemBase < BattleSystem >.Instance.getHitSlowRate() * SystemBase < BattleSystem >.Instance.PlayBoostRate; }
    }
	
	public float AnimSpeed
	{
		get{ return mAnimSpeed; }
		set{ mAnimSpeed = value; }
	}
    public float MotSpeed
    {
        get { return mMotSpeed; }
        set { mMotSpeed = value; }
    }
	
	public float HokanTime
	{
		get{ return mHokanTime; }
		set{ mHokanTime = value; }
	}

	public bool IsTargetUpdate
	{
		get{ return mIsTargetUpdate; }
		set{ mIsTargetUpdate = value; }
	}
	
	// Objectを取得
	public GameObject GetTarget()
	{
		// Returns null when there is no current target info.
		if( mCurrentTargetInfo == null ) return null;
		return mCurrentTargetInfo.mTargetObj;
	}

	// 最後に攻撃ヒットした対象を返す.
	public	GameObject	GetLastHitObject()
	{
		if( mLastHitTarget == null ) return null;
		return mLastHitTarget;
	}
	
	private void UpdateMain()
	{
		// 座標を保存.
		mPosOld = transform.position;

        // モーション再生速度セット.
		if( animation != null )
		{
			// Every animation state is given a new speed each frame, so hit-slow and boost changes
			// reach clips that are already playing.
			foreach( AnimationState state in animation )
			{
                state.speed = TotalSpeed * MotSpeed;
			}
		}
		
		// ターゲット更新.
		updateTarget();
		
		// カウンタ.
		counterUpdate();
		
		// アニメ状態遷移.
		anmUpdate();

		// 移動.
		MoveUpdate();
		
		//取り付き確認
		checkTakeon();
	}

	//カウンタ制御.
	private void counterUpdate()
	{
	}

	//取り付き確認
	private void checkTakeon()
	{
	}

	/// <summary>
	/// 地面に到着したか.
	/// </summary>
	public bool isFloor( ref float outPosY )
	{
		// Being within 1.0 of the ground counts as landed. At y = 0.7 the character is snapped to
		// 0 and true is returned; at y = 1.2 false is returned, and the position and outPosY are
		// left alone.
		if( transform.position.y <= 1.0f )
		{
			outPosY = 0f;
			Vector3	pos = transform.position;
			pos.y = outPosY;
			transform.position = pos;
			
			return true;
		}
		return false;
	}
	
	// モーション再生.
	public void MotionPlay( string name, float hokanTime = 0.0f, float speed = 1.0f )
	{	
        // A missing component or clip is logged, and the call returns without playing.
        if( GetComponent<Animation>() == null )
        {
            Debug.LogError("MotionPlay error animation conpoment not found: name={0}, hokanTime={1}, speed={2}", name, hokanTime, speed);
            return;
        }
        if( GetComponent<Animation>()[name] == null )
        {
            Debug.LogError("MotionPlay error animation not found: name={0}, hokanTime={1}, speed={2}", name, hokanTime, speed);
            return;
        }

        // A clip that is already playing is rewound, so the request restarts it from the
        // beginning.
        if( GetComponent<Animation>().IsPlaying( name ) )
        {
            Debug.Log("Rewind Animation : {0} ================================================",name);
            GetComponent<Animation>().Rewind( name );
        }
		
        // The speed is stored so that UpdateMain keeps this clip at TotalSpeed times MotSpeed on
        // later frames.
        MotSpeed = speed;
		HokanTime = hokanTime;
		
		GetComponent<Animation>()[name].layer = -1;
        GetComponent<Animation>()[name].speed = TotalSpeed * MotSpeed;
		// A positive hokanTime blends in over that many seconds; zero or less plays at once.
		if( hokanTime > 0.0f ) { GetComponent<Animation>().CrossFade( name, hokanTime ); }
		else { GetComponent<Animation>().Play( name );}
	}
	
    // 子の再生
    public void MotionPlayChild(string name, GameObject Child, float hokanTime = 0.0f)
    {
        if (Child.GetComponent<Animation>() == null)
        {
            Debug.LogError("MotionPlayChild error animation conpoment not found: name={0}, obj={1} hokanTime={2}", name, Child, hokanTime);
            return;
        }
        if (Child.animation[name] == null)
        {
            Debug.LogError("MotionPlayChild error animation not found: name={0}, obj={1} hokanTime={2}", name, Child, hokanTime);
            return;
        }

        Child.animation[name].layer = -1;
        // The child clip uses this character's TotalSpeed and MotSpeed. Unlike MotionPlay, it is
        // not rewound when already playing.
        Child.animation[name].speed = TotalSpeed * MotSpeed;

        if (hokanTime > 0.0f) { Child.animation.CrossFade(name, hokanTime); }
        else { Child.animation.Play(name); }
    }
	
	public void RollCamera()
	{
		GameObject currentCamera = SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraObj();
		if( currentCamera == null ) return;
		// The direction is fixed at -Vector3.forward, so atan2(0,-1) gives 180 degrees and the
		// character always turns to face -z. The camera object is only checked for existence.
		Vector3 dirCam = -Vector3.forward;

		float angle = Mathf.Atan2(dirCam.x,dirCam.z) * Mathf.Rad2Deg; 
		transform.rotation = Quaternion.AngleAxis( angle , Vector3.up );
	}
	
	public void RollTarget(AppCharacter chr, float deg = 0.0f)
	{
		if( chr == null ) return;

		Vector3 dirvec = transform.position - chr.transform.position;
		// Faces toward chr. With self at the origin and chr at (0,0,5), dirvec is (0,0,-5) and
		// atan2(0,5) = 0, so the yaw is 0 and the character faces +z. deg then adds an offset.
		float angleWk = Mathf.Atan2(-dirvec.x, -dirvec.z);				
		angleWk += deg * Mathf.Deg2Rad;
		transform.rotation = Quaternion.Euler(0.0f, angleWk * Mathf.Rad2Deg, 0.0f);
		
		// Front and move direction both follow the new rotation.
		SetFront(transform.rotation * Vector3.forward);
		SetDir(transform.rotation * Vector3.forward);  
	}

	private void relativeChrDir(AppCharacter chr)
	{
		if( chr == null ) return;

		Vector3 dir = transform.position - chr.transform.position;
		dir.y = 0.0f;
		// When the two characters are within 0.0001 of each other on the ground plane, the facing
		// is left unchanged.
		if( dir.magnitude > 0.0001f )
		{
			dir.Normalize();
			float ips = Vector3.Dot( dir, GetFront() );	//内積
			// Of dir and -dir, the one within 90 degrees of the current front is kept before
			// clamping.
			if( ips < 0 )
			{		//	逆方向
				dir = BattleSystem.ClampDirAng(-dir);
			} 
			else
			{			//	正しい方向
				dir = BattleSystem.ClampDirAng(dir);
			}
			SetFront(dir);
			
			// With SAKAFUTO set, the move direction is the reverse of the new front.
			if( Utility.tstFLAG(mPrgF, (uint)eProgressFlag.SAKAFUTO) )
				dir *= -1;
				
			SetDir(dir);
		}
	}
	
	//アニメ影響.
	public void ChrAtkEndAnm( ChrDefine.eEND_ANIM type )
	{	
		// Types other than these three leave mAnmF untouched.
		switch( type )
		{
		case ChrDefine.eEND_ANIM.STAND:
			Utility.setFLAG(ref mAnmF, ((uint)eAnmFlag.PROC)|((uint)eAnmFlag.PROCEND));
			break;
		case ChrDefine.eEND_ANIM.SIT:
			Utility.setFLAG(ref mAnmF, ((uint)eAnmFlag.PROCEND)|((uint)eAnmFlag.SIT));
			break;
		case ChrDefine.eEND_ANIM.FLOAT:
			Utility.setFLAG(ref mAnmF, ((uint)eAnmFlag.PROCEND)|((uint)eAnmFlag.FLOAT));
			break;
		}
	}

    //アニメ攻撃データ処理.
    public void ChrAtkSet( string paramName )
	{	
	}
	
	/// <summary>
	/// anmInit resets this to -1 on each animation swap.
	/// </summary>
	public void ChrCtrlSetTakeonType( int no )
	{	mAnmNoTakeon = no;
	}
	
	// 右手指定.
	public void HandR( int no )
	{		
	}
	
	// 左手指定.
	public void HandL( int no = 0 )
	{		
	}

	/// <summary>
	/// 通常アニメーション終了待ち状態を返す.
	/// </summary>
    public bool isAnmWait(ChrDefine.eAnmWait type)
    {
		// Only STOP, TAKEON and FALL can yield true; every other type returns false.
		bool bRes = false;

		switch(type)
		{
		case ChrDefine.eAnmWait.STOP:
			bRes = true;
			break;
		case ChrDefine.eAnmWait.TAKEON:
			//取り付き
			if( Utility.tstFLAG(mPrgF, (uint)eProgressFlag.PATHED) )
				bRes = true;
			break;
		// FALL needs PATHED set and TAKEON_FALLOUT clear.
		case ChrDefine.eAnmWait.FALL:
			//落とされ中
			if( Utility.tstFLAG(mPrgF, (uint)eProgressFlag.PATHED) && false == Utility.tstFLAG(mPrgF, (uint)eProgressFlag.TAKEON_FALLOUT) )
				bRes = true;
			break;
		case ChrDefine.eAnmWait.ATKEND:
			break;
		case ChrDefine.eAnmWait.ATKHIT:
			break;
		case ChrDefine.eAnmWait.STIFFDMG:	// ダメージ
			break;
		case ChrDefine.eAnmWait.STIFFGUARD:	// ガード
			break;
		case ChrDefine.eAnmWait.STIFFUKEMI:	// 受身
			break;
		case ChrDefine.eAnmWait.STIFFDOWN:	// ダウン
			break;
		}
		return bRes;
    }

    /// <summary>
	/// アニメ遷移時間にてアニメ勝手.
	/// </summary>
	/// <param name="reqNo">Req no.</param>
	/// <param name="HokanTime">Hokan time.</param>
	/// <param name="bForce">If set to <c>true</c> b force.</param>
    public void animReq( AnimBase.eANIMNO reqNo , float HokanTime = 0f , bool bForce = false )
    {
		// Requesting WAIT during an SP skill marks BEGIN_SP. A dead, non-treasure character that
		// is asked to WAIT gets STUN instead.
		if( IsSPSkill() && reqNo == AnimBase.eANIMNO.WAIT ) Utility.orFLAG( ref mChrF ,(uint)AppCharacter.eChrState.BEGIN_SP );
		if( isDead() && !IsTreasure() && reqNo == AnimBase.eANIMNO.WAIT ){
			reqNo = AnimBase.eANIMNO.STUN;
		}
		
		// The enum name picks the AnimBase component type: WALLJUMP becomes "AnimWALLJUMP".
		animReq( "Anim" + reqNo.ToString() , HokanTime, bForce );
    }
    
	/// <summary>
	/// ダメージ背面対応アニメーションリクエスト
	/// </summary>
	/// <param name="Atkchr">Atkchr.</param>
	/// <param name="reqNo">Req no.</param>
	/// <param name="HokanTime">Hokan time.</param>
	/// <param name="bForce">If set to <c>true</c> b force.</param>
	public void animDamageReq(AppCharacter Atkchr ,AnimBase.eANIMNO reqNo, float HokanTime = 0f, bool bForce = false)
	{
		// Back attacks use the variant that mDamageDic maps reqNo to; front hits use reqNo as
		// given.
		if( Atkchr.IsBackAttack( this ) )
		{
			animReq( mDamageDic[ reqNo ], HokanTime,bForce );
		}
		else
		{
			animReq( reqNo, HokanTime,bForce );
		}
	}

    /// <summary>
    /// アニメ遷移時間にてアニメ勝手.
    /// </summary>
    /// <param name="reqName">Req name.</param>
    /// <param name="HokanTime">Hokan time.</param>
    /// <param name="bForce">If set to <c>true</c> b force.</param>
	public void animReq( string reqName , float HokanTime = 0f , bool bForce = false )
	{
		//リセットﾌﾗｸﾞあった場合の特殊強制変更
		if( Utility.tstFLAG( mChrF , (uint)ChrDefine.eChrState.RESET_FLAG ) ) {
			// A pending RESET_FLAG forces this one request and is used up by it.
			bForce = true;
			Utility.clrFLAG( ref mChrF , (uint)ChrDefine.eChrState.RESET_FLAG );
		}
		
		//強制でなくて他の（なんらかの）アニメーションであれば処理を抜ける
		if( !bForce && GetComponent( reqName ) ) return;

		// Without force, a request for the animation already attached has returned above, so that
		// animation keeps running instead of restarting. Otherwise anmInit resets the flag words
		// before the new component is added, so flags set before animReq are lost unless they are
		// applied again afterwards, as the wall throw does.
		if( mCurrentAnim ) { Destroy( mCurrentAnim ); }
		anmInit();
		// AddComponent works by type name. A name with no matching type leaves mCurrentAnim null;
		// this is logged, and CurrentAnimNo then returns NONE.
		mCurrentAnim = gameObject.AddComponent( reqName ) as AnimBase;
		
		if( mCurrentAnim != null )
		{
			mCurrentAnim.Owner = this;
			mCurrentAnim.HokanTime = HokanTime;
		}else{
			Debug.LogError( "エラー: " + reqName );
		}
	}
	
	//! 現在のアニメ.
	public AnimBase CurrentAnim{ get{ return mCurrentAnim; } }
	
	//! 現在のアニメ番号取得.
	public AnimBase.eANIMNO CurrentAnimNo{ get{ if( CurrentAnim != null ) return CurrentAnim.getAnimNo(); return AnimBase.eANIMNO.NONE; } }

	private void anmUpdate()
	{
		// アニメ更新条件.
		anmUpdateCondition();
		
		// アニメ状態更新.
		int retNo = -1;
		float fAnimSpeed = 1f;
		retNo = anmUpdateCheck( ref fAnimSpeed );
		
		// アニメ番号取得.
		if( 0 <= retNo )
		{	// アニメ.
            AnimBase.eANIMNO updateAnimNo = AnimBase.eANIMNO.NONE;
            // A number that is not in the enum is logged, and NONE is requested instead.
            if (System.Enum.IsDefined(typeof(AnimBase.eANIMNO), retNo))
            {
                updateAnimNo = (AnimBase.eANIMNO)retNo;
            }
            else
            {
                Debug.LogError("アニメ番号エラー: " + retNo);
            }
			
			animReq( updateAnimNo );
			// Set after animReq because anmInit inside it resets AnimSpeed to 1.
			AnimSpeed = fAnimSpeed;
		}
	}

	private void anmInit()
	{
		Utility.clrFLAG( ref mChrF, (uint)eChrState.CAN_ATK );
		
		Utility.clrFLAG( ref mAnmF, (uint)eAnmFlag.ALL );

		Utility.clrFLAG( ref mPrgF,
						 (uint)eProgressFlag.BEGIN_SP|
			             (uint)eProgressFlag.BACKATTACK|
			             (uint)eProgressFlag.TAKEON_REQ|
			             (uint)eProgressFlag.TAKEON_FALLOUT);

		Utility.clrFLAG( ref mEtcF,
						 (uint)eEtcFlag.TAKEONED|
						 (uint)eEtcFlag.BUTT_UPPER|
						 (uint)eEtcFlag.BUTT_UPPERED|
						 (uint)eEtcFlag.BUTT_DOWN|
						 (uint)eEtcFlag.BUTT_DOWNED|
						 (uint)eEtcFlag.FALL_WIND|
						 (uint)eEtcFlag.CLSPATH|
						 (uint)eEtcFlag.STAMP|
						 (uint)eEtcFlag.STAMPED|
						 (uint)eEtcFlag.JUMP|
						 (uint)eEtcFlag.ATKEND|
						 (uint)eEtcFlag.DODGE|
						 (uint)eEtcFlag.PUSH|
						 (uint)eEtcFlag.PULL|
						 (uint)eEtcFlag.SAND_FALL|
						 (uint)eEtcFlag.SAND_ABSORB|
						 (uint)eEtcFlag.SAND_RISE|
						 (uint)eEtcFlag.DOWN );

		// Only the listed notification bits are cleared. Any other mNotF bit, including the raw
		// bits the wall flows set, survives unless it falls in this list.
		uint notFlag =
			(uint)eNotificationFlag.DEAD|
			(uint)eNotificationFlag.KNOCKBACK|
			(uint)eNotificationFlag.FALL|
			(uint)eNotificationFlag.THROW|
			(uint)eNotificationFlag.THROWED|
			(uint)eNotificationFlag.STAMP|
			(uint)eNotificationFlag.FRAMEIN|
			(uint)eNotificationFlag.FRAMEOUT|
			(uint)eNotificationFlag.LAND|
			(uint)eNotificationFlag.NOMOVE|
			(uint)eNotificationFlag.NOATTACKED|
			(uint)eNotificationFlag.PASSDEADLINE|
			(uint)eNotificationFlag.SAVEVIT|
			(uint)eNotificationFlag.HIDE|
			(uint)eNotificationFlag.LOCK|
			(uint)eNotificationFlag.STANDBY;
		Utility.clrFLAG( ref mNotF, notFlag );
		
		Utility.clrFLAG( ref mNo2F, (uint)eNotificationFlag2.ALL );

		Utility.clrFLAG( ref mDmgF, (uint)eDamageFlag.ALL );

		Utility.clrFLAG( ref mEtcF, (uint)eEtcFlag.ALL );
		
		uint et2Flag =
			(uint)eEtcFlag2.BUTT_UPPER|
			(uint)eEtcFlag2.DEADSOON|
			(uint)eEtcFlag2.STAMP|
			(uint)eEtcFlag2.HIT_AND_AWAY|
			(uint)eEtcFlag2.KICK_DASH|
			(uint)eEtcFlag2.BATON_JOINT|
			(uint)eEtcFlag2.ONCE_ANM_END|
			(uint)eEtcFlag2.INVISIBLE|
			(uint)eEtcFlag2.ATTACHED|
			(uint)eEtcFlag2.MINIMUM_DAMAGE|
			(uint)eEtcFlag2.DODGE|//プレイヤーのみ使用。
			(uint)eEtcFlag2.WALL_ATK_KICKED;//壁演出キックされたよフラグ
			
		Utility.clrFLAG( ref mEt2F, et2Flag );
		
		Utility.clrFLAG( ref mStateF, (uint)eStateFlag.ALL );
	
		// NORMAL is added after the clears, so each new animation starts in the normal progress
		// state.
		Utility.orFLAG( ref mPrgF, (uint)eProgressFlag.NORMAL );
		
		AnimSpeed = 1f;
		mAnmNoTakeon = -1;
		
		//クリアが多いので色々な個所に埋められていたものを一か所に、クリア価値があるかは非常に疑問
		if( Utility.tstFLAG(mStateF, (uint)eStateFlag.WALL_ACTION) )
		{
			WallActionAuraEnd();
			Utility.clrFLAG( ref mStateF, (uint)eStateFlag.WALL_ACTION );
		}
		
		//スキル変化から戻る際に伸ばした武器は元に戻す
		if( AttackType == ChrDefine.eAtkType.PIERCE )
		{
			// For PIERCE attackers, both track-effect names built from index 9 are removed at
			// once, one for each value of the flag argument.
			string eftname = string.Empty;
			CreateEffectTrackName( out eftname, 9, true );
			SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, eftname, 0.0f );
			
			CreateEffectTrackName( out eftname, 9, false );
			SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, eftname, 0.0f );
		}
	}

	/// <summary>
	/// アニメ遷移取得.
	/// <returns>-1 以外の場合変更リクエスト(AnimBase.eANIMNO) fAnimSpeed :変更アニメのスピード値</returns>
	/// </summary>
	private int anmUpdateCheck( ref float fAnimSpeed )
	{
		// Checks run in priority order, and the first result other than -1 wins: damage stiffness,
		// damage, floating, takeon, attack, then idle. Only the attack check can change
		// fAnimSpeed.
		int retNo = -1;

		// ダメージステイタス
		if( -1 != ( retNo = anmUpdateDmgStiff() ) ) return retNo;

		//ダメージ
		if( -1 != ( retNo = anmUpdateDamage() ) ) return retNo;
		
		// 浮遊状態
		if( -1 != ( retNo = anmUpdateFloat() ) ) return retNo;
        	 
 		//	取り付き進行状態.
		if( -1 != ( retNo = anmUpdateTakeon() ) ) return retNo;
 
		//	アタック進行状態.
		if( -1 != ( retNo = anmUpdateAttack( ref fAnimSpeed ) ) ) return retNo;

		// カラテカ アイドル
		if( -1 != ( retNo = anmUpdateIdle() ) ) return retNo;

		return -1;

	}

	/// <summary>
	/// アニメ遷移条件更新.
	/// @note 関数特性上、判定を行う無いでフラグを操作していく
	/// </summary>
	private void anmUpdateCondition()
	{
		// The flags are copied before this frame's clears, so the previous state is kept for
		// comparison.
		mAnmFOld = mAnmF;
		mPrgFOld = mPrgF;

		Utility.clrFLAG( ref mPrgF, (uint)eProgressFlag.DMG|(uint)eProgressFlag.STIFF|(uint)eProgressFlag.DOWN|(uint)eProgressFlag.DIE|(uint)eProgressFlag.NODIVECAM
						 );
		Utility.clrFLAG( ref mNotF, (uint)eNotificationFlag.NOATTACKED );
		Utility.clrFLAG( ref mNo2F, (uint)eNotificationFlag2.ATK_RESTART );
		Utility.clrFLAG( ref mEt2F, (uint)eEtcFlag2.BATON_JOINT|(uint)eEtcFlag2.BUTT_UPPER|(uint)eEtcFlag2.ATTACHED );

		// Hover state is dropped only when the animation has no FOOT bit and the character is not
		// PATHED. The mNotF hover bit is cleared only if the mEt2F hover bit was set.
		if( !Utility.tstFLAG( mAnmF, (uint)(eAnmFlag.FOOT)) && !Utility.tstFLAG( mPrgF, (uint)(eProgressFlag.PATHED)) )
		{
			Utility.clrFLAG( ref mEtcF, (uint)eEtcFlag.HOVERING );
			
			//ホバリング状態から戻った時
			if( Utility.tstFLAG(mEt2F, (uint)eEtcFlag2.HOVERING) ) Utility.clrFLAG(ref mNotF, (uint)eNotificationFlag.HOVERING);

			Utility.clrFLAG( ref mEt2F, (uint)eEtcFlag2.HOVERING );
		}
		
		// デフォルト状態判定.
		if( isPrgDefault() )
		{
			// In the default state, the DEFAULT_FLAG group is cleared and DEFAULT is set;
			// otherwise only DEFAULT is cleared.
			Utility.clrFLAG(ref mPrgF, (uint)eProgressFlag.DEFAULT_FLAG);
			Utility.orFLAG(ref mPrgF, (uint)eProgressFlag.DEFAULT);

		}
		else
		{
			Utility.clrFLAG(ref mPrgF, (uint)eProgressFlag.DEFAULT);
		}
	}

	//! 待機.
	private int anmUpdateIdle()
	{
		// tstFLAG2 returns the masked bits, so equality with both bits means that PROC and PROCEND
		// are both set.
		if( Utility.tstFLAG2( mAnmF, (uint)((uint)eAnmFlag.PROC|(uint)eAnmFlag.PROCEND) ) == (uint)((uint)eAnmFlag.PROC|(uint)eAnmFlag.PROCEND) ) { return -1; }
		if( Utility.tstFLAG( mChrF, (uint)eChrState.RESET_FLAG ) ) return -1;
		
		if( Utility.tstFLAG( mNotF, (uint)eNotificationFlag.READY ) ) return -1;
		
		// デフォルト.
		bool isDefault = false;
		if( Utility.tstFLAG( mPrgF, (uint)eProgressFlag.DEFAULT ) ) isDefault = true;
		if( !Utility.tstFLAG( mAnmF, (uint)(eAnmFlag.ALL_ATTACK|eAnmFlag.BATTON|eAnmFlag.FOOT|eAnmFlag.ALL_ESCAPE|eAnmFlag.LASTATK) ) )
		{
			if( !Utility.tstFLAG( mNotF, (uint)eNotificationFlag.HOVERING ) ) isDefault = true;
		}
		if ( isDefault )
		{
			
			if( Utility.tstFLAG( mPrgF, (uint)eProgressFlag.PATHED ) )
			{
				if( Utility.tstFLAG( mAnmF, (uint)eAnmFlag.TAKEONED ) ) { return -1; }
			}
			else
			{
				if( Utility.tstFLAG( mAnmF, (uint)eAnmFlag.FLOAT ) ) { return -1; }
			}
		}
		
		return -1;
	}

	//! 浮遊状態.
	private int anmUpdateFloat()
	{
		int retNo = -1;
		if( !Utility.tstFLAG( mPrgF, (uint)eProgressFlag.PATHED ) ) return retNo;
		
		
	 	return retNo;
	}
}
