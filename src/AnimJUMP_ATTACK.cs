/*
 * This is the jump-attack animation state. Init sets ANMF_NOSETDIR on the owner. The first Exec
 * step plays attack02 and advances, and the loop step waits until the owner stops moving, then
 * requests KAMAE.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
// ジャンプ攻撃クラス
//--------------------------------------------------------------------------------
public class AnimJUMP_ATTACK : AnimBase
{
	public override eANIMNO getAnimNo()		{	return ( eANIMNO.JUMP_ATTACK );			}

    private enum STEP{
        START 	= 0,
        LOOP,
    }
 
    public override void Init(){
        base.Init();
        
        //-------------------------------------
        //	方向転換するフラグを立てる
        //-------------------------------------
        Utility.setFLAG( ref  Owner.mAnmF,AppCharacter.ANMF_NOSETDIR );
    }
    
    public override void Exec(){
        base.Exec();
        
        switch( AnimStep )
        {
            case (int) STEP.START:
                MotionPlay( "attack02" , 0.0f, 1.0f );
                NextStep();
            break;
		case( (int)STEP.LOOP ):
			// This is checked on every Exec while in LOOP, and the request uses blend time 0.
			if( Owner.IsMoveStop() ){
				Owner.animReq( AnimBase.eANIMNO.KAMAE, 0f, false );
			}
            		break;
        }
    }
}
