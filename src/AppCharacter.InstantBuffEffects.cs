/*
 * Applies the instant part of a buff from a source character to a target character and reports
 * whether it was handled. applyBuffInstantEffective runs its gates in a fixed order (condition,
 * boost, zero parameter, debuff resistance, protection) and then switches on the buff's effective
 * type. Many types store a boosted per-target copy on the target through addBuff and play its
 * effect and text. Others add into the caller's addDamage and addHeal totals, or change the
 * target's counters, flags, element, weapon or revive state directly.
 * applyBuffSelfRecoveryEffective lets a character heal itself from its own heal and regeneration
 * buffs through the same healApplyCalc that ADD_HEAL uses.
 */
using System;
using UnityEngine;

public partial class AppCharacter : MonoBehaviour
{
    /// <summary>
    /// this is the character that runs the gates, atkChr is the source and applyChr the target.
    /// addDamage and addHeal are running totals that the caller owns, and cases only add to them.
    /// absorbDamage is read only by ABSORB, and BoostCheck false skips the boost multiplier. A
    /// false result means the buff was rejected (failed condition, zero parameter, or EXTEND_FORCE
    /// while held). A true result means it was handled, including a resisted debuff or a protected
    /// type where nothing changed.
    /// </summary>
    public bool applyBuffInstantEffective(AppCharacter atkChr, AppCharacter applyChr, Buff buff, ref int addDamage, ref int addHeal, int absorbDamage = 0, bool BoostCheck = true)
	{
		// The condition gate runs only when the COND_CHECK flag is set, with this as the checked
		// character and atkChr as the other party. Failing it rejects the buff before any state is
		// touched.
		if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, atkChr, false, false))
		{
			return false;
		}
		// The working value starts as the raw parameter and is scaled by the boost rate for
		// atkChr. For example, a parameter of 20 with a rate of 2 becomes 40. Later cases read
		// boostedParam unless they read buff.mParam explicitly.
		int boostedParam = buff.mParam;
		if (BoostCheck)
		{
			boostedParam *= buff.getBoostConditionRate(atkChr);
		}
		// For buffs flagged IsCheckParamUseBuff, a value that ends up at zero rejects the buff, so
		// a zero parameter or a zero boost rate never stores an empty copy.
		if (buff.IsCheckParamUseBuff && boostedParam == 0)
		{
			return false;
		}
		// Debuffs must pass a vitality check first. The check is asked of atkChr when there is a
		// source, and of this character when atkChr is null. A resisted debuff returns true, which
		// reports it as handled with no effect.
		if (buff.isDebuff)
		{
			if (atkChr != null)
			{
				if (!atkChr.checkDebuffVitality(applyChr))
				{
					return true;
				}
			}
			else if (!this.checkDebuffVitality(applyChr))
			{
				return true;
			}
		}
		// Protection is checked on this character against the buff's type. When it blocks, the
		// method returns true without applying anything, and the addDamage and addHeal totals stay
		// unchanged.
		if (this.checkProtectBuff(buff.mType))
		{
			return true;
		}
		// Builds the per-target copy that is stored on the character: it starts at BEGIN_TURN,
		// keeps the source's count timing, adds addturn to its count, and is named with a
		// "_rechieve" suffix. boostedParam is passed as its parameter, so the stored copy carries
		// the boosted value.
		Func<Buff, int, Buff.eEffectiveType, int, Buff> createCopy = delegate(Buff orgBuff, int prm, Buff.eEffectiveType type, int addturn)
		{
			return Buff.CreateBuff(atkChr, orgBuff.isPlayerSide, prm, type, Buff.eBuffTiming.BEGIN_TURN, orgBuff.mCountTiming, orgBuff.mCount + addturn, string.Format("{0}_rechieve", orgBuff.mName), (orgBuff.mRate == Buff.eParamAddType.RATE) ? true : false, false);
		};
		// Each case below uses boostedParam unless noted. A type with no case falls through to the
		// final return true without any effect.
		switch (buff.mType)
		{
		case Buff.eEffectiveType.KNOCKRATE_CHG:
		{
			// KNOCKRATE_CHG is only stored on the target; it plays no effect and shows no text.
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.KNOCKRATE_CHG, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.REVIVE:
			// Revive acts only on a target that is already dead. The model is restored and faded
			// in over 0.5 seconds, then the effect plays and the guard animation starts before hit
			// points are set.
			if (applyChr.isDead(false))
			{
				applyChr.ReviveCharaModel();
				CharacterColorAnm colorAnm = applyChr.GetComponent<CharacterColorAnm>();
				if (colorAnm != null)
				{
					colorAnm.StartAnmFadeIn(0.5f);
				}
				buff.BuffEffectSet(applyChr, false);
				applyChr.animReq(AnimBase.eANIMNO.KAMAE, 0f, true);
				// RATE sets HP to a share of max HP rounded to an int. If ToRatingCast gave 0.5
				// and HitPointMax were 1000, HP would become 500. Otherwise the boosted value is
				// used as the exact new HP.
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					applyChr.Status.HitPoint = Utility.RoundToInt((float)applyChr.mStatus.HitPointMax * Utility.ToRatingCast(boostedParam));
				}
				else
				{
					applyChr.Status.HitPoint = boostedParam;
				}
				// After the HP is set, turn-begin buff effects are re-run on this character, the
				// battle's alive-player counter goes up by one, and the REVIVE text is shown.
				this.TurnBeginBuffEffective(true);
				SystemBase<BattleSystem>.Instance.mAlivePlayerNum++;
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.REVIVE, 0f, 2.5f);
			}
			break;
		case Buff.eEffectiveType.AVOID:
		{
			// For AVOID the effect plays before the copy is stored, so it shows even when addBuff
			// returns false. The AVOID text appears only when the store succeeds.
			Buff buffAvoid = createCopy(buff, boostedParam, Buff.eEffectiveType.AVOID, 0);
			buffAvoid.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buffAvoid, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.AVOID, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.CCG_ATTACK:
			// CCG_ATTACK adds damage only when this character is a ghoul and the buff is not an
			// attack-timing buff. A RATE buff passes base 0 with the rating as multiplier; a flat
			// buff passes the value as base with multiplier 1.
			if (this.RaceType == ChrDefine.eRace.GHOUL && !buff.IsCheckAttackTiming)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, 0, Utility.ToRatingCast(boostedParam));
				}
				else
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, boostedParam, 1f);
				}
				// The effect is played only when the damage was actually added, which happens
				// inside the ghoul branch.
				buff.BuffEffectSet(applyChr, false);
			}
			break;
		case Buff.eEffectiveType.SKILL_SEAL:
		{
			// SKILL_SEAL plays its effect before the store attempt, and shows its text only when
			// addBuff succeeds.
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.SKILL_SEAL, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SKILL_SEAL, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.ADD_DAMAGE:
			// ADD_DAMAGE follows the same RATE and flat split as CCG_ATTACK, with no race check.
			// Attack-timing buffs add nothing here.
			if (!buff.IsCheckAttackTiming)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, 0, Utility.ToRatingCast(boostedParam));
				}
				else
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, boostedParam, 1f);
				}
			}
			break;
		case Buff.eEffectiveType.ADD_PER_DAMAGE:
			if (!buff.IsCheckAttackTiming)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					// RATE damage is a share of the target's current HP, not its max HP. If the
					// rating were 0.25 and HP were 800, this would add 200.
					addDamage += Utility.RoundToInt((float)applyChr.mStatus.HitPoint * Utility.ToRatingCast(boostedParam));
				}
				else
				{
					int param = buff.mParam;
					// The flat amount is capped one below current HP, so this damage alone stops
					// short of zero HP. For example, with HP 50 and a parameter of 80, 49 is
					// added.
					if (param >= applyChr.Status.HitPoint)
					{
						param = applyChr.Status.HitPoint - 1;
					}
					addDamage += param;
				}
			}
			break;
		case Buff.eEffectiveType.ADD_HEAL:
			// ADD_HEAL leaves the heal amount to healApplyCalc on the target, which adds it into
			// addHeal. atkChr is passed as the healer and applyChr as the healed character.
			applyChr.healApplyCalc(ref addHeal, buff, boostedParam, atkChr, applyChr);
			break;
		case Buff.eEffectiveType.REGENE_HEAL:
		{
			// REGENE_HEAL's copy gets one extra count through addturn 1, so a source count of 3 is
			// stored as 4. The effect plays before the store.
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.REGENE_HEAL, 1);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.REGENE_HEAL, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.ABSORB:
			// ABSORB bases its heal on absorbDamage, which defaults to 0 when the caller passes no
			// damage. The heal goes into addHeal through this character's absorbApplyCalc, and the
			// effect is played by type rather than from the buff instance.
			this.absorbApplyCalc(ref addHeal, absorbDamage, buff, boostedParam, atkChr, applyChr);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.BREAK_WEAPON:
			// Breaking is skipped when the quinque is already broken, when the target has no main
			// quinque, or when the target is a hybrid on a ghoul base.
			if (applyChr.Weapon.mbBrokenQuinke)
			{
				break;
			}
			if (!applyChr.Weapon.mMainQuinque.mbHave)
			{
				break;
			}
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID && applyChr.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
			{
				break;
			}
			// With RATE, atkChr.checkQuinqueBreak decides whether the break happens. A flat buff
			// always breaks the weapon. The flag is read again just below, so the effects run only
			// when a break actually took place.
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				atkChr.checkQuinqueBreak(buff, applyChr);
			}
			else
			{
				applyChr.Weapon.mbBrokenQuinke = true;
			}
			if (applyChr.Weapon.mbBrokenQuinke)
			{
				applyChr.setWeaponBreakEffect();
				applyChr.CreateTextEft(atkChr, "breast_j2", "Joint");
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.BREAK_QUK, 0f, 2.5f);
				// Each successful break adds one to the quest play log's break counter.
				Quest instance = LocationEntityBase<Quest>.getInstance();
				instance.playlog.QuinqueBreak++;
				// A boss target has two effects removed from this character's game object, and one
				// state bit cleared on this character.
				if (applyChr.IsBoss)
				{
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_cm_9100_00", 0f);
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_cm_9101_00", 0f);
					Utility.clrFLAG(ref this.mStateF, 256u);
				}
				// When the main quinque had an added-life bonus and the current added life differs
				// from its origin, the added attack, speed and life are zeroed. They are then
				// rebuilt by reapplying the status effect of each uncleared buff that passes
				// CheckBeginBuff.
				if (applyChr.Weapon.mMainQuinque.mAddLife != 0f && applyChr.mAddLifeOrigin != applyChr.mAddLife)
				{
					applyChr.mAddAttack = 0f;
					applyChr.mAddSpeed = 0f;
					applyChr.mAddLife = 0f;
					foreach (Buff current in applyChr.BuffList)
					{
						// Each list entry's own isClear is tested, so cleared entries are
						// skipped.
						if (current.isClear)
						{
							continue;
						}
						if (applyChr.CheckBeginBuff(current))
						{
							applyChr.applyBuffStatusEffective(current, false, false);
						}
					}
					// The rebuilt added life is rounded into the status, and speed is reapplied
					// unless movement is stopped or breaking.
					applyChr.Status.AddLife = Utility.RoundToInt(this.mAddLife);
					if (!this.IsMoveStop() && !this.IsMoveBreaking())
					{
						this.SetSpeed(this.RealSpeed, false, true);
					}
				}
			}
			break;
		case Buff.eEffectiveType.ATK_UP:
		{
			// ATK_UP both stores the copy and adds its parameter straight into mAddAttack, so the
			// bonus takes effect now and not at the next recompute. The add happens even when
			// addBuff returns false.
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.ATK_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.ATK_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			applyChr.mAddAttack += copyBuff.mParam;
			break;
		}
		case Buff.eEffectiveType.ATK_DOWN:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.ATK_DOWN, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.ATK_DOWN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			// ATK_DOWN mirrors ATK_UP by subtracting the copy's parameter from mAddAttack.
			applyChr.mAddAttack -= copyBuff.mParam;
			break;
		}
		case Buff.eEffectiveType.SPD_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.SPD_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SPD_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			// Speed changes are pushed out at once through SetSpeed with RealSpeed. They are
			// skipped while this character's movement is stopped or breaking.
			if (!this.IsMoveStop() && !this.IsMoveBreaking())
			{
				this.SetSpeed(this.RealSpeed, false, true);
			}
			break;
		}
		case Buff.eEffectiveType.SPD_DOWN:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.SPD_DOWN, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SPD_DOWN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			if (!this.IsMoveStop() && !this.IsMoveBreaking())
			{
				this.SetSpeed(this.RealSpeed, false, true);
			}
			break;
		}
		case Buff.eEffectiveType.DAMAGE_CUT:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.DAMAGE_CUT, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.DMG_CUT, 0f, 2.5f);
			}
			// DAMAGE_CUT plays the effect from the source buff, not from the stored copy.
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.DAMAGE_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.DAMAGE_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				// DAMAGE_UP shows the PAIN text.
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.PAIN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.GUARD_WEAPON:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.GUARD_WEAPON, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.KNOCK_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.KNOCK_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.KNOCK_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.KNOCK_DOWN_2:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.KNOCK_DOWN_2, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.KNOCK_DOWN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.KNOCK_DOWN:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.KNOCK_DOWN, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.KNOCKBACK_DOWN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.SLOW_ADD:
			// SLOW_ADD raises the target's AtkCount by the boosted value, adds no copy, and plays
			// its effect by type.
			applyChr.getStatus().AtkCount += boostedParam;
			Buff.BuffEffectSet(applyChr, buff.mType);
			SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SLOW, 0f, 2.5f);
			break;
		case Buff.eEffectiveType.QUICK:
		{
			StatusController getStatus = applyChr.getStatus();
			// QUICK changes the count only when it is above zero. It lowers the count, clamps it
			// at 0 and then branches on the phase. For example, a count of 2 with a value of 3
			// reaches -1 and is clamped to 0. Outside the player attack phase the enemy turn is
			// then updated for the target; during that phase the count is set to 1.
			if (getStatus.AtkCount > 0)
			{
				getStatus.AtkCount -= boostedParam;
				if (getStatus.AtkCount <= 0)
				{
					getStatus.AtkCount = 0;
					if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk)
					{
						SystemBase<BattleSystem>.Instance.UpdateEnemyTurn(applyChr);
					}
					else
					{
						getStatus.AtkCount = 1;
					}
				}
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.QUICK, 0f, 2.5f);
			}
			// The QUICK effect plays even when AtkCount was already 0, although the text and the
			// count change need a positive count.
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		}
		case Buff.eEffectiveType.RELOAD_ADD:
			// Reload changes need the quinque to be unbroken. For RELOAD_ADD the text is skipped
			// when SkillCount is -1, but the add still happens, so -1 with a value of 2 becomes 1.
			if (!applyChr.Weapon.mbBrokenQuinke)
			{
				if (applyChr.Status.SkillCount != -1)
				{
					SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.TURN_ADD, 0f, 2.5f);
				}
				applyChr.Status.SkillCount += boostedParam;
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.RELOAD_CUT:
			if (!applyChr.Weapon.mbBrokenQuinke)
			{
				// RELOAD_CUT shows text only when skills are not forced and SkillCount is neither
				// 0 nor -1. The subtraction happens anyway with no lower bound, so 0 cut by 2
				// gives -2.
				if (!SystemBase<BattleSystem>.Instance.mForceSkillOk && applyChr.Status.SkillCount != 0 && applyChr.Status.SkillCount != -1)
				{
					SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.TURN_CUT, 0f, 2.5f);
				}
				applyChr.Status.SkillCount -= boostedParam;
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.RELOAD_ABSORB:
			// RELOAD_ABSORB needs both counts to be other than -1, then moves the value from
			// atkChr to applyChr. For example, a target at 2, a source at 5 and a value of 2 end
			// at 4 and 3.
			if (!applyChr.Weapon.mbBrokenQuinke && applyChr.Status.SkillCount != -1 && atkChr.Status.SkillCount != -1)
			{
				applyChr.Status.SkillCount += boostedParam;
				atkChr.Status.SkillCount -= boostedParam;
				// A negative parameter moves counts the other way, so the effects and texts are swapped.
				if (boostedParam > 0)
				{
					Buff.BuffEffectSet(applyChr, Buff.eEffectiveType.RELOAD_ADD);
					Buff.BuffEffectSet(atkChr, Buff.eEffectiveType.RELOAD_CUT);
					SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.TURN_ADD, 0f, 2.5f);
					SystemBase<EffectTextController>.Instance.createTextEffect(atkChr, EffectTextController.eEftText.TURN_CUT, 0f, 2.5f);
				}
				else
				{
					Buff.BuffEffectSet(applyChr, Buff.eEffectiveType.RELOAD_CUT);
					Buff.BuffEffectSet(atkChr, Buff.eEffectiveType.RELOAD_ADD);
					SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.TURN_CUT, 0f, 2.5f);
					SystemBase<EffectTextController>.Instance.createTextEffect(atkChr, EffectTextController.eEftText.TURN_ADD, 0f, 2.5f);
				}
			}
			break;
		case Buff.eEffectiveType.HATE_ADD:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.HATE_ADD, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.HATE, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.GHL_AST_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.GHL_AST_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.GHL_AST_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.INV_AST_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.INV_AST_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.INV_AST_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.CLEAR_BUFF:
			// CLEAR_BUFF and CLEAR_DEBUFF differ only in CleanBuff's first argument, and -1 is
			// passed as the selector.
			applyChr.CleanBuff(true, false, -1);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.CLEAR_DEBUFF:
			applyChr.CleanBuff(false, false, -1);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.CLEAR_SEL_BUFF:
			// CLEAR_SEL_BUFF passes the raw parameter as the selector, without the boost.
			applyChr.CleanBuff(true, false, buff.mParam);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.SKL_LVUP_CLR:
			// SKL_LVUP_CLR clears with the fixed selector 51 and plays no effect.
			applyChr.CleanBuff(true, false, 51);
			break;
		case Buff.eEffectiveType.FLAG_A_ON:
		case Buff.eEffectiveType.FLAG_B_ON:
			// The A and B flag buffs share one handler for each direction, which receives the
			// whole buff.
			applyChr.onFlagBuff(buff);
			break;
		case Buff.eEffectiveType.FLAG_A_OFF:
		case Buff.eEffectiveType.FLAG_B_OFF:
			applyChr.offFlagBuff(buff);
			break;
		case Buff.eEffectiveType.AREA_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.AREA_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.AREA_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.AREA_DOWN:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.AREA_DOWN, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.AREA_DOWN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.LIFE_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.LIFE_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.LIFE_UP, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.LIFE_DOWN:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.LIFE_DOWN, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.LIFE_DOWN, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.FREEZE:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.FREEZE, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.FREEZE, 0f, 2.5f);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.VITALITY:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.VITALITY, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.EXTEND_FORCE:
			// EXTEND_FORCE is rejected, returning false, while the target carries the state flag
			// that EXTEND_UPHOLD sets below.
			if (Utility.tstFLAG(applyChr.mStateF, 2097152u))
			{
				return false;
			}
			// Only ghouls below level 3 extend. The level rises by the value and is capped at 3,
			// and the keep-turn count is reset to ExtendTurnMax. For example, level 2 plus 2 gives
			// 4, which is capped to 3, and state bit 4 is then set.
			if (applyChr.RaceType == ChrDefine.eRace.GHOUL && applyChr.mExtendLevel < 3)
			{
				applyChr.mExtendLevel += boostedParam;
				applyChr.mExtendKeepTurn = applyChr.ExtendTurnMax;
				if (applyChr.mExtendLevel > 3)
				{
					applyChr.mExtendLevel = 3;
				}
				if (applyChr.mExtendLevel == 3)
				{
					Utility.orFLAG(ref applyChr.mStateF, 4u);
				}
				// characterExtend runs after the level and flags are settled, so it sees the
				// capped level.
				applyChr.characterExtend(true);
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.SLIP_DAMAGE:
		{
			// SLIP_DAMAGE's copy gets one extra count, like REGENE_HEAL, and its effect plays
			// before the store.
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.SLIP_DAMAGE, 1);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SLIP_DMG, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.CONFUSE_ADD:
			// Confusion and bleeding land only if atkChr's vitality check against the target
			// passes. Confusion also plays a sound and its effect, while bleeding records atkChr
			// as the source.
			if (atkChr.checkVitality(applyChr))
			{
				applyChr.setConfuse();
				SystemBase<AudioManager2>.Instance.ReqSE("se_Confusion", null);
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.BLEEDING_ADD:
			if (atkChr.checkVitality(applyChr))
			{
				applyChr.setBleed(atkChr);
			}
			break;
		case Buff.eEffectiveType.WALLATK_RNGUP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.WALLATK_RNGUP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.WALLATK_RNGUP, 0f, 2.5f);
			}
			// The wall-range change goes to the rate total for RATE buffs and to the flat range
			// otherwise. Both use the rating cast of the unboosted mParam, while the stored copy
			// holds the boosted value.
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				applyChr.mAddWallRangeRate += Utility.ToRatingCast(buff.mParam);
			}
			else
			{
				applyChr.mAddWallRange += Utility.ToRatingCast(buff.mParam);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.WALLATK_RNGDOWN:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.WALLATK_RNGDOWN, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.WALLATK_RNGDOWN, 0f, 2.5f);
			}
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				// WALLATK_RNGDOWN subtracts from the same two totals that WALLATK_RNGUP adds to.
				applyChr.mAddWallRangeRate -= Utility.ToRatingCast(buff.mParam);
			}
			else
			{
				applyChr.mAddWallRange -= Utility.ToRatingCast(buff.mParam);
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.BOX_BREAK_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.BOX_BREAK_UP, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			// BOX_BREAK_UP plays the effect from the source buff, not from the stored copy.
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.INVALID_PIERCE:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.INVALID_PIERCE, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			// INVALID_PIERCE also sets a state bit on the target, whether or not the copy was
			// stored.
			Utility.orFLAG(ref applyChr.mStateF, 16384u);
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.ARMOR_PIERCING:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.ARMOR_PIERCING, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.CRUCIFIXION:
			// CRUCIFIXION stores no copy. It only sets a state bit on the target and plays a
			// sound.
			Utility.orFLAG(ref applyChr.mStateF, 32768u);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Attack7", null);
			break;
		case Buff.eEffectiveType.ATTACK_CHANGE:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.ATTACK_CHANGE, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.SKILL_AREACNG:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.SKILL_AREACNG, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.ACT_SKL_LVUP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.ACT_SKL_LVUP, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			// For hybrids the copy records the target's current QS base before it is stored.
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID)
			{
				copyBuff.mQsMode = applyChr.mQsBase;
			}
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.HEAL_POWERUP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.HEAL_POWERUP, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.REGENE_UP:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.REGENE_UP, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.DEBUFF_VITALITY:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.DEBUFF_VITALITY, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.ENDURE:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.ENDURE, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.EXTEND_UPHOLD:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.EXTEND_UPHOLD, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.EXTEND_UPHOLD, 0f, 2.5f);
			}
			// EXTEND_UPHOLD sets the state flag that the EXTEND_FORCE case checks, so later forced
			// extends on this target return false.
			Utility.orFLAG(ref applyChr.mStateF, 2097152u);
			break;
		}
		case Buff.eEffectiveType.EXTEND_DOWNHOLD:
		{
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.EXTEND_DOWNHOLD, 0);
			copyBuff.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.EXTEND_DOWNHOLD, 0f, 2.5f);
			}
			// EXTEND_DOWNHOLD sets its own state bit on the target, whether or not the copy was
			// stored.
			Utility.orFLAG(ref applyChr.mStateF, 4194304u);
			break;
		}
		case Buff.eEffectiveType.EXTEND_DOWN:
			// downExtend on the target handles the extend reduction, given the source and the
			// boosted value.
			applyChr.downExtend(atkChr, boostedParam);
			break;
		case Buff.eEffectiveType.ELEMENT_CHANGE:
		{
			// The raw parameter, without the boost, is turned into an element. The enum's default
			// value, a parameter of 0, leaves the element unchanged.
			ChrDefine.eElement b = (ChrDefine.eElement)Enum.ToObject(typeof(ChrDefine.eElement), buff.mParam);
			if (b != default(ChrDefine.eElement))
			{
				applyChr.mElement = b;
				// The icon is reloaded only for objects tagged "Players". The gauge's mini status
				// is refreshed whenever that component is present.
				if (applyChr.tag == "Players")
				{
					ChrIconControlBase.getInstance(applyChr).ReloadElement();
				}
				MiniStatusControll miniStatus = applyChr.GetGauge().GetComponent<MiniStatusControll>();
				if (miniStatus != null)
				{
					miniStatus.elementUpdate();
				}
			}
			break;
		}
		case Buff.eEffectiveType.RCGAUGE_UP:
			// The RC gauge is changed only on hybrid targets, with no clamp here, and other races
			// get no effect or text.
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID)
			{
				applyChr.RCPower += boostedParam;
				Buff.BuffEffectSet(applyChr, buff.mType);
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.RCGAUGE_UP, 0f, 2.5f);
			}
			break;
		case Buff.eEffectiveType.RCGAUGE_DOWN:
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID)
			{
				applyChr.RCPower -= boostedParam;
				Buff.BuffEffectSet(applyChr, buff.mType);
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.RCGAUGE_DOWN, 0f, 2.5f);
			}
			break;
		case Buff.eEffectiveType.PROTECT_BUFF:
		{
			// PROTECT_BUFF stores a copy on the target, and this is the store that
			// checkProtectBuff later consults for this character.
			Buff copyBuff = createCopy(buff, boostedParam, Buff.eEffectiveType.PROTECT_BUFF, 0);
			if (applyChr.addBuff(copyBuff, true, false, false))
			{
			}
			copyBuff.BuffEffectSet(applyChr, false);
			break;
		}
		}
		// Every case that did not return earlier, including types with no case, ends here as
		// handled.
		return true;
	}

	/// <summary>
	/// This is self-healing: this character is the owner, the healer and the target. It returns
	/// false for any type other than REGENE_HEAL or ADD_HEAL, and for a failed condition.
	/// </summary>
	private bool applyBuffSelfRecoveryEffective(Buff buff, ref int addHeal)
	{
		if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false))
		{
			return false;
		}
		if (buff.mType == Buff.eEffectiveType.REGENE_HEAL || buff.mType == Buff.eEffectiveType.ADD_HEAL)
		{
			// While state bit 8192 is set, heals whose name contains either ghoul recovery name
			// are refused. Other heal buffs still apply.
			if (Utility.tstFLAG(this.mStateF, 8192u))
			{
				if (buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.GHOUL_RECOVERY]))
				{
					return false;
				}
				if (buff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.GHOUL_EXTEND_RECOVERY]))
				{
					return false;
				}
			}
			int boostedParam = buff.mParam;
			// The boost is always applied here, with this character as the subject, and the result
			// is added into addHeal by healApplyCalc.
			boostedParam *= buff.getBoostConditionRate(this);
			this.healApplyCalc(ref addHeal, buff, boostedParam, this, this);
			return true;
		}
		return false;
	}
}
