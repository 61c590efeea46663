using System;
using UnityEngine;

public partial class AppCharacter : MonoBehaviour
{
    /// <summary>
    /// Applies one skill buff to applyChr at once; atkChr is the source and may be null. Returns
    /// false only when the condition check fails, a parameter-driven buff ends up with a zero
    /// parameter, or EXTEND_FORCE is blocked; resisted, protected and unmatched types still return
    /// true.
    /// </summary>
    public bool applyBuffInstantEffective(AppCharacter atkChr, AppCharacter applyChr, Buff buff, ref int addDamage, ref int addHeal, int absorbDamage = 0, bool BoostCheck = true)
	{
		// The condition is only evaluated when the parameter flag asks for it, so buffs without
		// those bits always pass this step.
		if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, atkChr, false, false))
		{
			return false;
		}
		int num = buff.mParam;
		if (BoostCheck)
		{
			// The boost rate is an integer multiplier, so a rate of 0 zeroes the parameter and a
			// rate of 2 turns a parameter of 15 into 30.
			num *= buff.getBoostConditionRate(atkChr);
		}
		// Checked after boosting, so a boost rate of 0 also makes a parameter-driven buff fail
		// here.
		if (buff.IsCheckParamUseBuff && num == 0)
		{
			return false;
		}
		// A resisted debuff returns true, so callers treat it as handled and do not retry it.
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
		// A protected buff type is swallowed before any effect runs, with the same true result as
		// a success.
		if (this.checkProtectBuff(buff.mType))
		{
			return true;
		}
		// Builds the per-target copy that is stored on the character: it starts at BEGIN_TURN,
		// keeps the source's count timing, adds addturn to its count, and is named with a
		// "_rechieve" suffix. Boosted num is passed as its parameter, so the stored copy carries
		// the boosted value.
		Func<Buff, int, Buff.eEffectiveType, int, Buff> func = delegate(Buff orgBuff, int prm, Buff.eEffectiveType type, int addturn)
		{
			return Buff.CreateBuff(atkChr, orgBuff.isPlayerSide, prm, type, Buff.eBuffTiming.BEGIN_TURN, orgBuff.mCountTiming, orgBuff.mCount + addturn, string.Format("{0}_rechieve", orgBuff.mName), (orgBuff.mRate == Buff.eParamAddType.RATE) ? true : false, false);
		};
		switch (buff.mType)
		{
		case Buff.eEffectiveType.KNOCKRATE_CHG:
		{
			Buff buff2 = func(buff, num, Buff.eEffectiveType.KNOCKRATE_CHG, 0);
			if (applyChr.addBuff(buff2, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.REVIVE:
			// Revival only acts on a dead character; on a living target the case does nothing.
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
				// RATE means the parameter is a rating of max HP, converted by ToRatingCast;
				// otherwise it is a flat HP value.
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					applyChr.Status.HitPoint = Utility.RoundToInt((float)applyChr.mStatus.HitPointMax * Utility.ToRatingCast(num));
				}
				else
				{
					applyChr.Status.HitPoint = num;
				}
				// Turn-begin buffs are re-run on this character after the target's HP is restored.
				this.TurnBeginBuffEffective(true);
				// Keeps the battle's alive count in step with the revival, since it is only
				// incremented when the target was dead.
				SystemBase<BattleSystem>.Instance.mAlivePlayerNum++;
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.REVIVE, 0f, 2.5f);
			}
			break;
		case Buff.eEffectiveType.AVOID:
		{
			Buff buffAvoid = func(buff, num, Buff.eEffectiveType.AVOID, 0);
			buffAvoid.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buffAvoid, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.AVOID, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.CCG_ATTACK:
			// Extra damage here only happens when the caster's own race is GHOUL and the buff is
			// not tied to attack timing.
			if (this.RaceType == ChrDefine.eRace.GHOUL && !buff.IsCheckAttackTiming)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					// RATE passes the rating as a multiplier with no flat part; otherwise the flat
					// value is used with a multiplier of 1.
					addDamage += applyChr.calcDamageForSkill(atkChr, 0, Utility.ToRatingCast(num));
				}
				else
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, num, 1f);
				}
				buff.BuffEffectSet(applyChr, false);
			}
			break;
		case Buff.eEffectiveType.SKILL_SEAL:
		{
			Buff buff3 = func(buff, num, Buff.eEffectiveType.SKILL_SEAL, 0);
			buff3.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff3, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SKILL_SEAL, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.ADD_DAMAGE:
			// Timing-bound damage is skipped here so it is not added twice, once now and once at
			// attack time.
			if (!buff.IsCheckAttackTiming)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, 0, Utility.ToRatingCast(num));
				}
				else
				{
					addDamage += applyChr.calcDamageForSkill(atkChr, num, 1f);
				}
			}
			break;
		case Buff.eEffectiveType.ADD_PER_DAMAGE:
			if (!buff.IsCheckAttackTiming)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					// RATE damage is a share of the target's current HP, not its max HP.
					addDamage += Utility.RoundToInt((float)applyChr.mStatus.HitPoint * Utility.ToRatingCast(num));
				}
				else
				{
					// The flat branch reads the unboosted mParam, so BoostCheck does not affect
					// it.
					int num2 = buff.mParam;
					// Clamped to HitPoint - 1 so flat damage of this kind never kills alone; for
					// example 500 against 300 HP becomes 299.
					if (num2 >= applyChr.Status.HitPoint)
					{
						num2 = applyChr.Status.HitPoint - 1;
					}
					addDamage += num2;
				}
			}
			break;
		case Buff.eEffectiveType.ADD_HEAL:
			applyChr.healApplyCalc(ref addHeal, buff, num, atkChr, applyChr);
			break;
		case Buff.eEffectiveType.REGENE_HEAL:
		{
			// Regeneration gets one extra turn added to its count.
			Buff buff4 = func(buff, num, Buff.eEffectiveType.REGENE_HEAL, 1);
			buff4.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff4, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.REGENE_HEAL, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.ABSORB:
			this.absorbApplyCalc(ref addHeal, absorbDamage, buff, num, atkChr, applyChr);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.BREAK_WEAPON:
			// Skipped when the weapon is already broken, when no main quinque is held, or for a
			// hybrid on a ghoul base.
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
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				// RATE break is a roll done by the attacker, so atkChr must not be null here; flat
				// break always succeeds.
				atkChr.checkQuinqueBreak(buff, applyChr);
			}
			else
			{
				applyChr.Weapon.mbBrokenQuinke = true;
			}
			// Checked again because the RATE roll may have left the weapon intact.
			if (applyChr.Weapon.mbBrokenQuinke)
			{
				applyChr.setWeaponBreakEffect();
				applyChr.CreateTextEft(atkChr, "breast_j2", "Joint");
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.BREAK_QUK, 0f, 2.5f);
				Quest instance = LocationEntityBase<Quest>.getInstance();
				instance.playlog.QuinqueBreak++;
				if (applyChr.IsBoss)
				{
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_cm_9100_00", 0f);
					SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_cm_9101_00", 0f);
					// For bosses the two effects and this state bit are cleared on this character,
					// not on applyChr.
					Utility.clrFLAG(ref this.mStateF, 256u);
				}
				// Added stats are only rebuilt when the quinque gave life and the current life
				// bonus differs from its origin.
				if (applyChr.Weapon.mMainQuinque.mAddLife != 0f && applyChr.mAddLifeOrigin != applyChr.mAddLife)
				{
					applyChr.mAddAttack = 0f;
					applyChr.mAddSpeed = 0f;
					applyChr.mAddLife = 0f;
					foreach (Buff buff5 in applyChr.BuffList)
					{
						// Each list entry's own isClear is tested, so cleared entries are
						// skipped.
						if (buff5.isClear)
						{
							continue;
						}
						if (applyChr.CheckBeginBuff(buff5))
						{
							applyChr.applyBuffStatusEffective(buff5, false, false);
						}
					}
					// Life and speed below are read from this character even though applyChr's
					// stats were rebuilt.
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
			Buff buff6 = func(buff, num, Buff.eEffectiveType.ATK_UP, 0);
			if (applyChr.addBuff(buff6, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.ATK_UP, 0f, 2.5f);
			}
			buff6.BuffEffectSet(applyChr, false);
			// The stored copy's mParam is added, so it is the boosted value; ATK_DOWN subtracts
			// the same way.
			applyChr.mAddAttack += buff6.mParam;
			break;
		}
		case Buff.eEffectiveType.ATK_DOWN:
		{
			Buff buff7 = func(buff, num, Buff.eEffectiveType.ATK_DOWN, 0);
			if (applyChr.addBuff(buff7, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.ATK_DOWN, 0f, 2.5f);
			}
			buff7.BuffEffectSet(applyChr, false);
			applyChr.mAddAttack -= buff7.mParam;
			break;
		}
		case Buff.eEffectiveType.SPD_UP:
		{
			Buff buff8 = func(buff, num, Buff.eEffectiveType.SPD_UP, 0);
			if (applyChr.addBuff(buff8, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SPD_UP, 0f, 2.5f);
			}
			buff8.BuffEffectSet(applyChr, false);
			// Speed is refreshed on this character, and only when it is neither stopped nor
			// breaking.
			if (!this.IsMoveStop() && !this.IsMoveBreaking())
			{
				this.SetSpeed(this.RealSpeed, false, true);
			}
			break;
		}
		case Buff.eEffectiveType.SPD_DOWN:
		{
			Buff buff9 = func(buff, num, Buff.eEffectiveType.SPD_DOWN, 0);
			if (applyChr.addBuff(buff9, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SPD_DOWN, 0f, 2.5f);
			}
			buff9.BuffEffectSet(applyChr, false);
			if (!this.IsMoveStop() && !this.IsMoveBreaking())
			{
				this.SetSpeed(this.RealSpeed, false, true);
			}
			break;
		}
		case Buff.eEffectiveType.DAMAGE_CUT:
		{
			Buff buff10 = func(buff, num, Buff.eEffectiveType.DAMAGE_CUT, 0);
			if (applyChr.addBuff(buff10, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.DMG_CUT, 0f, 2.5f);
			}
			// The effect is set from the source buff rather than the stored copy.
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.DAMAGE_UP:
		{
			Buff buff11 = func(buff, num, Buff.eEffectiveType.DAMAGE_UP, 0);
			if (applyChr.addBuff(buff11, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.PAIN, 0f, 2.5f);
			}
			buff11.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.GUARD_WEAPON:
		{
			Buff buff12 = func(buff, num, Buff.eEffectiveType.GUARD_WEAPON, 0);
			if (applyChr.addBuff(buff12, true, false, false))
			{
			}
			buff12.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.KNOCK_UP:
		{
			Buff buff13 = func(buff, num, Buff.eEffectiveType.KNOCK_UP, 0);
			if (applyChr.addBuff(buff13, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.KNOCK_UP, 0f, 2.5f);
			}
			buff13.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.KNOCK_DOWN_2:
		{
			Buff buff14 = func(buff, num, Buff.eEffectiveType.KNOCK_DOWN_2, 0);
			if (applyChr.addBuff(buff14, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.KNOCK_DOWN, 0f, 2.5f);
			}
			buff14.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.KNOCK_DOWN:
		{
			Buff buff15 = func(buff, num, Buff.eEffectiveType.KNOCK_DOWN, 0);
			if (applyChr.addBuff(buff15, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.KNOCKBACK_DOWN, 0f, 2.5f);
			}
			buff15.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.SLOW_ADD:
			applyChr.getStatus().AtkCount += num;
			Buff.BuffEffectSet(applyChr, buff.mType);
			SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SLOW, 0f, 2.5f);
			break;
		case Buff.eEffectiveType.QUICK:
		{
			StatusController getStatus = applyChr.getStatus();
			// Only characters with a pending attack count can be hastened; a count of 0 is left
			// alone.
			if (getStatus.AtkCount > 0)
			{
				getStatus.AtkCount -= num;
				// A count pushed to 0 or below is clamped to 0. On the enemy phase the enemy turn
				// order is updated; on the player phase the count is held at 1, so the change does
				// not take effect mid-phase.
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
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		}
		case Buff.eEffectiveType.RELOAD_ADD:
			if (!applyChr.Weapon.mbBrokenQuinke)
			{
				// A SkillCount of -1 gets no text, but the count is still changed.
				if (applyChr.Status.SkillCount != -1)
				{
					SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.TURN_ADD, 0f, 2.5f);
				}
				applyChr.Status.SkillCount += num;
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.RELOAD_CUT:
			if (!applyChr.Weapon.mbBrokenQuinke)
			{
				// Text is shown only when the count can visibly drop: not forced-ready, not 0 and
				// not -1. The subtraction runs anyway and may go below 0.
				if (!SystemBase<BattleSystem>.Instance.mForceSkillOk && applyChr.Status.SkillCount != 0 && applyChr.Status.SkillCount != -1)
				{
					SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.TURN_CUT, 0f, 2.5f);
				}
				applyChr.Status.SkillCount -= num;
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.RELOAD_ABSORB:
			// Both sides must hold a skill count other than -1; atkChr must not be null. The
			// transfer keeps the sum of both counts.
			if (!applyChr.Weapon.mbBrokenQuinke && applyChr.Status.SkillCount != -1 && atkChr.Status.SkillCount != -1)
			{
				applyChr.Status.SkillCount += num;
				atkChr.Status.SkillCount -= num;
				// A negative num moves counts the other way, so the effects and texts are swapped.
				if (num > 0)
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
			Buff buff16 = func(buff, num, Buff.eEffectiveType.HATE_ADD, 0);
			if (applyChr.addBuff(buff16, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.HATE, 0f, 2.5f);
			}
			buff16.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.GHL_AST_UP:
		{
			Buff buff17 = func(buff, num, Buff.eEffectiveType.GHL_AST_UP, 0);
			if (applyChr.addBuff(buff17, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.GHL_AST_UP, 0f, 2.5f);
			}
			buff17.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.INV_AST_UP:
		{
			Buff buff18 = func(buff, num, Buff.eEffectiveType.INV_AST_UP, 0);
			if (applyChr.addBuff(buff18, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.INV_AST_UP, 0f, 2.5f);
			}
			buff18.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.CLEAR_BUFF:
			applyChr.CleanBuff(true, false, -1);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.CLEAR_DEBUFF:
			applyChr.CleanBuff(false, false, -1);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.CLEAR_SEL_BUFF:
			applyChr.CleanBuff(true, false, buff.mParam);
			Buff.BuffEffectSet(applyChr, buff.mType);
			break;
		case Buff.eEffectiveType.SKL_LVUP_CLR:
			// 51 is passed as the selector, as CLEAR_SEL_BUFF does with mParam.
			applyChr.CleanBuff(true, false, 51);
			break;
		case Buff.eEffectiveType.FLAG_A_ON:
		case Buff.eEffectiveType.FLAG_B_ON:
			applyChr.onFlagBuff(buff);
			break;
		case Buff.eEffectiveType.FLAG_A_OFF:
		case Buff.eEffectiveType.FLAG_B_OFF:
			applyChr.offFlagBuff(buff);
			break;
		case Buff.eEffectiveType.AREA_UP:
		{
			Buff buff19 = func(buff, num, Buff.eEffectiveType.AREA_UP, 0);
			if (applyChr.addBuff(buff19, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.AREA_UP, 0f, 2.5f);
			}
			buff19.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.AREA_DOWN:
		{
			Buff buff20 = func(buff, num, Buff.eEffectiveType.AREA_DOWN, 0);
			if (applyChr.addBuff(buff20, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.AREA_DOWN, 0f, 2.5f);
			}
			buff20.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.LIFE_UP:
		{
			Buff buff21 = func(buff, num, Buff.eEffectiveType.LIFE_UP, 0);
			if (applyChr.addBuff(buff21, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.LIFE_UP, 0f, 2.5f);
			}
			buff21.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.LIFE_DOWN:
		{
			Buff buff22 = func(buff, num, Buff.eEffectiveType.LIFE_DOWN, 0);
			if (applyChr.addBuff(buff22, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.LIFE_DOWN, 0f, 2.5f);
			}
			buff22.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.FREEZE:
		{
			Buff buff23 = func(buff, num, Buff.eEffectiveType.FREEZE, 0);
			if (applyChr.addBuff(buff23, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.FREEZE, 0f, 2.5f);
			}
			buff23.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.VITALITY:
		{
			Buff buff24 = func(buff, num, Buff.eEffectiveType.VITALITY, 0);
			if (applyChr.addBuff(buff24, true, false, false))
			{
			}
			buff24.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.EXTEND_FORCE:
			// Returning false when the transform-hold bit is set signals a blocked buff, unlike
			// other skips.
			if (Utility.tstFLAG(applyChr.mStateF, 2097152u))
			{
				return false;
			}
			// Only ghouls below level 3 advance; the level is capped at 3 and reaching 3 sets
			// state bit 4.
			if (applyChr.RaceType == ChrDefine.eRace.GHOUL && applyChr.mExtendLevel < 3)
			{
				applyChr.mExtendLevel += num;
				// Any advance resets the keep time to its maximum.
				applyChr.mExtendKeepTurn = applyChr.ExtendTurnMax;
				if (applyChr.mExtendLevel > 3)
				{
					applyChr.mExtendLevel = 3;
				}
				if (applyChr.mExtendLevel == 3)
				{
					Utility.orFLAG(ref applyChr.mStateF, 4u);
				}
				applyChr.characterExtend(true);
				Buff.BuffEffectSet(applyChr, buff.mType);
			}
			break;
		case Buff.eEffectiveType.SLIP_DAMAGE:
		{
			// Slip damage, like regeneration, gets one extra turn.
			Buff buff25 = func(buff, num, Buff.eEffectiveType.SLIP_DAMAGE, 1);
			buff25.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff25, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.SLIP_DMG, 0f, 2.5f);
			}
			break;
		}
		case Buff.eEffectiveType.CONFUSE_ADD:
			// Confusion and bleeding need a vitality check from atkChr, so it must not be null.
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
			Buff buff26 = func(buff, num, Buff.eEffectiveType.WALLATK_RNGUP, 0);
			if (applyChr.addBuff(buff26, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.WALLATK_RNGUP, 0f, 2.5f);
			}
			// RATE adds to the range rate, otherwise to the flat range; both take the unboosted
			// mParam through ToRatingCast.
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				applyChr.mAddWallRangeRate += Utility.ToRatingCast(buff.mParam);
			}
			else
			{
				applyChr.mAddWallRange += Utility.ToRatingCast(buff.mParam);
			}
			buff26.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.WALLATK_RNGDOWN:
		{
			Buff buff27 = func(buff, num, Buff.eEffectiveType.WALLATK_RNGDOWN, 0);
			if (applyChr.addBuff(buff27, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.WALLATK_RNGDOWN, 0f, 2.5f);
			}
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				applyChr.mAddWallRangeRate -= Utility.ToRatingCast(buff.mParam);
			}
			else
			{
				applyChr.mAddWallRange -= Utility.ToRatingCast(buff.mParam);
			}
			buff27.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.BOX_BREAK_UP:
		{
			Buff buff28 = func(buff, num, Buff.eEffectiveType.BOX_BREAK_UP, 0);
			if (applyChr.addBuff(buff28, true, false, false))
			{
			}
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.INVALID_PIERCE:
		{
			Buff buff29 = func(buff, num, Buff.eEffectiveType.INVALID_PIERCE, 0);
			if (applyChr.addBuff(buff29, true, false, false))
			{
			}
			// The state bit is set even when addBuff returns false.
			Utility.orFLAG(ref applyChr.mStateF, 16384u);
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.ARMOR_PIERCING:
		{
			Buff buff30 = func(buff, num, Buff.eEffectiveType.ARMOR_PIERCING, 0);
			if (applyChr.addBuff(buff30, true, false, false))
			{
			}
			buff.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.CRUCIFIXION:
			Utility.orFLAG(ref applyChr.mStateF, 32768u);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Attack7", null);
			break;
		case Buff.eEffectiveType.ATTACK_CHANGE:
		{
			Buff buff31 = func(buff, num, Buff.eEffectiveType.ATTACK_CHANGE, 0);
			buff31.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff31, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.SKILL_AREACNG:
		{
			Buff buff32 = func(buff, num, Buff.eEffectiveType.SKILL_AREACNG, 0);
			if (applyChr.addBuff(buff32, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.ACT_SKL_LVUP:
		{
			Buff buff33 = func(buff, num, Buff.eEffectiveType.ACT_SKL_LVUP, 0);
			buff33.BuffEffectSet(applyChr, false);
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID)
			{
				// A hybrid's copy records its current base so the level-up applies to that mode.
				buff33.mQsMode = applyChr.mQsBase;
			}
			if (applyChr.addBuff(buff33, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.HEAL_POWERUP:
		{
			Buff buff34 = func(buff, num, Buff.eEffectiveType.HEAL_POWERUP, 0);
			buff34.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff34, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.REGENE_UP:
		{
			Buff buff35 = func(buff, num, Buff.eEffectiveType.REGENE_UP, 0);
			buff35.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff35, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.DEBUFF_VITALITY:
		{
			Buff buff36 = func(buff, num, Buff.eEffectiveType.DEBUFF_VITALITY, 0);
			if (applyChr.addBuff(buff36, true, false, false))
			{
			}
			buff36.BuffEffectSet(applyChr, false);
			break;
		}
		case Buff.eEffectiveType.ENDURE:
		{
			Buff buff37 = func(buff, num, Buff.eEffectiveType.ENDURE, 0);
			buff37.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff37, true, false, false))
			{
			}
			break;
		}
		case Buff.eEffectiveType.EXTEND_UPHOLD:
		{
			Buff buff39 = func(buff, num, Buff.eEffectiveType.EXTEND_UPHOLD, 0);
			buff39.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff39, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.EXTEND_UPHOLD, 0f, 2.5f);
			}
			// This bit makes later EXTEND_FORCE return false.
			Utility.orFLAG(ref applyChr.mStateF, 2097152u);
			break;
		}
		case Buff.eEffectiveType.EXTEND_DOWNHOLD:
		{
			Buff buff40 = func(buff, num, Buff.eEffectiveType.EXTEND_DOWNHOLD, 0);
			buff40.BuffEffectSet(applyChr, false);
			if (applyChr.addBuff(buff40, true, false, false))
			{
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.EXTEND_DOWNHOLD, 0f, 2.5f);
			}
			Utility.orFLAG(ref applyChr.mStateF, 4194304u);
			break;
		}
		case Buff.eEffectiveType.EXTEND_DOWN:
			applyChr.downExtend(atkChr, num);
			break;
		case Buff.eEffectiveType.ELEMENT_CHANGE:
		{
			// mParam is read as the element value; the enum default means no change.
			ChrDefine.eElement b = (ChrDefine.eElement)Enum.ToObject(typeof(ChrDefine.eElement), buff.mParam);
			if (b != default(ChrDefine.eElement))
			{
				applyChr.mElement = b;
				// Only characters tagged "Players" have an icon to refresh.
				if (applyChr.tag == "Players")
				{
					ChrIconControlBase.getInstance(applyChr).ReloadElement();
				}
				MiniStatusControll component = applyChr.GetGauge().GetComponent<MiniStatusControll>();
				if (component != null)
				{
					component.elementUpdate();
				}
			}
			break;
		}
		case Buff.eEffectiveType.RCGAUGE_UP:
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID)
			{
				applyChr.RCPower += num;
				Buff.BuffEffectSet(applyChr, buff.mType);
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.RCGAUGE_UP, 0f, 2.5f);
			}
			break;
		case Buff.eEffectiveType.RCGAUGE_DOWN:
			if (applyChr.RaceType == ChrDefine.eRace.HYBRID)
			{
				applyChr.RCPower -= num;
				Buff.BuffEffectSet(applyChr, buff.mType);
				SystemBase<EffectTextController>.Instance.createTextEffect(applyChr, EffectTextController.eEftText.RCGAUGE_DOWN, 0f, 2.5f);
			}
			break;
		case Buff.eEffectiveType.PROTECT_BUFF:
		{
			Buff buff44 = func(buff, num, Buff.eEffectiveType.PROTECT_BUFF, 0);
			if (applyChr.addBuff(buff44, true, false, false))
			{
			}
			buff44.BuffEffectSet(applyChr, false);
			break;
		}
		}
		return true;
	}

	/// <summary>
	/// Applies a heal buff from this character to itself; only REGENE_HEAL and ADD_HEAL heal, and
	/// every other type returns false.
	/// </summary>
	private bool applyBuffSelfRecoveryEffective(Buff buff, ref int addHeal)
	{
		if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false))
		{
			return false;
		}
		if (buff.mType == Buff.eEffectiveType.REGENE_HEAL || buff.mType == Buff.eEffectiveType.ADD_HEAL)
		{
			// While state bit 8192 is set, the ghoul recovery buffs matched by name are refused
			// and return false.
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
			int num = buff.mParam;
			// The boost is always applied here, with no BoostCheck option.
			num *= buff.getBoostConditionRate(this);
			this.healApplyCalc(ref addHeal, buff, num, this, this);
			return true;
		}
		return false;
	}
}
