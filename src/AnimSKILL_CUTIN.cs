/*
 * Plays the skill cut-in motion once, then idles in LOOP with no exit of its own. An empty
 * resolved name falls back to AnimReqName. A name with no matching clip falls back to the literal
 * request "AnimKAMAE".
 */
using UnityEngine;

public class AnimSKILL_CUTIN : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
		END,
	}
	
	public AnimSKILL_CUTIN()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SKILL_CUTIN;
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
				string name = "skill_motion";
				CheckCharacterUniqueMotion( name, out name, eMotionNameFlag.ADD_KAGUNE );
				if( name == string.Empty )
				{
					Debug.LogError( "Motion Failed." );
					Owner.animReq( AnimReqName, 0f, false );
				}
				else
				{
					if( animation[name] )
					{
						MotionPlay( name );
						AnimEndTime = animation[name].length;
						// The weapon gets its own name built from "skill_motion" with ADD_KAGWEP,
						// not the resolved body name.
						if( Owner.Weapon.isMotionOn() )
						{
							CreateMotionName( "skill_motion", out name, eMotionNameFlag.ADD_KAGWEP );
							Owner.Weapon.MotionPlay( name );
						}
					}
					else
					{
						Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
						Owner.animReq( "AnimKAMAE", 0f, false );
					}
				}
			}
			// Runs after the fallback requests too, so START never repeats.
			NextStep( AnimStep+1 );
			break;
			
		case (int)STEP.LOOP:
			break;
		}
	}
}
