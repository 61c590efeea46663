/*
 * Plays the basic attack motion for the owner in two steps. Init first stops movement and sets the
 * animation and program flags. START builds the motion name, plays it, stores its length and
 * mirrors it on the weapon. LOOP defers completion to AnimEndCheck.
 */
using UnityEngine;

public class AnimATK_W : AnimBase
{
	private enum STEP
	{
		START = 0,
		LOOP,
	}

	//--- public GetProperty ---
	override public eANIMNO getAnimNo(){ return eANIMNO.ATK_W; }
	//--- Functions ---
	public AnimATK_W() : base() {}

	public override void Init()
	{
		base.Init();
		Owner.HandL( 0x01 );
		Utility.setFLAG( ref Owner.mAnmF, 0x40000801 );
		Utility.orFLAG( ref Owner.mPrgF, 0x40000000 );
		Owner.MoveStop();
	}

	public override void Exec()
	{
		base.Exec();
		switch(AnimStep){
			case (int)( STEP.START ):
				if( null != animation ){
					string m = string.Empty;

					CreateMotionName( "attack", out m, eMotionNameFlag.ADD_KAGUNE );

					// Only equipable owners test weapon flag 0x0080, which replaces the built name
					// with the fixed "attack_44_s_tale" motion.
					if( Owner.isEquipable ){
						if( Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 0x0080) ){
							m = "attack_44_s_tale";
						}
					}
					
					if( m == string.Empty ){
						Debug.LogError( "Motion Failed." ) ;
						Owner.animReq( AnimReqName, 0.0f, false );
					}else{
						// The suffix is also applied after the flag override, so a "kagune_0001"
						// weapon with flag 0x0080 looks up "attack_44_s_tale_punch".
						if( Owner.Weapon.mLoadWeaponName.Contains( "kagune_0001" ) ){ m = m + "_punch"; }
						if( animation[m] ){
							
						// モーション再生リクエスト
							MotionPlay( m, 0.0f, 1.0f );

						// モーション再生モード
							AnimEndTime = animation[m].length;

						// 武器にも同期命令を出しておく
							if( Owner.Weapon.isMotionOn() ){
								CommonWeaponMotionCall(m);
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
				AnimEndCheck();
				break;
		}
	}
}
