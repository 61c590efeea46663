/*
 * Drives a wall attack through a branching step chain. START plays the wall-attack loop, then goes
 * to LOOP_ATK_SCALES for piercing attackers or END_SHELL for the rest. The shell path waits for a
 * shell animation event, plays the end clip and jumps to FIN. The scales path waits for floor
 * contact to play an attack loop, then waits for the owner to stop or brake before clearing wall
 * track effects and playing the end clip. FIN returns to the stance once movement has stopped and
 * the end clip has finished.
 */
using UnityEngine;

public class AnimWALLATK : AnimBase
{
	/// <summary>
	/// The order of these values matters. Exec jumps by +1, +2 and +3, so inserting or reordering
	/// entries changes where each jump lands.
	/// </summary>
	public enum STEP
	{
		START = 0,
		END_SHELL,

		LOOP_ATK_SCALES,
		END_SCALES,

		FIN,
	}
	
	public AnimWALLATK()
	{}
	
	public override eANIMNO getAnimNo()
	{
		return eANIMNO.WALLATK;
	}
	
	public override void Init()
	{
		base.Init();
		Utility.setFLAG( ref Owner.mAnmF, 1610612744u );
	}

	public override void Exec()
	{
		base.Exec();
		
		switch( AnimStep )
		{
		case (int)STEP.START:
			string name = string.Empty;
			// Only ghouls and ghoul-based hybrids look for a common kagune motion. Everyone else
			// uses the ghoul scales clip directly.
			if( Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
			{
				name = "wall_attack_loop";
				CreateCommonMotionName( name, out name, eMotionNameFlag.ADD_KAGUNE );
				if( name.Equals( "wall_attack_loop" ) )
				{
					// 共通モーションが無かったので
					name = "wall_attack_loop_g_scales";
				}
			}
			else
			{
				name = "wall_attack_loop_g_scales";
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
					if( Owner.Weapon.isMotionOn() )
					{
						// The weapon name is built from the base "wall_attack_loop", not from the
						// resolved body name.
						CreateMotionName( "wall_attack_loop", out name, eMotionNameFlag.ADD_KAGWEP );
						Owner.Weapon.MotionPlay( name );
					}
				}
				else
				{
					Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
					Owner.animReq( eANIMNO.KAMAE, 0f, false );
					// Returning skips NextStep, so the step stays at START after the stance
					// request.
					return;
				}
			}

			// Piercing attackers go from START(0) to LOOP_ATK_SCALES(2) with +2, skipping
			// END_SHELL. All others go to END_SHELL(1).
			if( Owner.AttackType == ChrDefine.eAtkType.PIERCE )
			{
				// 壁突きのみ
				NextStep( AnimStep+2 );
			}
			else
			{
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.END_SHELL:
			// The shell path stays in this step until the shell wall-attack event is seen.
			if( isEventCheck( eAnimEvent.SHELL_WALLATK_ANIM_EVENT ) )
			{
				name = string.Empty;
				if( Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
				{
					name = "wall_attack_end";
					CreateCommonMotionName( name, out name, eMotionNameFlag.ADD_KAGUNE, isPassError:true );
				}
				else
				{
					// Non-ghoul owners always use this fixed shell end clip.
					name = "wall_attack_end_20_s_shell";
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
							CommonWeaponMotionCall( name );
						}
					}
					else
					{
						Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
						Owner.animReq( eANIMNO.KAMAE, 0f, false );
						return;
					}
				}
				// Going from END_SHELL(1) with +3 lands on FIN(4), bypassing both scales steps.
				NextStep( AnimStep+3 );
			}
			break;

		case (int)STEP.LOOP_ATK_SCALES:
			float dist = 0f;
			// Stays in this step until isFloor reports contact. The distance it fills in is not
			// used.
			bool isFloor = Owner.isFloor( ref dist );
			if( isFloor == true )
			{
				// Adds these bits on top of the flags Init set, without clearing them.
				Utility.orFLAG( ref Owner.mAnmF, 2560u );

				name = string.Empty;
				if( Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
				{
					name = "attack_loop";
					CreateCommonMotionName( name, out name, eMotionNameFlag.ADD_KAGUNE, isPassError:true );
				}
				else
				{
					// For non-ghoul owners, weapon flag 4096 selects the 34 loop clip over the 30
					// one.
					if( Utility.tstFLAG( Owner.Weapon.mWeaponFlag, 4096u ) )
					{
						name = "attack_loop_34_s_scales";
					}
					else
					{
						name = "attack_loop_30_s_scales";
					}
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
						if( Owner.Weapon.isMotionOn() )
						{
							CommonWeaponMotionCall( name );
						}
					}
					else
					{
						Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
						Owner.animReq( eANIMNO.KAMAE, 0f, false );
						return;
					}
				}
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.END_SCALES:
			// Once the owner stops or brakes, both wall track effect names, built with true and
			// then false, are removed before the end clip plays.
			if( Owner.IsMoveStop() || Owner.IsMoveBreaking() )
			{
				string trackName = string.Empty;
				Owner.CreateEffectTrackName( out trackName, eGroundType.WALL, true );
				SystemBase<EffectControlSystem>.Instance.RemoveEft( Owner.gameObject, trackName );
				Owner.CreateEffectTrackName( out trackName, eGroundType.WALL, false );
				SystemBase<EffectControlSystem>.Instance.RemoveEft( Owner.gameObject, trackName );

				name = string.Empty;
				if( Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
				{
					name = "attack_end";
					CreateCommonMotionName( name, out name, eMotionNameFlag.ADD_KAGUNE, isPassError:true );
				}
				else
				{
					// Uses the same flag 4096 choice as the loop step, so the end clip matches the
					// loop clip.
					if( Utility.tstFLAG( Owner.Weapon.mWeaponFlag, 4096u ) )
					{
						name = "attack_end_34_s_scales";
					}
					else
					{
						name = "attack_end_30_s_scales";
					}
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
							CommonWeaponMotionCall( name );
						}
					}
					else
					{
						Debug.LogError( "Motion Failed. Name = [ {0} ]", name );
						Owner.animReq( eANIMNO.KAMAE, 0f, false );
						return;
					}
				}
				NextStep( AnimStep+1 );
			}
			break;

		case (int)STEP.FIN:
			// Unlike the other end checks, FIN also needs the owner to have stopped moving. It
			// passes DamageInterTime with the stance request.
			if( Owner.IsMoveStop() && AnimEndTime >= 0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0 )
			{
				Owner.animReq( eANIMNO.KAMAE, AnimBase.DamageInterTime, false );
			}
			break;
		}
	}
}
