/*
 * Holds a stunned character in place. Init stops movement and keeps its facing. START plays the
 * character's "death_wait" clip with a matching weapon motion, and LOOP waits with no exit of its
 * own.
 */
using UnityEngine;

public class AnimSTUN : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimSTUN()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.STUN;
	}
	
	public override void Init()
	{
		base.Init();
		Owner.HandL( 1/*LEFT*/ );
		
		Utility.setFLAG( ref Owner.mAnmF, 1u );
		
		Owner.MoveStop();
		Owner.SetDir( Owner.gameObject.transform.rotation * Vector3.forward );
	}

	public override void Exec()
	{
		base.Exec();
		
		switch( AnimStep )
		{
		case (int)STEP.START:
			if( animation != null )
			{
				string name = "death_wait";
				CheckCharacterUniqueMotion( name, out name, eMotionNameFlag.ADD_KAGUNE );
				// A missing clip is skipped without a log or fallback, and the step still
				// advances.
				if( animation[name] )
				{
					MotionPlay( name );
					if( Owner.Weapon.isMotionOn() )
					{
						CreateMotionName( "death_wait", out name, eMotionNameFlag.ADD_KAGWEP );
						Owner.Weapon.MotionPlay( name );
					}
				}
			}
			NextStep( AnimStep+1 );
			break;
			
		case (int)STEP.LOOP:
			break;
		}
	}
}
