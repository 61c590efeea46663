/*
 * This is the ready-stance animation state. Init calls HandL(1), sets ANMF_APPEARING, stops
 * movement and faces the transform's forward direction. The start step builds the taiki motion
 * name and plays it if the clip exists, also calling the weapon motion when the weapon allows. It
 * then moves on to an idle loop step.
 */
using UnityEngine;
using System;

//--------------------------------------------------------------------------------
//  構えクラス
//--------------------------------------------------------------------------------
public class AnimKAMAE : AnimBase
{
    private enum STEP{
        START   = 0,
        LOOP,
    }

	public override eANIMNO getAnimNo()		{	return ( eANIMNO.KAMAE );			}
	
    public override void Init(){
        base.Init();
        
        Owner.HandL( 1 );
        Utility.setFLAG( ref  Owner.mAnmF, AppCharacter.ANMF_APPEARING );
        Owner.MoveStop();
        //-------------------------------------
        // 構えは敵と同じ方向
        //-------------------------------------
        Owner.SetDir( Owner.gameObject.transform.rotation * Vector3.forward );
    }
    
    public override void Exec(){        
        base.Exec();
        
        switch( AnimStep )
        {
        // Humans skip playback and stay in START, because the break leaves the switch before
        // NextStep runs.
        case ( (int)STEP.START ):
            if( Owner.mRace == ChrDefine.eRace.HUMAN ){
                // 人間はここには来たらいけない
                break;
            }
			if( animation != null ){		
				string anmName = String.Empty;
				CreateMotionName( "taiki", out anmName, eMotionNameFlag.ADD_ALL );
				if( anmName == String.Empty ){
					Debug.LogError("Motion Failed.");	
				}
				else{
					// アーマーごとに格好が違う場合の処理
					if( anmName.Contains("_30") && Owner.Weapon.mLoadWeaponName != null ){
						string type	= Owner.Weapon.mLoadWeaponName.Replace("quinque_","");		// type00xxが残る
						if( type.Substring( 0 ,2 )== "31" ){
							anmName	= anmName.Replace("30","31");
						}
					}

					if( animation[ anmName ] ){
						MotionPlay( anmName, AnimBase.DamageInterTime, 1f );
						if( Owner.Weapon.isMotionOn() ){
							CommonWeaponMotionCall( anmName );
						}
					}
					else{
						Debug.LogError("Motion Load Failed!! [ {0} ].", anmName );
					}
				}
			}
            NextStep();
            break;
                
        
            // 何もしない
        case ( (int)STEP.LOOP ):
            break;
        }
    }

}
