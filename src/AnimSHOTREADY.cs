/*
 * Holds a character in the ready pose for the battle's shot wait time, then launches it. START
 * plays the same ready motion and looping effect as the plain ready state, but does not stop
 * movement. LOOP spawns a chest-joint effect once, just before the wait ends. After the wait it
 * plays the shot sound and requests a dash attack for piercing attackers or a plain dash for the
 * rest.
 */
using UnityEngine;

public class AnimSHOTREADY : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
	}
	
	/// <summary>
	/// Read from BattleSystem when the object is built. Exec reads ShotReadyTime from BattleSystem
	/// again rather than using this copy.
	/// </summary>
	readonly float SHOT_TIME = SystemBase<BattleSystem>.Instance.ShotReadyTime;
	
	AppParticleController	mSandEft;
	/// <summary>
	/// Limits the chest effect to one per state. It is false until LOOP spawns the effect.
	/// </summary>
	bool					mIsOnce;

	public AnimSHOTREADY()
	{
		
	}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SHOTREADY;
	}
	
	public override void Init()
	{
		base.Init();
		Owner.HandL(1/*LEFT*/);
		Utility.setFLAG( ref Owner.mAnmF, 1u );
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
			
			// The effect fires 0.05 seconds early. With a wait of 1.0, it spawns on the first Exec
			// where mAnimStepTime is above 0.95.
			if( SystemBase<BattleSystem>.Instance.ShotReadyTime - 0.05f < mAnimStepTime && mIsOnce == false )
			{
				Transform jnt = Owner.gameObject.transform.Find( ChrDefine.GetJointPath( "breast_j2" ) );
				if( SystemBase<BattleSystem>.Instance.OptionDrawEffect )
				{
					SystemBase<EffectControlSystem>.Instance.CreateEft( Owner.gameObject, jnt.gameObject, "eff_cm_6300_00", "Joint" );
				}
				mIsOnce = true;
			}
			
			// Nothing here changes the step or sets a flag. The sound and request therefore repeat
			// on every Exec that still runs this state past the wait.
			if( SystemBase<BattleSystem>.Instance.ShotReadyTime < mAnimStepTime )
			{
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Shot" );

				if( Owner.AttackType == ChrDefine.eAtkType.PIERCE )
				{
					Owner.animReq( eANIMNO.DASHATK, 0f, false );
				}
				else
				{
					Owner.animReq( eANIMNO.DASH, 0f, false );
				}
			}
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
