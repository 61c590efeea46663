/*
 * Reads buff lists to settle battle rolls and bonuses for a character, and runs the special-skill
 * lifecycle. The check methods filter a buff list, on this character or on a target, by effect
 * type, apply timing and condition, and then either sum boosted parameters into a rate for a
 * random roll or return at the first buff that qualifies. The skill half shares mSPSkillKeepTurn,
 * mIsUseSPSkill, mIsEndSPSkill, the used flags and mActiveSkill. ActionSPSkill marks the skill
 * used, stages the camera and starts SPSkillAction, which plays the animation and hands off to
 * SPSkillActionEnd; that coroutine applies the skill and resets battle UI state. setActiveSkill
 * and setActiveSkillID resolve a skill setting that setActiveSkillSetting turns into an
 * ActiveSkill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public partial class AppCharacter : MonoBehaviour
{
	/// <summary>
	/// Adds one buff's damage-over-time amount to addDamage. It returns true only for SLIP_DAMAGE
	/// and ADD_DAMAGE. ADD_PER_DAMAGE still adds its amount but falls through and returns false, so
	/// callers cannot use the return value alone to tell whether addDamage changed.
	/// </summary>
	private bool applyBuffDotDamageEffective(Buff buff, ref int addDamage)
	{
		// The condition is evaluated only for buffs carrying COND_CHECK. When that condition
		// fails, the method returns with addDamage untouched.
		if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false))
		{
			return false;
		}
		if (buff.mType == Buff.eEffectiveType.SLIP_DAMAGE || buff.mType == Buff.eEffectiveType.ADD_DAMAGE)
		{
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				// RATE buffs scale with maximum HP. For example, if ToRatingCast turns the
				// parameter into 0.1 and HitPointMax is 1000, this adds 100.
				addDamage += Utility.RoundToInt((float)this.mStatus.HitPointMax * Utility.ToRatingCast(buff.mParam));
			}
			else
			{
				addDamage += buff.mParam;
			}
			return true;
		}
		if (buff.mType == Buff.eEffectiveType.ADD_PER_DAMAGE)
		{
			if (buff.mRate == Buff.eParamAddType.RATE)
			{
				addDamage += Utility.RoundToInt((float)this.mStatus.HitPoint * Utility.ToRatingCast(buff.mParam));
			}
			else
			{
				// The flat form adds the gap between current HP and the parameter. With HP 500 and
				// mParam 100 it adds 400, which is enough to bring HP down to 100.
				addDamage += this.Status.HitPoint - buff.mParam;
			}
		}
		return false;
	}

	/// <summary>
	/// Rolls whether targetChr's VITALITY buffs fail to save it. The boosted RATE values of all
	/// qualifying buffs are summed into one percentage, and a qualifying buff that is not RATE
	/// makes the method return false at once.
	/// </summary>
	public bool checkVitality(AppCharacter targetChr)
	{
		int totalRate = 0;
		// Conditions are checked with targetChr as owner and this character as the other party, so
		// a condition can depend on who is attacking.
		foreach (Buff current in from x in targetChr.BuffList
		where x.mType == Buff.eEffectiveType.VITALITY && x.IsApplyTiming(targetChr) && x.checkCondition(targetChr, this, false, false)
		select x)
		{
			if (current.mRate == Buff.eParamAddType.RATE)
			{
				// Every boost multiplier must be integral here, because the product is stored as
				// an int.
				int boostedParam = current.mParam * current.getBoostConditionRate(targetChr);
				totalRate += boostedParam;
			}
			else
			{
				return false;
			}
		}
		// Random.Range with int arguments returns a value from 0 to 100 inclusive. With a total of
		// 30, rolls 31 to 100 return true, which is 70 of 101 outcomes. With no buffs the total is
		// 0, and only a roll of 0 returns false.
		return UnityEngine.Random.Range(0, 101) > totalRate;
	}

	/// <summary>
	/// Rolls whether breakBuff breaks targetChr's quinque. Only RATE break buffs can succeed. The
	/// target's boosted GUARD_WEAPON buffs are subtracted from the break rate, and they only count
	/// while breakBuff.isClear is false.
	/// </summary>
	public bool checkQuinqueBreak(Buff breakBuff, AppCharacter targetChr)
	{
		if (breakBuff.mRate == Buff.eParamAddType.RATE)
		{
			int breakRate = breakBuff.mParam;
			foreach (Buff current in from x in targetChr.BuffList
			where !breakBuff.isClear && x.mType == Buff.eEffectiveType.GUARD_WEAPON && x.IsApplyTiming(targetChr) && x.checkCondition(targetChr, this, false, false)
			select x)
			{
				int boostedParam = current.mParam * current.getBoostConditionRate(targetChr);
				breakRate -= boostedParam;
			}
			// A guard equal to or larger than the break rate rules the break out without rolling.
			if (breakRate <= 0)
			{
				return false;
			}
			// With breakRate 40 and a guard of 15, the rate is 25, so rolls 0 to 24 break the
			// weapon: 25 of 101 outcomes. A success marks the target's weapon as broken and
			// increments this attacker's break counter.
			if (UnityEngine.Random.Range(0, 101) < breakRate)
			{
				targetChr.Weapon.mbBrokenQuinke = true;
				this.mBreakQuinqueCount++;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same summation as checkVitality, but over DEBUFF_VITALITY buffs, and any non-RATE buff makes
	/// the method return false.
	/// </summary>
	public bool checkDebuffVitality(AppCharacter targetChr)
	{
		int totalRate = 0;
		foreach (Buff current in from x in targetChr.BuffList
		where x.mType == Buff.eEffectiveType.DEBUFF_VITALITY && x.IsApplyTiming(targetChr) && x.checkCondition(targetChr, this, false, false)
		select x)
		{
			if (current.mRate == Buff.eParamAddType.RATE)
			{
				int boostedParam = current.mParam * current.getBoostConditionRate(targetChr);
				totalRate += boostedParam;
			}
			else
			{
				return false;
			}
		}
		// This roll uses 0 to 99. A total of 0 always returns true. With a total of 30, rolls 30
		// to 99 pass, which is 70%. A total of 100 or more always returns false.
		return totalRate == 0 || UnityEngine.Random.Range(0, 100) >= totalRate;
	}

	/// <summary>
	/// Decides whether a lethal hit leaves this character standing. Non-lethal damage returns false
	/// at once. The first ENDURE buff whose HP threshold is met returns true.
	/// </summary>
	public bool checkEndure(int damage)
	{
		if (damage < this.Status.HitPoint)
		{
			return false;
		}
		bool endured = false;
		foreach (Buff current in 
			from x in this.BuffList
			where x.mType == Buff.eEffectiveType.ENDURE && x.IsApplyTiming(this) && x.checkCondition(this, this, false, false)
			select x)
		{
			int boostedParam = current.mParam * current.getBoostConditionRate(this);
			if (current.mRate == Buff.eParamAddType.RATE)
			{
				// A RATE threshold is a share of maximum HP. With HitPointMax 1000 and a boosted
				// parameter that ToRatingCast turns into 0.25, the threshold is 250, so HP 300
				// endures and HP 200 does not.
				if ((float)this.Status.HitPoint >= (float)this.Status.HitPointMax * Utility.ToRatingCast(boostedParam))
				{
					endured = true;
				}
			}
			else if (this.Status.HitPoint >= boostedParam)
			{
				endured = true;
			}
			if (endured)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Protection is keyed by mParam holding the numeric value of the effect type being blocked.
	/// Only the first PROTECT_BUFF for that type is inspected, even if a later one would pass its
	/// condition.
	/// </summary>
	public bool checkProtectBuff(Buff.eEffectiveType type)
	{
		Buff buff = this.BuffList.FirstOrDefault((Buff t) => t.mType == Buff.eEffectiveType.PROTECT_BUFF && t.mParam == (int)type && t.IsApplyTiming(this));
		if (buff != null)
		{
			if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spends one charge of the first usable AVOID buff against atkChr, with mParam acting as the
	/// charge count. The effect and the avoid animation are requested before the charge check, so
	/// they play even for a buff at zero.
	/// </summary>
	public bool checkAvoid(AppCharacter atkChr)
	{
		bool result = false;
		foreach (Buff current in this.BuffList)
		{
			if (current.mType == Buff.eEffectiveType.AVOID)
			{
				if (current.IsApplyTiming(this) && current.checkCondition(this, atkChr, false, false))
				{
					Buff.requestSkillEffect(this, Buff.eUseEffectID.AVOID);
					this.animReq(AnimBase.eANIMNO.AVOID, 0f, true);
					if (current.mParam > 0)
					{
						current.mParam--;
						result = true;
					}
					// A buff whose last charge was just spent, or that was already at zero, is
					// removed through clearBuff. After a charge has been spent, the loop exits at
					// the break below.
					if (current.mParam == 0)
					{
						this.clearBuff(current, true, true);
					}
				}
				if (result)
				{
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// knockRate is set to 0 first so that every false return leaves it defined. Only the first
	/// KNOCKRATE_CHG buff with matching timing counts, and its rate is the scaled parameter times
	/// the boost multiplier.
	/// </summary>
	public bool checkKnockRateChangeBuff(out float knockRate)
	{
		knockRate = 0f;
		Buff buff = this.BuffList.FirstOrDefault((Buff t) => t.mType == Buff.eEffectiveType.KNOCKRATE_CHG && t.IsApplyTiming(this));
		if (buff != null)
		{
			if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false))
			{
				return false;
			}
			knockRate = Utility.ToRatingCast(buff.mParam) * buff.getBoostConditionRate(this);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Totals the life bonus from LIFE_UP buffs whose turn timing applies. Conditions are tested
	/// only when the buff asks for a check on add and also carries COND_CHECK. With bugapply set,
	/// each match overwrites the result instead of adding to it, so flat buffs of 100 and 200 give
	/// 200 rather than 300. RATE buffs scale HitPointBase.
	/// </summary>
	public int getBuffInfoAddLife(bool bugapply = false)
	{
		int addLife = 0;
		foreach (Buff current in this.BuffList)
		{
			if (!current.IsCheckTurnApplyTiming)
			{
				continue;
			}
			if (!current.IsCheckCondOnAdd || !Utility.tstFLAG(current.mParamFlag, Buff.ParamFlag.COND_CHECK) || current.checkCondition(this, this, false, false))
			{
				if (bugapply)
				{
					if (current.mType == Buff.eEffectiveType.LIFE_UP)
					{
						if (current.mRate == Buff.eParamAddType.RATE)
						{
							addLife = Utility.RoundToInt((float)this.Status.HitPointBase * Utility.ToRatingCast(current.mParam));
						}
						else
						{
							addLife = current.mParam;
						}
					}
				}
				else if (current.mType == Buff.eEffectiveType.LIFE_UP)
				{
					if (current.mRate == Buff.eParamAddType.RATE)
					{
						addLife += Utility.RoundToInt((float)this.Status.HitPointBase * Utility.ToRatingCast(current.mParam));
					}
					else
					{
						addLife += current.mParam;
					}
				}
			}
		}
		return addLife;
	}

	/// <summary>
	/// Folds every life-changing buff into AddLife on the status, rounded, and into mAddLife,
	/// unrounded. LIFE_DOWN amounts are negated. Values are added on top of what is already stored,
	/// so a second call adds the same amounts again.
	/// </summary>
	public void takeoverBuffLifeSet()
	{
		foreach (Buff current in this.BuffList)
		{
			if (current.IsCheckTypeLifeChangeBuff)
			{
				int mParam = current.mParam * current.getBoostConditionRate(this);
				float addLife = this.AddTypeCalc(current.mRate, mParam, this.Status.HitPointBase);
				if (current.mType == Buff.eEffectiveType.LIFE_DOWN)
				{
					addLife = -addLife;
				}
				this.mStatus.AddLife += Utility.RoundToInt(addLife);
				this.mAddLife += addLife;
			}
		}
	}

	public void WaveBeginLifeupHealCorrect()
	{
		// Each leader-skill key used below is looked up through the Dictionary indexer, which
		// throws KeyNotFoundException if the key is missing.
		Dictionary<string, LeaderSkillSetting> all = ISettingGetter<JsonData, LeaderSkillSetting>.GetAll();
		// A buff is matched when its name contains the leader skill's name, so a family of buffs
		// sharing that name counts together.
		int tatarBuffCount = this.BuffList.Count((Buff t) => t.mName.Contains(all["Ldr_skl_GHL_TATAR_301_S"].name) && t.mType == Buff.eEffectiveType.LIFE_UP);
		// Only when two or more such LIFE_UP buffs are stacked does the character get one extra
		// heal, sized from the first matching buff through AddTypeCalc on HitPointBase.
		if (tatarBuffCount > 1)
		{
			Buff buff = this.BuffList.First((Buff t) => t.mName.Contains(all["Ldr_skl_GHL_TATAR_301_S"].name) && t.mType == Buff.eEffectiveType.LIFE_UP);
			float addLife = this.AddTypeCalc(buff.mRate, buff.mParam, this.Status.HitPointBase);
			this.Status.HitPoint += Utility.RoundToInt(addLife);
		}
		// Same stacking correction, with buffs from either of the two other leader-skill keys
		// counted together as one group.
		int yomoBuffCount = this.BuffList.Count((Buff t) => (t.mName.Contains(all["Ldr_skl_GHL_YOMO-_402_S"].name) || t.mName.Contains(all["Ldr_skl_GHL_YOMO-_402_LB"].name)) && t.mType == Buff.eEffectiveType.LIFE_UP);
		if (yomoBuffCount > 1)
		{
			Buff yomoBuff = this.BuffList.First((Buff t) => (t.mName.Contains(all["Ldr_skl_GHL_YOMO-_402_S"].name) || t.mName.Contains(all["Ldr_skl_GHL_YOMO-_402_LB"].name)) && t.mType == Buff.eEffectiveType.LIFE_UP);
			float addLife = this.AddTypeCalc(yomoBuff.mRate, yomoBuff.mParam, this.Status.HitPointBase);
			this.Status.HitPoint += Utility.RoundToInt(addLife);
		}
	}

	/// <summary>
	/// Runs once per update to count down the special skill. The countdown is done before the end
	/// test, so the call that brings mSPSkillKeepTurn to 0 also ends the skill. Because
	/// IsEnemyAtkAfterUpdateSPSkillEnd returns false, this method always goes past its guard.
	/// </summary>
	public void UpdateSPSkill()
	{
		if (this.IsEnemyAtkAfterUpdateSPSkillEnd())
		{
			return;
		}
		this.UpdateSPSkillKeepCount();
		if (this.mIsUseSPSkill && this.mSPSkillKeepTurn == 0 && this.mStatus.isSkillOk())
		{
			Debug.Log("End SPSkill -------------------------------------------------------");
			// The stance animation is requested only when the character is still in the skill
			// stance, so any other animation is left running.
			if (this.CurrentAnimNo == AnimBase.eANIMNO.SKILL_KAMAE)
			{
				this.animReq(AnimBase.eANIMNO.KAMAE, 0.2f, false);
			}
			this.mIsEndSPSkill = true;
			this.mIsUseSPSkill = false;
			this.ClearEffectiveSPSkillList();
		}
	}

	/// <summary>
	/// Mirrors UpdateSPSkill for the point after the enemy attack. With the helper returning false,
	/// it returns at its first check.
	/// </summary>
	public void UpdateSPSkillEnemyAtkAfter()
	{
		if (!this.IsEnemyAtkAfterUpdateSPSkillEnd())
		{
			return;
		}
		this.UpdateSPSkillKeepCount();
		if (this.mIsUseSPSkill && this.mSPSkillKeepTurn == 0 && this.mStatus.isSkillOk())
		{
			Debug.Log("End SPSkillAfter -------------------------------------------------------");
			if (this.CurrentAnimNo == AnimBase.eANIMNO.SKILL_KAMAE)
			{
				this.animReq(AnimBase.eANIMNO.KAMAE, 0.2f, false);
			}
			this.mIsEndSPSkill = true;
			this.mIsUseSPSkill = false;
			this.ClearEffectiveSPSkillList();
		}
	}

	private bool IsEnemyAtkAfterUpdateSPSkillEnd()
	{
		return false;
	}

	/// <summary>
	/// Decrements the keep-turn counter only while it is positive, so the counter stops at 0.
	/// Treasure characters never count down.
	/// </summary>
	public void UpdateSPSkillKeepCount()
	{
		if (this.IsTreasure())
		{
			return;
		}
		if (0 < this.mSPSkillKeepTurn)
		{
			this.mSPSkillKeepTurn--;
			if (this.mSPSkillKeepTurn < 0)
			{
				this.mSPSkillKeepTurn = 0;
			}
		}
	}

	/// <summary>
	/// Once the keep turns have run out, a character whose skill has ended gets its use flag
	/// cleared. If mIsSkillUsed is set, the skill count is also refilled to its maximum. The
	/// RC-used flag does not trigger a refill here.
	/// </summary>
	public void ReloadEndSpSkill()
	{
		if (this.IsTreasure())
		{
			return;
		}
		if (0 < this.mSPSkillKeepTurn)
		{
			return;
		}
		if (this.mActiveSkill == null)
		{
			return;
		}
		if (this.mIsEndSPSkill)
		{
			this.mIsUseSPSkill = false;
			if (this.mIsSkillUsed)
			{
				this.mStatus.SkillCount = this.mStatus.SkillCountMax;
			}
		}
	}

	/// <summary>
	/// Ticks SkillCount down once per call. It does nothing for treasure characters, during keep
	/// turns, without a skill or with a broken weapon. The first call after a skill ends consumes
	/// mIsEndSPSkill instead of ticking, so that turn is not counted. A broken weapon returns
	/// before the flag is consumed.
	/// </summary>
	public void UpdateSPSkillUseCount()
	{
		if (this.IsTreasure())
		{
			return;
		}
		if (0 < this.mSPSkillKeepTurn)
		{
			return;
		}
		if (this.mActiveSkill == null)
		{
			return;
		}
		if (this.Weapon.mbBrokenQuinke)
		{
			return;
		}
		if (this.mIsEndSPSkill)
		{
			this.mIsEndSPSkill = false;
			return;
		}
		this.mStatus.SkillCount--;
	}

	public void ClearEffectiveSPSkillList()
	{
	}

	/// <summary>
	/// Queues this character's skill with the battle system only when IsSpSkillCheck passes and
	/// mIsUseSPSkill is already set.
	/// </summary>
	public void UseSPSkillCheck()
	{
		if (!this.IsSpSkillCheck())
		{
			return;
		}
		if (!this.mIsUseSPSkill)
		{
			return;
		}
		SystemBase<BattleSystem>.Instance.ReqSkillQue(this);
	}

	/// <summary>
	/// Hybrids on a ghoul base are blocked by the RC-used flag, and every other character by
	/// mIsSkillUsed. After that, the skill count must be ready, no keep turns may remain, the skill
	/// must exist and be usable, the three mStateF bits tested below must be clear, and the weapon
	/// must not be broken.
	/// </summary>
	public bool IsSpSkillCheck()
	{
		if (this.RaceType == ChrDefine.eRace.HYBRID && this.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
		{
			if (this.mIsRCSkillUsed)
			{
				return false;
			}
		}
		else if (this.mIsSkillUsed)
		{
			return false;
		}
		if (!this.mStatus.isSkillOk())
		{
			return false;
		}
		if (0 < this.mSPSkillKeepTurn)
		{
			return false;
		}
		if (this.mActiveSkill == null)
		{
			return false;
		}
		if (!this.mActiveSkill.IsUsableOk)
		{
			return false;
		}
		if (Utility.tstFLAG(this.mStateF, 8u))
		{
			return false;
		}
		if (Utility.tstFLAG(this.mStateF, 524288u))
		{
			return false;
		}
		if (Utility.tstFLAG(this.mStateF, 1048576u))
		{
			return false;
		}
		if (this.Weapon.mbBrokenQuinke)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True only for an object tagged "Enemys" that is a boss, runs boss AI and holds a skill that
	/// enemies may use.
	/// </summary>
	public bool IsEnemySkillUsed()
	{
		return base.tag == "Enemys" && this.IsBoss && this.IsBossAI && this.mActiveSkill != null && this.mActiveSkill.EnemyUsable;
	}

	/// <summary>
	/// Starts a special skill. Every path sets IsMoveSkillAction, which SPSkillActionEnd clears.
	/// The method marks the matching used flag, reloads the keep turns from their maximum, aims the
	/// camera and starts the SPSkillAction coroutine.
	/// </summary>
	public void ActionSPSkill()
	{
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = true;
		if (this.RaceType == ChrDefine.eRace.HYBRID && this.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
		{
			this.mIsRCSkillUsed = true;
		}
		else
		{
			this.mIsSkillUsed = true;
		}
		this.mSPSkillKeepTurn = this.mSPSkillKeepTurnMax;
		// Plays a named demo on the DEMO camera selected for this character. It is used only for
		// skills whose area matches none of the shaped branches below.
		Action<DemoCamera.eBDemoID> act = delegate(DemoCamera.eBDemoID camID)
		{
			GameObject gameObject = SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.DEMO, base.gameObject, null);
			if (gameObject == null)
			{
				Debug.LogError("MstepWallActionDemoWait: camObj not found");
			}
			DemoCamera demoCamera = gameObject.GetComponent<DemoCamera>();
			if (demoCamera == null)
			{
				Debug.LogError("MstepWallActionDemoWait: cam not found");
			}
			demoCamera.PlayDemo(DemoCamera.GetDemoCamName(camID), false, true, 0u);
		};
		if (SystemBase<BattleSystem>.Instance.mSelectUICharacter != null)
		{
			// The camera system's target is switched to the character picked in the battle UI,
			// when one is picked.
			SystemBase<BattleCameraSystem>.Instance.Target = SystemBase<BattleSystem>.Instance.mSelectUICharacter.gameObject;
		}
		if (this.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.CIRCLE)
		{
			ScriptControlCamera scriptControlCamera = null;
			if (!SystemBase<BattleCameraSystem>.Instance.ScriptCameraRequest(out scriptControlCamera, ScriptControlCamera.eScriptType.SkillControlCamera, base.gameObject, true, true, null))
			{
				Debug.LogError("MstepWallActionDemoWait: cam not found");
			}
			if (scriptControlCamera)
			{
				// For a circle skill, the camera sits behind the character at 1.6 times the skill
				// range and 12 units up. It looks at a point 0.2 times the range behind the
				// character.
				Vector3 offset = -this.GetDir() * (ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 1.6f) + Vector3.up * 12f;
				scriptControlCamera.setOfset(offset);
				scriptControlCamera.setFieldOfView(45f);
				Vector3 target = base.transform.position + -this.GetDir() * (ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 0.2f);
				scriptControlCamera.setCameraTarget(target);
			}
		}
		else if (this.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.FAN_180)
		{
			ScriptControlCamera scriptControlCamera2 = null;
			if (!SystemBase<BattleCameraSystem>.Instance.ScriptCameraRequest(out scriptControlCamera2, ScriptControlCamera.eScriptType.SkillControlCamera, base.gameObject, true, true, null))
			{
				Debug.LogError("MstepWallActionDemoWait: cam not found");
			}
			if (scriptControlCamera2)
			{
				// For a 180-degree fan, the offset is mixed with the sideways axis, the cross
				// product of backward and up. This puts the camera behind and off to one side, 10
				// units up, looking ahead of the character and slightly below.
				Vector3 offset2 = (-this.GetDir() + Vector3.Cross(-this.GetDir(), Vector3.up) * 0.8f) * ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 1f + Vector3.up * 10f;
				scriptControlCamera2.setOfset(offset2);
				scriptControlCamera2.setFieldOfView(45f);
				Vector3 target2 = base.transform.position + (this.GetDir() + Vector3.Cross(-this.GetDir(), Vector3.up) * 0.25f) * (ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 0.5f) + Vector3.up * -2f;
				scriptControlCamera2.setCameraTarget(target2);
			}
		}
		else if (this.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.FAN_135 || this.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.FAN_90)
		{
			ScriptControlCamera scriptControlCamera3 = null;
			if (!SystemBase<BattleCameraSystem>.Instance.ScriptCameraRequest(out scriptControlCamera3, ScriptControlCamera.eScriptType.SkillControlCamera, base.gameObject, true, true, null))
			{
				Debug.LogError("MstepWallActionDemoWait: cam not found");
			}
			if (scriptControlCamera3)
			{
				// The narrower fans use a smaller backward share and a larger sideways share of
				// half the range, so the camera looks across the arc rather than along it.
				Vector3 offset3 = (-this.GetDir() * 0.8f + Vector3.Cross(-this.GetDir(), Vector3.up) * 2f) * ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 0.5f + Vector3.up * 10f;
				scriptControlCamera3.setOfset(offset3);
				scriptControlCamera3.setFieldOfView(45f);
				Vector3 target3 = base.transform.position + (this.GetDir() + Vector3.Cross(-this.GetDir(), Vector3.up) * 0.25f) * (ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 0.5f) + Vector3.up * -2f;
				scriptControlCamera3.setCameraTarget(target3);
			}
		}
		else if (this.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.LINE)
		{
			ScriptControlCamera scriptControlCamera4 = null;
			if (!SystemBase<BattleCameraSystem>.Instance.ScriptCameraRequest(out scriptControlCamera4, ScriptControlCamera.eScriptType.SkillControlCamera, base.gameObject, true, true, null))
			{
				Debug.LogError("MstepWallActionDemoWait: cam not found");
			}
			if (scriptControlCamera4)
			{
				// For a line skill, mAreaValue2 sets the distance along the facing direction and
				// mAreaValue1 sets the sideways offset, which suggests those two values hold the
				// line's length and width.
				Vector3 offset4 = -this.GetDir() * ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue2) * 0.5f + Vector3.Cross(-this.GetDir(), Vector3.up) * ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue1) * 0.4f + Vector3.up * 10f;
				scriptControlCamera4.setOfset(offset4);
				scriptControlCamera4.setFieldOfView(45f);
				Vector3 target4 = base.transform.position + this.GetDir() * (ChrDefine.GetSkillRange(this, this.mActiveSkill.mAreaValue2) * 0.5f) + Vector3.up * -2f;
				scriptControlCamera4.setCameraTarget(target4);
			}
		}
		else if (this.mActiveSkill.mSkillArea == ActiveSkill.eSkillAreaType.ALL)
		{
			ScriptControlCamera scriptControlCamera5 = null;
			if (!SystemBase<BattleCameraSystem>.Instance.ScriptCameraRequest(out scriptControlCamera5, ScriptControlCamera.eScriptType.SkillControlCamera, base.gameObject, true, true, null))
			{
				Debug.LogError("MstepWallActionDemoWait: cam not found");
			}
			if (scriptControlCamera5)
			{
				// For a skill that covers everything, the camera is placed 16 units out along the
				// direction from the world origin to the character, 10 units up, and looks at the
				// origin itself.
				Vector3 offset5 = base.transform.position.normalized * 16f + Vector3.up * 10f;
				scriptControlCamera5.setOfset(offset5);
				scriptControlCamera5.setFieldOfView(45f);
				Vector3 zero = Vector3.zero;
				scriptControlCamera5.setCameraTarget(zero);
			}
		}
		else if (this.mActiveSkill.IsInstantSkill())
		{
			Buff.eEffectiveType primaryEffectiveType = this.mActiveSkill.getPrimaryEffectiveType();
			if (primaryEffectiveType == Buff.eEffectiveType.ADD_DAMAGE)
			{
				act(DemoCamera.eBDemoID.Skill_Attack);
			}
			else
			{
				act(DemoCamera.eBDemoID.Skill_Support);
			}
		}
		else
		{
			act(DemoCamera.eBDemoID.Skill_Support);
		}
		LocationEntityBase<Quest>.getInstance().playlog.SkillUseCount++;
		base.StartCoroutine(this.SPSkillAction());
	}

	/// <summary>
	/// Waits out any hit-slow frame by frame, faces the current forward direction and raises the
	/// skill-use buff effects, then picks the animation from the primary effect type. A null skill
	/// ends the coroutine before SPSkillActionEnd is started.
	/// </summary>
	private IEnumerator SPSkillAction()
	{
		if (this.mActiveSkill == null)
		{
			yield break;
		}
		while (SystemBase<BattleSystem>.Instance.IsHitSlow())
		{
			yield return new WaitForEndOfFrame();
		}
		// Facing is taken from the transform so that GetDir agrees with where the model is
		// actually pointing before the skill resolves.
		this.SetDir(base.gameObject.transform.rotation * Vector3.forward);
		Buff.eEffectiveType efttype = this.mActiveSkill.getPrimaryEffectiveType();
		this.SkillUseBuffEffective(true);
		if (this.mActiveSkill.IsInstantSkill() && efttype == Buff.eEffectiveType.ADD_DAMAGE)
		{
			this.animReq(AnimBase.eANIMNO.SKILL_ATTACK, AnimBase.DamageInterTime, false);
		}
		else
		{
			switch (efttype)
			{
			case Buff.eEffectiveType.CCG_ATTACK:
			case Buff.eEffectiveType.ADD_DAMAGE:
			case Buff.eEffectiveType.ADD_PER_DAMAGE:
				// Attack skills that are not instant use the build-up animation and set an mStateF
				// bit instead of striking at once.
				if (this.mActiveSkill.IsInstantSkill())
				{
					this.animReq(AnimBase.eANIMNO.SKILL_ATTACK, AnimBase.DamageInterTime, false);
				}
				else
				{
					this.animReq(AnimBase.eANIMNO.SKILL_BUILDUP, AnimBase.DamageInterTime, false);
					Utility.orFLAG(ref this.mStateF, 512u);
				}
				break;
			case Buff.eEffectiveType.REGENE_HEAL:
			case Buff.eEffectiveType.ADD_HEAL:
			case Buff.eEffectiveType.CLEAR_DEBUFF:
			case Buff.eEffectiveType.CLEAR_BUFF:
			case Buff.eEffectiveType.DAMAGE_CUT:
			case Buff.eEffectiveType.ABSORB:
				this.animReq(AnimBase.eANIMNO.SKILL_RECOVERY, AnimBase.DamageInterTime, false);
				break;
			case Buff.eEffectiveType.REVIVE:
				this.animReq(AnimBase.eANIMNO.SKILL_RECOVERY, AnimBase.DamageInterTime, false);
				if (SystemBase<BattleSystem>.Instance.mSelectUICharacter != null)
				{
					// A revive also spawns an effect on the joint of the character picked in the
					// UI, and that effect ignores hit-slow.
					Transform transform = SystemBase<BattleSystem>.Instance.mSelectUICharacter.transform.Find(ChrDefine.GetJointPath("Y_null"));
					SystemBase<EffectControlSystem>.Instance.CreateEft(SystemBase<BattleSystem>.Instance.mSelectUICharacter.gameObject, transform.gameObject, "eff_sk_0241_00", "Joint").EnableHitSlow = false;
				}
				break;
			default:
				this.animReq(AnimBase.eANIMNO.SKILL_BUILDUP, AnimBase.DamageInterTime, false);
				break;
			}
		}
		base.StartCoroutine(this.SPSkillActionEnd());
		yield break;
	}

	/// <summary>
	/// Waits for the skill animation to reach its End step. If the animation drops to NONE first,
	/// only the movement flag is cleared and the skill is never applied. After End, a one-second
	/// pause comes before the skill is applied.
	/// </summary>
	private IEnumerator SPSkillActionEnd()
	{
		while (this.CurrentAnim.AnimStep != AnimBase.eAnimStep.End)
		{
			if (this.CurrentAnimNo == AnimBase.eANIMNO.NONE)
			{
				SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1f);
		// mIsSkillApply marks that the skill was already applied during the animation, which
		// prevents a second application. It is cleared here for the next use.
		if (!this.mIsSkillApply)
		{
			this.mActiveSkill.useSkill();
		}
		this.mIsSkillApply = false;
		this.animReq(AnimBase.eANIMNO.KAMAE, AnimBase.DamageInterTime, false);
		// ActionSPSkill loaded the keep turns from their maximum, so this ends the skill
		// immediately only when that maximum is 0. Otherwise UpdateSPSkill ends it when the
		// countdown finishes.
		if (this.mIsUseSPSkill && this.mSPSkillKeepTurn == 0 && this.mStatus.isSkillOk())
		{
			Debug.Log("End SPSkillAfter -------------------------------------------------------");
			this.mIsEndSPSkill = true;
			this.mIsUseSPSkill = false;
			this.ClearEffectiveSPSkillList();
		}
		if (this.RaceType == ChrDefine.eRace.HYBRID && this.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
		{
			this.skillUseRCGauge();
		}
		// Lowers the skill-use buff effects that SPSkillAction raised with true, then restores the
		// UI, clears the selection and releases the movement flag.
		this.SkillUseBuffEffective(false);
		this.UsedSkillBuffEffective();
		SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.SkillUse, true);
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		SystemBase<BattleSystem>.Instance.NaviLineObjectsSetActive(false);
		SystemBase<BattleSystem>.Instance.mSelectUICharacter = null;
		yield break;
	}

	public bool IsSPSkill()
	{
		return 0 < this.mSPSkillKeepTurn;
	}

	/// <summary>
	/// A looser check than IsSpSkillCheck. It requires a skill, a ready count, no keep turns, no
	/// use already in progress and the race-specific used flag clear, but it does not look at
	/// usability, state bits or a broken weapon.
	/// </summary>
	public bool IsSPSkillOK()
	{
		if (this.mActiveSkill == null)
		{
			return false;
		}
		if (this.RaceType == ChrDefine.eRace.HYBRID && this.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
		{
			if (!this.mIsUseSPSkill && this.mStatus.isSkillOk() && !this.IsSPSkill() && !this.mIsRCSkillUsed)
			{
				return true;
			}
		}
		else if (!this.mIsUseSPSkill && this.mStatus.isSkillOk() && !this.IsSPSkill() && !this.mIsSkillUsed)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resolves the skill setting for the current race and weapon state and passes it to
	/// setActiveSkillSetting. The monster record is looked up by mChrIndexID through the Dictionary
	/// indexer, which throws if the record is missing.
	/// </summary>
	public void setActiveSkill(int addSkillLevel, bool startup = false)
	{
		Dictionary<string, MstMonster> all = ISettingGetter<JsonData, MstMonster>.GetAll();
		MstMonster monster = all[this.mChrIndexID.ToString()];
		MemberSkillSetting setting = null;
		int skillLevel = 0;
		if (this.RaceType == ChrDefine.eRace.HYBRID)
		{
			if (startup)
			{
				// At startup a hybrid first resolves the sub weapon's skill from monster data. It
				// records the skill's ID, turn count, name and add level on the sub weapon. It
				// then overwrites setting with the main quinque's skill, so the main weapon's
				// skill is the one applied.
				UtilityGame.getActiveSkill(monster, this.mLimitLevel, this.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
				this.SubWeapon.mActiveSkillID = setting.index;
				int setQsSkillUseCount;
				// On a parse failure int.TryParse leaves the count at 0, which is then stored
				// after the error is logged.
				if (!int.TryParse(setting.turn, out setQsSkillUseCount))
				{
					Debug.LogError("Quinx : Skill Turn TryParse Error! (スキルターン設定が不正です) Name[ {0} ] / SkillID[ {1} ] SkillName[ {2} ] / param[ {3} ]", new object[]
					{
						base.name,
						setting.index,
						setting.name,
						setting.turn
					});
				}
				this.setQsSkillUseCount = setQsSkillUseCount;
				this.SubWeapon.mMainQuinque.mSkillName = setting.name;
				this.SubWeapon.mMainQuinque.mAddSkillLevel = this.mAddSkillLevel;
				UtilityGame.getActiveSkill(this.MainWeapon.mMainQuinque.mWeaponData, this.MainWeapon.mMainQuinque.mLimitLevel, this.MainWeapon.mMainQuinque.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
				this.mAddSkillLevel = this.MainWeapon.mMainQuinque.mLimitLevel;
			}
			else if (this.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
			{
				// After startup a ghoul-base hybrid uses the sub weapon's recorded skill with its
				// own limit level. Any other hybrid uses the main weapon's skill with the current
				// weapon's limit level.
				this.mActiveSkillID = this.SubWeapon.mActiveSkillID;
				this.mAddSkillLevel = this.SubWeapon.mMainQuinque.mAddSkillLevel;
				UtilityGame.getActiveSkill(this.mActiveSkillID, this.mLimitLevel, this.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
			}
			else
			{
				this.mActiveSkillID = this.MainWeapon.mActiveSkillID;
				this.mAddSkillLevel = this.MainWeapon.mMainQuinque.mAddSkillLevel;
				UtilityGame.getActiveSkill(this.mActiveSkillID, this.Weapon.mMainQuinque.mLimitLevel, this.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
			}
		}
		else if (this.RaceType == ChrDefine.eRace.HUMAN)
		{
			// A human without a main quinque leaves setting null, which sends
			// setActiveSkillSetting down its null branch.
			if (this.Weapon.mMainQuinque.mbHave)
			{
				if (startup)
				{
					UtilityGame.getActiveSkill(this.Weapon.mMainQuinque.mWeaponData, this.Weapon.mMainQuinque.mLimitLevel, this.Weapon.mMainQuinque.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
				}
				else
				{
					UtilityGame.getActiveSkill(this.mActiveSkillID, this.Weapon.mMainQuinque.mLimitLevel, this.Weapon.mMainQuinque.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
				}
			}
		}
		else if (startup)
		{
			UtilityGame.getActiveSkill(monster, this.mLimitLevel, this.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
		}
		else
		{
			UtilityGame.getActiveSkill(this.mActiveSkillID, this.mLimitLevel, this.mAddSkillLevel + addSkillLevel, out setting, out skillLevel);
		}
		this.setActiveSkillSetting(setting, startup);
	}

	/// <summary>
	/// Skill IDs missing from the member-skill table are ignored without any change or log.
	/// </summary>
	public void setActiveSkillID(string skillid, bool startup = false)
	{
		if (ISettingGetter<JsonData, MemberSkillSetting>.GetAll().ContainsKey(skillid))
		{
			MemberSkillSetting skillSetting = LoadJsons_MemberSkillSetting.Get(skillid);
			this.setActiveSkillSetting(skillSetting, startup);
		}
	}

	/// <summary>
	/// Copies a skill setting onto the character. A turn value that fails to parse leaves
	/// mUseSPSkillCountMax at 0 and logs an error.
	/// </summary>
	private void setActiveSkillSetting(MemberSkillSetting skillSetting, bool startup = false)
	{
		if (skillSetting != null)
		{
			if (skillSetting.name == null || skillSetting.name == string.Empty)
			{
				Debug.LogError("ActiveSkill Error! (アクティブスキルが不正です) Name[ {0} ] / SkillID[ {1} ] / SkillName[ {2} ]", new object[]
				{
					base.name,
					skillSetting.index,
					skillSetting.name
				});
			}
			this.mSPSkillName = skillSetting.name;
			this.mSPSkillText = skillSetting.explain_text;
			if (!int.TryParse(skillSetting.turn, out this.mUseSPSkillCountMax))
			{
				Debug.LogError("Skill Turn TryParse Error! (スキルターン設定が不正です) Name[ {0} ] / SkillID[ {1} ] SkillName[ {2} ] / param[ {3} ]", new object[]
				{
					base.name,
					skillSetting.index,
					skillSetting.name,
					skillSetting.turn
				});
			}
			// The "Act_skl_None" index builds no ActiveSkill and sets the max count to -1, leaving
			// mActiveSkill as it was. Any other index replaces mActiveSkill, and outside startup
			// it also refreshes the cut-in name.
			if (!(skillSetting.index == "Act_skl_None"))
			{
				this.mActiveSkill = new ActiveSkill();
				this.mActiveSkill.setParent(this);
				this.mActiveSkill.setSkillData(skillSetting);
				if (!startup)
				{
					this.setCutinSkillName();
				}
			}
			else
			{
				this.mUseSPSkillCountMax = -1;
			}
			if (startup)
			{
				// Only startup records the index as mActiveSkillID. Later calls keep the ID chosen
				// by setActiveSkill.
				this.mActiveSkillID = skillSetting.index;
			}
		}
		else
		{
			// A null setting changes nothing unless the max count is already -1. In that case the
			// ID is set to "Act_skl_None".
			if (this.mUseSPSkillCountMax != -1)
			{
				return;
			}
			this.mUseSPSkillCountMax = -1;
			this.mActiveSkillID = "Act_skl_None";
		}
	}

	/// <summary>
	/// Shows the skill name on the special-skill cut-in for this character. It looks up components
	/// by type name, trying the player cut-in control first and the enemy one second, and logs an
	/// error when neither is present.
	/// </summary>
	public void setCutinSkillName()
	{
		GameObject cutinParent = SystemBase<BattleSystem>.Instance.GetCutinParent(this, ChrDefine.eCutinType.SPSkill);
		if (cutinParent == null)
		{
			return;
		}
		CharaCutinControl charaCutinControl = (CharaCutinControl)cutinParent.GetComponent("CharaCutinControl");
		if (charaCutinControl == null)
		{
			EnemyCutinControl enemyCutinControl = (EnemyCutinControl)cutinParent.GetComponent("EnemyCutinControl");
			if (enemyCutinControl == null)
			{
				Debug.LogError("SetSPSkillCutin : script is null");
				return;
			}
			enemyCutinControl.setSkillName(this.mSPSkillName);
		}
		else
		{
			charaCutinControl.setSkillName(this.mSPSkillName);
		}
	}
}
