/*
 * Plays an assist attack motion for the owning character as a three-step state machine that Exec
 * advances once per update. Init stops movement and sets the owner's flags. START chooses a motion
 * name, plays it, stores its length in AnimEndTime and mirrors it on the weapon. LOOP waits for
 * that length to pass with a follow-up animation queued. END then hands over to the queued
 * animation.
 */
using UnityEngine;

public class AnimASSIST_ATK : AnimBase
{
	private enum STEP
	{
		START = 0,
		LOOP,
		END,
	}

	//--- public GetProperty ---
	override public eANIMNO getAnimNo(){ return eANIMNO.ASSIST_ATK; }
	//--- Functions ---
	public AnimASSIST_ATK() : base() {}

	public override void Init()
	{
		base.Init();
		Owner.HandL( 0x01 );
		Utility.setFLAG( ref Owner.mAnmF, 0x40000801 );
		Utility.orFLAG( ref Owner.mPrgF, 0x40000000 );
		Utility.orFLAG( ref Owner.mEt2F, 0x20000000 );
		Owner.MoveStop();
	}

	public override void Exec()
	{
		base.Exec();
		switch(AnimStep){
			case (int)( STEP.START ):
				if( null != animation ){
					string m = string.Empty;
					SystemBase<AudioManager2>.Instance.ReqVoice( AudioManager2.eSituation.assist_voice, Owner );
					// Knock-type attackers use the plain "attack" motion, with "_punch" appended
					// for a "kagune_0001" weapon. Other types use "attack_assist", unless the
					// character-unique lookup returns a different name.
					if( Owner.AttackType == ChrDefine.eAtkType.KNOCK ){
						CreateMotionName( "attack", out m, eMotionNameFlag.ADD_KAGUNE );
						if( Owner.Weapon.mLoadWeaponName.Contains( "kagune_0001" ) ){ m = m + "_punch"; }
					}else{
						CreateMotionName( "attack_assist", out m, eMotionNameFlag.ADD_KAGUNE );
						string u = string.Empty;
						CheckCharacterUniqueMotion( "attack_assist", out u, eMotionNameFlag.ADD_KAGUNE );
						if( u != "attack_assist" ){
							m = u;
						}
					}
					// An empty name, or a name with no clip, requests the queued animation at once
					// so the state does not hang.
					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." );
						Owner.animReq( AnimReqName, 0.0f, false );
					}else{
						if( animation[m] ){
							
						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// タメ武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								CommonWeaponMotionCall(m);
							}
						}else{
							Debug.LogError( "Motion Failed. Name = [ {0} ]" , m ) ;
							Owner.animReq( AnimReqName, 0.0f, false );
						}
					}
				}
				// Advances even when animation is null or the motion failed, so LOOP compares
				// against whatever AnimEndTime holds.
				NextStep( AnimStep+1 );
				break;

			case (int)( STEP.LOOP ):
				// Example: with a 1.2 s clip, LOOP moves to END on the first update where AnimTime
				// reaches 1.2 and AnimReqName is non-empty. A negative AnimEndTime never passes.
				if( 0 <= AnimEndTime && AnimEndTime <= AnimTime && 0 < AnimReqName.Length ){
					NextStep( AnimStep+1 );
				}
				break;
			case (int)( STEP.END ):
				// Blends with DamageInterTime, unlike the 0.0 blend used on failure.
				Owner.animReq( AnimReqName, DamageInterTime, false ) ;
				break;
		}
	}

}
