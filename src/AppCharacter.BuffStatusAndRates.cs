/*
 * Turns the character's BuffList into battle numbers and state changes. AddPushPowerCalc and
 * applyBuffStatusEffective write to character fields such as mAddPushPower, mAddAttack, mAddLife,
 * counters and mStateF bits. The private getters only add up matching buffs and return a rate or a
 * flat value for their callers to combine. Most sums skip cleared buffs and buffs whose condition
 * fails, and scale mParam by getBoostConditionRate. The damage-bonus getters can also clear
 * first-hit buffs while they sum, so calling them can change BuffList. Heal and absorb amounts go
 * through boostHealCalc, which reads the healer's buffs rather than the receiver's.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class AppCharacter : MonoBehaviour
{
	//ノックバック追加量を計算します
	public void AddPushPowerCalc()
	{
		// The multiplier starts at 1, so with no rate buffs mAddPushPower is just the fixed total.
		// Rate buffs here use the raw mParam; unlike most other paths in this file, it is not
		// scaled by getBoostConditionRate.
		float rate = 1f;
		int fixedTotal = 0;
		// These LINQ queries are deferred, so Any() and the foreach each run the filter over
		// BuffList again, IsApplyTiming included.
		IEnumerable<Buff> rateUpBuffs = from t in BuffList
		where t.mType == Buff.eEffectiveType.KNOCK_UP && t.mRate == Buff.eParamAddType.RATE && t.IsApplyTiming(this)
		select t;
		if (rateUpBuffs.Any<Buff>())
		{
			foreach (Buff current in rateUpBuffs)
			{
				// A COND_CHECK buff counts only when its condition holds with this character
				// passed as both arguments.
				if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, this, false, false))
				{
					continue;
				}
				rate += Utility.ToRatingCast(current.mParam);
			}
		}
		IEnumerable<Buff> rateDownBuffs = from t in BuffList
		where t.mType == Buff.eEffectiveType.KNOCK_DOWN_2 && t.mRate == Buff.eParamAddType.RATE && t.IsApplyTiming(this)
		select t;
		if (rateDownBuffs.Any<Buff>())
		{
			foreach (Buff current in rateDownBuffs)
			{
				if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, this, false, false))
				{
					continue;
				}
				rate -= Utility.ToRatingCast(current.mParam);
			}
		}
		// Fixed-form buffs add or subtract the raw integer mParam, with no rating conversion.
		IEnumerable<Buff> fixedUpBuffs = from t in BuffList
		where t.mType == Buff.eEffectiveType.KNOCK_UP && t.mRate == Buff.eParamAddType.FIXED && t.IsApplyTiming(this)
		select t;
		if (fixedUpBuffs.Any<Buff>())
		{
			foreach (Buff current in fixedUpBuffs)
			{
				if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, this, false, false))
				{
					continue;
				}
				fixedTotal += current.mParam;
			}
		}
		IEnumerable<Buff> fixedDownBuffs = from t in BuffList
		where t.mType == Buff.eEffectiveType.KNOCK_DOWN_2 && t.mRate == Buff.eParamAddType.FIXED && t.IsApplyTiming(this)
		select t;
		if (fixedDownBuffs.Any<Buff>())
		{
			foreach (Buff current in fixedDownBuffs)
			{
				if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, this, false, false))
				{
					continue;
				}
				fixedTotal -= current.mParam;
			}
		}
		// The clamp keeps rate-down buffs from giving a negative multiplier, but the fixed total
		// is added after the clamp and can still push the result lower.
		if (rate < 0f)
		{
			rate = 0f;
		}
		// The field holds the difference from PushPower, not the total push. For example,
		// PushPower 10, rate 1.5 and fixed -2 give 15 - 10 - 2 = 3; with rate clamped to 0 and no
		// fixed buffs it gives -10.
		this.mAddPushPower = this.PushPower * rate - this.PushPower + (float)fixedTotal;
	}

	/// <summary>
	/// Accepts only buffs that are not cleared, do not use hit or hit-attack timing, have
	/// StatusSpriteUseTiming set, and pass their COND_CHECK condition when they have one. Both the
	/// turn-start life sum and applyBuffStatusEffective use this gate.
	/// </summary>
	private bool isApplyBuffBeginTurn(Buff buff)
	{
		return !buff.isClear && !buff.IsCheckHitTiming && !buff.IsCheckHitAttackTiming && buff.StatusSpriteUseTiming && (!Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) || buff.checkCondition(this, this, false, false));
	}

	//自身にかかっているBuffからHP回復加算値を取得します（ターン開始時継続HP回復）
	public float UpdateAddLifeParam()
	{
		// This only reads buffs and writes nothing. LIFE_UP adds and LIFE_DOWN subtracts, so the
		// result can be negative, and every other buff type is ignored.
		float addLife = 0f;
		foreach (Buff current in this.BuffList)
		{
			if (this.isApplyBuffBeginTurn(current))
			{
				// The boost rate is an integer multiplier, so a rate of 0 cancels the buff and 2
				// doubles it.
				int boostedParam = current.mParam * current.getBoostConditionRate(this);
				if (current.mType == Buff.eEffectiveType.LIFE_UP)
				{
					addLife += this.AddTypeCalc(current.mRate, boostedParam, this.Status.HitPointBase);
				}
				else if (current.mType == Buff.eEffectiveType.LIFE_DOWN)
				{
					addLife -= this.AddTypeCalc(current.mRate, boostedParam, this.Status.HitPointBase);
				}
			}
		}
		return addLife;
	}

	//バフの効果を実行します
	public void applyBuffStatusEffective(Buff buff, bool passiveApply = false, bool passiveStartup = false)
	{
		// The gates run in this order: timing, condition, zero parameter, debuff vitality, then
		// type protection. A failure at any of them returns before any field changes.
		if (!this.isApplyBuffBeginTurn(buff))
		{
			return;
		}
		if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false))
		{
			return;
		}
		int boostedParam = buff.mParam * buff.getBoostConditionRate(this);
		// A buff that needs a parameter does nothing when the boosted value is 0, whether because
		// mParam or the boost rate is 0.
		if (buff.IsCheckParamUseBuff && boostedParam == 0)
		{
			return;
		}
		// A debuff applies only while checkDebuffVitality allows it.
		if (buff.isDebuff && !this.checkDebuffVitality(this))
		{
			return;
		}
		if (this.checkProtectBuff(buff.mType))
		{
			return;
		}
		// When passiveApply is set, most accumulating cases are skipped, and LIFE_UP/LIFE_DOWN
		// still run only if passiveStartup is set. The flag cases, QUICK, SLOW_ADD, confuse,
		// bleed, ATTACK_CHANGE, ACT_SKL_LVUP and ELEMENT_CHANGE run either way.
		switch (buff.mType)
		{
		case Buff.eEffectiveType.ATK_UP:
			if (!passiveApply)
			{
				// The base for the attack change is mAttack plus the weapon's AddAttack, plus
				// Kamen's AddAttack only when Kamen is present.
				this.mAddAttack += this.AddTypeCalc(buff.mRate, boostedParam, this.mAttack + (float)this.Weapon.AddAttack + ((this.Kamen != null) ? ((float)this.Kamen.AddAttack) : 0f));
			}
			break;
		case Buff.eEffectiveType.ATK_DOWN:
			if (!passiveApply)
			{
				this.mAddAttack -= this.AddTypeCalc(buff.mRate, boostedParam, this.mAttack + (float)this.Weapon.AddAttack + ((this.Kamen != null) ? ((float)this.Kamen.AddAttack) : 0f));
			}
			break;
		case Buff.eEffectiveType.SPD_UP:
			if (!passiveApply)
			{
				this.AddSpeedCalc();
			}
			break;
		case Buff.eEffectiveType.SPD_DOWN:
			if (!passiveApply)
			{
				this.AddSpeedCalc();
			}
			break;
		case Buff.eEffectiveType.KNOCK_UP:
			if (!passiveApply)
			{
				// AddPushPowerCalc rebuilds mAddPushPower from the whole BuffList and overwrites
				// it, so this buff is counted along with all the others and applying it twice does
				// not double the value.
				this.AddPushPowerCalc();
			}
			break;
		case Buff.eEffectiveType.KNOCK_DOWN_2:
			if (!passiveApply)
			{
				this.AddPushPowerCalc();
			}
			break;
		case Buff.eEffectiveType.KNOCK_DOWN:
			if (!passiveApply)
			{
				// KNOCK_DOWN feeds a separate field, mDownKnockBack, instead of the push
				// multiplier used by KNOCK_UP and KNOCK_DOWN_2.
				this.mDownKnockBack += (float)boostedParam;
			}
			break;
		case Buff.eEffectiveType.AREA_UP:
			if (!passiveApply)
			{
				this.mAddRange += boostedParam;
			}
			break;
		case Buff.eEffectiveType.AREA_DOWN:
			if (!passiveApply)
			{
				this.mAddRange -= boostedParam;
			}
			break;
		case Buff.eEffectiveType.LIFE_UP:
			if (!passiveApply || passiveStartup)
			{
				this.mAddLife += this.AddTypeCalc(buff.mRate, boostedParam, this.Status.HitPointBase);
			}
			break;
		case Buff.eEffectiveType.LIFE_DOWN:
			if (!passiveApply || passiveStartup)
			{
				this.mAddLife -= this.AddTypeCalc(buff.mRate, boostedParam, this.Status.HitPointBase);
			}
			break;
		case Buff.eEffectiveType.RELOAD_ADD:
			if (!passiveApply)
			{
				// The skill count is changed directly, with no clamp in this method.
				this.mStatus.SkillCount += boostedParam;
			}
			break;
		case Buff.eEffectiveType.RELOAD_CUT:
			if (!passiveApply)
			{
				this.mStatus.SkillCount -= boostedParam;
			}
			break;
		case Buff.eEffectiveType.QUICK:
			// QUICK only affects enemies that still have an attack count. For example, AtkCount 2
			// and parameter 3 give -1, which is clamped to 0. If the player is not attacking, the
			// enemy turn is updated at once; otherwise the count is set to 1.
			if (base.tag == "Enemys" && this.mStatus.AtkCount > 0)
			{
				this.mStatus.AtkCount -= boostedParam;
				if (this.mStatus.AtkCount <= 0)
				{
					this.mStatus.AtkCount = 0;
					if (!SystemBase<BattleSystem>.Instance.IsPlayerAtk)
					{
						SystemBase<BattleSystem>.Instance.UpdateEnemyTurn(this);
					}
					else
					{
						this.mStatus.AtkCount = 1;
					}
				}
			}
			break;
		case Buff.eEffectiveType.SLOW_ADD:
			if (base.tag == "Enemys")
			{
				// SLOW_ADD raises an enemy's count with no upper limit here.
				this.mStatus.AtkCount += boostedParam;
			}
			break;
		case Buff.eEffectiveType.HATE_ADD:
			Utility.orFLAG(ref this.mStateF, 1024u);
			break;
		case Buff.eEffectiveType.FREEZE:
			Utility.orFLAG(ref this.mStateF, 524288u);
			break;
		case Buff.eEffectiveType.CLEAR_BUFF:
			if (!passiveApply)
			{
				// CLEAR_BUFF and CLEAR_DEBUFF differ only in CleanBuff's first argument.
				// CLEAR_SEL_BUFF passes the buff's own raw mParam where the others pass -1.
				this.CleanBuff(true, false, -1);
				Buff.BuffEffectSet(this, buff.mType);
			}
			break;
		case Buff.eEffectiveType.CLEAR_DEBUFF:
			if (!passiveApply)
			{
				this.CleanBuff(false, false, -1);
				Buff.BuffEffectSet(this, buff.mType);
			}
			break;
		case Buff.eEffectiveType.CLEAR_SEL_BUFF:
			if (!passiveApply)
			{
				this.CleanBuff(true, false, buff.mParam);
				Buff.BuffEffectSet(this, buff.mType);
			}
			break;
		case Buff.eEffectiveType.SKL_LVUP_CLR:
			// A non-hybrid always qualifies. A hybrid qualifies only when the buff's mQsMode
			// matches its current mQsBase, which is the same rule ACT_SKL_LVUP uses below.
			if (!passiveApply && (this.RaceType != ChrDefine.eRace.HYBRID || (this.RaceType == ChrDefine.eRace.HYBRID && buff.mQsMode == this.mQsBase)))
			{
				this.CleanBuff(true, false, 51);
			}
			break;
		case Buff.eEffectiveType.FLAG_A_ON:
		case Buff.eEffectiveType.FLAG_B_ON:
			// The ON flag types do nothing in this switch, while the OFF types hand the buff to
			// offFlagBuff.
			break;
		case Buff.eEffectiveType.FLAG_A_OFF:
		case Buff.eEffectiveType.FLAG_B_OFF:
			this.offFlagBuff(buff);
			break;
		case Buff.eEffectiveType.SKILL_SEAL:
			Utility.orFLAG(ref this.mStateF, 1048576u);
			break;
		case Buff.eEffectiveType.EXTEND_FORCE:
			if (!passiveApply)
			{
				// The bit tested here is the one EXTEND_UPHOLD sets below, so a held character
				// ignores forced extension.
				if (Utility.tstFLAG(this.mStateF, 2097152u))
				{
					return;
				}
				// Only a ghoul below level 3 is raised. For example, level 2 plus 2 gives 4, which
				// is capped at 3 and sets mStateF bit 4; the keep-turn counter also resets to
				// ExtendTurnMax.
				if (this.RaceType == ChrDefine.eRace.GHOUL && this.mExtendLevel < 3)
				{
					this.mExtendLevel += boostedParam;
					this.mExtendKeepTurn = this.ExtendTurnMax;
					if (this.mExtendLevel > 3)
					{
						this.mExtendLevel = 3;
					}
					if (this.mExtendLevel == 3)
					{
						Utility.orFLAG(ref this.mStateF, 4u);
					}
					this.characterExtend(true);
					Buff.BuffEffectSet(this, buff.mType);
				}
			}
			break;
		case Buff.eEffectiveType.EXTEND_DOWN:
			if (!passiveApply)
			{
				// The bit tested here is the one EXTEND_DOWNHOLD sets, so a held character ignores
				// extension loss.
				if (Utility.tstFLAG(this.mStateF, 4194304u))
				{
					return;
				}
				if (this.RaceType == ChrDefine.eRace.GHOUL && this.mExtendLevel > 0)
				{
					this.downExtend(this, boostedParam);
					Buff.BuffEffectSet(this, buff.mType);
				}
			}
			break;
		case Buff.eEffectiveType.WALLATK_RNGUP:
			if (!passiveApply)
			{
				// The RATE form goes to mAddWallRangeRate and every other form to mAddWallRange.
				// Both convert the value with ToRatingCast.
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					this.mAddWallRangeRate += Utility.ToRatingCast(boostedParam);
				}
				else
				{
					this.mAddWallRange += Utility.ToRatingCast(boostedParam);
				}
			}
			break;
		case Buff.eEffectiveType.WALLATK_RNGDOWN:
			if (!passiveApply)
			{
				if (buff.mRate == Buff.eParamAddType.RATE)
				{
					this.mAddWallRangeRate -= Utility.ToRatingCast(boostedParam);
				}
				else
				{
					this.mAddWallRange -= Utility.ToRatingCast(boostedParam);
				}
			}
			break;
		case Buff.eEffectiveType.CONFUSE_ADD:
			// Confusion and bleeding are set only when checkVitality passes for this character.
			if (this.checkVitality(this))
			{
				this.setConfuse();
			}
			break;
		case Buff.eEffectiveType.BLEEDING_ADD:
			if (this.checkVitality(this))
			{
				this.setBleed(this);
			}
			break;
		case Buff.eEffectiveType.INVALID_PIERCE:
			Utility.orFLAG(ref this.mStateF, 16384u);
			break;
		case Buff.eEffectiveType.CRUCIFIXION:
			Utility.orFLAG(ref this.mStateF, 32768u);
			break;
		case Buff.eEffectiveType.EXTEND_UPHOLD:
			Utility.orFLAG(ref this.mStateF, 2097152u);
			break;
		case Buff.eEffectiveType.EXTEND_DOWNHOLD:
			Utility.orFLAG(ref this.mStateF, 4194304u);
			break;
		case Buff.eEffectiveType.ATTACK_CHANGE:
			// Uses the raw, unboosted mParam. Enum.ToObject does not check that the number is a
			// defined eAtkType member.
			this.mChangeAttackType = (ChrDefine.eAtkType)System.Enum.ToObject(typeof(ChrDefine.eAtkType), buff.mParam);
			break;
		case Buff.eEffectiveType.ACT_SKL_LVUP:
			if (this.RaceType != ChrDefine.eRace.HYBRID || (this.RaceType == ChrDefine.eRace.HYBRID && buff.mQsMode == this.mQsBase))
			{
				// The raw mParam adds to a running level, and setActiveSkill gets the total rather
				// than just this buff's share.
				this.mAddActiveSkillLevel += buff.mParam;
				this.setActiveSkill(this.mAddActiveSkillLevel, false);
			}
			break;
		case Buff.eEffectiveType.SKILL_AREACNG:
			if (!passiveApply)
			{
				this.mAddSkillRange += boostedParam;
			}
			break;
		case Buff.eEffectiveType.RCGAUGE_UP:
			// The RC gauge changes only for hybrids.
			if (!passiveApply && this.RaceType == ChrDefine.eRace.HYBRID)
			{
				this.RCPower += boostedParam;
			}
			break;
		case Buff.eEffectiveType.RCGAUGE_DOWN:
			if (!passiveApply && this.RaceType == ChrDefine.eRace.HYBRID)
			{
				this.RCPower -= boostedParam;
			}
			break;
		case Buff.eEffectiveType.ELEMENT_CHANGE:
			// A parameter of 0 leaves the element unchanged and skips both UI refreshes.
			if (buff.mParam == 0)
			{
				return;
			}
			this.mElement = (ChrDefine.eElement)System.Enum.ToObject(typeof(ChrDefine.eElement), buff.mParam);
			if (base.tag == "Players")
			{
				// Only player characters have their icon element reloaded; the mini status gauge
				// refreshes for any side that has one.
				ChrIconControlBase.getInstance(this).ReloadElement();
			}
			MiniStatusControll miniStatus = this.GetGauge().GetComponent<MiniStatusControll>();
			if (miniStatus != null)
			{
				miniStatus.elementUpdate();
			}
			break;
		}
	}

	//ダメージを軽減する時、軽減値を取得します
	private float getDamageCutBuffValue(float damage, AppCharacter atkChr)
	{
		// remainPercent is floored at 25 below, so rate cuts alone always let at least a quarter
		// through; for example, cuts totalling 90 still leave 25.
		int remainPercent = 100;
		int fixedCut = 0;
		foreach (Buff current in this.BuffList)
		{
			if (!current.isClear)
			{
				if (current.IsCheckDamageCutTiming)
				{
					int boostedParam = current.mParam * current.getBoostConditionRate(this);
					// DAMAGE_CUT checks its condition only under COND_CHECK, with the defender
					// first. DMG_CUT_COND always checks, with the attacker first.
					if (current.mType == Buff.eEffectiveType.DAMAGE_CUT)
					{
						if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, atkChr, false, false))
						{
							continue;
						}
						if (current.mRate == Buff.eParamAddType.RATE)
						{
							remainPercent -= boostedParam;
						}
						else
						{
							fixedCut += boostedParam;
						}
					}
					if (current.mType == Buff.eEffectiveType.DMG_CUT_COND)
					{
						if (!current.checkCondition(atkChr, this, false, false))
						{
							continue;
						}
						if (current.mRate == Buff.eParamAddType.RATE)
						{
							remainPercent -= boostedParam;
						}
						else
						{
							fixedCut += boostedParam;
						}
					}
				}
			}
		}
		if (remainPercent < 25)
		{
			remainPercent = 25;
		}
		// Reduction is applied as a percentage first, then the flat cut is subtracted. Example:
		// damage 200, rate cuts totalling 40 give remainPercent 60, flat cut 10 gives 200*60/100 - 10 = 110.
		// The result can go negative if the flat cut is large.
		return damage * (float)remainPercent / 100f - (float)fixedCut;
	}

	//攻撃する時、攻撃バフ値を取得します
	private float getBuffAttackRate(AppCharacter target, bool passive = false)
	{
		int totalRate = 0;
		foreach (Buff current in this.BuffList)
		{
			if (!current.isClear)
			{
				// Buffs flagged with PASSIVE_CHECK count only in the passive pass, and all other
				// buffs count only in the normal pass. This way the two calls never count the same
				// buff twice.
				if (!passive && Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.PASSIVE_CHECK))
				{
					continue;
				}
				if (passive && !Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.PASSIVE_CHECK))
				{
					continue;
				}
				// Only attack buffs in RATE form count here. INV_AST_UP adds only while bit
				// 536870912 of mEt2F is set.
				if (current.mType != Buff.eEffectiveType.ATK_UP && current.mType != Buff.eEffectiveType.ATK_DOWN && current.mType != Buff.eEffectiveType.INV_AST_UP)
				{
					continue;
				}
				if (current.mRate != Buff.eParamAddType.RATE)
				{
					continue;
				}
				if (!current.IsCheckAttackCalcTiming)
				{
					continue;
				}
				if (!current.IsCheckTargetHitCond(target, this))
				{
					continue;
				}
				// Unlike most checks in this file, checkCondition is required for every candidate
				// here, not only for COND_CHECK buffs.
				if (!current.checkCondition(this, this, false, false))
				{
					continue;
				}
				int boostedParam = current.mParam * current.getBoostConditionRate(this);
				if (current.mType == Buff.eEffectiveType.ATK_UP)
				{
					totalRate += boostedParam;
				}
				else if (current.mType == Buff.eEffectiveType.ATK_DOWN)
				{
					totalRate -= boostedParam;
				}
				else if (current.mType == Buff.eEffectiveType.INV_AST_UP && Utility.tstFLAG(this.mEt2F, 536870912u))
				{
					totalRate += boostedParam;
				}
			}
		}
		// The integer percentages are summed first and then divided once. For example, ATK_UP 30
		// and ATK_DOWN 10 give 20, which returns 0.2.
		return (float)totalRate / 100f;
	}

	/// <summary>
	/// This is the flat counterpart of getBuffAttackRate: it takes the same attack buffs in every
	/// form other than RATE. It has no passive parameter, so PASSIVE_CHECK buffs are included.
	/// </summary>
	private float getBuffAttackValue(AppCharacter chr)
	{
		float totalValue = 0f;
		foreach (Buff current in this.BuffList)
		{
			if (!current.isClear)
			{
				if (current.mType != Buff.eEffectiveType.ATK_UP && current.mType != Buff.eEffectiveType.ATK_DOWN && current.mType != Buff.eEffectiveType.INV_AST_UP)
				{
					continue;
				}
				if (current.mRate == Buff.eParamAddType.RATE)
				{
					continue;
				}
				if (!current.IsCheckAttackCalcTiming)
				{
					continue;
				}
				if (!current.IsCheckTargetHitCond(chr, this))
				{
					continue;
				}
				if (!current.checkCondition(this, this, false, false))
				{
					continue;
				}
				int boostedParam = current.mParam * current.getBoostConditionRate(this);
				if (current.mType == Buff.eEffectiveType.ATK_UP)
				{
					totalValue += (float)boostedParam;
				}
				else if (current.mType == Buff.eEffectiveType.ATK_DOWN)
				{
					totalValue -= (float)boostedParam;
				}
				else if (current.mType == Buff.eEffectiveType.INV_AST_UP && Utility.tstFLAG(this.mEt2F, 536870912u))
				{
					totalValue += (float)boostedParam;
				}
			}
		}
		return totalValue;
	}

	//ダメージを上げる時、ダメージ値を取得します
	private float getBuffDamageRate(AppCharacter target, bool firstBuffNoClear = false)
	{
		int totalRate = 0;
		// The index loop runs from the end, so if clearBuff below removes entries, the buffs not
		// yet visited keep their indices.
		for (int i = this.BuffList.Count - 1; i >= 0; i--)
		{
			Buff buff = this.BuffList[i];
			if (!buff.isClear)
			{
				if (buff.mType == Buff.eEffectiveType.ADD_DAMAGE || buff.mType == Buff.eEffectiveType.CCG_ATTACK)
				{
					// CCG_ATTACK is skipped against ghoul targets, while ADD_DAMAGE is considered
					// against any target.
					if (buff.mType != Buff.eEffectiveType.CCG_ATTACK || target.RaceType != ChrDefine.eRace.GHOUL)
					{
						if (buff.mRate == Buff.eParamAddType.RATE)
						{
							if (buff.IsCheckAttackTiming)
							{
								if (buff.IsCheckTargetHitCond(target, this))
								{
									if (buff.IsCheckTargetHitAttackCond(target, this))
									{
										// The condition is checked with the target as the first
										// argument.
										if (buff.checkCondition(target, this, false, false))
										{
											totalRate += buff.mParam * buff.getBoostConditionRate(this);
											if (buff.mType == Buff.eEffectiveType.CCG_ATTACK)
											{
												buff.BuffEffectSet(target, true);
											}
											// A first-timing buff is cleared at once, together
											// with mStateF bit 512 and its effect. When
											// firstBuffNoClear is set, it is instead recorded in
											// firstHitFinishBuffList, and the Contains check keeps
											// that list free of duplicates.
											if (buff.IsCheckFirstTiming)
											{
												if (!firstBuffNoClear)
												{
													this.clearBuff(buff, true, true);
													Utility.clrFLAG(ref this.mStateF, 512u);
													SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_sk_6000_00", 0f);
												}
												else if (!this.firstHitFinishBuffList.Contains(buff))
												{
													this.firstHitFinishBuffList.Add(buff);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return (float)totalRate / 100f;
	}

	//ダメージを上げる時、ダメージ値を取得します
	private float getBuffDamageValue(AppCharacter target, bool firstBuffNoClear = false)
	{
		float totalValue = 0f;
		for (int i = this.BuffList.Count - 1; i >= 0; i--)
		{
			Buff buff = this.BuffList[i];
			if (!buff.isClear)
			{
				// ADD_PER_DAMAGE skips the timing, target and condition checks and the boost rate.
				// Its RATE form scales the target's HitPointMax and rounds the result.
				if (buff.mType == Buff.eEffectiveType.ADD_PER_DAMAGE)
				{
					if (buff.mRate == Buff.eParamAddType.RATE)
					{
						totalValue += (float)Utility.RoundToInt((float)target.mStatus.HitPointMax * Utility.ToRatingCast(buff.mParam));
					}
					else
					{
						// The fixed form of ADD_PER_DAMAGE adds the parameter itself.
						totalValue += (float)buff.mParam;
					}
				}
				else if (buff.mType == Buff.eEffectiveType.ADD_DAMAGE || buff.mType == Buff.eEffectiveType.CCG_ATTACK)
				{
					if (buff.mType != Buff.eEffectiveType.CCG_ATTACK || target.RaceType != ChrDefine.eRace.GHOUL)
					{
						// This is the non-RATE side of the same ADD_DAMAGE and CCG_ATTACK filter,
						// and first-timing buffs are handled here exactly as in getBuffDamageRate.
						if (buff.mRate != Buff.eParamAddType.RATE)
						{
							if (buff.IsCheckAttackTiming)
							{
								if (buff.IsCheckTargetHitCond(target, this))
								{
									if (buff.IsCheckTargetHitAttackCond(target, this))
									{
										totalValue += (float)(buff.mParam * buff.getBoostConditionRate(this));
										if (buff.IsCheckFirstTiming)
										{
											if (!firstBuffNoClear)
											{
												this.clearBuff(buff, true, true);
												Utility.clrFLAG(ref this.mStateF, 512u);
												SystemBase<EffectControlSystem>.Instance.RemoveEft(base.gameObject, "eff_sk_6000_00", 0f);
											}
											else if (!this.firstHitFinishBuffList.Contains(buff))
											{
												this.firstHitFinishBuffList.Add(buff);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return totalValue;
	}

	//攻撃された時のダメージ値を取得します
	private float getBuffTakeDamageRate(AppCharacter atkChr)
	{
		// Sums RATE-form damage-taken buffs on the defender and returns the total divided by 100.
		// DAMAGE_UP checks its condition only under COND_CHECK with the defender first;
		// DMG_UP_COND always checks, with the attacker first.
		int totalRate = 0;
		foreach (Buff current in this.BuffList)
		{
			if (!current.isClear)
			{
				if (current.IsCheckAttackCalcTiming)
				{
					if (current.mType == Buff.eEffectiveType.DAMAGE_UP)
					{
						if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, atkChr, false, false))
						{
							continue;
						}
						if (current.mRate == Buff.eParamAddType.RATE)
						{
							totalRate += current.mParam * current.getBoostConditionRate(this);
						}
					}
					if (current.mType == Buff.eEffectiveType.DMG_UP_COND)
					{
						if (!current.checkCondition(atkChr, this, false, false))
						{
							continue;
						}
						if (current.mRate == Buff.eParamAddType.RATE)
						{
							totalRate += current.mParam * current.getBoostConditionRate(this);
						}
					}
				}
			}
		}
		return (float)totalRate / 100f;
	}

	//攻撃された時のダメージ値を取得します
	private float getBuffTakeDamageValue(AppCharacter atkChr)
	{
		// Uses the same filters as getBuffTakeDamageRate but keeps only non-RATE buffs and returns
		// their boosted sum unscaled.
		float totalValue = 0f;
		foreach (Buff current in this.BuffList)
		{
			if (!current.isClear)
			{
				if (current.IsCheckAttackCalcTiming)
				{
					if (current.mType == Buff.eEffectiveType.DAMAGE_UP)
					{
						if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(this, atkChr, false, false))
						{
							continue;
						}
						if (current.mRate != Buff.eParamAddType.RATE)
						{
							totalValue += (float)(current.mParam * current.getBoostConditionRate(this));
						}
					}
					if (current.mType == Buff.eEffectiveType.DMG_UP_COND)
					{
						if (!current.checkCondition(atkChr, this, false, false))
						{
							continue;
						}
						if (current.mRate != Buff.eParamAddType.RATE)
						{
							totalValue += (float)(current.mParam * current.getBoostConditionRate(this));
						}
					}
				}
			}
		}
		return totalValue;
	}

	//回復時の回復量を計算します
	private void healApplyCalc(ref int addheal, Buff healbuff, int buffparam, AppCharacter atkChr, AppCharacter takeChr)
	{
		int heal = 0;
		if (healbuff.mRate == Buff.eParamAddType.RATE)
		{
			// The RATE form heals a share of the receiver's HitPointMax, rounded; the fixed form
			// heals the parameter as given.
			heal = Utility.RoundToInt((float)takeChr.mStatus.HitPointMax * Utility.ToRatingCast(buffparam));
		}
		else
		{
			heal += buffparam;
		}
		heal = this.boostHealCalc(heal, healbuff, atkChr, takeChr);
		addheal += heal;
	}

	//吸収時の回復量を計算します
	private void absorbApplyCalc(ref int addheal, int addDamage, Buff healbuff, int buffparam, AppCharacter atkChr, AppCharacter takeChr)
	{
		int heal = 0;
		if (healbuff.mRate == Buff.eParamAddType.RATE)
		{
			// The absorb amount is tied to the damage dealt. The fixed form is capped at
			// addDamage, so 40 damage with parameter 100 heals 40.
			heal = Utility.RoundToInt((float)addDamage * Utility.ToRatingCast(buffparam));
		}
		else
		{
			heal += ((addDamage <= buffparam) ? addDamage : buffparam);
		}
		heal = this.boostHealCalc(heal, healbuff, atkChr, takeChr);
		addheal += heal;
	}

	//回復・吸収時の回復量を計算します
	private int boostHealCalc(int healpower, Buff healbuff, AppCharacter atkChr, AppCharacter takeChr)
	{
		// Without an attacker, no heal boost is looked up.
		if (atkChr == null)
		{
			return healpower;
		}
		int boost = 0;
		foreach (Buff current in atkChr.BuffList)
		{
			if (!current.isClear)
			{
				if (current.IsCheckAttackCalcTiming)
				{
					// REGENE_UP boosts only heal buffs whose name contains one of the two ghoul
					// recovery names, and HEAL_POWERUP boosts only the others. Each heal is
					// therefore boosted by one kind of buff.
					if (current.mType == Buff.eEffectiveType.HEAL_POWERUP || current.mType == Buff.eEffectiveType.REGENE_UP)
					{
						if (current.mType == Buff.eEffectiveType.REGENE_UP)
						{
							if (!healbuff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.GHOUL_RECOVERY]) && !healbuff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.GHOUL_EXTEND_RECOVERY]))
							{
								continue;
							}
						}
						else
						{
							if (healbuff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.GHOUL_RECOVERY]))
							{
								continue;
							}
							if (healbuff.mName.Contains(Buff.mBuffNameList[Buff.BuffName.GHOUL_EXTEND_RECOVERY]))
							{
								continue;
							}
						}
						if (Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) && !current.checkCondition(takeChr, atkChr, false, false))
						{
							continue;
						}
						if (current.mRate == Buff.eParamAddType.RATE)
						{
							float boostedParam = (float)(current.mParam * current.getBoostConditionRate(atkChr));
							// Each RATE boost is taken from the unboosted healpower, so several
							// rate boosts add together instead of compounding.
							boost += Utility.RoundToInt((float)healpower * Utility.ToRatingCast(boostedParam));
						}
						else
						{
							boost += current.mParam * current.getBoostConditionRate(atkChr);
						}
					}
				}
			}
		}
		return healpower + boost;
	}
}
