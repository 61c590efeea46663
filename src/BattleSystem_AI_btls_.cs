/*
 * Decides whether an enemy can use an area skill and which units it would hit, filling the
 * caller's target list and returning SkillUseAtkArea or Invalid. Two thin overloads wrap the full
 * check: one keeps only the action and the other keeps only the chosen target. The full check can
 * first require units found by EnemyAI_hateTarget, then branches by area shape. ALL takes every
 * living candidate, CIRCLE tests a radius around the attacker, and the line, fan and torus shapes
 * sweep directions around the attacker to find the one that hits the most units. The first list
 * entry becomes the result target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BattleSystem : SystemBase<BattleSystem>
{
	/*========================================================================================== AI System */

	/*----------------------------------------------------------------------*/
	/*!
	//	@brief		敵移動AI : 範囲スキルチェック
	*/
	/*----------------------------------------------------------------------*/
	private eEnemyAction AreaSkillCheck( AppCharacter atkChr, ActiveSkill skill, bool hateonly, ref List<AITarget> targetlist )
	{
		// The chosen target is discarded here; only the action is returned, while targetlist still
		// receives the hit entries.
		AITarget result;
		return AreaSkillCheck( atkChr, skill, hateonly, ref targetlist, out result );
	}

	//----------------------------------------------------------------
	private AITarget AreaSkillCheckAll( AppCharacter atkChr, ActiveSkill skill, bool hateonly, ref List<AITarget> targetlist )
	{
		AITarget result;
		// On an Invalid result this returns null, so callers must check for null rather than for
		// the action.
		AreaSkillCheck( atkChr, skill, hateonly, ref targetlist, out result );
		return result;
	}

	/*----------------------------------------------------------------------*/
	/*!
	//	@brief		敵移動AI : 範囲スキルチェック
	*/
	/*----------------------------------------------------------------------*/
	private eEnemyAction AreaSkillCheck( AppCharacter atkChr, ActiveSkill skill, bool hateonly, ref List<AITarget> targetlist, out AITarget resultTarget )
	{
		// Filled only when hateonly is set; otherwise it stays empty, and the Contains checks
		// below never match.
		List<AppCharacter> hateChrList = new List<AppCharacter>();

		if( hateonly )
		{
			// When no hate unit exists the method stops before touching targetlist.
			if( !EnemyAI_hateTarget( atkChr, ref hateChrList ) )
			{
				procAILogOutput("> ヘイト効果が付いたユニットは見つかりませんでした。");
				resultTarget = null;
				return eEnemyAction.Invalid;
			}
		}

		if( skill.mSkillArea == ActiveSkill.eSkillAreaType.ALL )
		{
			// In the ALL case hateonly only requires that some hate unit exists; the candidates
			// added here are not filtered by it.
			AppCharacter[] targetChrs = skill.getSkillTargetPlayer( atkChr ).ToArray();

			foreach( AppCharacter chr in targetChrs )
			{
				if( chr.isDead() ) continue;

				AITarget target = new AITarget();
				target.point = Vector3.zero;
				// An ALL skill needs no aim, so each entry keeps the attacker's current facing.
				target.shotdir = atkChr.GetDir();
				target.isWallAction = false;
				target.isBound = false;
				target.chr = chr;
				targetlist.Add( target );
			}
			// Invalid if every target is dead and nothing was added.
			if( targetlist.Count == 0 )
			{
				resultTarget = null;
				return eEnemyAction.Invalid;
			}
			procAILogOutput("> 範囲スキルを使用できます。");
			resultTarget = targetlist[0];
			return eEnemyAction.SkillUseAtkArea;
		}
		else if( skill.mSkillArea == ActiveSkill.eSkillAreaType.CIRCLE )
		{
			// The radius comes from mAreaValue1 converted by GetSkillRange and is centred on the
			// attacker's own position.
			float radius = ChrDefine.GetSkillRange( atkChr, skill.mAreaValue1 );
			
			AppCharacter[] targetChrs = skill.getSkillTargetPlayer( atkChr ).ToArray();
			bool isHit = false;

			foreach( AppCharacter chr in targetChrs )
			{
				if( chr.isDead() ) continue;

				bool hit = atkChr.isRangeTargetHit( chr, atkChr.transform.position, radius );

				if( hit )
				{
					if( hateonly )
					{
						// With hateonly set, units in range that are not in the hate list are
						// ignored entirely.
						if( hateChrList.Contains( chr ) )
						{
							isHit = true;
							AITarget target = new AITarget();
							target.point = Vector3.zero;
							target.shotdir = atkChr.GetDir();
							target.isWallAction = false;
							target.isBound = false;
							target.chr = chr;
							targetlist.Add( target );
						}
					}
					else
					{
						isHit = true;
						AITarget target = new AITarget();
						target.point = Vector3.zero;
						target.shotdir = atkChr.GetDir();
						target.isWallAction = false;
						target.isBound = false;
						target.chr = chr;
						targetlist.Add( target );
					}
				}
			}
			if( !isHit )
			{
				if( hateonly )
				{
					procAILogOutput("> ヘイト効果が付いたユニットにスキルは発動できませんでした。");
				}
				else
				{
					procAILogOutput("> 範囲内にユニットがおらず、スキルは発動できませんでした。");
				}
				resultTarget = null;
				return eEnemyAction.Invalid;
			}
		
			// The first unit hit in candidate order becomes the result.
			resultTarget = targetlist[0];
			procAILogOutput("> 範囲スキルを使用できます。");
			return eEnemyAction.SkillUseAtkArea;
		}
		else
		{
			// Rotating by 2 degrees about Y for 180 steps covers 0 to 358 degrees; for example, i
			// = 45 gives a 90 degree turn from the current facing.
			Vector3 rotVec = new Vector3( 0.0f, 2.0f, 0.0f );
			int nLoop = 180;

			int maxhitnum = 0;
			Vector3 maxrotvec = Vector3.zero;
			AppCharacter hitTarget = null;

			// Stays null for area types with no case below, so the sweep is skipped, maxhitnum
			// stays 0 and the result is Invalid.
			Func< AppCharacter, Vector3, bool > hitCheckFunc = null;

			switch( skill.mSkillArea )
			{
			case ActiveSkill.eSkillAreaType.LINE :
				// Both skill ranges are shrunk slightly, by 0.1 and 0.2, before the line test.
				hitCheckFunc = 
					( chr, path ) => { return atkChr.isAreaTargetHit( chr, atkChr.transform.position, path,
						ChrDefine.GetSkillRange( atkChr, skill.mAreaValue2 ) - 0.1f,
						ChrDefine.GetSkillRange( atkChr, skill.mAreaValue1 ) - 0.2f ); };
                break;
			case ActiveSkill.eSkillAreaType.FAN_90 :
				hitCheckFunc = 
					( chr, path ) => { return atkChr.isFanTargetHit( chr, atkChr.transform.position, path,
						ChrDefine.FAN_90_HIT_DEG, ChrDefine.GetSkillRange( atkChr, skill.mAreaValue1 ) ); };
                break;
			case ActiveSkill.eSkillAreaType.FAN_135 :
				hitCheckFunc = 
					( chr, path ) => { return atkChr.isFanTargetHit( chr, atkChr.transform.position, path,
						ChrDefine.FAN_135_HIT_DEG, ChrDefine.GetSkillRange( atkChr, skill.mAreaValue1 ) ); };
                break;
			case ActiveSkill.eSkillAreaType.FAN_180 :
				hitCheckFunc = 
					( chr, path ) => { return atkChr.isFanTargetHit( chr, atkChr.transform.position, path,
						ChrDefine.FAN_180_HIT_DEG, ChrDefine.GetSkillRange( atkChr, skill.mAreaValue1 ) ); };
                break;
			case ActiveSkill.eSkillAreaType.TORUS_120 :
				hitCheckFunc = 
					( chr, path ) => { return atkChr.isTorusTargetHit( chr, atkChr.transform.position, path,
						ChrDefine.TORUS_120_HIT_DEG, ChrDefine.TORUS_120_SHORT_DIST, ChrDefine.TORUS_120_LONG_DIST ); };
                break;
			case ActiveSkill.eSkillAreaType.TORUS_180 :
				hitCheckFunc = 
					( chr, path ) => { return atkChr.isTorusTargetHit( chr, atkChr.transform.position, path, 
						ChrDefine.TORUS_180_HIT_DEG, ChrDefine.TORUS_180_SHORT_DIST, ChrDefine.TORUS_180_LONG_DIST ); };
                break;
			}

			if( hitCheckFunc != null )
			{
				#region 全方位ダメージ数チェック
				for( int i=0 ; i<nLoop ; ++i )
				{
					// Each candidate direction is the attacker's facing turned by 2·i degrees.
					Vector3 rot = Quaternion.Euler( rotVec * i ) * atkChr.GetDir();
					List<AITarget> wktargetlist = new List<AITarget>();
					bool isHit = false;

					int hitnum = 0;

					AppCharacter[] targetChrs = skill.getSkillTargetPlayer(atkChr).ToArray();
					
					foreach( AppCharacter chr in targetChrs )
					{
						if( chr.isDead() ) continue;

						if( hitCheckFunc( chr, rot ) )
						{
							// Marks only that this direction reaches a hate unit; hitnum still
							// counts every unit hit, hated or not.
							if( hateChrList.Contains(chr) )
							{
								isHit = true;
							}
						
							hitnum++;
							// Holds the last unit hit in any direction, not only in the best one.
							hitTarget = chr;

							AITarget target = new AITarget();
							target.point = Vector3.zero;
							target.shotdir = rot;
							target.isWallAction = false;
							target.isBound = false;
							target.chr = chr;
							wktargetlist.Add( target );
						}
					}

					// With hateonly set, a direction that reaches no hate unit cannot be chosen,
					// however many others it hits.
					if( hateonly )
					{
						if( !isHit )
						{
							continue;
						}
                    }

					// The strict comparison keeps the earliest direction on ties; if directions at
					// 10 and 200 degrees both hit 3 units, the one at 10 degrees wins.
					if( maxhitnum < hitnum )
					{
						maxhitnum = hitnum;
						maxrotvec = rot;
						targetlist.Clear();
						targetlist.AddRange(wktargetlist);
					}

				}
				#endregion
			}

			if( maxhitnum > 0 )
			{
				procAILogOutput("> 範囲スキルを使用できます。");

				// Every entry already carries the winning direction; this sets it again on the
				// entry returned.
				targetlist[0].shotdir = maxrotvec;

				if( skill.mSkillArea != ActiveSkill.eSkillAreaType.LINE )
				{
					// With a single hit, non-line shapes aim straight at that unit instead of
					// along the swept direction; the vector is not normalised.
					if(maxhitnum == 1)
					{
                        targetlist[0].shotdir = targetlist[0].chr.transform.position - atkChr.transform.position;
					}
					else if( skill.mSkillTarget == ActiveSkill.eSkillTargetType.NEAR_ENEMY
							|| skill.mSkillTarget == ActiveSkill.eSkillTargetType.NEAR_PLAYER )
					{
						// For nearest-target skills the list shrinks to the closest hit unit, and
						// the skill aims at it.
						float mindis = float.PositiveInfinity;
						AITarget mintarget = null;
						foreach (AITarget target in targetlist)
						{
							float targetdis = Vector3.Distance( target.chr.transform.position, atkChr.transform.position );
							
							if (targetdis < mindis)
							{
								mindis = targetdis;
								mintarget = target;
							}
						}

						targetlist.Clear();
						targetlist.Add(mintarget);

                        targetlist[0].shotdir = mintarget.chr.transform.position - atkChr.transform.position;
					}
					else if( skill.mSkillTarget == ActiveSkill.eSkillTargetType.FAR_ENEMY
							|| skill.mSkillTarget == ActiveSkill.eSkillTargetType.FAR_PLAYER)
					{
						// For farthest-target skills the list shrinks to the hit unit farthest
						// from the attacker, and the skill aims at it.
						float maxdis = float.Epsilon;
						AITarget maxtarget = null;
						foreach (AITarget target in targetlist)
						{
							float targetdis = Vector3.Distance(target.chr.transform.position, atkChr.transform.position);

							if (targetdis > maxdis)
							{
								maxdis = targetdis;
								maxtarget = target;
							}
						}

						targetlist.Clear();
						targetlist.Add(maxtarget);

                        targetlist[0].shotdir = maxtarget.chr.transform.position - atkChr.transform.position;
					}
				}

				resultTarget = targetlist[0];
				procAILogOutput("> 範囲スキルを使用できます。");
				return eEnemyAction.SkillUseAtkArea;
			}
			else
			{
				// Reached either when no direction hit anyone or, with hateonly, when no direction
				// reached a hate unit.
				if( hateonly )
				{
					procAILogOutput("> ヘイト効果が付いたユニットにスキルは発動できませんでした。");
				}
				else
				{
					procAILogOutput("> 範囲内にユニットがおらず、スキルは発動できませんでした。");
				}
				resultTarget = null;
				return eEnemyAction.Invalid;
			}
		}

	}
}
