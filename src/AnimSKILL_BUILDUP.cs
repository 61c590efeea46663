/*
 * Plays the skill build-up motion once and waits for it to end. START resolves a
 * character-specific name, plays it, stores its length and has the weapon play an ADD_KAGWEP name.
 * A missing clip requests AnimReqName instead. LOOP parks in WAIT once the clip has run out and a
 * follow-up name is queued.
 */
using UnityEngine;

public class AnimSKILL_BUILDUP : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
		WAIT,
	}
	
	public AnimSKILL_BUILDUP()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SKILL_BUILDUP;
	}
	
	public override void Init()
	{
		base.Init();
		Utility.setFLAG( ref Owner.mAnmF, 1u );
	}
	
	public override void Exec()
	{
		base.Exec();
		
		switch( AnimStep )
		{
		case (int)STEP.START:
			if( animation != null )
			{
				string name = "skill_buildup";
				CheckCharacterUniqueMotion( name, out name, eMotionNameFlag.ADD_KAGUNE );
				if( animation[name] )
				{
					MotionPlay( name );
					AnimEndTime = animation[name].length;
					if( Owner.Weapon.isMotionOn() )
					{
						// The weapon name is rebuilt from the base "skill_buildup", overwriting
						// the resolved body name.
						CreateMotionName( "skill_buildup", out name, eMotionNameFlag.ADD_KAGWEP );
						Owner.Weapon.MotionPlay( name );
					}
				}
				else
				{
					Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
					Owner.animReq( AnimReqName, 0f, false );
				}
			}
			
			NextStep( AnimStep+1 );
			break;
				
		case (int)STEP.LOOP:
			if( AnimEndTime >= 0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0 )
			{
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.WAIT:
			break;
		}
	}
}
