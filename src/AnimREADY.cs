/*
 * Plays the ready pose for a character. Init stops movement, sets an animation flag and, when
 * effects are enabled, attaches a looping effect chosen by whether the owner is tagged as a player
 * or an enemy. Exec plays the ready motion once in START, then stays in LOOP until another
 * animation is requested. OnDestroy removes the effect.
 */
using UnityEngine;

public class AnimREADY : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	/// <summary>
	/// Looping effect created in Init. It stays null when effects are off or the tag matches
	/// neither side, which is why OnDestroy checks it.
	/// </summary>
	AppParticleController	mSandEft;
	
	public AnimREADY()
	{
	}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.READY;
	}
	
	public override void Init()
	{
		base.Init();
		Owner.HandL(1/*LEFT*/);
		Utility.setFLAG( ref Owner.mAnmF, 1u );
		Owner.MoveStop();
		if( SystemBase<BattleSystem>.Instance.OptionDrawEffect )
		{
			if( Owner.tag == "Players" )
			{
				mSandEft = SystemBase<EffectControlSystem>.Instance.CreateEft( Owner.gameObject, "eff_cm_6100_00", "Infinite" );
			}
			else
			if( Owner.tag == "Enemys" )
			{
				mSandEft = SystemBase<EffectControlSystem>.Instance.CreateEft( Owner.gameObject, "eff_cm_6110_00", "Infinite" );
			}
		}
	}
	
	public override void Exec()
	{
		base.Exec();
		
		switch( AnimStep )
		{
		case (int)STEP.START:
			if( animation != null )
			{
				string name = string.Empty;
				CreateMotionName( "ready", out name, eMotionNameFlag.ADD_ALL );
				if( name == string.Empty )
				{
					Debug.LogError( "Motion Failed." );
				}
				else
				{
					// A "_30" motion switches to its "31" form when the loaded weapon name, minus
					// "quinque_", starts with "31". For example, "ready_30_s" becomes
					// "ready_31_s". Replace changes every "30" in the name, and Substring(0, 2)
					// needs at least two characters left after the strip.
					if( true == name.Contains( "_30" ) )
					{
						string wepHead = Owner.Weapon.mLoadWeaponName.Replace( "quinque_", string.Empty );
						if( wepHead.Substring(0, 2) == "31" )
						{
							name = name.Replace( "30", "31" );
						}
					}

					if( animation[name] )
					{
						MotionPlay( name );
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
			
			NextStep( AnimStep+1 );
			break;
				
		case (int)STEP.LOOP:
			break;
		}
	}
	
	void OnDestroy()
	{
		if( mSandEft != null )
		{
			Object.Destroy( mSandEft );
		}
	}
}
