/*
 * Plays the ghoul assist motion for the owner in two steps. Init stops movement and sets owner
 * flags, including bit 7 of mStateF. START resolves the common "link" motion, falls back to
 * "attack_g_none", plays it and records its length. LOOP leaves completion to AnimEndCheck.
 */
using UnityEngine;

public class AnimASSIST_GHOUL : AnimBase
{
	private enum STEP
	{
		START = 0,
		LOOP,
	}

	//--- public GetProperty ---
	override public eANIMNO getAnimNo(){ return eANIMNO.ASSIST_GHOUL; }
	//--- Functions ---
	public AnimASSIST_GHOUL() : base() {}

	public override void Init()
	{
		base.Init();
		Owner.HandL( 0x01 );
		Utility.setFLAG( ref Owner.mAnmF, 0x40000801 );
		Utility.orFLAG( ref Owner.mPrgF, 0x40000000 );
		Utility.orFLAG( ref Owner.mEt2F, 0x20000000 );
		Utility.orFLAG( ref Owner.mStateF, 1 << 7 );
		Owner.MoveStop();
	}

	public override void Exec()
	{
		base.Exec();
		switch(AnimStep){
			case (int)( STEP.START ):
				if( null != animation ){
					string m = string.Empty;
					m = "link";
					CreateCommonMotionName( m, out m, eMotionNameFlag.ADD_KAGUNE, false );
					// A result equal to the input name counts as no variant found, so the fixed
					// fallback motion plays instead.
					if( m.Equals( "link" ) ){ m = "attack_g_none";}
					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." );
						Owner.animReq( AnimReqName, 0.0f, false );
					}else{
						if( animation[m] ){
							
						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// 武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								// Reuses m for the weapon's "ghoul_assist" name only after the
								// body clip's length has been read. Swapping these steps would
								// read the wrong clip.
								CreateMotionName( "ghoul_assist", out m, eMotionNameFlag.ADD_KAGWEP );
								Owner.Weapon.MotionPlay( m, 1.0f );
							}
						}else{
							Debug.LogError( "Motion Failed. Name = [ {0} ]" , m ) ;
							Owner.animReq( AnimReqName, 0.0f, false );
						}
					}
				}
				// Advances even if the motion failed, leaving the exit to AnimEndCheck.
				NextStep( AnimStep+1 );
				break;

			case (int)( STEP.LOOP ):
				AnimEndCheck();
				break;
		}
	}

}
