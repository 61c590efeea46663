/*
 * Plays a single in-place high back-damage motion, then returns the owner to KAMAE. Init also
 * starts the trail effect for this animation number. START plays "backdamage_sonoba_high", mirrors
 * it on the weapon and restarts effect "eff_cm_6420_00". LOOP waits for the motion to end with a
 * follow-up queued. END waits for the owner to stop and for hit-slow to clear, then removes the
 * effect.
 */
using UnityEngine;

public class AnimBACK_DAMAGE_HIGH_W : AnimBase
{
	private enum STEP
	{
		START = 0,
		LOOP,
		END,
	}

	//--- public GetProperty ---
	override public eANIMNO getAnimNo(){ return eANIMNO.BACK_DAMAGE_HIGH_W; }
	//--- Functions ---
	public AnimBACK_DAMAGE_HIGH_W() : base() {}

	public override void Init()
	{
		base.Init();
		Owner.HandL( 0x01 );
		Utility.setFLAG( ref Owner.mAnmF, 0x00020001 );
		Owner.CreateTrailEft( getAnimNo() );
	}

	public override void Exec()
	{
		base.Exec();
		switch(AnimStep){
			case (int)( STEP.START ):
				if( null != animation ){
					string m = "backdamage_sonoba_high";

					CreateCommonMotionName( m, out m, eMotionNameFlag.ADD_KAGUNE, false );

					// A failed motion only logs here and requests nothing, so the state still
					// moves on to LOOP.
					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." ) ;
					}else{
						if( animation[m] ){

						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// タメ武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								CreateMotionName( "backdamage_sonoba_high", out m, eMotionNameFlag.ADD_KAGWEP );
								Owner.Weapon.MotionPlay( m, 1.0f );
							}
						}else{
							Debug.LogError( "Motion Failed. Name = [ {0} ]" , m ) ;
						}
					}
					// Runs whenever animation is set, whether or not the motion played.
					SystemBase<EffectControlSystem>.Instance.RemoveEft( Owner.gameObject, "eff_cm_6420_00", 0.0f ) ;
					SystemBase<EffectControlSystem>.Instance.CreateEft( Owner.gameObject, "eff_cm_6420_00", "Infinite" ) ;
				}
				NextStep( AnimStep+1 );
				break;
			case (int)( STEP.LOOP ):

				// モーション終了し、アニメが予約されていたらアニメを移行する
				// ダメージ復帰フレームはFix値で。
				if( 0 <= AnimEndTime && AnimEndTime <= AnimTime && 0 < AnimReqName.Length ){
					NextStep( AnimStep+1 );
				}

				break;
			case (int)( STEP.END ):
				if(Owner.IsMoveStop() && !BattleSystem.Instance.IsHitSlow()){
					SystemBase<EffectControlSystem>.Instance.RemoveEft( Owner.gameObject, "eff_cm_6420_00", 0.0f ) ;
					// Requests KAMAE directly rather than AnimReqName, even though LOOP required a
					// queued name to reach this step.
					Owner.animReq( AnimBase.eANIMNO.KAMAE, AnimBase.DamageInterTime, false);
				}
				break;
		}
	}

}
