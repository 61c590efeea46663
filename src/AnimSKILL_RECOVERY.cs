/*
 * Plays the skill recovery motion, then switches to the idle motion. START resolves and plays the
 * character's recovery clip and stores its length. Once that clip ends with a follow-up name
 * queued, LOOP plays the "taiki" motion, passing AnimBase.DamageInterTime. LOOP also mirrors that
 * motion on the weapon before parking in WAIT.
 */
using UnityEngine;

public class AnimSKILL_RECOVERY : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
		WAIT,
	}
	
	public AnimSKILL_RECOVERY()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SKILL_RECOVERY;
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
				string name = "skill_recovery";
				CheckCharacterUniqueMotion( name, out name, eMotionNameFlag.ADD_KAGUNE );
				if( animation[name] )
				{
					MotionPlay( name );
					AnimEndTime = animation[name].length;
					if( Owner.Weapon.isMotionOn() )
					{
						CreateMotionName( "skill_recovery", out name, eMotionNameFlag.ADD_KAGWEP );
						Owner.Weapon.MotionPlay( name );
					}
				}
				else
				{
					Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
					// Falls back to the queued request name. The step still advances below.
					Owner.animReq( AnimReqName, 0f, false );
				}
			}
			
			NextStep( AnimStep+1 );
			break;
				
		case (int)STEP.LOOP:
			if( AnimEndTime >= 0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0 )
			{
				if( animation != null )
				{
					string name = string.Empty;
					CreateMotionName( "taiki", out name, eMotionNameFlag.ADD_ALL );
					if( name == string.Empty )
					{
						Debug.LogError( "Motion Failed." );
					}
					else
					{
						if( animation[name] )
						{
							MotionPlay( name, AnimBase.DamageInterTime );
							if( Owner.Weapon.isMotionOn() )
							{
								CommonWeaponMotionCall( name );
							}
						}
						else
						{
							Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
						}
					}
				}
				// Advances even when the idle clip could not be found or played, so LOOP never
				// retries it.
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.WAIT:
			break;
		}
	}
}
