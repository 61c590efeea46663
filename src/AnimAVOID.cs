/*
 * Plays the dash-start motion for the owner and hands over to a queued animation once it ends.
 * Init sets only the animation flag and does not stop movement. START picks the name by owner type
 * and mirrors the motion on the weapon. LOOP performs the handover itself, because there is no END
 * step.
 */
using UnityEngine;

public class AnimAVOID : AnimBase
{
	private enum STEP
	{
		START = 0,
		LOOP,
	}

	//--- public GetProperty ---
	override public eANIMNO getAnimNo(){ return eANIMNO.AVOID; }
	//--- Functions ---
	public AnimAVOID() : base() {}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG( ref Owner.mAnmF, 0x00000001 );
	}

	public override void Exec()
	{
		base.Exec();
		switch(AnimStep){
			case (int)( STEP.START ):
				string nm = "dash_start";
				// Equipable owners get the name from createDashAnimName. Others use the common
				// kagune variant, and knock-type attackers override it with "dash_start_g_none".
				if(Owner.isEquipable){
					nm = createDashAnimName(nm);
				}else{
					CreateCommonMotionName( nm, out nm, eMotionNameFlag.ADD_KAGUNE, false );
					if( Owner.AttackType == ChrDefine.eAtkType.KNOCK ){
						nm = "dash_start_g_none";
					}
				}
				if( animation[nm] ){
					
					// モーション再生リクエスト
					MotionPlay( nm, 0.0f, 1.0f );

					// モーション再生モード
					AnimEndTime = animation[nm].length;

					if( Owner.Weapon.isMotionOn() ){

						// For equipable owners, the body name is cast for the weapon and sent
						// through CommonWeaponMotionCall. Otherwise a separate weapon name is
						// built with ADD_KAGWEP.
						if(Owner.isEquipable){
							// 再生モーションのキャスト
							WhipWeaponMotionCast(ref nm);
							CommonWeaponMotionCall(nm);
						}else{
							// 武器にも同期命令を出しておく
							CreateMotionName( nm, out nm, eMotionNameFlag.ADD_KAGWEP ) ;
							Owner.Weapon.MotionPlay( nm, 1.0f );
						}
					}
				}else{
					Debug.LogError( "Motion Failed. Name = [ {0} ]" , nm ) ;
				}
				NextStep( AnimStep+1 );
				break;

			case (int)( STEP.LOOP ):

				// モーション終了し、アニメが予約されていたらアニメを移行する
				if( 0 <= AnimEndTime && AnimEndTime <= AnimTime && 0 < AnimReqName.Length ){
					// Blends over 0.5 s, which is longer than the zero blend used by the failure
					// paths in the other states.
					Owner.animReq( AnimReqName, 0.5f, false );
				}

				break;
		}
	}

}
