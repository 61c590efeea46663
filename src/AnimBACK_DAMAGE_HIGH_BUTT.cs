/*
 * Plays a three-part high back-damage reaction ("start", "loop" and "end" motions) across four
 * steps. START plays the start motion. LOOP waits for it to end with a follow-up queued, then
 * plays the loop motion. END holds until the owner's speed falls below TakeDownSpeed, restarts
 * effect "eff_cm_6420_00" and plays the end motion. FIN waits for that motion to end, for the
 * owner to stop and for hit-slow to clear. It then removes the effect and goes to STUN or to the
 * queued animation. Each motion is mirrored on a motion-enabled weapon.
 */
using UnityEngine;

public class AnimBACK_DAMAGE_HIGH_BUTT : AnimBase
{
	private enum STEP
	{
		START = 0,
		LOOP,
		END,
		FIN,
	}

	//--- public GetProperty ---
	override public eANIMNO getAnimNo(){ return eANIMNO.BACK_DAMAGE_HIGH_BUTT; }
	//--- Functions ---
	public AnimBACK_DAMAGE_HIGH_BUTT() : base() {}

	public override void Init()
	{
		base.Init();
		Owner.HandL( 0x01 );
		Utility.setFLAG( ref Owner.mAnmF, 0x000A0001 );
	} 

	public override void Exec()
	{
		base.Exec();
		switch(AnimStep){
			case (int)( STEP.START ):
				if( null != animation ){
					string m = "backdamage_butto_start_high";

					CreateCommonMotionName( m, out m, eMotionNameFlag.ADD_KAGUNE, false );

					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." ) ;
						Owner.animReq( AnimReqName, 0.0f, false );
					}else{
						if( animation[m] ){
							
						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// タメ武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								// Overwrites m with the weapon name only after the body clip's
								// length has been read.
								CreateMotionName( "backdamage_butto_start_high", out m, eMotionNameFlag.ADD_KAGWEP );
								Owner.Weapon.MotionPlay( m, 1.0f );
							}
						}else{
							Debug.LogError( "Motion Failed. Name = [ {0} ]" , m ) ;
							Owner.animReq( AnimReqName, 0.0f, false );
						}
					}
				}
				NextStep( AnimStep+1 );
				break;

			case (int)( STEP.LOOP ):

				// モーション終了し、アニメが予約されていたらアニメを移行する
				// ダメージ復帰フレームはFix値で。
				if( 0 <= AnimEndTime && AnimEndTime <= AnimTime && 0 < AnimReqName.Length ){
					string m = "backdamage_butto_loop_high";
						
					CreateCommonMotionName( m, out m, eMotionNameFlag.ADD_KAGUNE, false );

					// Equipable owners with weapon flag 0x0010 get the "_43_s_tale" variant;
					// otherwise flag 0x0100 selects "_17_s_wing". When both flags are set, 0x0010
					// wins.
					if( Owner.isEquipable ){
						if( Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 0x0010) ){
							m = "backdamage_butto_loop_high_43_s_tale";
						}else if( Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 0x0100) ){
							m = "backdamage_butto_loop_high_17_s_wing";
						}
					}
					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." ) ;
						Owner.animReq( AnimReqName, 0.0f, false );
					}else{
						if( animation[m] ){
							
						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// タメ武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								// The weapon always gets the base loop name built with ADD_KAGWEP,
								// whatever flag-based override the body used.
								CreateMotionName( "backdamage_butto_loop_high", out m, eMotionNameFlag.ADD_KAGWEP );
								Owner.Weapon.MotionPlay( m, 1.0f );
							}
						}else{
							Debug.LogError( "Motion Failed. Name = [ {0} ]" , m ) ;
							Owner.animReq( AnimReqName, 0.0f, false );
						}
					}
					// Sits inside the completion check, so LOOP keeps waiting while the start
					// motion plays or while nothing is queued. It still advances if the loop
					// motion failed.
					NextStep( AnimStep+1 );
				}

				break;
			case (int)( STEP.END ):
				// Waits on speed rather than on a clip, so the loop motion keeps playing until the
				// owner slows below TakeDownSpeed.
				if( Owner.GetSpeed() < TakeDownSpeed ){
					// Removes the effect and recreates it as "Infinite" so it restarts here. FIN
					// removes it again once the owner stops.
					SystemBase<EffectControlSystem>.Instance.RemoveEft( Owner.gameObject, "eff_cm_6420_00", 0.0f ) ;
					SystemBase<EffectControlSystem>.Instance.CreateEft( Owner.gameObject, "eff_cm_6420_00", "Infinite" ) ;
					string m = "backdamage_butto_end_high";
					CreateCommonMotionName( m, out m, eMotionNameFlag.ADD_KAGUNE, false );

					if( Owner.isEquipable ){
						if( Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 0x0010) ){
							m = "backdamage_butto_end_high_43_s_tale";
						}else if( Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 0x0100) ){
							m = "backdamage_butto_end_high_17_s_wing";
						}
					}

					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." ) ;
						Owner.animReq( AnimReqName, 0.0f, false );
					}else{
						if( animation[m] ){
							
						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// タメ武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								CreateMotionName( "backdamage_butto_end_high", out m, eMotionNameFlag.ADD_KAGWEP );
								Owner.Weapon.MotionPlay( m, 1.0f );
							}
						}else{
							Debug.LogError( "Motion Failed. Name = [ {0} ]" , m ) ;
							Owner.animReq( AnimReqName, 0.0f, false );
						}
					}
					NextStep( AnimStep+1 );
				}
				break;
			case (int)( STEP.FIN ):
				if( 0 <= AnimEndTime && AnimEndTime <= AnimTime && 0 < AnimReqName.Length ){
					// Clip completion alone is not enough; the owner must also be stopped and
					// hit-slow inactive, otherwise FIN keeps waiting.
					if(Owner.IsMoveStop() && !BattleSystem.Instance.IsHitSlow()){
						SystemBase<EffectControlSystem>.Instance.RemoveEft( Owner.gameObject, "eff_cm_6420_00", 0.0f ) ;
						// Owner flag 0x00080000 in mChrF sends the owner to STUN instead of the
						// queued animation.
						if(Utility.tstFLAG(Owner.mChrF, 0x00080000)){
							//スタンフレームに遷移
							Owner.animReq(AnimBase.eANIMNO.STUN,DamageInterTime,false);
						}else{
							Owner.animReq( AnimReqName, DamageInterTime, false );
						}
					}
				}
				break;
		}
	}

}
