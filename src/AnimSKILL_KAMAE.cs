/*
 * Holds the skill stance. Init stops movement and keeps the current facing, and START plays
 * "skill_endure". LOOP requests the normal stance as soon as the owner's SP skill is no longer
 * active.
 */
using UnityEngine;

public class AnimSKILL_KAMAE : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	public AnimSKILL_KAMAE()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SKILL_KAMAE;
	}
	
	public override void Init()
	{
		base.Init();
		Utility.setFLAG( ref Owner.mAnmF, 1u );
		Owner.MoveStop();
		// Rotating Vector3.forward by the current rotation gives the world facing, so the
		// direction is kept as it is.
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
				MotionPlay( "skill_endure" );
			}
			
			NextStep( AnimStep+1 );
			break;
				
		case (int)STEP.LOOP:
			if( Owner.IsSPSkill() == false )
			{
				Owner.animReq( eANIMNO.KAMAE, 0f, false );
			}			
			break;
		}
	}
}
