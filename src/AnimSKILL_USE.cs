/*
 * Plays "skill_atonce" once and stores its length as AnimEndTime. From then on, AnimEndCheck
 * handles the end of the state on every Exec.
 */
using UnityEngine;

public class AnimSKILL_USE : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimSKILL_USE()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SKILL_USE;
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
				MotionPlay( "skill_atonce" );
				AnimEndTime = animation["skill_atonce"].length;
			}
			NextStep( AnimStep+1 );
			break;
		
		case (int)STEP.LOOP:
			AnimEndCheck();
			break;
		}
	}
}
