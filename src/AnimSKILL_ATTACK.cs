/*
 * Plays a skill attack motion whose name is assembled from the owner's weapon, race and attack
 * type. START builds the name, plays it, records its length as AnimEndTime and mirrors it on the
 * weapon. If the clip is missing, START requests AnimReqName instead. LOOP waits for the clip to
 * finish while a follow-up name is queued, then parks in WAIT.
 */
using System.Text;
using UnityEngine;

public class AnimSKILL_ATTACK : AnimBase
{
	enum STEP
	{
		START = 0,
		LOOP,
		WAIT,
	}
	
	public AnimSKILL_ATTACK()
	{}

	public override eANIMNO getAnimNo()
	{
		return eANIMNO.SKILL_ATTACK;
	}
	
	public override void Init()
	{
		base.Init();
		Utility.setFLAG( ref Owner.mAnmF, 4097u );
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
				name = createSkillAttackAnimName( "skill_attack" );
				if( animation[name] )
				{
					MotionPlay( name );
					AnimEndTime = animation[name].length;
					if( Owner.Weapon.isMotionOn() )
					{
						CommonWeaponMotionCall( name );
					}
				}
				else
				{
					Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
					// Falls back to whatever animation is queued in AnimReqName. The step still
					// advances below.
					Owner.animReq( AnimReqName, 0f, false );
				}
			}
			
			NextStep( AnimStep+1 );
			break;
				
		case (int)STEP.LOOP:
			// Advances only when an end time is set, the clip time has reached it and a follow-up
			// name is queued.
			if( AnimEndTime >= 0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0 )
			{
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.WAIT:
			break;
		}
	}
	
	/// <summary>
	/// Appends the base name, then a weapon part, then a race suffix, then an attack-type suffix.
	/// Example: an equipable non-ghoul with weapon ID "10", loaded name "quinque_23x" and a RANGE
	/// attack gives "skill_attack_23_s_shell".
	/// </summary>
	private string createSkillAttackAnimName( string motionname )
	{
		StringBuilder motion = new StringBuilder(128);

		motion.Append( motionname );

		if( Owner.isEquipable == true )
		{
			// KNOCK attackers get no weapon part even when equipped.
			if( Owner.AttackType != ChrDefine.eAtkType.KNOCK )
			{
				switch( Owner.Weapon.mWeaponID )
				{
				case "10":
					string kind = Owner.Weapon.mLoadWeaponName.Replace( "quinque_", string.Empty );
					motion.Append( "_" );
					motion.Append( kind.Substring(0, 2) );
					break;
				default:
					// Weapons with flag 128 set use the fixed part "44" instead of their own ID.
					if( Owner.isEquipable == true && Utility.tstFLAG( Owner.Weapon.mWeaponFlag, 128u ) == true )
					{
						motion.Append( "_" );
						motion.Append( "44" );
					}
					else
					{
						motion.Append( "_" );
						motion.Append( Owner.Weapon.mWeaponID );
					}
					break;
				}
			}
		}

		// Ghouls and ghoul-based hybrids add their unique motion ID, if set, and then "_g". Other
		// equipable owners take "_s", and the rest get no race suffix.
		if( Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
		{
			if( Owner.mGhoulUniqueMotionID != string.Empty )
			{
				motion.Append( "_" );
				motion.Append( Owner.mGhoulUniqueMotionID );
			}
			motion.Append( "_g" );
		}
		else if( Owner.isEquipable == true )
		{
			motion.Append( "_s" );
		}

		switch( Owner.AttackType )
		{
		case ChrDefine.eAtkType.SHOOT:
			motion.Append( "_wing" );
			break;
		case ChrDefine.eAtkType.RANGE:
			motion.Append( "_shell" );
			break;
		case ChrDefine.eAtkType.PIERCE:
			motion.Append( "_scales" );
			break;
		case ChrDefine.eAtkType.REFLECT:
			motion.Append( "_tale" );
			break;
		case ChrDefine.eAtkType.KNOCK:
			motion.Append( "_none" );
			break;
		// An unlisted attack type logs an error but still returns the name built so far.
		default:
			Debug.LogError( "Kagune Failed." );
			break;
		}

		return motion.ToString();
	}
}
