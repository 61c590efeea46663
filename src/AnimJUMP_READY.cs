/*
 * This is the wall-attack windup state played before a jump dash. Init sets ANMF_NOSETDIR, the
 * start step picks a motion by race, and the loop step does nothing, so this class never requests
 * another animation itself.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
//  ジャンプ突進前クラス
//--------------------------------------------------------------------------------
public class AnimJUMP_READY : AnimBase
{
    public enum STEP{
        START = 0,  
        LOOP,   
    }

	public override eANIMNO getAnimNo()		{	return ( eANIMNO.JUMP_READY );			}
	
    public override void Init(){
        base.Init();
        
        //-------------------------------------
        //  方向転換するフラグを立てる
        //-------------------------------------
        Utility.setFLAG( ref  Owner.mAnmF,AppCharacter.ANMF_NOSETDIR );
        
      
    }
    
    public override void Exec(){
        base.Exec();     
        
        switch( ( STEP ) AnimStep )
        {   
            case STEP.START:
                // Ghouls, and hybrids with a ghoul base, play wall_attack_g, while other equipable
                // characters play wall_attack_s. Anyone else only gets an error log, and the step
                // still advances.
                if( Owner.RaceType == ChrDefine.eRace.GHOUL || 
                    (Owner.RaceType == ChrDefine.eRace.HYBRID &&  Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) ){
				    MotionPlay("wall_attack_g",0f, 1f );
			    
                }
                else if (Owner.isEquipable) {
				    MotionPlay("wall_attack_s",0f, 1f );
                }
                else{
                    Debug.LogError("Race Failed.");  
                }
            
                NextStep();
                break;
                
            case STEP.LOOP:
               
                break;
        }
    }
}
