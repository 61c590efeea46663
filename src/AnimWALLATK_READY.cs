/*
 * Plays the opening of a wall attack and then holds. START uses the common kagune start clip for
 * ghouls and ghoul-based hybrids, falling back to the ghoul scales clip, which all other owners
 * use directly. It stores the clip length and plays a weapon motion built from
 * "wall_attack_start". PLAY moves to NEXT_STEP_WAIT once the clip has ended and a follow-up name
 * is queued. A missing clip sends the owner to the stance instead.
 */
using UnityEngine;

public class AnimWALLATK_READY : AnimBase
{
	public enum STEP
	{
		START = 0,
		PLAY,

		NEXT_STEP_WAIT,
	}
	
	public AnimWALLATK_READY()
	{}
	
	public override eANIMNO getAnimNo()
	{
		// Shares the WALLATK number with AnimWALLATK, so getAnimNo alone does not distinguish the
		// two.
		return eANIMNO.WALLATK;
	}
	
	public override void Init()
	{
		base.Init();
		Utility.setFLAG( ref Owner.mAnmF, 8u );
	}

	public override void Exec()
	{
		base.Exec();
		
		switch( AnimStep )
		{
		case (int)STEP.START:
			string name = string.Empty;
			if( Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
			{
				name = "wall_attack_start";
				CreateCommonMotionName( name, out name, eMotionNameFlag.ADD_KAGUNE );
				if( name.Equals( "wall_attack_start" ) )
				{
					// 共通モーションが無かったので
					name = "wall_attack_start_g_scales";
				}
			}
			else
			{
				name = "wall_attack_start_g_scales";
			}

			if( name == string.Empty )
			{
				Debug.LogError( "Motion Failed." );
			}
			else
			{
				if( animation[name] )
				{
					MotionPlay( name );
					AnimEndTime = animation[name].length;
					if( Owner.Weapon.isMotionOn() )
					{
						// The weapon name is rebuilt from the base name, replacing the body clip
						// name used above.
						CreateMotionName( "wall_attack_start", out name, eMotionNameFlag.ADD_KAGWEP );
						Owner.Weapon.MotionPlay( name );
					}
				}
				else
				{
					Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
					Owner.animReq( eANIMNO.KAMAE, 0f, false );
					// Returning before NextStep keeps START as the step after the stance request.
					return;
				}
			}
			NextStep( AnimStep+1 );
			break;
			
		case (int)STEP.PLAY:
			if( AnimEndTime >= 0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0 )
			{
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.NEXT_STEP_WAIT:
			break;
		}
	}
}
