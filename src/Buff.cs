/*
 * Models one battle buff or debuff as a record of an effect type, an amount held in CryptInt
 * holders, a firing timing, a remaining count with its count timing, and up to three conditions
 * with text parameters. The CreateBuff overloads and CreateBuff_* helpers build records, and
 * setParent with getParent keeps a link to the granting character that can be rebuilt by name from
 * BattleSystem's lists. UpdateBuffTimer counts a buff down for a given character and reports
 * expiry. The timing predicates classify mTiming, and checkCondition, staticCheckCondition and
 * getBoostConditionRate judge or scale the condition slots against a target, an attacker and the
 * parent. BuffEffectSet and BuffTextEffectSet choose the particle effect, sound and floating text,
 * and most runtime reads go through the BattleSystem singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// バフ・デバフ情報
/// </summary>
[Serializable]
public class Buff
{
	#region フィールド

	//! 即時効果
	private List<eEffectiveType> mInstantEft = new List<eEffectiveType>
	{
		eEffectiveType.ADD_DAMAGE,
		eEffectiveType.ADD_HEAL,
		eEffectiveType.BREAK_WEAPON,
		eEffectiveType.ABSORB,
		eEffectiveType.SLOW_ADD,
		eEffectiveType.QUICK,
		eEffectiveType.RELOAD_CUT,
		eEffectiveType.RELOAD_ADD,
		eEffectiveType.CLEAR_DEBUFF,
		eEffectiveType.CLEAR_BUFF,
		eEffectiveType.EXTEND_FORCE,
		eEffectiveType.CCG_ATTACK,
		eEffectiveType.CONFUSE_ADD,
		eEffectiveType.BLEEDING_ADD,
		eEffectiveType.REVIVE,
		eEffectiveType.EXTEND_DOWN,
		eEffectiveType.CLEAR_SEL_BUFF,
		eEffectiveType.ADD_PER_DAMAGE,
		eEffectiveType.SKL_LVUP_CLR,
		eEffectiveType.FLAG_A_OFF,
		eEffectiveType.FLAG_B_OFF,
		eEffectiveType.RELOAD_ABSORB,
		eEffectiveType.RCGAUGE_UP,
		eEffectiveType.RCGAUGE_DOWN,
	};

	//! デバフ扱いの効果
	private List<eEffectiveType> mDebuff = new List<eEffectiveType>
	{
		eEffectiveType.ATK_DOWN,
		eEffectiveType.LIFE_DOWN,
		eEffectiveType.SPD_DOWN,
		eEffectiveType.KNOCK_DOWN_2,
		eEffectiveType.AREA_DOWN,
		eEffectiveType.SLIP_DAMAGE,
		eEffectiveType.DAMAGE_UP,
		eEffectiveType.SKILL_SEAL,
		eEffectiveType.HATE_ADD,
		eEffectiveType.FREEZE,
		eEffectiveType.CRUCIFIXION,
	};

	//! 保護される効果
	private List<eEffectiveType> mProtectBuff = new List<eEffectiveType>
	{
		eEffectiveType.ACT_SKL_LVUP,
		eEffectiveType.SKL_LVUP_CLR,
		eEffectiveType.FLAG_A_ON,
		eEffectiveType.FLAG_B_ON,
		eEffectiveType.FLAG_A_OFF,
		eEffectiveType.FLAG_B_OFF,
		eEffectiveType.ATTACK_CHANGE,
	};

	/// <summary>
	/// Read only by isQuinxCheckBuff. ATTACK_CHANGE, ACT_SKL_LVUP and SKL_LVUP_CLR are also in
	/// mProtectBuff, so a buff of any of these three types answers true to both isProtectBuff and
	/// isQuinxCheckBuff.
	/// </summary>
	private List<eEffectiveType> mQuinxCheckBuff = new List<eEffectiveType>
	{
		eEffectiveType.ATTACK_CHANGE,
		eEffectiveType.ACT_SKL_LVUP,
		eEffectiveType.SKL_LVUP_CLR,
	};

	/// <summary>
	/// The effect the buff applies. checkParamUseBuff, isDebuff, isProtectBuff, BuffEffectSet and
	/// BuffTextEffectSet all decide by this field, while the timing predicates ignore it.
	/// </summary>
	public eEffectiveType mType;
	/// <summary>
	/// Whether mParam is read as a rate or a flat amount. The constructor and CreateBuff set it
	/// from their bool rate argument; only a default-constructed buff keeps INVALID.
	/// </summary>
	public eParamAddType mRate;
	/// <summary>
	/// Backing holder for mParam, the effect amount. FLAG_A_CHECK and FLAG_B_CHECK also read mParam
	/// of a FLAG_A_ON or FLAG_B_ON buff as a bit mask, so for those types it holds flags, not an
	/// amount.
	/// </summary>
	private Utility.CryptInt cryptParam = new Utility.CryptInt(0);
	/// <summary>
	/// When the effect fires. Nearly every IsCheck* property and the static first-hit, attack,
	/// take, assist and touch classifiers read only this field.
	/// </summary>
	public eBuffTiming mTiming;
	/// <summary>
	/// Selects which turns reduce mCount in UpdateBuffTimer. INVALID and WAVE_END are never reduced
	/// there, and the others decide by turn owner and side.
	/// </summary>
	public eCountTiming mCountTiming;
	/// <summary>
	/// Backing holder for mCount, the remaining count. UpdateBuffTimer ends the buff once a counted
	/// update leaves it at 0 or below.
	/// </summary>
	private Utility.CryptInt cryptCount = new Utility.CryptInt(0);
	/// <summary>
	/// Identifies system buffs by the strings in mBuffNameList. isDebuff tests it with a substring
	/// match to leave the two bleed buffs out of the debuff set.
	/// </summary>
	public string mName;
	/// <summary>
	/// -1 means no explicit effect. Any other value is cast to eUseEffectID by the instance
	/// BuffEffectSet and wins over the effect chosen from mType.
	/// </summary>
	public int mEftId = -1;
	/// <summary>
	/// Backing holder for mConditionCheck. setCondition sets it to 1, and checkCondition skips all
	/// slot checks while it is 0 and the type and timing are not conditional.
	/// </summary>
	private Utility.CryptInt cryptConditionCheck = new Utility.CryptInt(0);
	/// <summary>
	/// Three condition slots judged by staticCheckCondition. The size must stay 3, because
	/// ResetCondition, Clone and getBoostConditionRate index 0 to 2 and staticCheckCondition
	/// returns false for any other length.
	/// </summary>
	public ChrDefine.eCondition[] mCond = new ChrDefine.eCondition[3];
	/// <summary>
	/// One text parameter per slot, parsed per condition as an int, a float, a comma list, a
	/// keyword or a substring. It starts as three empty strings rather than nulls.
	/// </summary>
	public string[] mCondParam = new string[] { string.Empty, string.Empty, string.Empty };
	/// <summary>
	/// Picks PlList1 or EmList when getParent has to search for the parent again. CreateBuff sets
	/// it from the tag or the isplayer argument, and Clone copies it.
	/// </summary>
	public bool isPlayerSide;
	public bool isClear;
	/// <summary>
	/// Backing holder for mQsMode, read back as ChrDefine.eQsBase.
	/// </summary>
	private Utility.CryptInt cryptQsMode = new Utility.CryptInt(0);
	/// <summary>
	/// Left out of serialization, so after a buff is deserialized only _parentName survives and
	/// getParent must rebuild the reference from it.
	/// </summary>
	[NonSerialized]
	private AppCharacter _parent;
	/// <summary>
	/// Name of the parent at link time. getParent searches by it with an exact Equals match; an
	/// empty value means no parent was set and getParent returns null.
	/// </summary>
	private string _parentName = string.Empty;
	/// <summary>
	/// Bit set of ParamFlag values and the CHECK_* constants. UpdateBuffTimer tests PASSIVE_CHECK
	/// in it, and staticCheckCondition tests COND_SOME_APPLY, COND_REVERSE, COND_PARENT_APPLY and
	/// the CONDA, CONDB and CONDC bits.
	/// </summary>
	public uint mParamFlag;

	/// <summary>
	/// Fixed names given to buffs made by the CreateBuff_* helpers. isDebuff looks up the two bleed
	/// entries here, so changing those strings changes which buffs count as debuffs. Looking up a
	/// BuffName with no entry throws KeyNotFoundException.
	/// </summary>
	public static BuffNameList mBuffNameList = new BuffNameList
	{
		{ BuffName.GHOUL_RECOVERY, "ghoul_regene_heal" },
		{ BuffName.GHOUL_EXTEND_RECOVERY, "ghoul_extend_regene_heal" },
		{ BuffName.ExtendPowerLv3, "ghoul_extend_attackUP" },
		{ BuffName.ExtendSpeedLv3, "ghoul_extend_speedUP" },
		{ BuffName.ExtendRangeLv3, "ghoul_extend_RangeUP" },
		{ BuffName.ExtendKnockUpLv3, "ghoul_extend_KnockUP" },
		{ BuffName.ExendQuinqueBreak, "ghoul_extend_QuinqueBreak" },
		{ BuffName.BleedState_Damage, "BleedState_Damage" },
		{ BuffName.BleedState_SpeedDown, "BleedState_SpeedDown" },
		{ BuffName.WallActionWingBleedAdd, "WallActWing_BleedAdd" },
		{ BuffName.WallActionPierceAtkUp, "wallActPierce_attackUP" },
		{ BuffName.WallActionPierceBoxBreak, "wallActPierce_boxbreak" },
		{ BuffName.WallActionPierceArmorPierce, "wallActPierce_armorPierce" },
		{ BuffName.WallActionRange, "wallActRange_knockUP" },
		{ BuffName.WallActionReflect, "wallActReflect_attackUP" },
		{ BuffName.WallActionReflectConfuse, "wallActEnemyConfuse" },
		{ BuffName.WallActionEmptyCrucifixion, "wallActEmptyCrucifixion" },
		{ BuffName.FrameReleasePower, "quinques_FrameRelease_attackUP" },
		{ BuffName.FrameReleaseSpeed, "quinques_FrameRelease_speedUP" },
		{ BuffName.FrameReleaseQuinqueBreak, "quinques_FrameRelease_RangeUP" },
	};

	//! エフェクト名
	private static readonly Dictionary<eUseEffectID, string> mSkillEffectName = new Dictionary<eUseEffectID, string>
	{
		{ eUseEffectID.INVALID, string.Empty },
		{ eUseEffectID.USE_SKILL, "eff_sk_6000_00" },
		{ eUseEffectID.SLIP_DAMAGE, "eff_sk_0010_00" },
		{ eUseEffectID.HP_HEAL, "eff_sk_0020_00" },
		{ eUseEffectID.HP_REGENE, "eff_sk_0030_00" },
		{ eUseEffectID.ATK_UP, "eff_sk_0040_00" },
		{ eUseEffectID.ATK_DOWN, "eff_sk_0041_00" },
		{ eUseEffectID.SPD_UP, "eff_sk_0050_00" },
		{ eUseEffectID.SPD_DOWN, "eff_sk_0051_00" },
		{ eUseEffectID.DMG_CUT, "eff_sk_0060_00" },
		{ eUseEffectID.DMG_UP, "eff_sk_0061_00" },
		{ eUseEffectID.BREAK_WEAPON, "eff_cm_0700_00" },
		{ eUseEffectID.WEAPON_GUARD, "eff_sk_0071_00" },
		{ eUseEffectID.ABSORB, "eff_sk_0020_00" },
		{ eUseEffectID.INPACT_UP, "eff_sk_0040_00" },
		{ eUseEffectID.INPACT_DOWN, "eff_sk_0041_00" },
		{ eUseEffectID.SLOW_ADD, "eff_sk_0100_00" },
		{ eUseEffectID.HATE_ADD, "eff_sk_0110_00" },
		{ eUseEffectID.QUICK, "eff_sk_0120_00" },
		{ eUseEffectID.RELOAD_CUT, "eff_sk_0130_00" },
		{ eUseEffectID.RELOAD_ADD, "eff_sk_0131_00" },
		{ eUseEffectID.GHL_AST_UP, "eff_sk_0040_00" },
		{ eUseEffectID.INV_AST_UP, "eff_sk_0040_00" },
		{ eUseEffectID.CLEAR_DEBUFF, "eff_sk_0160_00" },
		{ eUseEffectID.CLEAR_BUFF, "eff_sk_0160_00" },
		{ eUseEffectID.AREA_UP, "eff_sk_0040_00" },
		{ eUseEffectID.AREA_DOWN, "eff_sk_0041_00" },
		{ eUseEffectID.LIFE_UP, "eff_sk_0190_00" },
		{ eUseEffectID.LIFE_DOWN, "eff_sk_0191_00" },
		{ eUseEffectID.FREEZE, "eff_sk_0200_00" },
		{ eUseEffectID.VITALITY, "eff_sk_0071_00" },
		{ eUseEffectID.EXTEND_FORCE, "eff_sk_0040_00" },
		{ eUseEffectID.CCG_ATTACK, "eff_sk_0230_00" },
		{ eUseEffectID.CONFUSE_ADD, "eff_cm_0710_00" },
		{ eUseEffectID.BLEEDING_ADD, "eff_cm_0720_00" },
		{ eUseEffectID.CRUCIFIXION, "eff_sk_0050_00" },
		{ eUseEffectID.SKILL_SEAL, "eff_sk_0132_00" },
		{ eUseEffectID.REVIVE, "eff_sk_0240_00" },
		{ eUseEffectID.AVOID, "eff_sk_0250_00" },
		{ eUseEffectID.EXTEND_UPHOLD, "eff_sk_0041_00" },
		{ eUseEffectID.EXTEND_DOWNHOLD, "eff_sk_0040_00" },
		{ eUseEffectID.EXTEND_DOWN, "eff_sk_0041_00" },
		{ eUseEffectID.WALLATK_RNGUP, "eff_sk_0040_00" },
		{ eUseEffectID.WALLATK_RNGDOWN, "eff_sk_0041_00" },
		{ eUseEffectID.DEBUFF_VITALITY, "eff_sk_0071_00" },
		{ eUseEffectID.ENDURE, "eff_sk_0060_00" },
		{ eUseEffectID.RCGAUGE_UP, "eff_sk_0130_00" },
		{ eUseEffectID.RCGAUGE_DOWN, "eff_sk_0131_00" },
		{ eUseEffectID.PROTECT_BUFF, "eff_sk_0071_00" },
	};

	//! SE名
	private static readonly Dictionary<eUseEffectID, string> mSkillSoundName = new Dictionary<eUseEffectID, string>
	{
		{ eUseEffectID.INVALID, string.Empty },
		{ eUseEffectID.USE_SKILL, "se_SkillMax" },
		{ eUseEffectID.SLIP_DAMAGE, "se_Bleeding" },
		{ eUseEffectID.HP_HEAL, "se_Cure" },
		{ eUseEffectID.HP_REGENE, "se_Cure" },
		{ eUseEffectID.ATK_UP, "se_PowerUp" },
		{ eUseEffectID.ATK_DOWN, "se_Confusion" },
		{ eUseEffectID.SPD_UP, "se_PowerUp" },
		{ eUseEffectID.SPD_DOWN, "se_Confusion" },
		{ eUseEffectID.DMG_CUT, "se_Cure" },
		{ eUseEffectID.DMG_UP, "se_Bleeding" },
		{ eUseEffectID.BREAK_WEAPON, "se_GameStart" },
		{ eUseEffectID.WEAPON_GUARD, "se_Cure" },
		{ eUseEffectID.ABSORB, "se_Cure" },
		{ eUseEffectID.INPACT_UP, "se_PowerUp" },
		{ eUseEffectID.INPACT_DOWN, "se_PowerUp" },
		{ eUseEffectID.SLOW_ADD, "se_Confusion" },
		{ eUseEffectID.HATE_ADD, "se_PowerUp" },
		{ eUseEffectID.QUICK, "se_SkillMax" },
		{ eUseEffectID.RELOAD_CUT, "se_SkillMax" },
		{ eUseEffectID.RELOAD_ADD, "se_Confusion" },
		{ eUseEffectID.GHL_AST_UP, "se_PowerUp" },
		{ eUseEffectID.INV_AST_UP, "se_PowerUp" },
		{ eUseEffectID.CLEAR_DEBUFF, "se_Cure" },
		{ eUseEffectID.CLEAR_BUFF, "se_Cure" },
		{ eUseEffectID.AREA_UP, "se_PowerUp" },
		{ eUseEffectID.AREA_DOWN, "se_Confusion" },
		{ eUseEffectID.LIFE_UP, "se_PowerUp" },
		{ eUseEffectID.LIFE_DOWN, "se_Confusion" },
		{ eUseEffectID.FREEZE, "se_Confusion" },
		{ eUseEffectID.VITALITY, "se_PowerUp" },
		{ eUseEffectID.EXTEND_FORCE, "se_PowerUp" },
		{ eUseEffectID.CCG_ATTACK, "se_SkillMax" },
		{ eUseEffectID.CONFUSE_ADD, "se_Confusion" },
		{ eUseEffectID.BLEEDING_ADD, "se_Bleeding" },
		{ eUseEffectID.CRUCIFIXION, "se_PowerUp" },
		{ eUseEffectID.SKILL_SEAL, "se_Confusion" },
		{ eUseEffectID.REVIVE, "se_MixLevelUp1" },
		{ eUseEffectID.AVOID, "se_Attack7" },
		{ eUseEffectID.EXTEND_UPHOLD, "se_Confusion" },
		{ eUseEffectID.EXTEND_DOWNHOLD, "se_PowerUp" },
		{ eUseEffectID.EXTEND_DOWN, "se_Confusion" },
		{ eUseEffectID.WALLATK_RNGUP, "se_PowerUp" },
		{ eUseEffectID.WALLATK_RNGDOWN, "se_Confusion" },
		{ eUseEffectID.DEBUFF_VITALITY, "se_PowerUp" },
		{ eUseEffectID.ENDURE, "se_Cure" },
		{ eUseEffectID.RCGAUGE_UP, "se_SkillMax" },
		{ eUseEffectID.RCGAUGE_DOWN, "se_Confusion" },
		{ eUseEffectID.PROTECT_BUFF, "se_PowerUp" },
	};

	#endregion

	#region コンストラクタ

	/// <summary>
	/// Builds a buff directly from its parts. Unlike CreateBuff, it sets no parent, side or flags,
	/// so getParent returns null until setParent is called.
	/// </summary>
	public Buff(int point, eEffectiveType effective, eBuffTiming timing, eCountTiming counttime, int count, string name, bool rate = false)
	{
		// mEftId stays -1 and the condition slots stay unset, so BuffEffectSet follows mType, and
		// checkCondition passes unless the type or timing is conditional by itself.
		mType = effective;
		// Selects how mParam is read: true makes it a rate (RATE), false a flat amount (FIXED).
		if (rate)
		{
			mRate = eParamAddType.RATE;
		}
		else
		{
			mRate = eParamAddType.FIXED;
		}
		// mParam and mCount are properties, so these writes go into the CryptInt holders made by
		// the field initializers, which run before this body.
		mParam = point;
		mTiming = timing;
		mCount = count;
		mCountTiming = counttime;
		mName = name;
	}

	/// <summary>
	/// Empty buff with every enum set to INVALID. Clone and CreateBuff start from this and then
	/// fill in the fields.
	/// </summary>
	public Buff()
	{
		// The three mCond entries keep the value 0 from the array creation, and mCondParam keeps
		// its empty strings; ResetCondition is what sets every slot to NONE explicitly.
		mType = eEffectiveType.INVALID;
		mRate = eParamAddType.INVALID;
		mParam = 0;
		mTiming = eBuffTiming.INVALID;
		mCount = 0;
		mCountTiming = eCountTiming.INVALID;
		mName = string.Empty;
	}

	#endregion

	#region アクセサ

	/// <summary>
	/// mParam, mCount, mConditionCheck and mQsMode keep their values in CryptInt holders. Always go
	/// through these properties; the raw fields never hold the plain value.
	/// </summary>
	public int mParam
	{
		// Every read and write of mParam in this class passes through CryptInt.Param, including
		// the bit-mask reads of FLAG_A_ON and FLAG_B_ON buffs.
		get { return cryptParam.Param; }
		set { cryptParam.Param = value; }
	}

	/// <summary>
	/// Signed, so a negative count can be stored. CreateBuff_GhoulRecovery stores -1 and relies on
	/// the INVALID count timing to keep UpdateBuffTimer from ending it.
	/// </summary>
	public int mCount
	{
		get { return cryptCount.Param; }
		set { cryptCount.Param = value; }
	}

	public bool mConditionCheck
	{
		// Stored as 1 or 0. Any other stored value reads back as false.
		get { return cryptConditionCheck.Param == 1; }
		set { cryptConditionCheck.Param = value ? 1 : 0; }
	}

	/// <summary>
	/// Stored as the enum's int value and cast back on read. A C# enum cast does not check its
	/// range, so any stored int comes back as an eQsBase value.
	/// </summary>
	public ChrDefine.eQsBase mQsMode
	{
		get { return (ChrDefine.eQsBase)cryptQsMode.Param; }
		set { cryptQsMode.Param = (int)value; }
	}

	#endregion

	#region メソッド

	/// <summary>
	/// Keeps both the reference and the name. The name lets getParent find the character again
	/// later. A null parent leaves _parentName empty, and getParent then always returns null.
	/// </summary>
	public void setParent(object parent)
	{
		if (parent != null)
		{
			// The as cast narrows the object to AppCharacter before its name is recorded for
			// getParent.
			_parent = parent as AppCharacter;
			// getParent later compares this string with each candidate's name using Equals, so the
			// match is exact and case-sensitive.
			_parentName = _parent.name;
		}
	}

	//! 親キャラを取得（破棄されていれば名前から探し直す）
	public AppCharacter getParent()
	{
		// With no recorded name there is nothing to search for, so this is the result for buffs
		// made without a parent.
		if (string.IsNullOrEmpty(_parentName))
		{
			return null;
		}
		// This branch also runs when Unity reports a destroyed object as null. isPlayerSide picks
		// which battle list to search, so it must match the side the parent was on.
		if (_parent == null)
		{
			if (isPlayerSide)
			{
				// FirstOrDefault returns the first character with that exact name, or null if none
				// matches. When two characters on one side share a name, the one earlier in the
				// list wins.
				_parent = SystemBase<BattleSystem>.Instance.PlList1.FirstOrDefault(chr => chr.name.Equals(_parentName));
			}
			else
			{
				_parent = SystemBase<BattleSystem>.Instance.EmList.FirstOrDefault(chr => chr.name.Equals(_parentName));
			}
		}
		// A found character is cached in _parent, so later calls skip the search until Unity
		// reports that object as null again.
		return _parent;
	}

	/// <summary>
	/// Clears the slots but leaves mConditionCheck as it is, so checkCondition still calls
	/// staticCheckCondition. With every slot NONE and no condition bits in mParamFlag, that call
	/// passes for any non-null target.
	/// </summary>
	public void ResetCondition()
	{
		// The loop bound 3 matches the fixed size of mCond and mCondParam. staticCheckCondition
		// rejects arrays of any other length.
		for (int i = 0; i < 3; i++)
		{
			mCond[i] = ChrDefine.eCondition.NONE;
			mCondParam[i] = string.Empty;
		}
	}

	/// <summary>
	/// Copies the effect data and conditions, but not the parent link or mQsMode. Call setParent on
	/// the copy if it needs a parent.
	/// </summary>
	public object Clone()
	{
		// Starts from the default constructor, so _parent and _parentName stay empty and getParent
		// on the copy returns null until a parent is set.
		Buff buff = new Buff();
		buff.mType = mType;
		buff.mParam = mParam;
		buff.mRate = mRate;
		buff.mTiming = mTiming;
		buff.mCount = mCount;
		buff.mCountTiming = mCountTiming;
		buff.mName = mName;
		buff.mEftId = mEftId;
		// Copied directly together with mType and mTiming, so the copy goes through the condition
		// checks exactly when the original would.
		buff.mConditionCheck = mConditionCheck;
		buff.mParamFlag = mParamFlag;
		// The slots are copied one by one into the copy's own arrays, so changing a slot on one
		// buff later does not affect the other.
		buff.mCond[0] = mCond[0];
		buff.mCond[1] = mCond[1];
		buff.mCond[2] = mCond[2];
		buff.mCondParam[0] = mCondParam[0];
		buff.mCondParam[1] = mCondParam[1];
		buff.mCondParam[2] = mCondParam[2];
		buff.isPlayerSide = isPlayerSide;
		return buff;
	}

	//! 効果ターンの更新（falseで効果切れ）
	public bool UpdateBuffTimer(AppCharacter chr)
	{
		// Only the final count check changes this; every earlier exit returns a fixed value.
		bool alive = true;
		// INFINITY buffs never expire through this counter.
		if (mTiming == eBuffTiming.INFINITY)
		{
			return true;
		}
		// For passive skills (PASSIVE_CHECK covers PASSIVE_SKILL 8 and SPECIAL_SKILL 128),
		// event-driven timings and buffs with no count timing are kept without counting down.
		if (Utility.tstFLAG(mParamFlag, ParamFlag.PASSIVE_CHECK))
		{
			// This covers BEGIN_WAVE and the event-driven take, hit, attack, wall-hit, skill-use
			// and team-death timings, so a passive buff with one of them never loses a count.
			if (IsCheckNotPassiveCountDown)
			{
				return true;
			}
			if (mCountTiming == eCountTiming.INVALID)
			{
				return true;
			}
		}
		// Hit, attack and gimmick timings are one-shot. They end at the next tick unless
		// IsCheckNoRemoveHit_EffectiveType keeps them.
		if (IsCheckHitTiming || IsCheckHitAttackTiming || IsCheckHitGimmickTiming)
		{
			// IsCheckNoRemoveHit_EffectiveType is true whenever IsCheckHitTiming or
			// IsCheckHitAttackTiming is, so only the BREAK_GIMMICK and HIT_GIMMICK timings take
			// this false return. Hit and attack buffs continue to the counting below.
			if (!IsCheckNoRemoveHit_EffectiveType)
			{
				return false;
			}
		}
		// INVALID and WAVE_END count timings are not reduced here, so such buffs last until some
		// other code removes them.
		if (mCountTiming == eCountTiming.INVALID)
		{
			return true;
		}
		if (mCountTiming == eCountTiming.WAVE_END)
		{
			return true;
		}

		// The turn owner and attacking side are read from the BattleSystem singleton at call time,
		// so this has to run while that state still describes the turn being counted.
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		// The character whose turn it is always loses one count, whatever the count timing.
		if (battle.TurnStartChr == chr)
		{
			mCount--;
		}
		else if (battle.IsPlayerAtk && chr.tag == "Players" || !battle.IsPlayerAtk && chr.tag == "Enemys")
		{
			// Reached when chr's side is attacking but it is not chr's own turn. The && binds
			// tighter than ||, so the test reads as player attack with a Players tag, or enemy
			// attack with an Enemys tag. ALL_TURN and PARTY_TURN counts drop here; MY_TURN counts
			// do not.
			if (mCountTiming != eCountTiming.MY_TURN)
			{
				mCount--;
			}
		}
		else if (mCountTiming == eCountTiming.ALL_TURN)
		{
			// Reached when the other side is attacking, or when chr carries neither tag. Only
			// ALL_TURN counts drop here. Example: a PARTY_TURN buff with count 2 ends after two
			// calls during its own side's turns, and calls during enemy turns leave it at 2.
			mCount--;
		}

		// Uses <= 0 so that a buff created with count 0 or a negative count also ends here, unless
		// one of the earlier returns has already kept it.
		if (mCount <= 0)
		{
			alive = false;
		}
		return alive;
	}

	public void UpdateBuffAplly(AppCharacter chr)
	{
	}

	public bool IsCheckBuffTiming(eBuffTiming timing)
	{
		return mTiming == timing;
	}

	public bool IsCheckTypeLifeChangeBuff
	{
		get { return mType == eEffectiveType.LIFE_UP || mType == eEffectiveType.LIFE_DOWN; }
	}

	public bool IsCheckParamUseBuff
	{
		get { return checkParamUseBuff(mType); }
	}

	//! パラメータを使う効果か
	public static bool checkParamUseBuff(eEffectiveType type)
	{
		// A type missing from this list, INVALID included, returns false.
		switch (type)
		{
			case eEffectiveType.ATK_UP:
			case eEffectiveType.ATK_DOWN:
			case eEffectiveType.SPD_UP:
			case eEffectiveType.SPD_DOWN:
			case eEffectiveType.DAMAGE_CUT:
			case eEffectiveType.DAMAGE_UP:
			case eEffectiveType.GUARD_WEAPON:
			case eEffectiveType.KNOCK_UP:
			case eEffectiveType.KNOCK_DOWN:
			case eEffectiveType.SLOW_ADD:
			case eEffectiveType.QUICK:
			case eEffectiveType.RELOAD_CUT:
			case eEffectiveType.RELOAD_ADD:
			case eEffectiveType.GHL_AST_UP:
			case eEffectiveType.INV_AST_UP:
			case eEffectiveType.AREA_UP:
			case eEffectiveType.AREA_DOWN:
			case eEffectiveType.LIFE_UP:
			case eEffectiveType.LIFE_DOWN:
			case eEffectiveType.VITALITY:
			case eEffectiveType.EXTEND_FORCE:
			case eEffectiveType.CCG_ATTACK:
			case eEffectiveType.SLIP_DAMAGE:
			case eEffectiveType.REGENE_HEAL:
			case eEffectiveType.DMG_CUT_COND:
			case eEffectiveType.DMG_UP_COND:
			case eEffectiveType.BOX_BREAK_UP:
			case eEffectiveType.KNOCK_DOWN_2:
			case eEffectiveType.EXTEND_DOWN:
			case eEffectiveType.WALLATK_RNGUP:
			case eEffectiveType.WALLATK_RNGDOWN:
			case eEffectiveType.HEAL_POWERUP:
			case eEffectiveType.REGENE_UP:
			case eEffectiveType.SKILL_AREACNG:
			case eEffectiveType.RELOAD_ABSORB:
			case eEffectiveType.RCGAUGE_UP:
			case eEffectiveType.RCGAUGE_DOWN:
			case eEffectiveType.PROTECT_BUFF:
			case eEffectiveType.KNOCKRATE_CHG:
			case eEffectiveType.ELEMENT_CHANGE:
				return true;
			default:
				return false;
		}
	}

	public bool IsCheckEffectiveCondition
	{
		get { return checkEffectiveCondition(mType, mTiming); }
	}

	//! 条件付きの効果か
	public static bool checkEffectiveCondition(eEffectiveType type, eBuffTiming timing)
	{
		// The two conditional damage types count as conditional under any timing. Every other type
		// depends only on whether the timing is one of the cases below.
		if (type == eEffectiveType.DMG_CUT_COND || type == eEffectiveType.DMG_UP_COND)
		{
			return true;
		}
		// Only timings with COND in their names are listed. A buff with a plain timing such as
		// HIT_ENEMY or MY_TURN skips its slots in checkCondition unless setCondition has turned
		// mConditionCheck on.
		switch (timing)
		{
			case eBuffTiming.HIT_ENEMY_COND:
			case eBuffTiming.HIT_PLAYER_COND:
			case eBuffTiming.FIRST_HIT_ENEMY_COND:
			case eBuffTiming.FIRST_HIT_PLAYER_COND:
			case eBuffTiming.TAKE_COND_ENEMY:
			case eBuffTiming.TAKE_COND_PLAYER:
			case eBuffTiming.TAKE_COND_MYSELF:
			case eBuffTiming.TAKE_COND_EMATK:
			case eBuffTiming.TAKE_COND_PLATK:
			case eBuffTiming.FIRST_TAKE_COND_ENEMY:
			case eBuffTiming.FIRST_TAKE_COND_PLAYER:
			case eBuffTiming.FIRST_TAKE_COND_MYSELF:
			case eBuffTiming.FIRST_TAKE_COND_EMATK:
			case eBuffTiming.FIRST_TAKE_COND_PLATK:
			case eBuffTiming.ATK_ENEMY_COND:
			case eBuffTiming.ATK_PLAYER_COND:
			case eBuffTiming.ATK_MYSELF_COND:
			case eBuffTiming.FIRST_ATK_ENEMY_COND:
			case eBuffTiming.FIRST_ATK_PLAYER_COND:
			case eBuffTiming.FIRST_ATK_MYSELF_COND:
			case eBuffTiming.GHOUL_ASSIST_COND:
			case eBuffTiming.FIRST_GHOUL_ASSIST_COND:
			case eBuffTiming.INV_ASSIST_COND:
			case eBuffTiming.FIRST_INV_ASSIST_COND:
			case eBuffTiming.INV_ASSIST_MYSELF_COND:
			case eBuffTiming.FIRST_INV_ASSIST_MYSELF_COND:
			case eBuffTiming.PLAYER_COND_TOUCH_MYSELF:
			case eBuffTiming.FIRST_PLAYER_COND_TOUCH_MYSELF:
			case eBuffTiming.PLAYER_COND_ASSIST_MYSELF:
			case eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF:
			case eBuffTiming.PLAYER_COND_TOUCH_PLAYER:
			case eBuffTiming.FIRST_PLAYER_COND_TOUCH_PLAYER:
			case eBuffTiming.ENEMY_TEAM_COND_DEAD:
			case eBuffTiming.PLAYER_TEAM_COND_DEAD:
			case eBuffTiming.MYSELF_COND_TAKE_PLAYER:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_PLAYER:
			case eBuffTiming.MYSELF_COND_TAKE_PLAYER_COND:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_PLAYER_COND:
			case eBuffTiming.MYSELF_COND_TAKE_ENEMY:
			case eBuffTiming.MYSELF_COND_TAKE_ENEMY_GHL:
			case eBuffTiming.MYSELF_COND_TAKE_ENEMY_INV:
			case eBuffTiming.MYSELF_COND_TAKE_ENEMY_COND:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY_GHL:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY_INV:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY_COND:
			case eBuffTiming.ENEMY_GHL_TAKE_MYSELF_COND:
			case eBuffTiming.ENEMY_INV_TAKE_MYSELF_COND:
			case eBuffTiming.ENEMY_COND_TAKE_MYSELF_COND:
			case eBuffTiming.PLAYER_COND_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_GHL_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_INV_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_COND_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_PARTY_COND_TAKE_MYSELF_COND:
			case eBuffTiming.MYSELF_COND_ATK_ENEMY:
			case eBuffTiming.MYSELF_COND_ATK_PLAYER:
			case eBuffTiming.MYSELF_COND_ATK_ENEMY_GHL:
			case eBuffTiming.MYSELF_COND_ATK_ENEMY_INV:
			case eBuffTiming.MYSELF_COND_ATK_ENEMY_COND:
			case eBuffTiming.MYSELF_COND_ATK_PLAYER_GHL:
			case eBuffTiming.MYSELF_COND_ATK_PLAYER_INV:
			case eBuffTiming.MYSELF_COND_ATK_PLAYER_COND:
			case eBuffTiming.ENEMY_COND_ATK_MYSELF:
			case eBuffTiming.ENEMY_ATK_MYSELF_COND:
			case eBuffTiming.ENEMY_GHL_ATK_MYSELF_COND:
			case eBuffTiming.ENEMY_INV_ATK_MYSELF_COND:
			case eBuffTiming.ENEMY_COND_ATK_MYSELF_COND:
			case eBuffTiming.PLAYER_COND_ATK_MYSELF:
			case eBuffTiming.PLAYER_GHL_ATK_MYSELF_COND:
			case eBuffTiming.PLAYER_INV_ATK_MYSELF_COND:
			case eBuffTiming.PLAYER_COND_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_ENEMY:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_PLAYER:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_ENEMY_GHL:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_ENEMY_INV:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_ENEMY_COND:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_PLAYER_GHL:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_PLAYER_INV:
			case eBuffTiming.FIRST_MYSELF_COND_ATK_PLAYER_COND:
			case eBuffTiming.FIRST_ENEMY_COND_ATK_MYSELF:
			case eBuffTiming.FIRST_ENEMY_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_GHL_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_INV_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_COND_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_PLAYER_COND_ATK_MYSELF:
			case eBuffTiming.FIRST_PLAYER_GHL_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_PLAYER_INV_ATK_MYSELF_COND:
			case eBuffTiming.FIRST_PLAYER_COND_ATK_MYSELF_COND:
			case eBuffTiming.MYSELF_COND_ASSIST_PLAYER:
			case eBuffTiming.MYSELF_COND_ASSIST_PLAYER_GHL:
			case eBuffTiming.MYSELF_COND_ASSIST_PLAYER_INV:
			case eBuffTiming.MYSELF_COND_ASSIST_PLAYER_COND:
			case eBuffTiming.PLAYER_COND_ASSIST_MYSELF_COND:
			case eBuffTiming.FIRST_MYSELF_COND_ASSIST_PLAYER:
			case eBuffTiming.FIRST_MYSELF_COND_ASSIST_PLAYER_GHL:
			case eBuffTiming.FIRST_MYSELF_COND_ASSIST_PLAYER_INV:
			case eBuffTiming.FIRST_MYSELF_COND_ASSIST_PLAYER_COND:
			case eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF_COND:
				return true;
			default:
				return false;
		}
	}

	public bool StatusSpriteUseTiming
	{
		get
		{
			// Extends IsCheckTurnApplyTiming with END_TURN, END_BUFF and SKILL_USE_END_TURN. Hit,
			// attack, take and other event timings return false.
			return IsCheckTurnApplyTiming
				|| IsCheckBuffTiming(eBuffTiming.END_TURN)
				|| IsCheckBuffTiming(eBuffTiming.END_BUFF)
				|| IsCheckBuffTiming(eBuffTiming.SKILL_USE_END_TURN);
		}
	}

	public bool IsCheckTurnApplyTiming
	{
		get
		{
			// The only predicate here that includes INSTANTLY. BEGIN_WAVE also counts here, unlike
			// in IsCheckAttackCalcTiming and IsCheckDamageCutTiming.
			return IsCheckBuffTiming(eBuffTiming.INFINITY)
				|| IsCheckBuffTiming(eBuffTiming.INSTANTLY)
				|| IsCheckBuffTiming(eBuffTiming.BEGIN_TURN)
				|| IsCheckBuffTiming(eBuffTiming.MY_TURN)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TURN)
				|| IsCheckBuffTiming(eBuffTiming.BEGIN_WAVE);
		}
	}

	public bool IsCheckAttackCalcTiming
	{
		get
		{
			// The same four timings as IsCheckDamageCutTiming and as the four branches of
			// IsApplyTiming. A buff accepted here still needs IsApplyTiming to tell whether a
			// MY_TURN or PLAYER_TURN buff is active right now.
			return IsCheckBuffTiming(eBuffTiming.BEGIN_TURN)
				|| IsCheckBuffTiming(eBuffTiming.INFINITY)
				|| IsCheckBuffTiming(eBuffTiming.MY_TURN)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TURN);
		}
	}

	/// <summary>
	/// Decides whether a turn-based buff is active for atkChr right now. BEGIN_TURN and INFINITY
	/// are always active. MY_TURN is active only on atkChr's own turn. PLAYER_TURN is active
	/// whenever the current turn belongs to atkChr's side, compared by tag.
	/// </summary>
	public bool IsApplyTiming(AppCharacter atkChr)
	{
		if (IsCheckBuffTiming(eBuffTiming.BEGIN_TURN))
		{
			return true;
		}
		if (IsCheckBuffTiming(eBuffTiming.INFINITY))
		{
			return true;
		}
		if (IsCheckBuffTiming(eBuffTiming.MY_TURN) && SystemBase<BattleSystem>.Instance.TurnStartChr.Equals(atkChr))
		{
			return true;
		}
		// Tags are compared as strings, so a PLAYER_TURN buff on a player is active during the
		// turn of any character tagged Players, not only its own.
		if (IsCheckBuffTiming(eBuffTiming.PLAYER_TURN) && SystemBase<BattleSystem>.Instance.TurnStartChr.tag == atkChr.tag)
		{
			return true;
		}
		// Any other timing, END_TURN and every hit, attack and take timing included, is never
		// active by this test.
		return false;
	}

	public bool IsCheckAttackTiming
	{
		get
		{
			// Turn-based timings plus the enemy-directed hit and attack timings. Player-directed
			// ones such as HIT_PLAYER or ATK_PLAYER are not listed, and FIRST_ATK_MYSELF is listed
			// while ATK_MYSELF is not.
			switch (mTiming)
			{
				case eBuffTiming.BEGIN_TURN:
				case eBuffTiming.FIRST_HIT_ENEMY:
				case eBuffTiming.HIT_ENEMY:
				case eBuffTiming.FIRST_HIT_ENEMY_GHOUL:
				case eBuffTiming.FIRST_HIT_ENEMY_INV:
				case eBuffTiming.HIT_ENEMY_GHOUL:
				case eBuffTiming.HIT_ENEMY_INV:
				case eBuffTiming.HIT_ENEMY_COND:
				case eBuffTiming.FIRST_HIT_ENEMY_COND:
				case eBuffTiming.ATK_ENEMY:
				case eBuffTiming.ATK_ENEMY_GHL:
				case eBuffTiming.ATK_ENEMY_INV:
				case eBuffTiming.ATK_ENEMY_COND:
				case eBuffTiming.FIRST_ATK_ENEMY:
				case eBuffTiming.FIRST_ATK_ENEMY_GHL:
				case eBuffTiming.FIRST_ATK_ENEMY_INV:
				case eBuffTiming.FIRST_ATK_MYSELF:
				case eBuffTiming.FIRST_ATK_ENEMY_COND:
				case eBuffTiming.INFINITY:
				case eBuffTiming.MY_TURN:
				case eBuffTiming.PLAYER_TURN:
					return true;
				default:
					return false;
			}
		}
	}

	public bool IsCheckDamageCutTiming
	{
		get
		{
			return IsCheckBuffTiming(eBuffTiming.INFINITY)
				|| IsCheckBuffTiming(eBuffTiming.BEGIN_TURN)
				|| IsCheckBuffTiming(eBuffTiming.MY_TURN)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TURN);
		}
	}

	//! ヒット対象が条件に合うか
	public bool IsCheckTargetHitCond(AppCharacter target, AppCharacter atkchr)
	{
		// A null target always passes.
		if (target != null)
		{
			// Only the four hit *_COND timings use the configured conditions here, with target as
			// the character checked and atkchr as the attacker.
			if (IsCheckBuffTiming(eBuffTiming.HIT_ENEMY_COND)
				|| IsCheckBuffTiming(eBuffTiming.HIT_PLAYER_COND)
				|| IsCheckBuffTiming(eBuffTiming.FIRST_HIT_ENEMY_COND)
				|| IsCheckBuffTiming(eBuffTiming.FIRST_HIT_PLAYER_COND))
			{
				return checkCondition(target, atkchr, false, false);
			}
			// A hybrid target passes every race-specific hit timing, whether it asks for ghouls or
			// for the other race.
			if (target.RaceType == ChrDefine.eRace.HYBRID)
			{
				return true;
			}
			bool isGhoul = target.RaceType == ChrDefine.eRace.GHOUL;
			// Timings without a race or condition part, such as plain HIT_ENEMY, fall out of this
			// switch and pass.
			switch (mTiming)
			{
				case eBuffTiming.FIRST_HIT_ENEMY_GHOUL:
				case eBuffTiming.FIRST_HIT_PLAYER_GHOUL:
				case eBuffTiming.HIT_ENEMY_GHOUL:
				case eBuffTiming.HIT_PLAYER_GHOUL:
					return isGhoul;
				case eBuffTiming.FIRST_HIT_ENEMY_INV:
				case eBuffTiming.FIRST_HIT_PLAYER_INV:
				case eBuffTiming.HIT_ENEMY_INV:
				case eBuffTiming.HIT_PLAYER_INV:
					return !isGhoul;
			}
		}
		return true;
	}

	//! 攻撃対象が条件に合うか
	public bool IsCheckTargetHitAttackCond(AppCharacter target, AppCharacter atkchr)
	{
		// Same structure as IsCheckTargetHitCond, applied to the attack timings: a null target
		// passes, the four ATK *_COND timings use checkCondition, and hybrids pass every
		// race-specific timing.
		if (target != null)
		{
			if (IsCheckBuffTiming(eBuffTiming.ATK_ENEMY_COND)
				|| IsCheckBuffTiming(eBuffTiming.ATK_PLAYER_COND)
				|| IsCheckBuffTiming(eBuffTiming.FIRST_ATK_ENEMY_COND)
				|| IsCheckBuffTiming(eBuffTiming.FIRST_ATK_PLAYER_COND))
			{
				return checkCondition(target, atkchr, false, false);
			}
			if (target.RaceType == ChrDefine.eRace.HYBRID)
			{
				return true;
			}
			bool isGhoul = target.RaceType == ChrDefine.eRace.GHOUL;
			// Plain attack timings such as ATK_ENEMY are not listed and pass.
			switch (mTiming)
			{
				case eBuffTiming.FIRST_ATK_ENEMY_GHL:
				case eBuffTiming.FIRST_ATK_PLAYER_GHL:
				case eBuffTiming.ATK_ENEMY_GHL:
				case eBuffTiming.ATK_PLAYER_GHL:
					return isGhoul;
				case eBuffTiming.FIRST_ATK_ENEMY_INV:
				case eBuffTiming.FIRST_ATK_PLAYER_INV:
				case eBuffTiming.ATK_ENEMY_INV:
				case eBuffTiming.ATK_PLAYER_INV:
					return !isGhoul;
			}
		}
		return true;
	}

	/// <summary>
	/// True for every "FIRST_" variant of assist, hit, attack, take and touch timings.
	/// </summary>
	public static bool checkFirstTiming(eBuffTiming timing)
	{
		// The assist timings have no dedicated first-timing helper, so their FIRST_ variants are
		// listed here before the helpers are asked. FIRST_PLAYER_COND_ASSIST_MYSELF is covered by
		// checkFirstTouch.
		switch (timing)
		{
			case eBuffTiming.FIRST_GHOUL_ASSIST:
			case eBuffTiming.FIRST_GHOUL_ASSIST_COND:
			case eBuffTiming.FIRST_INV_ASSIST:
			case eBuffTiming.FIRST_INV_ASSIST_COND:
			case eBuffTiming.FIRST_INV_ASSIST_MYSELF:
			case eBuffTiming.FIRST_INV_ASSIST_MYSELF_COND:
				return true;
		}
		return checkFirstHitTiming(timing)
			|| checkFirstHitAttackTiming(timing)
			|| checkFirstTakeAttack(timing)
			|| checkFirstTouch(timing);
	}

	public bool IsCheckFirstTiming
	{
		get { return checkFirstTiming(mTiming); }
	}

	public bool IsCheckHitTiming
	{
		get
		{
			// All FIRST_HIT_* timings count, so this is a superset of IsCheckFirstHitTiming.
			if (IsCheckFirstHitTiming)
			{
				return true;
			}
			// HIT_WALL and the gimmick timings are not hit timings for this property.
			switch (mTiming)
			{
				case eBuffTiming.HIT_ENEMY:
				case eBuffTiming.HIT_PLAYER:
				case eBuffTiming.HIT_MYSELF:
				case eBuffTiming.HIT_ENEMY_TO_MYSELF:
				case eBuffTiming.HIT_PARTY_TO_MYSELF:
				case eBuffTiming.HIT_ENEMY_GHOUL:
				case eBuffTiming.HIT_ENEMY_INV:
				case eBuffTiming.HIT_PLAYER_GHOUL:
				case eBuffTiming.HIT_PLAYER_INV:
				case eBuffTiming.HIT_ENEMY_COND:
				case eBuffTiming.HIT_PLAYER_COND:
				case eBuffTiming.COUNT_HIT_ENEMY_TO_MYSELF:
					return true;
				default:
					return false;
			}
		}
	}

	public bool IsCheckFirstHitTiming
	{
		get { return checkFirstHitTiming(mTiming); }
	}

	public static bool checkFirstHitTiming(eBuffTiming timing)
	{
		switch (timing)
		{
			case eBuffTiming.FIRST_HIT_ENEMY:
			case eBuffTiming.FIRST_HIT_PLAYER:
			case eBuffTiming.FIRST_HIT_MYSELF:
			case eBuffTiming.FIRST_HIT_ENEMY_TO_MYSELF:
			case eBuffTiming.FIRST_HIT_PARTY_TO_MYSELF:
			case eBuffTiming.FIRST_HIT_ENEMY_GHOUL:
			case eBuffTiming.FIRST_HIT_ENEMY_INV:
			case eBuffTiming.FIRST_HIT_PLAYER_GHOUL:
			case eBuffTiming.FIRST_HIT_PLAYER_INV:
			case eBuffTiming.FIRST_HIT_ENEMY_COND:
			case eBuffTiming.FIRST_HIT_PLAYER_COND:
				return true;
			default:
				return false;
		}
	}

	public bool IsCheckNoRemoveHit_EffectiveType
	{
		// Reads only mTiming, not mType. It is true exactly for the hit and attack timings, which
		// is why UpdateBuffTimer keeps those buffs and counts them down instead of ending them.
		get { return IsCheckHitTiming || IsCheckHitAttackTiming; }
	}

	public bool IsCheckHitAttackTiming
	{
		get { return checkHitAttackTiming(mTiming); }
	}

	public static bool checkHitAttackTiming(eBuffTiming timing)
	{
		// The FIRST_ATK_* set is checked first, so this covers both the first and the repeated
		// attack timings.
		if (checkFirstHitAttackTiming(timing))
		{
			return true;
		}
		switch (timing)
		{
			case eBuffTiming.ATK_ENEMY:
			case eBuffTiming.ATK_ENEMY_GHL:
			case eBuffTiming.ATK_ENEMY_INV:
			case eBuffTiming.ATK_PLAYER:
			case eBuffTiming.ATK_PLAYER_GHL:
			case eBuffTiming.ATK_PLAYER_INV:
			case eBuffTiming.ATK_MYSELF:
			case eBuffTiming.ATK_ENEMY_COND:
			case eBuffTiming.ATK_PLAYER_COND:
			case eBuffTiming.ATK_MYSELF_COND:
				return true;
			default:
				return false;
		}
	}

	public bool IsCheckFirstHitAttackTiming
	{
		get { return checkFirstHitAttackTiming(mTiming); }
	}

	public static bool checkFirstHitAttackTiming(eBuffTiming timing)
	{
		switch (timing)
		{
			case eBuffTiming.FIRST_ATK_ENEMY:
			case eBuffTiming.FIRST_ATK_ENEMY_GHL:
			case eBuffTiming.FIRST_ATK_ENEMY_INV:
			case eBuffTiming.FIRST_ATK_PLAYER:
			case eBuffTiming.FIRST_ATK_PLAYER_GHL:
			case eBuffTiming.FIRST_ATK_PLAYER_INV:
			case eBuffTiming.FIRST_ATK_MYSELF:
			case eBuffTiming.FIRST_ATK_ENEMY_COND:
			case eBuffTiming.FIRST_ATK_PLAYER_COND:
			case eBuffTiming.FIRST_ATK_MYSELF_COND:
				return true;
			default:
				return false;
		}
	}

	public bool IsCheckHitGimmickTiming
	{
		get { return checkHitGimmickTiming(mTiming); }
	}

	public static bool checkHitGimmickTiming(eBuffTiming timing)
	{
		// These two are the only timings that make UpdateBuffTimer end a buff through its hit
		// branch.
		return timing == eBuffTiming.BREAK_GIMMICK || timing == eBuffTiming.HIT_GIMMICK;
	}

	public bool IsCheckAssistTiming
	{
		get { return checkAssistTiming(mTiming); }
	}

	public static bool checkAssistTiming(eBuffTiming timing)
	{
		// PLAYER_COND_ASSIST_MYSELF and its FIRST_ variant are also touch timings in checkTouch
		// and checkFirstTouch, so one buff can answer true to both checks.
		switch (timing)
		{
			case eBuffTiming.GHOUL_ASSIST:
			case eBuffTiming.GHOUL_ASSIST_COND:
			case eBuffTiming.FIRST_GHOUL_ASSIST:
			case eBuffTiming.FIRST_GHOUL_ASSIST_COND:
			case eBuffTiming.INV_ASSIST:
			case eBuffTiming.INV_ASSIST_COND:
			case eBuffTiming.FIRST_INV_ASSIST:
			case eBuffTiming.FIRST_INV_ASSIST_COND:
			case eBuffTiming.INV_ASSIST_MYSELF:
			case eBuffTiming.INV_ASSIST_MYSELF_COND:
			case eBuffTiming.FIRST_INV_ASSIST_MYSELF:
			case eBuffTiming.FIRST_INV_ASSIST_MYSELF_COND:
			case eBuffTiming.PLAYER_COND_ASSIST_MYSELF:
			case eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF:
				return true;
			default:
				return false;
		}
	}

	public bool IsCheckCondOnAdd
	{
		get
		{
			// Turn and wave timings plus END_TURN. Compared with IsCheckTakeTiming, this also
			// includes INFINITY, BEGIN_WAVE and END_TURN.
			return IsCheckBuffTiming(eBuffTiming.INFINITY)
				|| IsCheckBuffTiming(eBuffTiming.MY_TURN)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TURN)
				|| IsCheckBuffTiming(eBuffTiming.BEGIN_WAVE)
				|| IsCheckBuffTiming(eBuffTiming.BEGIN_TURN)
				|| IsCheckBuffTiming(eBuffTiming.END_TURN);
		}
	}

	public bool IsCheckTakeTiming
	{
		get
		{
			return IsCheckBuffTiming(eBuffTiming.MY_TURN)
				|| IsCheckBuffTiming(eBuffTiming.BEGIN_TURN)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TURN);
		}
	}

	public bool IsCheckTakeAtk
	{
		get
		{
			// Every non-first take timing, conditional or not, plus the race-specific enemy take
			// timings.
			switch (mTiming)
			{
				case eBuffTiming.TAKE_ENEMY:
				case eBuffTiming.TAKE_PLAYER:
				case eBuffTiming.TAKE_MYSELF:
				case eBuffTiming.TAKE_EMATK_MYSELF:
				case eBuffTiming.TAKE_PLATK_MYSELF:
				case eBuffTiming.TAKE_COND_ENEMY:
				case eBuffTiming.TAKE_COND_PLAYER:
				case eBuffTiming.TAKE_COND_MYSELF:
				case eBuffTiming.TAKE_COND_EMATK:
				case eBuffTiming.TAKE_COND_PLATK:
				case eBuffTiming.PLAYER_TAKE_MYSELF_COND:
				case eBuffTiming.ENEMY_TAKE_MYSELF_COND:
				case eBuffTiming.MYSELF_COND_TAKE_PLAYER:
				case eBuffTiming.MYSELF_COND_TAKE_PLAYER_COND:
				case eBuffTiming.MYSELF_COND_TAKE_ENEMY:
				case eBuffTiming.MYSELF_COND_TAKE_ENEMY_GHL:
				case eBuffTiming.MYSELF_COND_TAKE_ENEMY_INV:
				case eBuffTiming.MYSELF_COND_TAKE_ENEMY_COND:
				case eBuffTiming.ENEMY_GHL_TAKE_MYSELF:
				case eBuffTiming.ENEMY_INV_TAKE_MYSELF:
				case eBuffTiming.ENEMY_GHL_TAKE_MYSELF_COND:
				case eBuffTiming.ENEMY_INV_TAKE_MYSELF_COND:
				case eBuffTiming.ENEMY_COND_TAKE_MYSELF_COND:
				case eBuffTiming.PLAYER_COND_TAKE_MYSELF_COND:
				case eBuffTiming.ENEMY_GHL_TAKE_ENEMY_GHL:
				case eBuffTiming.ENEMY_INV_TAKE_ENEMY_INV:
					return true;
			}
			// The FIRST_ variants are picked up here, so the property covers both the first and
			// the repeated take timings.
			return IsCheckFirstTakeAtk;
		}
	}

	public bool IsCheckFirstTakeAtk
	{
		get { return checkFirstTakeAttack(mTiming); }
	}

	public static bool checkFirstTakeAttack(eBuffTiming timing)
	{
		switch (timing)
		{
			case eBuffTiming.FIRST_TAKE_ENEMY:
			case eBuffTiming.FIRST_TAKE_PLAYER:
			case eBuffTiming.FIRST_TAKE_MYSELF:
			case eBuffTiming.FIRST_TAKE_EMATK_MYSELF:
			case eBuffTiming.FIRST_TAKE_PLATK_MYSELF:
			case eBuffTiming.FIRST_TAKE_COND_ENEMY:
			case eBuffTiming.FIRST_TAKE_COND_PLAYER:
			case eBuffTiming.FIRST_TAKE_COND_MYSELF:
			case eBuffTiming.FIRST_TAKE_COND_EMATK:
			case eBuffTiming.FIRST_TAKE_COND_PLATK:
			case eBuffTiming.FIRST_PLAYER_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_PLAYER:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_PLAYER_COND:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY_GHL:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY_INV:
			case eBuffTiming.FIRST_MYSELF_COND_TAKE_ENEMY_COND:
			case eBuffTiming.FIRST_ENEMY_GHL_TAKE_MYSELF:
			case eBuffTiming.FIRST_ENEMY_INV_TAKE_MYSELF:
			case eBuffTiming.FIRST_ENEMY_GHL_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_INV_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_COND_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_PARTY_COND_TAKE_MYSELF_COND:
			case eBuffTiming.FIRST_ENEMY_GHL_TAKE_ENEMY_GHL:
			case eBuffTiming.FIRST_ENEMY_INV_TAKE_ENEMY_INV:
				return true;
			default:
				return false;
		}
	}

	public bool IsCheckTouch
	{
		get { return checkTouch(mTiming); }
	}

	public static bool checkTouch(eBuffTiming timing)
	{
		// PLAYER_TOUCH_PLAYER and PLAYER_COND_TOUCH_PLAYER are not in this set; only the timings
		// ending in MYSELF are.
		return timing == eBuffTiming.PLAYER_TOUCH_MYSELF
			|| timing == eBuffTiming.PLAYER_COND_TOUCH_MYSELF
			|| timing == eBuffTiming.PLAYER_COND_ASSIST_MYSELF;
	}

	public bool IsFirstCheckTouch
	{
		get { return checkFirstTouch(mTiming); }
	}

	public static bool checkFirstTouch(eBuffTiming timing)
	{
		return timing == eBuffTiming.FIRST_PLAYER_TOUCH_MYSELF
			|| timing == eBuffTiming.FIRST_PLAYER_COND_TOUCH_MYSELF
			|| timing == eBuffTiming.FIRST_PLAYER_COND_ASSIST_MYSELF;
	}

	//! パッシブでもカウントダウンしないタイミングか
	public bool IsCheckNotPassiveCountDown
	{
		get
		{
			// UpdateBuffTimer returns true early for these when the buff is passive, so their
			// counts are never reduced there.
			return IsCheckBuffTiming(eBuffTiming.BEGIN_WAVE)
				|| IsCheckTakeAtk
				|| IsCheckBuffTiming(eBuffTiming.SKILL_USE_END_TURN)
				|| IsCheckHitTiming
				|| IsCheckHitAttackTiming
				|| IsCheckBuffTiming(eBuffTiming.HIT_WALL)
				|| IsCheckBuffTiming(eBuffTiming.USED_ENEMY_SKILL)
				|| IsCheckBuffTiming(eBuffTiming.USED_PLAYER_SKILL)
				|| IsCheckBuffTiming(eBuffTiming.ENEMY_TEAM_DEAD)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TEAM_DEAD)
				|| IsCheckBuffTiming(eBuffTiming.ENEMY_TEAM_COND_DEAD)
				|| IsCheckBuffTiming(eBuffTiming.PLAYER_TEAM_COND_DEAD);
		}
	}

	//! デバフか（出血によるものは除く）
	public bool isDebuff
	{
		get
		{
			// Membership in mDebuff decides first. DAMAGE_UP and HATE_ADD count as debuffs;
			// DAMAGE_CUT does not.
			if (!mDebuff.Contains(mType))
			{
				return false;
			}
			// Contains is a substring test, so any mName that includes a bleed name is also left
			// out. The bleed helpers make SPD_DOWN and SLIP_DAMAGE buffs, both in mDebuff, so
			// without these two tests they would count as debuffs.
			if (mName.Contains(mBuffNameList[BuffName.BleedState_SpeedDown]))
			{
				return false;
			}
			if (mName.Contains(mBuffNameList[BuffName.BleedState_Damage]))
			{
				return false;
			}
			return true;
		}
	}

	public bool isProtectBuff
	{
		// The flag on and off types and ATTACK_CHANGE are protected; the PROTECT_BUFF type itself
		// is not in the list.
		get { return mProtectBuff.Contains(mType); }
	}

	public bool isQuinxCheckBuff
	{
		get { return mQuinxCheckBuff.Contains(mType); }
	}

	/// <summary>
	/// Lists the conditions whose outcome can change during battle, such as HP, counts, position or
	/// flags, as opposed to fixed traits.
	/// </summary>
	public static bool IsCheckWatchingBuff(ChrDefine.eCondition cond)
	{
		// NUMBER_OF_PLAYER and similar group conditions appear both here and in
		// IsCheckConbineCond. Fixed traits such as GROUP, NAME, RARE and the race conditions are
		// absent and return false.
		switch (cond)
		{
			case ChrDefine.eCondition.NUMBER_OF_CHR:
			case ChrDefine.eCondition.FINE_QUINQUE:
			case ChrDefine.eCondition.NUM_OF_QUINQUE:
			case ChrDefine.eCondition.HPDOWNRATE_DOWN:
			case ChrDefine.eCondition.HPDOWNRATE_UP:
			case ChrDefine.eCondition.HP_DOWN:
			case ChrDefine.eCondition.HP_UP:
			case ChrDefine.eCondition.FINISHING_BROW:
			case ChrDefine.eCondition.BOSS:
			case ChrDefine.eCondition.ONEMORE:
			case ChrDefine.eCondition.BITE_COUNT:
			case ChrDefine.eCondition.COOP_COUNT:
			case ChrDefine.eCondition.BREAK_QUINQUE:
			case ChrDefine.eCondition.BACK_ATTACK:
			case ChrDefine.eCondition.WALL_ATTACK:
			case ChrDefine.eCondition.HIT_COUNT_OVER:
			case ChrDefine.eCondition.HIT_COUNT_UNDER:
			case ChrDefine.eCondition.NUM_OF_HITCOUNT:
			case ChrDefine.eCondition.EXTEND:
			case ChrDefine.eCondition.OVER_EXTEND:
			case ChrDefine.eCondition.UNDER_EXTEND:
			case ChrDefine.eCondition.DAMAGE_BUTT:
			case ChrDefine.eCondition.DAMAGE:
			case ChrDefine.eCondition.CONFUSE:
			case ChrDefine.eCondition.BLEED:
			case ChrDefine.eCondition.BOSS_SKILLREADY:
			case ChrDefine.eCondition.BUFF_ON:
			case ChrDefine.eCondition.NUMPER_OF_HPDOWN:
			case ChrDefine.eCondition.NUMPER_OF_DAMAGE:
			case ChrDefine.eCondition.TURN_OVER:
			case ChrDefine.eCondition.ASSIST_ATTACK:
			case ChrDefine.eCondition.OVER_SPEED:
			case ChrDefine.eCondition.UNDER_SPEED:
			case ChrDefine.eCondition.NUMBER_OF_PLAYER:
			case ChrDefine.eCondition.NUMBER_OF_ENEMY:
			case ChrDefine.eCondition.COUNT_OF_OVER_CHR:
			case ChrDefine.eCondition.COUNT_OF_UNDER_CHR:
			case ChrDefine.eCondition.COUNT_OF_OVER_PL:
			case ChrDefine.eCondition.COUNT_OF_UNDER_PL:
			case ChrDefine.eCondition.COUNT_OF_OVER_EM:
			case ChrDefine.eCondition.COUNT_OF_UNDER_EM:
			case ChrDefine.eCondition.OVER_ATTACK:
			case ChrDefine.eCondition.UNDER_ATTACK:
			case ChrDefine.eCondition.OVER_SKILLTURN:
			case ChrDefine.eCondition.UNDER_SKILLTURN:
			case ChrDefine.eCondition.SAME_SKILLTURN:
			case ChrDefine.eCondition.NUMPER_OF_HPFINE:
			case ChrDefine.eCondition.NUM_OF_BREAK_BOX:
			case ChrDefine.eCondition.BREAK_BOX_NUM:
			case ChrDefine.eCondition.FLAG_A_CHECK:
			case ChrDefine.eCondition.FLAG_B_CHECK:
			case ChrDefine.eCondition.RCGAUGE:
			case ChrDefine.eCondition.OVER_RCGAUGE:
			case ChrDefine.eCondition.UNDER_RCGAUGE:
			case ChrDefine.eCondition.PARENT_COND:
			case ChrDefine.eCondition.NEAR_ENEMY:
			case ChrDefine.eCondition.NEAR_PLAYER:
			case ChrDefine.eCondition.FAR_ENEMY:
			case ChrDefine.eCondition.FAR_PLAYER:
			case ChrDefine.eCondition.NEAR_PARENT:
			case ChrDefine.eCondition.FAR_PARENT:
			case ChrDefine.eCondition.NUM_OF_NEAR_ENEMY:
			case ChrDefine.eCondition.NUM_OF_NEAR_PLAYER:
			case ChrDefine.eCondition.SHOOT_1ST:
			case ChrDefine.eCondition.SHOOT_2ND:
			case ChrDefine.eCondition.SHOOT_3RD:
			case ChrDefine.eCondition.SHOOT_JUMPSHOT:
			case ChrDefine.eCondition.NOT_WALL_ATTACK:
			case ChrDefine.eCondition.NUM_OF_DEBUFF:
			case ChrDefine.eCondition.NUM_OF_BUFF:
			case ChrDefine.eCondition.NUM_OF_EMALL_DEBUFF:
			case ChrDefine.eCondition.NUM_OF_PLALL_EXTEND:
			case ChrDefine.eCondition.NUM_OF_SKILLCOST:
			case ChrDefine.eCondition.NUM_OF_BITE:
			case ChrDefine.eCondition.NUM_OF_ASSIST:
			case ChrDefine.eCondition.NUM_OF_BITE_TURN:
			case ChrDefine.eCondition.NUM_OF_ASSIST_TURN:
			case ChrDefine.eCondition.TURN_BITE_COUNT:
			case ChrDefine.eCondition.TURN_ASSIST_COUNT:
			case ChrDefine.eCondition.OVER_SKILLLV:
			case ChrDefine.eCondition.UNDER_SKILLLV:
			case ChrDefine.eCondition.SKILLLV:
			case ChrDefine.eCondition.NUM_OF_BREAK_QUK:
			case ChrDefine.eCondition.BREAK_QUK_COUNT:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// These conditions describe groups of characters, not one character. The per-character check
	/// skips them, and the outer logic in staticCheckCondition (party, count, parent, either, not)
	/// handles them instead.
	/// </summary>
	public static bool IsCheckConbineCond(ChrDefine.eCondition cond)
	{
		// COND_EITHER and NOT_COND are listed too, so the per-character check skips their slots.
		// They only change how the other slots combine.
		switch (cond)
		{
			case ChrDefine.eCondition.NUMBER_OF_PLAYER:
			case ChrDefine.eCondition.NUMBER_OF_ENEMY:
			case ChrDefine.eCondition.COUNT_OF_OVER_CHR:
			case ChrDefine.eCondition.COUNT_OF_UNDER_CHR:
			case ChrDefine.eCondition.COUNT_OF_OVER_PL:
			case ChrDefine.eCondition.COUNT_OF_UNDER_PL:
			case ChrDefine.eCondition.COUNT_OF_OVER_EM:
			case ChrDefine.eCondition.COUNT_OF_UNDER_EM:
			case ChrDefine.eCondition.COND_PTM_FULFIL:
			case ChrDefine.eCondition.COND_NOTWATHING:
			case ChrDefine.eCondition.COND_EITHER:
			case ChrDefine.eCondition.NOT_COND:
			case ChrDefine.eCondition.ALL_PLAYER:
			case ChrDefine.eCondition.ALL_ENEMY:
			case ChrDefine.eCondition.NUM_OF_SOME_PLAYER:
			case ChrDefine.eCondition.NUM_OF_SOME_ENEMY:
			case ChrDefine.eCondition.PARENT_COND:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Conditions that scale an effect by a count rather than pass or fail. staticCheckCondition
	/// returns true at once for these when boostcheck is set, leaving the scaling to
	/// getBoostConditionRate.
	/// </summary>
	public static bool IsCheckBoostCond(ChrDefine.eCondition cond)
	{
		// NUM_OF_TURN and NUM_OF_SOME_* are counting conditions here but are missing from
		// IsCheckWatchingBuff.
		switch (cond)
		{
			case ChrDefine.eCondition.NUM_OF_NEAR_ENEMY:
			case ChrDefine.eCondition.NUM_OF_NEAR_PLAYER:
			case ChrDefine.eCondition.NUM_OF_SOME_PLAYER:
			case ChrDefine.eCondition.NUM_OF_SOME_ENEMY:
			case ChrDefine.eCondition.NUM_OF_TURN:
			case ChrDefine.eCondition.NUM_OF_DEBUFF:
			case ChrDefine.eCondition.NUM_OF_BUFF:
			case ChrDefine.eCondition.NUM_OF_EMALL_DEBUFF:
			case ChrDefine.eCondition.NUM_OF_PLALL_EXTEND:
			case ChrDefine.eCondition.NUM_OF_SKILLCOST:
			case ChrDefine.eCondition.NUM_OF_BITE:
			case ChrDefine.eCondition.NUM_OF_ASSIST:
			case ChrDefine.eCondition.NUM_OF_BITE_TURN:
			case ChrDefine.eCondition.NUM_OF_ASSIST_TURN:
			case ChrDefine.eCondition.NUM_OF_BREAK_QUK:
			case ChrDefine.eCondition.NUMBER_OF_CHR:
			case ChrDefine.eCondition.NUM_OF_QUINQUE:
			case ChrDefine.eCondition.NUMPER_OF_HPDOWN:
			case ChrDefine.eCondition.NUMPER_OF_DAMAGE:
			case ChrDefine.eCondition.NUMBER_OF_PLAYER:
			case ChrDefine.eCondition.NUMBER_OF_ENEMY:
			case ChrDefine.eCondition.NUMPER_OF_HPFINE:
			case ChrDefine.eCondition.NUM_OF_BREAK_BOX:
			case ChrDefine.eCondition.NUM_OF_HITCOUNT:
				return true;
			default:
				return false;
		}
	}

	//! 条件による効果倍率を返す
	public static int getBoostConditionRate(AppCharacter chr, ChrDefine.eCondition[] cond, string[] condParam, List<AppCharacter> mEffectiveList = null)
	{
		// Returns 1, the same value as when no counting condition is present.
		if (chr == null)
		{
			return 1;
		}
		bool countQuinque = false;
		bool countHit = false;
		bool toParty = false;
		bool toEnemy = false;
		bool hpDownRate = false;
		bool damageRate = false;
		bool hpFineRate = false;
		bool breakBox = false;
		bool nearCount = false;
		bool turnCount = false;
		bool debuffCount = false;
		bool buffCount = false;
		bool enemyDebuffCount = false;
		bool partyExtendCount = false;
		bool skillCost = false;
		// 1 to 4 select the bite total, the assist total, the bite count this turn and the assist
		// count this turn; 0 means none.
		int combinationType = 0;
		bool breakQuinque = false;
		bool someCount = false;
		bool found = false;
		// TryParse runs on every slot until a counting condition is found, so this ends up holding
		// the param of that slot, or 0 if it does not parse.
		int param = 0;

		for (int i = 0; i < 3; i++)
		{
			// ALL_PLAYER and ALL_ENEMY are read from every slot, including slots after the
			// counting condition, because they only choose the list of characters to count.
			if (cond[i] == ChrDefine.eCondition.ALL_PLAYER)
			{
				toParty = true;
			}
			if (cond[i] == ChrDefine.eCondition.ALL_ENEMY)
			{
				toEnemy = true;
			}
			// Only the first counting condition found decides the mode and param. Later slots can
			// still set toParty or toEnemy.
			if (found)
			{
				continue;
			}
			// A non-numeric param leaves param at 0.
			int.TryParse(condParam[i], out param);
			switch (cond[i])
			{
				case ChrDefine.eCondition.NUMBER_OF_CHR:
					found = true;
					break;
				case ChrDefine.eCondition.NUM_OF_QUINQUE:
					found = true;
					countQuinque = true;
					break;
				case ChrDefine.eCondition.NUM_OF_HITCOUNT:
					found = true;
					countHit = true;
					break;
				case ChrDefine.eCondition.NUMPER_OF_HPDOWN:
					found = true;
					hpDownRate = true;
					break;
				case ChrDefine.eCondition.NUMPER_OF_DAMAGE:
					found = true;
					damageRate = true;
					break;
				case ChrDefine.eCondition.NUMBER_OF_PLAYER:
					found = true;
					toParty = true;
					break;
				case ChrDefine.eCondition.NUMBER_OF_ENEMY:
					found = true;
					toEnemy = true;
					break;
				case ChrDefine.eCondition.NUMPER_OF_HPFINE:
					found = true;
					hpFineRate = true;
					break;
				case ChrDefine.eCondition.NUM_OF_BREAK_BOX:
					found = true;
					breakBox = true;
					break;
				case ChrDefine.eCondition.NUM_OF_NEAR_ENEMY:
					found = true;
					nearCount = true;
					toEnemy = true;
					break;
				case ChrDefine.eCondition.NUM_OF_NEAR_PLAYER:
					found = true;
					nearCount = true;
					toParty = true;
					break;
				case ChrDefine.eCondition.NUM_OF_SOME_PLAYER:
					found = true;
					someCount = true;
					toParty = true;
					break;
				case ChrDefine.eCondition.NUM_OF_SOME_ENEMY:
					found = true;
					someCount = true;
					toEnemy = true;
					break;
				case ChrDefine.eCondition.NUM_OF_TURN:
					found = true;
					turnCount = true;
					break;
				case ChrDefine.eCondition.NUM_OF_DEBUFF:
					found = true;
					debuffCount = true;
					break;
				case ChrDefine.eCondition.NUM_OF_BUFF:
					found = true;
					buffCount = true;
					break;
				case ChrDefine.eCondition.NUM_OF_EMALL_DEBUFF:
					found = true;
					enemyDebuffCount = true;
					break;
				case ChrDefine.eCondition.NUM_OF_PLALL_EXTEND:
					found = true;
					partyExtendCount = true;
					break;
				case ChrDefine.eCondition.NUM_OF_SKILLCOST:
					found = true;
					skillCost = true;
					break;
				case ChrDefine.eCondition.NUM_OF_BITE:
					found = true;
					combinationType = 1;
					break;
				case ChrDefine.eCondition.NUM_OF_ASSIST:
					found = true;
					combinationType = 2;
					break;
				case ChrDefine.eCondition.NUM_OF_BITE_TURN:
					found = true;
					combinationType = 3;
					break;
				case ChrDefine.eCondition.NUM_OF_ASSIST_TURN:
					found = true;
					combinationType = 4;
					break;
				case ChrDefine.eCondition.NUM_OF_BREAK_QUK:
					found = true;
					breakQuinque = true;
					break;
			}
		}
		// With no counting condition in any slot, the effect is not scaled.
		if (!found)
		{
			return 1;
		}

		//! 対象リストの作成
		if (mEffectiveList == null)
		{
			// A list passed in is used as is. Otherwise toParty wins over toEnemy, and with
			// neither set the list is every character in PlList1 followed by every character in
			// EmList.
			mEffectiveList = new List<AppCharacter>();
			if (toParty)
			{
				mEffectiveList = chr.getPartyList();
			}
			else if (toEnemy)
			{
				mEffectiveList = chr.getTargetList();
			}
			else
			{
				mEffectiveList.AddRange(SystemBase<BattleSystem>.Instance.PlList1);
				mEffectiveList.AddRange(SystemBase<BattleSystem>.Instance.EmList);
			}
		}

		// Starts at 0, so a counting condition that matches nothing drops the multiplier to 0
		// instead of 1.
		int rate = 0;
		if (countQuinque)
		{
			int quinqueCount = 0;
			foreach (AppCharacter member in mEffectiveList)
			{
				// Counts each member's usable main weapon and any sub weapon. A broken main weapon
				// does not count, but a sub weapon counts even while broken. For example, two
				// members with main and sub each, one of them with a broken main, gives 3.
				if (!member.Weapon.mbBrokenQuinke && member.Weapon.mMainQuinque.mbHave)
				{
					quinqueCount++;
				}
				if (member.Weapon.mSubQuinque.mbHave)
				{
					quinqueCount++;
				}
			}
			rate = quinqueCount;
		}
		else if (countHit)
		{
			// Integer division: ComboCount 7 with param 3 gives 2.
			rate = SystemBase<BattleSystem>.Instance.ComboCount / param;
		}
		else if (hpDownRate || hpFineRate)
		{
			// param is a percentage step. With HitPointMax 1000, HitPoint 400 and param 20, the
			// step is 200 HP. HP lost gives floor(600 / 200) = 3, and HP remaining gives floor(400
			// / 200) = 2.
			float ratio = param / 100f;
			if (hpDownRate)
			{
				float value = (chr.Status.HitPointMax - chr.Status.HitPoint) / (chr.Status.HitPointMax * ratio);
				rate = Mathf.FloorToInt(value);
			}
			else if (hpFineRate)
			{
				float value = chr.Status.HitPoint / (chr.Status.HitPointMax * ratio);
				rate = Mathf.FloorToInt(value);
			}
		}
		else if (damageRate)
		{
			// Total combo damage in steps of param: ComboDamage 2500 with param 1000 gives 2.
			rate = Mathf.FloorToInt(SystemBase<BattleSystem>.Instance.ComboDamage / param);
		}
		else if (breakBox)
		{
			// Boxes broken by chr in steps of param: 5 boxes with param 2 gives 2.
			rate = Mathf.FloorToInt(chr.mBreakBoxCount / param);
		}
		else if (nearCount)
		{
			// Counts list members strictly closer than the skill range for param. If chr is itself
			// in the list, it also counts, since its distance is 0.
			foreach (AppCharacter member in mEffectiveList)
			{
				if (Vector3.Distance(chr.transform.position, member.transform.position) < ChrDefine.GetSkillRange(param))
				{
					rate++;
				}
			}
		}
		else if (turnCount)
		{
			// Elapsed turns of the current wave in steps of param: turn 7 with param 3 gives 2.
			rate = SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn / param;
		}
		else if (debuffCount || buffCount || enemyDebuffCount)
		{
			// buffCount counts every buff, debuffs included. debuffCount uses isDebuff, which
			// leaves out bleeding.
			if (buffCount)
			{
				rate = chr.BuffList.Count;
			}
			else if (debuffCount)
			{
				rate = chr.BuffList.Count(buff => buff.isDebuff);
			}
			else if (enemyDebuffCount)
			{
				// Sums debuffs over chr's target list, not mEffectiveList, so a list passed in
				// does not change this count.
				foreach (AppCharacter enemy in chr.getTargetList())
				{
					rate += enemy.BuffList.Count(buff => buff.isDebuff);
				}
			}
		}
		else if (partyExtendCount)
		{
			// Adds up mExtendLevel over the list: members at levels 1, 3 and 0 give 4.
			foreach (AppCharacter member in mEffectiveList)
			{
				rate += member.mExtendLevel;
			}
		}
		else if (skillCost)
		{
			// SkillCount in steps of param: 9 with param 4 gives 2.
			rate = chr.Status.SkillCount / param;
		}
		else if (combinationType > 0)
		{
			// Bite counts apply only to ghouls, and assist counts only to humans and hybrids. Any
			// other race leaves rate at 0. Types 1 and 2 read the battle total, types 3 and 4 the
			// count for this turn.
			switch (combinationType)
			{
				case 1:
					if (chr.RaceType == ChrDefine.eRace.GHOUL)
					{
						rate = chr.mCombination / param;
					}
					break;
				case 2:
					if (chr.RaceType == ChrDefine.eRace.HUMAN || chr.RaceType == ChrDefine.eRace.HYBRID)
					{
						rate = chr.mCombination / param;
					}
					break;
				case 3:
					if (chr.RaceType == ChrDefine.eRace.GHOUL)
					{
						rate = chr.mCombinationInTurn / param;
					}
					break;
				case 4:
					if (chr.RaceType == ChrDefine.eRace.HUMAN || chr.RaceType == ChrDefine.eRace.HYBRID)
					{
						rate = chr.mCombinationInTurn / param;
					}
					break;
			}
		}
		else if (breakQuinque)
		{
			// Weapons broken by chr in steps of param: 5 with param 2 gives 2.
			rate = chr.mBreakQuinqueCount / param;
		}
		else
		{
			// Reached for NUMBER_OF_* and NUM_OF_SOME_*. Each member that passes the full
			// condition check adds one. chr serves as both attacker and parent, with no param
			// flags.
			foreach (AppCharacter member in mEffectiveList)
			{
				// someCount goes in as onceHit, so NUM_OF_SOME_* counts members that pass any one
				// slot, while NUMBER_OF_* needs every judged slot. With no other slots set, every
				// non-null member passes and the rate is the list size.
				if (staticCheckCondition(member, chr, chr, cond, condParam, 0u, false, someCount))
				{
					rate++;
				}
			}
		}
		return rate;
	}

	/// <summary>
	/// Uses this buff's own slots and lets the static overload build the list from chr.
	/// </summary>
	public int getBoostConditionRate(AppCharacter chr)
	{
		return getBoostConditionRate(chr, mCond, mCondParam, null);
	}

	/// <summary>
	/// Returns true without checking when the buff has no conditions set and is not conditional by
	/// type or timing. The parent comes from getParent, so a lost parent makes PARENT and distance
	/// checks fail.
	/// </summary>
	public bool checkCondition(AppCharacter takechr, AppCharacter atkchr, bool boostcheck = false, bool onceHit = false)
	{
		if (!mConditionCheck && !IsCheckEffectiveCondition)
		{
			return true;
		}
		// boostcheck defaults to false here but to true in staticCheckCondition, so counting slots
		// do not short-circuit this check unless the caller asks for it.
		return staticCheckCondition(takechr, atkchr, getParent(), mCond, mCondParam, mParamFlag, boostcheck, onceHit);
	}

	//! 攻撃タイプの条件文字列と一致するか
	private static bool isAttackTypeParam(string param, ChrDefine.eAtkType type)
	{
		// Keywords are tried in this order and the first one found decides, so a param holding two
		// keywords matches only the first one's type. The last two keywords both map to KNOCK, and
		// a param with none of them never matches.
		if (param.Contains("射撃"))
		{
			return type == ChrDefine.eAtkType.SHOOT;
		}
		if (param.Contains("貫通"))
		{
			return type == ChrDefine.eAtkType.PIERCE;
		}
		if (param.Contains("範囲"))
		{
			return type == ChrDefine.eAtkType.RANGE;
		}
		if (param.Contains("反射"))
		{
			return type == ChrDefine.eAtkType.REFLECT;
		}
		if (param.Contains("素手"))
		{
			return type == ChrDefine.eAtkType.KNOCK;
		}
		if (param.Contains("格闘"))
		{
			return type == ChrDefine.eAtkType.KNOCK;
		}
		return false;
	}

	//! レアリティ指定（数値またはN/R/SR/SSR/UR）を数値にする。不正なら-1
	private static int getRareValue(string param)
	{
		int rare;
		// A plain integer is returned as is, so numbers outside 1 to 5 pass through. "3" and "SR"
		// both give 3, and the letter codes are case-sensitive.
		if (int.TryParse(param, out rare))
		{
			return rare;
		}
		switch (param)
		{
			case "N":
				return 1;
			case "R":
				return 2;
			case "SR":
				return 3;
			case "SSR":
				return 4;
			case "UR":
				return 5;
			default:
				return -1;
		}
	}

	//! 条件判定
	public static bool staticCheckCondition(AppCharacter targetChr, AppCharacter atkChr, AppCharacter parent, ChrDefine.eCondition[] cond, string[] condParam, uint paramflag, bool boostcheck = true, bool onceHit = false)
	{
		// Any other length fails every check, so callers must pass the fixed three-slot arrays.
		if (cond.Length != 3)
		{
			return false;
		}
		if (condParam.Length != 3)
		{
			return false;
		}

		bool notCond = false;
		// This first pass only looks for mode markers; the slots themselves are judged later by
		// check.
		for (int i = 0; i < 3; i++)
		{
			// With boostcheck set, any counting condition passes at once, because its strength is
			// applied as a multiplier instead.
			if (boostcheck && IsCheckBoostCond(cond[i]))
			{
				return true;
			}
			if (cond[i] == ChrDefine.eCondition.COND_EITHER)
			{
				onceHit = true;
			}
			if (cond[i] == ChrDefine.eCondition.NOT_COND)
			{
				notCond = true;
			}
		}
		// These flag bits switch on OR and NOT modes the same way COND_EITHER and NOT_COND slots
		// do, so a buff can pick the mode without using up a slot.
		if (Utility.tstFLAG(paramflag, ParamFlag.COND_SOME_APPLY))
		{
			onceHit = true;
		}
		if (Utility.tstFLAG(paramflag, ParamFlag.COND_REVERSE))
		{
			notCond = true;
		}

		bool bElementCheck = false;
		bool bAtktypeCheck = false;
		bool partyCheck = false;
		bool countCheck = false;
		bool parentCheck = false;
		bool countParty = false;
		bool countEnemy = false;
		// -1 means the bound is not set. If both an over slot and an under slot are present, only
		// the over bound is used below.
		int overCount = -1;
		int underCount = -1;
		for (int i = 0; i < 3; i++)
		{
			// When a single slot is selected by CONDA, CONDB or CONDC, the group conditions are
			// not scanned, so only targetChr is checked.
			if (Utility.tstFLAG(paramflag, ParamFlag.CONDA_APPLY | ParamFlag.CONDB_APPLY | ParamFlag.CONDC_APPLY))
			{
				break;
			}
			// COND_PARENT_APPLY redirects the whole check to the parent, whatever the slots
			// contain.
			if (Utility.tstFLAG(paramflag, ParamFlag.COND_PARENT_APPLY))
			{
				parentCheck = true;
				break;
			}
			int count = 0;
			switch (cond[i])
			{
				case ChrDefine.eCondition.COND_PTM_FULFIL:
					partyCheck = true;
					break;
				case ChrDefine.eCondition.COUNT_OF_OVER_CHR:
				case ChrDefine.eCondition.COUNT_OF_UNDER_CHR:
				case ChrDefine.eCondition.COUNT_OF_OVER_PL:
				case ChrDefine.eCondition.COUNT_OF_UNDER_PL:
				case ChrDefine.eCondition.COUNT_OF_OVER_EM:
				case ChrDefine.eCondition.COUNT_OF_UNDER_EM:
					countCheck = true;
					// The CHR variants set both countParty and countEnemy, so they count the
					// attacker's party and targets together; the PL and EM variants pick one side.
					if (cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_CHR || cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_CHR || cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_PL || cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_PL)
					{
						countParty = true;
					}
					if (cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_CHR || cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_CHR || cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_EM || cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_EM)
					{
						countEnemy = true;
					}
					// An unparsable count leaves its bound at -1, which disables that bound. If
					// both bounds stay -1, the count check always fails.
					if (int.TryParse(condParam[i], out count))
					{
						if (cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_CHR || cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_PL || cond[i] == ChrDefine.eCondition.COUNT_OF_OVER_EM)
						{
							overCount = count;
						}
						if (cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_CHR || cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_PL || cond[i] == ChrDefine.eCondition.COUNT_OF_UNDER_EM)
						{
							underCount = count;
						}
					}
					break;
				// The parent is judged only if no group or count check runs first; those take
				// precedence below.
				case ChrDefine.eCondition.PARENT_COND:
					parentCheck = true;
					break;
			}
		}

		//! キャラ1体に対する判定
		Func<AppCharacter, bool> check = (AppCharacter chr) =>
		{
			// A null character fails, which is how a missing parent fails a parent check.
			if (chr == null)
			{
				return false;
			}
			// result starts true, so a character with no judged slots passes. The two element
			// flags are captured from the outer method and reset here, so each character is judged
			// afresh.
			bool result = true;
			bElementCheck = false;
			bAtktypeCheck = false;
			for (int t = 0; t < 3; t++)
			{
				// In AND mode, checking stops at the first failed slot.
				if (!onceHit && !notCond && !result)
				{
					break;
				}
				// In NOT mode, each slot is judged on its own, so result is reset before it.
				if (notCond)
				{
					result = true;
				}
				if (cond[t] == ChrDefine.eCondition.NONE)
				{
					continue;
				}
				// CONDA, CONDB and CONDC flags limit the check to slot 0, 1 or 2 respectively.
				if (Utility.tstFLAG(paramflag, ParamFlag.CONDA_APPLY) && t != 0)
				{
					continue;
				}
				if (Utility.tstFLAG(paramflag, ParamFlag.CONDB_APPLY) && t != 1)
				{
					continue;
				}
				if (Utility.tstFLAG(paramflag, ParamFlag.CONDC_APPLY) && t != 2)
				{
					continue;
				}
				// In OR mode, each slot is also judged on its own. One passing slot returns true,
				// and if none pass, the last judged slot decides.
				if (onceHit)
				{
					result = true;
				}
				// Group and mode slots were handled before check was built, so they are skipped
				// here and never change result.
				if (IsCheckConbineCond(cond[t]))
				{
					continue;
				}

				switch (cond[t])
				{
					case ChrDefine.eCondition.GROUP:
					{
						// Passes when any real group entry of the character contains the param.
						// Contains is a substring test, so an empty param matches any entry other
						// than the placeholder.
						bool inGroup = false;
						for (int g = 0; g < 3; g++)
						{
							// "GRP_none" marks an empty group slot. The other group slots are
							// matched by substring of the param.
							if (chr.mGroup[g] == "GRP_none")
							{
								continue;
							}
							if (chr.mGroup[g].Contains(condParam[t]))
							{
								inGroup = true;
							}
						}
						if (!inGroup)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.NAME:
					{
						// A comma-separated list of card ids, matched by substring. Any one match
						// passes.
						string[] names = condParam[t].Split(',');
						// An empty param splits into one empty name, and every card id contains
						// the empty string, so that case passes.
						if (names.Length > 0)
						{
							bool nameMatch = false;
							for (int n = 0; n < names.Length; n++)
							{
								if (chr.mCardID.Contains(names[n]))
								{
									nameMatch = true;
									break;
								}
							}
							if (!nameMatch)
							{
								result = false;
							}
						}
						break;
					}
					case ChrDefine.eCondition.WEAPON:
					{
						// An empty param means the character must carry no weapon in either slot.
						// Otherwise the param must be a substring of the main or sub weapon card
						// id.
						if (condParam[t] == string.Empty)
						{
							if (chr.Weapon.mMainQuinque.mbHave || chr.Weapon.mSubQuinque.mbHave)
							{
								result = false;
							}
						}
						else
						{
							bool hasWeapon = false;
							if (chr.Weapon.mMainQuinque.mbHave && chr.Weapon.mMainQuinque.mCardID != null && chr.Weapon.mMainQuinque.mCardID.Contains(condParam[t]))
							{
								hasWeapon = true;
							}
							if (chr.Weapon.mSubQuinque.mbHave && chr.Weapon.mSubQuinque.mCardID != null && chr.Weapon.mSubQuinque.mCardID.Contains(condParam[t]))
							{
								hasWeapon = true;
							}
							if (!hasWeapon)
							{
								result = false;
							}
						}
						break;
					}
					case ChrDefine.eCondition.HPDOWNRATE_DOWN:
					{
						float hpRate;
						if (float.TryParse(condParam[t], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out hpRate))
						{
							// The rating is converted to a fraction of max HP, and HP must be
							// strictly below that border. With max 1000 and a 30% rating, the
							// border is 300, so HP 299 passes. A param that does not parse fails.
							int border = (int)(chr.Status.HitPointMax * Utility.ToRatingCast(hpRate));
							if (chr.Status.HitPoint >= border)
							{
								result = false;
							}
						}
						else
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.HPDOWNRATE_UP:
					{
						float hpRate;
						if (float.TryParse(condParam[t], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out hpRate))
						{
							// This is the opposite test: HP must be at or above the border.
							int border = (int)(chr.Status.HitPointMax * Utility.ToRatingCast(hpRate));
							if (chr.Status.HitPoint < border)
							{
								result = false;
							}
						}
						else
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.HP_DOWN:
					{
						int hp;
						if (int.TryParse(condParam[t], out hp))
						{
							// Absolute HP, strictly below the param: param 100 passes HP 99 and
							// fails HP 100. A param that does not parse fails.
							if (chr.Status.HitPoint >= hp)
							{
								result = false;
							}
						}
						else
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.HP_UP:
					{
						int hp;
						if (int.TryParse(condParam[t], out hp))
						{
							// HP at or above the param passes: param 100 passes HP 100 and fails
							// HP 99.
							if (chr.Status.HitPoint < hp)
							{
								result = false;
							}
						}
						else
						{
							result = false;
						}
						break;
					}
					// Hybrids satisfy both the GHOUL and the HUMAN condition.
					case ChrDefine.eCondition.GHOUL:
						if (chr.RaceType != ChrDefine.eRace.GHOUL && chr.RaceType != ChrDefine.eRace.HYBRID)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.HUMAN:
						if (chr.RaceType != ChrDefine.eRace.HUMAN && chr.RaceType != ChrDefine.eRace.HYBRID)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.AGREE_ELEMENT:
					{
						// All AGREE_ELEMENT slots are combined with OR and judged once. The
						// keywords map to SHARP, HARD and GALE.
						if (!bElementCheck)
						{
							bool agree = false;
							for (int e = 0; e < 3; e++)
							{
								if (cond[e] != ChrDefine.eCondition.AGREE_ELEMENT)
								{
									continue;
								}
								if (condParam[e].Contains("鋭"))
								{
									if (chr.mElement == ChrDefine.eElement.SHARP)
									{
										agree = true;
									}
								}
								else if (condParam[e].Contains("堅"))
								{
									if (chr.mElement == ChrDefine.eElement.HARD)
									{
										agree = true;
									}
								}
								else if (condParam[e].Contains("疾") && chr.mElement == ChrDefine.eElement.GALE)
								{
									agree = true;
								}
							}
							if (!agree)
							{
								result = false;
							}
							bElementCheck = true;
						}
						break;
					}
					case ChrDefine.eCondition.AGREE_ATKTYPE:
					{
						// All AGREE_ATKTYPE slots are combined with OR and judged once, using
						// isAttackTypeParam.
						if (!bAtktypeCheck)
						{
							bool agree = false;
							for (int e = 0; e < 3; e++)
							{
								if (cond[e] == ChrDefine.eCondition.AGREE_ATKTYPE && isAttackTypeParam(condParam[e], chr.AttackType))
								{
									agree = true;
								}
							}
							if (!agree)
							{
								result = false;
							}
							bAtktypeCheck = true;
						}
						break;
					}
					case ChrDefine.eCondition.RARE:
					case ChrDefine.eCondition.OVER_RARE:
					case ChrDefine.eCondition.UNDER_RARE:
					{
						// Rarity is looked up in the monster master data by the character's index
						// id. RARE needs an exact match, UNDER_RARE allows equal or lower, and
						// OVER_RARE allows equal or higher.
						Dictionary<string, MstMonster> monsters = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
						// The monster is looked up by chr.mChrIndexID as a string key. The id must
						// be present in the table, because the Dictionary indexer throws for a
						// missing key.
						MstMonster monster = monsters[chr.mChrIndexID.ToString()];
						if (monster != null)
						{
							int rare = getRareValue(condParam[t]);
							// An unreadable rarity only logs a warning and leaves result
							// unchanged, so this slot does not fail the character.
							if (rare == -1)
							{
								Debug.LogWarning("Skill Cond Error : Rare failed", new object[] { chr.name });
							}
							else if (cond[t] == ChrDefine.eCondition.RARE)
							{
								if (monster.chara_rare != rare)
								{
									result = false;
								}
							}
							else if (cond[t] == ChrDefine.eCondition.UNDER_RARE)
							{
								if (monster.chara_rare > rare)
								{
									result = false;
								}
							}
							else if (cond[t] == ChrDefine.eCondition.OVER_RARE && monster.chara_rare < rare)
							{
								result = false;
							}
						}
						else
						{
							Debug.LogWarning("MonsterData getFailed {0}", new object[] { chr.mChrIndexID });
						}
						break;
					}
					case ChrDefine.eCondition.MAINQUK_RARE:
					case ChrDefine.eCondition.MAINQUK_OVER_RARE:
					case ChrDefine.eCondition.MAINQUK_UNDER_RARE:
					case ChrDefine.eCondition.SUBQUK_RARE:
					case ChrDefine.eCondition.SUBQUK_OVER_RARE:
					case ChrDefine.eCondition.SUBQUK_UNDER_RARE:
					{
						string weaponId = string.Empty;
						// SUBQUK_* conditions check the sub weapon and the rest check the main
						// weapon. A missing weapon in the checked slot fails the condition.
						if (cond[t] == ChrDefine.eCondition.SUBQUK_RARE || cond[t] == ChrDefine.eCondition.SUBQUK_OVER_RARE || cond[t] == ChrDefine.eCondition.SUBQUK_UNDER_RARE)
						{
							if (chr.Weapon.mSubQuinque.mbHave)
							{
								weaponId = chr.Weapon.mSubQuinque.mWeaponIndexID.ToString();
							}
						}
						else if (chr.Weapon.mMainQuinque.mbHave)
						{
							weaponId = chr.Weapon.mMainQuinque.mWeaponIndexID.ToString();
						}

						// No weapon in the checked slot fails at once, without reading the weapon
						// table.
						if (string.IsNullOrEmpty(weaponId))
						{
							result = false;
						}
						else
						{
							Dictionary<string, WeaponData> weapons = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll();
							WeaponData weapon = weapons[weaponId];
							if (weapon != null)
							{
								int rare = getRareValue(condParam[t]);
								if (rare == -1)
								{
									Debug.LogWarning("Skill Cond Error : Rare failed", new object[] { chr.name });
								}
								else if (cond[t] == ChrDefine.eCondition.MAINQUK_RARE || cond[t] == ChrDefine.eCondition.SUBQUK_RARE)
								{
									if (weapon.equip_rare != rare)
									{
										result = false;
									}
								}
								else if (cond[t] == ChrDefine.eCondition.MAINQUK_UNDER_RARE || cond[t] == ChrDefine.eCondition.SUBQUK_UNDER_RARE)
								{
									if (weapon.equip_rare > rare)
									{
										result = false;
									}
								}
								else if (cond[t] == ChrDefine.eCondition.MAINQUK_OVER_RARE || cond[t] == ChrDefine.eCondition.SUBQUK_OVER_RARE)
								{
									if (weapon.equip_rare < rare)
									{
										result = false;
									}
								}
							}
							else
							{
								Debug.LogWarning("WeaponData getFailed {0}", new object[] { chr.mChrIndexID });
							}
						}
						break;
					}
					case ChrDefine.eCondition.HAVE_QUINQUE:
					case ChrDefine.eCondition.FINE_QUINQUE:
					{
						if (!chr.Weapon.mMainQuinque.mbHave && !chr.Weapon.mSubQuinque.mbHave)
						{
							result = false;
						}
						else
						{
							// FINE_QUINQUE also requires the weapon not to be broken. A numeric
							// param of 1, 2 or 3 additionally requires the main weapon, the sub
							// weapon, or both.
							if (cond[t] == ChrDefine.eCondition.FINE_QUINQUE && chr.Weapon.mbBrokenQuinke)
							{
								result = false;
							}
							int slot;
							if (int.TryParse(condParam[t], out slot))
							{
								if (slot == 1)
								{
									if (!chr.Weapon.mMainQuinque.mbHave)
									{
										result = false;
									}
								}
								else if (slot == 2)
								{
									if (!chr.Weapon.mSubQuinque.mbHave)
									{
										result = false;
									}
								}
								else if (slot == 3)
								{
									if (!chr.Weapon.mMainQuinque.mbHave || !chr.Weapon.mSubQuinque.mbHave)
									{
										result = false;
									}
								}
							}
						}
						break;
					}
					case ChrDefine.eCondition.SEX:
					{
						// Only "MAN" and "WOMAN" are accepted. Any other text is logged and leaves
						// the result unchanged.
						if (condParam[t] != "MAN" && condParam[t] != "WOMAN")
						{
							Debug.LogWarning("スキル設定：性別条件が不正です。");
						}
						else
						{
							ChrDefine.eSex sex;
							if (!Utility.TryParse<ChrDefine.eSex>(condParam[t], out sex))
							{
								Debug.LogWarning("バフの条件パラメータが不正です！(性別一致)= {0} ", new object[] { condParam[t] });
								result = false;
							}
							else if (chr.mSex != sex)
							{
								result = false;
							}
						}
						break;
					}
					case ChrDefine.eCondition.BOSS:
						// A main boss does not count as a boss while ghost mode is active.
						if (!chr.IsMainBoss || SystemBase<QuestManager>.Instance.isGhostMode)
						{
							result = false;
						}
						break;
					// A fixed threshold of extend level 3; the param is not read.
					case ChrDefine.eCondition.ONEMORE:
						if (chr.mExtendLevel < 3)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.FINISHING_BROW:
						if (!Utility.tstFLAG(chr.mStateF, 131072u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.BITE_COUNT:
					case ChrDefine.eCondition.COOP_COUNT:
					{
						if (atkChr == null)
						{
							Debug.Assert(false, "ConditionCheck : BITE_COUNT/COOP_COUNT 攻撃手以外がチェックしています。");
						}
						// Bite counts need a ghoul attacker, and coop counts need a human or
						// hybrid attacker. Either way, the attacker's combination count must be at
						// least the param.
						bool raceMatch = cond[t] == ChrDefine.eCondition.COOP_COUNT && (atkChr.RaceType == ChrDefine.eRace.HUMAN || atkChr.RaceType == ChrDefine.eRace.HYBRID)
							|| cond[t] == ChrDefine.eCondition.BITE_COUNT && atkChr.RaceType == ChrDefine.eRace.GHOUL;
						int combination;
						if (!(raceMatch && int.TryParse(condParam[t], out combination) && atkChr.mCombination >= combination))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.BREAK_QUINQUE:
						// Needs a main weapon and the broken flag together; a sub weapon alone
						// never passes.
						if (!(chr.Weapon.mMainQuinque.mbHave && chr.Weapon.mbBrokenQuinke))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.TAKE_DEBUFF:
					{
						bool hasDebuff = false;
						int debuffType = 0;
						// An empty or zero param matches any debuff. Otherwise the param is the
						// numeric value of an eEffectiveType. Only debuffs active at this moment,
						// as decided by IsApplyTiming, are counted.
						if (!string.IsNullOrEmpty(condParam[t]))
						{
							int.TryParse(condParam[t], out debuffType);
						}
						foreach (Buff buff in chr.BuffList)
						{
							if (!buff.isDebuff)
							{
								continue;
							}
							if (debuffType != 0 && (int)buff.mType != debuffType)
							{
								continue;
							}
							if (buff.IsApplyTiming(chr))
							{
								hasDebuff = true;
							}
						}
						if (!hasDebuff)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.BUFF_ON:
					{
						int buffId;
						Buff onBuff = null;
						// The param is a buff id passed to getFindBuff. A non-numeric param, a
						// missing buff, or a buff whose timing is not active now according to
						// IsApplyTiming all fail.
						if (int.TryParse(condParam[t], out buffId))
						{
							onBuff = chr.getFindBuff(buffId);
						}
						if (onBuff == null || !onBuff.IsApplyTiming(chr))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.STRONG_ELEMENT:
						// Affinity is taken from the attacker's element against chr's.
						// STRONG_ELEMENT needs WEAK, WEAK_ELEMENT needs STRONG, and SAME_ELEMENT
						// needs NORMAL.
						if (atkChr.CheckAttributeAffinity(atkChr.mElement, chr.mElement) != ChrDefine.eAffinity.WEAK)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.WEAK_ELEMENT:
						if (atkChr.CheckAttributeAffinity(atkChr.mElement, chr.mElement) != ChrDefine.eAffinity.STRONG)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.SAME_ELEMENT:
						if (atkChr.CheckAttributeAffinity(atkChr.mElement, chr.mElement) != ChrDefine.eAffinity.NORMAL)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.BACK_ATTACK:
						// The attacker decides whether its hit on chr came from behind, so atkChr
						// has to be set for this condition.
						if (!atkChr.IsBackAttack(chr))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.WALL_ATTACK:
					case ChrDefine.eCondition.NOT_WALL_ATTACK:
					{
						bool wallHit = false;
						if (Utility.tstFLAG(atkChr.mStateF, 4096u))
						{
							if (cond[t] == ChrDefine.eCondition.NOT_WALL_ATTACK)
							{
								result = false;
							}
							// An empty param accepts a wall hit by any attack type. Otherwise the
							// attacker's type must match the param. When the wall test fails, only
							// NOT_WALL_ATTACK passes.
							wallHit = condParam[t] == string.Empty || isAttackTypeParam(condParam[t], atkChr.AttackType);
						}
						// Example: the attacker's wall bit is set and the param names a different
						// attack type. wallHit is false, so WALL_ATTACK fails, and NOT_WALL_ATTACK
						// passes even though it was set false just above. This assignment can also
						// turn an earlier failure back into a pass.
						if (!wallHit)
						{
							result = cond[t] == ChrDefine.eCondition.NOT_WALL_ATTACK;
						}
						break;
					}
					case ChrDefine.eCondition.HIT_COUNT_OVER:
					{
						int hitCount;
						// Reads the battle-wide combo count, not anything on chr, so every
						// character checked gets the same answer.
						if (!(int.TryParse(condParam[t], out hitCount) && SystemBase<BattleSystem>.Instance.ComboCount >= hitCount))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.HIT_COUNT_UNDER:
					{
						int hitCount;
						if (!(int.TryParse(condParam[t], out hitCount) && SystemBase<BattleSystem>.Instance.ComboCount <= hitCount))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.EXTEND:
					{
						int extend;
						// EXTEND needs the exact level, OVER_EXTEND at least the param and
						// UNDER_EXTEND at most the param; all three fail on an unparsable param.
						if (!(int.TryParse(condParam[t], out extend) && chr.mExtendLevel == extend))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.OVER_EXTEND:
					{
						int extend;
						if (!(int.TryParse(condParam[t], out extend) && chr.mExtendLevel >= extend))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.UNDER_EXTEND:
					{
						int extend;
						if (!(int.TryParse(condParam[t], out extend) && chr.mExtendLevel <= extend))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.DAMAGE_BUTT:
						if (!Utility.tstFLAG(chr.mAnmF, 524288u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.DAMAGE:
						if (!Utility.tstFLAG(chr.mAnmF, 131072u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.CONFUSE:
						if (!Utility.tstFLAG(chr.mStateF, 8u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.BLEED:
						if (!Utility.tstFLAG(chr.mStateF, 8192u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.BOSS_SKILLREADY:
						if (!Utility.tstFLAG(chr.mStateF, 256u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.TURN_OVER:
					{
						int turn;
						// Elapsed turns of the current wave must be at least the param; an
						// unparsable param fails.
						if (!(int.TryParse(condParam[t], out turn) && SystemBase<BattleSystem>.Instance.WaveBattleElapsedTurn >= turn))
						{
							result = false;
						}
						break;
					}
					// Decided by chr.Status.isSkillOk alone; the param is not read.
					case ChrDefine.eCondition.SKILL_CHARGE:
						if (!chr.Status.isSkillOk())
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.ASSIST_ATTACK:
						if (!Utility.tstFLAG(chr.mEt2F, 536870912u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.LEADER:
					{
						bool isLeader;
						if (chr.tag == "Players")
						{
							// A player passes when it is the battle leader. An enemy passes when
							// it is first in EmList.
							isLeader = SystemBase<BattleSystem>.Instance.mLeaderCharacter.Equals(chr);
						}
						else
						{
							// Indexing EmList at 0 needs at least one enemy in the list.
							isLeader = SystemBase<BattleSystem>.Instance.EmList[0].Equals(chr);
						}
						if (!isLeader)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.AREA:
					{
						int area;
						bool reached = false;
						if (int.TryParse(condParam[t], out area))
						{
							// -1 means the final area. Any other number passes once the current
							// area has reached it.
							if (area == -1)
							{
								reached = StepLoaderController.instance.dataclass.current == StepLoaderController.instance.dataclass.max;
							}
							else
							{
								reached = StepLoaderController.instance.dataclass.current >= area;
							}
						}
						// An unparsable param leaves reached false and fails.
						if (!reached)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.OVER_SPEED:
					case ChrDefine.eCondition.UNDER_SPEED:
					{
						int speed;
						bool match = false;
						if (int.TryParse(condParam[t], out speed))
						{
							// Both bounds include equality: FinalSpeed 100 passes both OVER_SPEED
							// 100 and UNDER_SPEED 100.
							if (cond[t] == ChrDefine.eCondition.OVER_SPEED && chr.FinalSpeed >= speed)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.UNDER_SPEED && chr.FinalSpeed <= speed)
							{
								match = true;
							}
						}
						if (!match)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.OVER_ATTACK:
					case ChrDefine.eCondition.UNDER_ATTACK:
					{
						int attack;
						bool match = false;
						if (int.TryParse(condParam[t], out attack))
						{
							if (cond[t] == ChrDefine.eCondition.OVER_ATTACK && chr.getPlayerAttack() >= attack)
							{
								match = true;
							}
							// UNDER_ATTACK uses a strict less-than, while OVER_ATTACK includes
							// equality. UNDER_SKILLTURN and UNDER_SKILLLV follow the same pattern.
							if (cond[t] == ChrDefine.eCondition.UNDER_ATTACK && chr.getPlayerAttack() < attack)
							{
								match = true;
							}
						}
						if (!match)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.OVER_SKILLTURN:
					case ChrDefine.eCondition.UNDER_SKILLTURN:
					case ChrDefine.eCondition.SAME_SKILLTURN:
					{
						int skillTurn;
						bool match = false;
						if (int.TryParse(condParam[t], out skillTurn))
						{
							// Example: with SkillCount 3 and param 3, OVER_SKILLTURN and
							// SAME_SKILLTURN pass and UNDER_SKILLTURN fails.
							if (cond[t] == ChrDefine.eCondition.OVER_SKILLTURN && chr.Status.SkillCount >= skillTurn)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.UNDER_SKILLTURN && chr.Status.SkillCount < skillTurn)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.SAME_SKILLTURN && chr.Status.SkillCount == skillTurn)
							{
								match = true;
							}
						}
						if (!match)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.BREAK_BOX_NUM:
					{
						int boxCount;
						// This reads targetChr, not the character being checked, so inside party
						// or count checks the same value is used for every member.
						if (!(int.TryParse(condParam[t], out boxCount) && targetChr.mBreakBoxCount >= boxCount))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.FLAG_A_CHECK:
					{
						uint flag;
						Buff flagBuff = null;
						if (uint.TryParse(condParam[t], out flag) && chr.findBuff(eEffectiveType.FLAG_A_ON, out flagBuff))
						{
							// The param is a bit mask tested against the mParam of the character's
							// FLAG_A_ON buff. Having no such buff fails.
							result = Utility.tstFLAG((uint)flagBuff.mParam, flag);
						}
						else
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.FLAG_B_CHECK:
					{
						uint flag;
						Buff flagBuff = null;
						if (uint.TryParse(condParam[t], out flag) && chr.findBuff(eEffectiveType.FLAG_B_ON, out flagBuff))
						{
							// Same rule as FLAG_A_CHECK, but reading the character's FLAG_B_ON
							// buff.
							result = Utility.tstFLAG((uint)flagBuff.mParam, flag);
						}
						else
						{
							result = false;
						}
						break;
					}
					// Unlike GHOUL and HUMAN, which hybrids also satisfy, this passes hybrids
					// only.
					case ChrDefine.eCondition.HYBRID:
						if (chr.RaceType != ChrDefine.eRace.HYBRID)
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.QSMODE:
					{
						bool match = false;
						int mode;
						if (chr.RaceType == ChrDefine.eRace.HYBRID && int.TryParse(condParam[t], out mode))
						{
							// Param 0 requires a human base and 1 a ghoul base. Only hybrids can
							// pass.
							if (chr.mQsBase == ChrDefine.eQsBase.HUMAN_BASE && mode == 0)
							{
								match = true;
							}
							if (chr.mQsBase == ChrDefine.eQsBase.GHOUL_BASE && mode == 1)
							{
								match = true;
							}
						}
						if (!match)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.RCGAUGE:
					case ChrDefine.eCondition.OVER_RCGAUGE:
					case ChrDefine.eCondition.UNDER_RCGAUGE:
					{
						int gauge;
						bool match = false;
						if (int.TryParse(condParam[t], out gauge))
						{
							// NowFrameLevel is cast to int, so the param is compared with the
							// level's numeric value. RCGAUGE needs equality, and OVER and UNDER
							// both include it.
							if (cond[t] == ChrDefine.eCondition.RCGAUGE && (int)chr.NowFrameLevel == gauge)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.OVER_RCGAUGE && (int)chr.NowFrameLevel >= gauge)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.UNDER_RCGAUGE && (int)chr.NowFrameLevel <= gauge)
							{
								match = true;
							}
						}
						if (!match)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.PARENT:
						// Assigns directly, so this can also turn an earlier failure in the same
						// pass back into a pass.
						result = chr.Equals(parent);
						break;
					case ChrDefine.eCondition.NEAR_ENEMY:
					case ChrDefine.eCondition.NEAR_PLAYER:
					case ChrDefine.eCondition.FAR_ENEMY:
					case ChrDefine.eCondition.FAR_PLAYER:
					{
						int range;
						bool isNear = false;
						// Passes when any character in the list is within the skill range for the
						// param. A missing parent or a bad param counts as not near, so the FAR_*
						// conditions pass in that case.
						if (int.TryParse(condParam[t], out range) && parent != null)
						{
							List<AppCharacter> list = null;
							if (cond[t] == ChrDefine.eCondition.NEAR_ENEMY || cond[t] == ChrDefine.eCondition.FAR_ENEMY)
							{
								// ENEMY variants search chr's target list and PLAYER variants
								// chr's party list. The parent is only required to be non-null;
								// its position is not used.
								list = chr.getTargetList();
							}
							else
							{
								list = chr.getPartyList();
							}
							isNear = chr.CheckNearCharacter(ChrDefine.GetSkillRange(range), list);
						}
						if (isNear)
						{
							if (cond[t] == ChrDefine.eCondition.FAR_PLAYER || cond[t] == ChrDefine.eCondition.FAR_ENEMY)
							{
								result = false;
							}
						}
						else if (cond[t] == ChrDefine.eCondition.NEAR_PLAYER || cond[t] == ChrDefine.eCondition.NEAR_ENEMY)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.NEAR_PARENT:
					case ChrDefine.eCondition.FAR_PARENT:
					{
						int range;
						// Distance is measured from the parent to chr. A missing parent counts as
						// not near.
						bool isNear = int.TryParse(condParam[t], out range)
							&& parent != null
							&& Vector3.Distance(parent.transform.position, chr.transform.position) < ChrDefine.GetSkillRange(range);
						if (isNear)
						{
							if (cond[t] == ChrDefine.eCondition.FAR_PARENT)
							{
								result = false;
							}
						}
						else if (cond[t] == ChrDefine.eCondition.NEAR_PARENT)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.SHOOT_1ST:
						if (!Utility.tstFLAG(chr.mStateF, 16777216u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.SHOOT_2ND:
						if (!Utility.tstFLAG(chr.mStateF, 33554432u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.SHOOT_3RD:
						if (!Utility.tstFLAG(chr.mStateF, 67108864u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.SHOOT_JUMPSHOT:
						if (!Utility.tstFLAG(chr.mStateF, 2048u))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.TURN_BITE_COUNT:
					case ChrDefine.eCondition.TURN_ASSIST_COUNT:
					{
						if (atkChr == null)
						{
							Debug.Assert(false, "ConditionCheck : BITE_COUNT/COOP_COUNT 攻撃手以外がチェックしています。");
						}
						bool raceMatch = cond[t] == ChrDefine.eCondition.TURN_ASSIST_COUNT && (atkChr.RaceType == ChrDefine.eRace.HUMAN || atkChr.RaceType == ChrDefine.eRace.HYBRID)
							|| cond[t] == ChrDefine.eCondition.TURN_BITE_COUNT && atkChr.RaceType == ChrDefine.eRace.GHOUL;
						int combination;
						// The same rule as BITE_COUNT and COOP_COUNT, but using the attacker's
						// count for this turn.
						if (!(raceMatch && int.TryParse(condParam[t], out combination) && atkChr.mCombinationInTurn >= combination))
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.OVER_SKILLLV:
					case ChrDefine.eCondition.UNDER_SKILLLV:
					case ChrDefine.eCondition.SKILLLV:
					{
						int skillLv;
						bool match = false;
						if (int.TryParse(condParam[t], out skillLv))
						{
							// Level 2 with param 2 passes SKILLLV and OVER_SKILLLV but not
							// UNDER_SKILLLV, which is strict.
							if (cond[t] == ChrDefine.eCondition.SKILLLV && chr.mAddSkillLevel == skillLv)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.OVER_SKILLLV && chr.mAddSkillLevel >= skillLv)
							{
								match = true;
							}
							if (cond[t] == ChrDefine.eCondition.UNDER_SKILLLV && chr.mAddSkillLevel < skillLv)
							{
								match = true;
							}
						}
						if (!match)
						{
							result = false;
						}
						break;
					}
					case ChrDefine.eCondition.MAIN_QUINQUE_ID:
						// Unlike WEAPON, an empty param fails here, and only the main weapon is
						// checked.
						if (!(!string.IsNullOrEmpty(condParam[t]) && chr.Weapon.mMainQuinque.mbHave && chr.Weapon.mMainQuinque.mCardID != null && chr.Weapon.mMainQuinque.mCardID.Contains(condParam[t])))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.SUB_QUINQUE_ID:
						// The sub-weapon counterpart of MAIN_QUINQUE_ID: an empty param or a
						// missing sub weapon fails.
						if (!(!string.IsNullOrEmpty(condParam[t]) && chr.Weapon.mSubQuinque.mbHave && chr.Weapon.mSubQuinque.mCardID != null && chr.Weapon.mSubQuinque.mCardID.Contains(condParam[t])))
						{
							result = false;
						}
						break;
					case ChrDefine.eCondition.BREAK_QUK_COUNT:
					{
						if (atkChr == null)
						{
							Debug.Assert(false, "ConditionCheck : BREAK_QUK_COUNT 攻撃手以外がチェックしています。");
						}
						int breakCount;
						// Reads the attacker's broken-weapon count, not chr's, so every checked
						// character gets the same answer.
						if (!(int.TryParse(condParam[t], out breakCount) && atkChr.mBreakQuinqueCount >= breakCount))
						{
							result = false;
						}
						break;
					}
				}

				// In OR mode, the first passing slot decides the result.
				if (onceHit && result)
				{
					return true;
				}
				// In NOT mode, the first passing slot decides the result.
				if (notCond && result)
				{
					return false;
				}
			}
			// Reached when no early return fired. In AND mode this is true only if every judged
			// slot passed.
			return result;
		};

		//! パーティの誰かが条件を満たすか
		if (partyCheck)
		{
			// A party check takes precedence over count and parent checks. The attacker's party is
			// scanned, and the first member that passes check passes the whole condition.
			bool anyMatch = false;
			foreach (AppCharacter member in atkChr.getPartyList())
			{
				if (check(member))
				{
					anyMatch = true;
					break;
				}
				if (notCond)
				{
					return false;
				}
			}
			return anyMatch;
		}

		//! 条件を満たすキャラの人数
		if (countCheck)
		{
			// Counts matching characters among the attacker's party, its targets, or both, as
			// chosen by the CHR, PL and EM variants.
			List<AppCharacter> targets = new List<AppCharacter>();
			if (countParty)
			{
				targets.AddRange(atkChr.getPartyList());
			}
			if (countEnemy)
			{
				targets.AddRange(atkChr.getTargetList());
			}
			int matchCount = 0;
			foreach (AppCharacter target in targets)
			{
				if (check(target))
				{
					matchCount++;
				}
			}
			// Example: COUNT_OF_OVER_PL with param 2 and three matching party members gives 3 >= 2
			// and passes. COUNT_OF_UNDER_PL with param 2 would fail with that count.
			if (overCount != -1)
			{
				if (matchCount >= overCount)
				{
					return true;
				}
			}
			else if (underCount != -1 && matchCount <= underCount)
			{
				return true;
			}
			return false;
		}

		// Without group or count conditions, the parent is judged when requested; otherwise
		// targetChr is.
		if (parentCheck)
		{
			return check(parent);
		}
		return check(targetChr);
	}

	/// <summary>
	/// Parses the condition name into its enum. An unknown name is logged and stored as NONE, so
	/// that slot is skipped.
	/// </summary>
	public void setCondition(int num, string type, string param)
	{
		ChrDefine.eCondition condtype;
		if (!Utility.TryParse<ChrDefine.eCondition>(type, out condtype))
		{
			Debug.LogWarning("スキルの条件が不正です！= {0} ", new object[] { mName });
			condtype = ChrDefine.eCondition.NONE;
		}
		// A NONE slot from a bad name still turns mConditionCheck on through the other overload.
		setCondition(num, condtype, param);
	}

	public void setCondition(int num, ChrDefine.eCondition condtype, string param)
	{
		// Setting any slot turns on mConditionCheck, so checkCondition evaluates the slots from
		// then on. num must be between 0 and 2.
		mCond[num] = condtype;
		mCondParam[num] = param;
		mConditionCheck = true;
	}

	//! エフェクトとSEの再生
	public static void requestSkillEffect(AppCharacter target, eUseEffectID skillEftId)
	{
		// Y_null with Follow2 is the default attachment; the switch below moves some effects to
		// breast_j2, some to Infinite, and bleeding to both.
		Transform joint = target.transform.Find(ChrDefine.GetJointPath("Y_null"));
		string followType = "Follow2";
		switch (skillEftId)
		{
			case eUseEffectID.CCG_ATTACK:
			case eUseEffectID.SKILL_SEAL:
			case eUseEffectID.SLIP_DAMAGE:
				// These three effects attach to breast_j2 but keep Follow2.
				joint = target.transform.Find(ChrDefine.GetJointPath("breast_j2"));
				break;
			case eUseEffectID.BLEEDING_ADD:
				joint = target.transform.Find(ChrDefine.GetJointPath("breast_j2"));
				followType = "Infinite";
				break;
			case eUseEffectID.USE_SKILL:
				// The generic skill effect stays on Y_null but uses Infinite.
				followType = "Infinite";
				break;
		}
		// A missing joint logs an error and plays neither the effect nor the sound.
		if (joint == null)
		{
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		// skillEftId must be a key in both the effect table and the sound table, or the lookup
		// throws.
		string effectName = mSkillEffectName[skillEftId];
		SystemBase<EffectControlSystem>.Instance.CreateEft(target.gameObject, joint.gameObject, effectName, followType);
		SystemBase<AudioManager2>.Instance.ReqSE(mSkillSoundName[skillEftId], null);
	}

	public static void BuffEffectSet(AppCharacter target, eEffectiveType type)
	{
		// Several types share one effect: ATK_UP, BOX_BREAK_UP, ARMOR_PIERCING, ATTACK_CHANGE and
		// ACT_SKL_LVUP all request ATK_UP. ADD_DAMAGE has no case and falls to the default.
		switch (type)
		{
			// These types play no effect.
			case eEffectiveType.INVALID:
			case eEffectiveType.CONFUSE_ADD:
			case eEffectiveType.BLEEDING_ADD:
			case eEffectiveType.SKL_LVUP_CLR:
			case eEffectiveType.FLAG_A_ON:
			case eEffectiveType.FLAG_B_ON:
			case eEffectiveType.FLAG_A_OFF:
			case eEffectiveType.FLAG_B_OFF:
			case eEffectiveType.SKILL_AREACNG:
			case eEffectiveType.KNOCKRATE_CHG:
			case eEffectiveType.ELEMENT_CHANGE:
				break;
			case eEffectiveType.ADD_HEAL:
				requestSkillEffect(target, eUseEffectID.HP_HEAL);
				break;
			case eEffectiveType.ATK_UP:
			case eEffectiveType.BOX_BREAK_UP:
			case eEffectiveType.ARMOR_PIERCING:
			case eEffectiveType.ATTACK_CHANGE:
			case eEffectiveType.ACT_SKL_LVUP:
				requestSkillEffect(target, eUseEffectID.ATK_UP);
				break;
			case eEffectiveType.ATK_DOWN:
				requestSkillEffect(target, eUseEffectID.ATK_DOWN);
				break;
			case eEffectiveType.SPD_UP:
				requestSkillEffect(target, eUseEffectID.SPD_UP);
				break;
			case eEffectiveType.SPD_DOWN:
				requestSkillEffect(target, eUseEffectID.SPD_DOWN);
				break;
			case eEffectiveType.DAMAGE_CUT:
			case eEffectiveType.DMG_CUT_COND:
			case eEffectiveType.INVALID_PIERCE:
				requestSkillEffect(target, eUseEffectID.DMG_CUT);
				break;
			case eEffectiveType.DAMAGE_UP:
			case eEffectiveType.DMG_UP_COND:
				requestSkillEffect(target, eUseEffectID.DMG_UP);
				break;
			case eEffectiveType.BREAK_WEAPON:
				requestSkillEffect(target, eUseEffectID.BREAK_WEAPON);
				break;
			case eEffectiveType.GUARD_WEAPON:
				requestSkillEffect(target, eUseEffectID.WEAPON_GUARD);
				break;
			case eEffectiveType.ABSORB:
				requestSkillEffect(target, eUseEffectID.ABSORB);
				break;
			case eEffectiveType.KNOCK_UP:
				requestSkillEffect(target, eUseEffectID.INPACT_UP);
				break;
			case eEffectiveType.KNOCK_DOWN:
			case eEffectiveType.KNOCK_DOWN_2:
				requestSkillEffect(target, eUseEffectID.INPACT_DOWN);
				break;
			case eEffectiveType.SLOW_ADD:
				requestSkillEffect(target, eUseEffectID.SLOW_ADD);
				break;
			case eEffectiveType.HATE_ADD:
				requestSkillEffect(target, eUseEffectID.HATE_ADD);
				break;
			case eEffectiveType.QUICK:
				requestSkillEffect(target, eUseEffectID.QUICK);
				break;
			case eEffectiveType.RELOAD_CUT:
			case eEffectiveType.RELOAD_ABSORB:
				requestSkillEffect(target, eUseEffectID.RELOAD_CUT);
				break;
			case eEffectiveType.RELOAD_ADD:
				requestSkillEffect(target, eUseEffectID.RELOAD_ADD);
				break;
			case eEffectiveType.GHL_AST_UP:
				requestSkillEffect(target, eUseEffectID.GHL_AST_UP);
				break;
			case eEffectiveType.INV_AST_UP:
				requestSkillEffect(target, eUseEffectID.INV_AST_UP);
				break;
			case eEffectiveType.CLEAR_DEBUFF:
				requestSkillEffect(target, eUseEffectID.CLEAR_DEBUFF);
				break;
			case eEffectiveType.CLEAR_BUFF:
			case eEffectiveType.CLEAR_SEL_BUFF:
				requestSkillEffect(target, eUseEffectID.CLEAR_BUFF);
				break;
			case eEffectiveType.AREA_UP:
				requestSkillEffect(target, eUseEffectID.AREA_UP);
				break;
			case eEffectiveType.AREA_DOWN:
				requestSkillEffect(target, eUseEffectID.AREA_DOWN);
				break;
			case eEffectiveType.LIFE_UP:
				requestSkillEffect(target, eUseEffectID.LIFE_UP);
				break;
			case eEffectiveType.LIFE_DOWN:
				requestSkillEffect(target, eUseEffectID.LIFE_DOWN);
				break;
			case eEffectiveType.FREEZE:
				requestSkillEffect(target, eUseEffectID.FREEZE);
				break;
			case eEffectiveType.VITALITY:
				requestSkillEffect(target, eUseEffectID.VITALITY);
				break;
			case eEffectiveType.EXTEND_FORCE:
				requestSkillEffect(target, eUseEffectID.EXTEND_FORCE);
				break;
			case eEffectiveType.CCG_ATTACK:
				requestSkillEffect(target, eUseEffectID.CCG_ATTACK);
				break;
			case eEffectiveType.SLIP_DAMAGE:
				requestSkillEffect(target, eUseEffectID.SLIP_DAMAGE);
				break;
			case eEffectiveType.REGENE_HEAL:
			case eEffectiveType.HEAL_POWERUP:
			case eEffectiveType.REGENE_UP:
				requestSkillEffect(target, eUseEffectID.HP_REGENE);
				break;
			case eEffectiveType.CRUCIFIXION:
				requestSkillEffect(target, eUseEffectID.CRUCIFIXION);
				break;
			case eEffectiveType.SKILL_SEAL:
				requestSkillEffect(target, eUseEffectID.SKILL_SEAL);
				break;
			case eEffectiveType.REVIVE:
				requestSkillEffect(target, eUseEffectID.REVIVE);
				break;
			case eEffectiveType.AVOID:
				requestSkillEffect(target, eUseEffectID.AVOID);
				break;
			case eEffectiveType.EXTEND_UPHOLD:
				requestSkillEffect(target, eUseEffectID.EXTEND_UPHOLD);
				break;
			case eEffectiveType.EXTEND_DOWNHOLD:
				requestSkillEffect(target, eUseEffectID.EXTEND_DOWNHOLD);
				break;
			case eEffectiveType.EXTEND_DOWN:
				requestSkillEffect(target, eUseEffectID.EXTEND_DOWN);
				break;
			case eEffectiveType.WALLATK_RNGUP:
				requestSkillEffect(target, eUseEffectID.WALLATK_RNGUP);
				break;
			case eEffectiveType.WALLATK_RNGDOWN:
				requestSkillEffect(target, eUseEffectID.WALLATK_RNGDOWN);
				break;
			case eEffectiveType.DEBUFF_VITALITY:
				requestSkillEffect(target, eUseEffectID.DEBUFF_VITALITY);
				break;
			case eEffectiveType.ENDURE:
				requestSkillEffect(target, eUseEffectID.ENDURE);
				break;
			case eEffectiveType.RCGAUGE_UP:
				requestSkillEffect(target, eUseEffectID.RCGAUGE_UP);
				break;
			case eEffectiveType.RCGAUGE_DOWN:
				requestSkillEffect(target, eUseEffectID.RCGAUGE_DOWN);
				break;
			case eEffectiveType.PROTECT_BUFF:
				requestSkillEffect(target, eUseEffectID.PROTECT_BUFF);
				break;
			// Types not listed play the generic skill-use effect.
			default:
				requestSkillEffect(target, eUseEffectID.USE_SKILL);
				break;
		}
	}

	public void BuffEffectSet(AppCharacter target, bool nohitchk = false)
	{
		// An explicit mEftId wins and is cast straight to eUseEffectID, so it must hold one of
		// that enum's values. Hit and attack timings otherwise show the generic effect, unless
		// nohitchk is set.
		if (mEftId != -1)
		{
			requestSkillEffect(target, (eUseEffectID)mEftId);
		}
		else if ((IsCheckHitTiming || IsCheckHitAttackTiming) && !nohitchk)
		{
			// With nohitchk set, hit and attack buffs skip this branch and get the type-specific
			// effect instead.
			requestSkillEffect(target, eUseEffectID.USE_SKILL);
		}
		else
		{
			// The static overload picks the effect from mType.
			BuffEffectSet(target, mType);
		}
	}

	//! 効果テキストの表示
	public void BuffTextEffectSet(AppCharacter target)
	{
		// Hit and attack timings never show text.
		if (IsCheckHitTiming)
		{
			return;
		}
		if (IsCheckHitAttackTiming)
		{
			return;
		}
		// NO_EFT marks types with no text. Anything still mapped to it after the switch is not
		// shown.
		EffectTextController.eEftText text = EffectTextController.eEftText.NO_EFT;
		switch (mType)
		{
			case eEffectiveType.ATK_UP:
				text = EffectTextController.eEftText.ATK_UP;
				break;
			case eEffectiveType.ATK_DOWN:
				text = EffectTextController.eEftText.ATK_DOWN;
				break;
			case eEffectiveType.SPD_UP:
				text = EffectTextController.eEftText.SPD_UP;
				break;
			case eEffectiveType.SPD_DOWN:
				text = EffectTextController.eEftText.SPD_DOWN;
				break;
			case eEffectiveType.DAMAGE_CUT:
			case eEffectiveType.DMG_CUT_COND:
				text = EffectTextController.eEftText.DMG_CUT;
				break;
			case eEffectiveType.DAMAGE_UP:
				text = EffectTextController.eEftText.PAIN;
				break;
			case eEffectiveType.BREAK_WEAPON:
				text = EffectTextController.eEftText.BREAK_QUK;
				break;
			case eEffectiveType.KNOCK_UP:
				text = EffectTextController.eEftText.KNOCK_UP;
				break;
			case eEffectiveType.KNOCK_DOWN:
				text = EffectTextController.eEftText.KNOCKBACK_DOWN;
				break;
			case eEffectiveType.SLOW_ADD:
				text = EffectTextController.eEftText.SLOW;
				break;
			case eEffectiveType.HATE_ADD:
				text = EffectTextController.eEftText.HATE;
				break;
			case eEffectiveType.QUICK:
				text = EffectTextController.eEftText.QUICK;
				break;
			case eEffectiveType.RELOAD_CUT:
				text = EffectTextController.eEftText.TURN_CUT;
				break;
			case eEffectiveType.RELOAD_ADD:
				text = EffectTextController.eEftText.TURN_ADD;
				break;
			case eEffectiveType.GHL_AST_UP:
				text = EffectTextController.eEftText.GHL_AST_UP;
				break;
			case eEffectiveType.INV_AST_UP:
				text = EffectTextController.eEftText.INV_AST_UP;
				break;
			case eEffectiveType.CLEAR_DEBUFF:
				text = EffectTextController.eEftText.CLEAR_DEBUFF;
				break;
			case eEffectiveType.CLEAR_BUFF:
				text = EffectTextController.eEftText.CLEAR_BUFF;
				break;
			case eEffectiveType.AREA_UP:
				text = EffectTextController.eEftText.AREA_UP;
				break;
			case eEffectiveType.AREA_DOWN:
				text = EffectTextController.eEftText.AREA_DOWN;
				break;
			case eEffectiveType.LIFE_UP:
				text = EffectTextController.eEftText.LIFE_UP;
				break;
			case eEffectiveType.LIFE_DOWN:
				text = EffectTextController.eEftText.LIFE_DOWN;
				break;
			case eEffectiveType.FREEZE:
				text = EffectTextController.eEftText.FREEZE;
				break;
			case eEffectiveType.VITALITY:
				text = EffectTextController.eEftText.VITALITY;
				break;
			case eEffectiveType.SLIP_DAMAGE:
			case eEffectiveType.BLEEDING_ADD:
				// Slip damage and bleeding share the same text.
				text = EffectTextController.eEftText.SLIP_DMG;
				break;
			case eEffectiveType.REGENE_HEAL:
				text = EffectTextController.eEftText.REGENE_HEAL;
				break;
			case eEffectiveType.INVALID_PIERCE:
				text = EffectTextController.eEftText.INVALID_PIERCE;
				break;
			case eEffectiveType.ARMOR_PIERCING:
				text = EffectTextController.eEftText.ARMOR_PIERCING;
				break;
			case eEffectiveType.CRUCIFIXION:
				text = EffectTextController.eEftText.CRUCIFIXION;
				break;
			case eEffectiveType.KNOCK_DOWN_2:
				text = EffectTextController.eEftText.KNOCK_DOWN;
				break;
			case eEffectiveType.SKILL_SEAL:
				text = EffectTextController.eEftText.SKILL_SEAL;
				break;
			case eEffectiveType.REVIVE:
				text = EffectTextController.eEftText.REVIVE;
				break;
			case eEffectiveType.AVOID:
				text = EffectTextController.eEftText.AVOID;
				break;
			case eEffectiveType.EXTEND_UPHOLD:
				text = EffectTextController.eEftText.EXTEND_UPHOLD;
				break;
			case eEffectiveType.EXTEND_DOWNHOLD:
				text = EffectTextController.eEftText.EXTEND_DOWNHOLD;
				break;
			case eEffectiveType.EXTEND_DOWN:
				text = EffectTextController.eEftText.EXTEND_0;
				break;
			case eEffectiveType.WALLATK_RNGUP:
				text = EffectTextController.eEftText.WALLATK_RNGUP;
				break;
			case eEffectiveType.WALLATK_RNGDOWN:
				text = EffectTextController.eEftText.WALLATK_RNGDOWN;
				break;
			case eEffectiveType.DEBUFF_VITALITY:
				text = EffectTextController.eEftText.DEBUFF_VITALITY;
				break;
			case eEffectiveType.ENDURE:
				text = EffectTextController.eEftText.ENDURE;
				break;
			case eEffectiveType.RCGAUGE_UP:
				text = EffectTextController.eEftText.RCGAUGE_UP;
				break;
			case eEffectiveType.RCGAUGE_DOWN:
				text = EffectTextController.eEftText.RCGAUGE_DOWN;
				break;
			case eEffectiveType.PROTECT_BUFF:
				text = EffectTextController.eEftText.PROTECT_BUFF;
				break;
			default:
				text = EffectTextController.eEftText.NO_EFT;
				break;
		}
		if (text != EffectTextController.eEftText.NO_EFT)
		{
			SystemBase<EffectTextController>.Instance.createTextEffect(target, text, 0f, 2.5f);
		}
	}

	#endregion

	#region 生成

	/// <summary>
	/// The side is taken from the tag: "Players" is the player side, and anything else, including a
	/// null character, is the enemy side.
	/// </summary>
	public static Buff CreateBuff(AppCharacter addChr, int point, eEffectiveType effective, eBuffTiming timing, eCountTiming countTime, int count, string name, bool rate = false, bool isSystemBuff = false)
	{
		bool isPlayer = false;
		if (addChr != null)
		{
			isPlayer = addChr.tag == "Players";
		}
		// Only the side is worked out here; every other argument is forwarded unchanged.
		return CreateBuff(addChr, isPlayer, point, effective, timing, countTime, count, name, rate, isSystemBuff);
	}

	public static Buff CreateBuff(AppCharacter parent, bool isplayer, int point, eEffectiveType effective, eBuffTiming timing, eCountTiming countTime, int count, string name, bool rate = false, bool isSystemBuff = false)
	{
		// isSystemBuff is translated into the SYSTEM_BUFF flag, and all other flags start cleared.
		return CreateBuff(parent, isplayer, point, effective, timing, countTime, count, name, rate, isSystemBuff ? ParamFlag.SYSTEM_BUFF : 0u);
	}

	public static Buff CreateBuff(AppCharacter addChr, int point, eEffectiveType effective, eBuffTiming timing, eCountTiming countTime, int count, string name, bool rate, uint flag)
	{
		bool isPlayer = false;
		if (addChr != null)
		{
			isPlayer = addChr.tag == "Players";
		}
		return CreateBuff(addChr, isPlayer, point, effective, timing, countTime, count, name, rate, flag);
	}

	public static Buff CreateBuff(AppCharacter parent, bool isplayer, int point, eEffectiveType effective, eBuffTiming timing, eCountTiming countTime, int count, string name, bool rate, uint flag)
	{
		Buff buff = new Buff();
		if (rate)
		{
			buff.mRate = eParamAddType.RATE;
		}
		else
		{
			buff.mRate = eParamAddType.FIXED;
		}
		buff.mType = effective;
		buff.mParam = point;
		buff.mTiming = timing;
		buff.mCount = count;
		buff.mCountTiming = countTime;
		buff.mName = name;
		// The caller's flag bits are stored as given; nothing is added or cleared.
		buff.mParamFlag = flag;
		buff.isPlayerSide = isplayer;
		// Called after isPlayerSide is set, so the side that getParent later searches is already
		// recorded.
		buff.setParent(parent);
		return buff;
	}

	public static Buff CreateBuff_TimerHeal(AppCharacter addChr, int point, int count, string name, bool rate = false, bool isSystemBuff = false)
	{
		// Uses PLAYER_TURN timing with PARTY_TURN counting, so the count drops on the holder's own
		// turns and on its side's other turns.
		return CreateBuff(addChr, point, eEffectiveType.ADD_HEAL, eBuffTiming.PLAYER_TURN, eCountTiming.PARTY_TURN, count, name, rate, isSystemBuff);
	}

	public static Buff addBuffDamageUp(AppCharacter addChr, int point, int count, string name, bool rate = false, bool isSystemBuff = false)
	{
		// A hit-enemy damage bonus with ALL_TURN counting. As a hit timing it survives
		// UpdateBuffTimer's hit branch and then loses one count on every call.
		return CreateBuff(addChr, point, eEffectiveType.ADD_DAMAGE, eBuffTiming.HIT_ENEMY, eCountTiming.ALL_TURN, count, name, rate, isSystemBuff);
	}

	public static Buff CreateBuff_RangeWallDmg(AppCharacter addChr, AppCharacter chr)
	{
		// The damage is the attack stat scaled by the battle parameter taken as a rating. With
		// attack 500 and a 20% rating, the damage is 100.
		int damage = (int)(chr.GetSeedAttack() * Utility.ToRatingCast(SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttackRange_BoundDamage")));
		// Fires on HIT_WALL with a single count and the system flag, so the first counted update
		// ends it.
		return CreateBuff(addChr, damage, eEffectiveType.ADD_DAMAGE, eBuffTiming.HIT_WALL, eCountTiming.ALL_TURN, 1, "wallActBoundDamage", false, true);
	}

	public static Buff CreateBuff_OneMoreDmg(AppCharacter addChr)
	{
		// The five extend level 3 helpers read their amounts from battle system parameters and are
		// marked as system buffs. This one and the speed, range and knock versions last two
		// MY_TURN counts from BEGIN_TURN; attack and knock use rates, speed and range fixed
		// amounts.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghoul_Extend_LV3_AttackUP"), eEffectiveType.ATK_UP, eBuffTiming.BEGIN_TURN, eCountTiming.MY_TURN, 2, mBuffNameList[BuffName.ExtendPowerLv3], true, true);
	}

	public static Buff CreateBuff_OneMoreSpd(AppCharacter addChr)
	{
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghoul_Extend_LV3_SpeedUP"), eEffectiveType.SPD_UP, eBuffTiming.BEGIN_TURN, eCountTiming.MY_TURN, 2, mBuffNameList[BuffName.ExtendSpeedLv3], false, true);
	}

	public static Buff CreateBuff_OneMoreRange(AppCharacter addChr)
	{
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghoul_Extend_LV3_RangeUP"), eEffectiveType.AREA_UP, eBuffTiming.BEGIN_TURN, eCountTiming.MY_TURN, 2, mBuffNameList[BuffName.ExtendRangeLv3], false, true);
	}

	public static Buff CreateBuff_OneMoreKnock(AppCharacter addChr)
	{
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghoul_Extend_LV3_KnockUP"), eEffectiveType.KNOCK_UP, eBuffTiming.BEGIN_TURN, eCountTiming.MY_TURN, 2, mBuffNameList[BuffName.ExtendKnockUpLv3], true, true);
	}

	public static Buff CreateBuff_OneMoreBreakWeapon(AppCharacter addChr)
	{
		// Unlike the other four, this one fires on HIT_ENEMY and has a single count.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Ghoul_Extend_LV3_QuinqueBreak"), eEffectiveType.BREAK_WEAPON, eBuffTiming.HIT_ENEMY, eCountTiming.MY_TURN, 1, mBuffNameList[BuffName.ExendQuinqueBreak], true, true);
	}

	public static Buff CreateBuff_GhoulRecovery(AppCharacter addChr, int rate)
	{
		// Count -1 with the INVALID count timing means UpdateBuffTimer never ends this buff.
		return CreateBuff(addChr, rate, eEffectiveType.REGENE_HEAL, eBuffTiming.MY_TURN, eCountTiming.INVALID, -1, mBuffNameList[BuffName.GHOUL_RECOVERY], true, true);
	}

	public static Buff CreateBuff_GhoulExtendRecovery(AppCharacter addChr, int rate, bool isMyTurn)
	{
		// When granted during the holder's own turn, the buff gets 4 counts instead of 3, because
		// that same turn will also be counted.
		return CreateBuff(addChr, rate, eEffectiveType.REGENE_HEAL, eBuffTiming.MY_TURN, eCountTiming.MY_TURN, isMyTurn ? 4 : 3, mBuffNameList[BuffName.GHOUL_EXTEND_RECOVERY], true, true);
	}

	public static Buff CreateBuff_WallAtkPierce(AppCharacter addChr)
	{
		// The wall-action helpers each last one ALL_TURN count and are marked as system buffs.
		// This one adds a rated hit-enemy damage bonus.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttack_PierceDamageRate"), eEffectiveType.ADD_DAMAGE, eBuffTiming.HIT_ENEMY, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionPierceAtkUp], true, true);
	}

	public static Buff CreateBuff_WallAtkPierce_BoxBreak(AppCharacter addChr)
	{
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttack_PierceGimmickBreakParam"), eEffectiveType.BOX_BREAK_UP, eBuffTiming.BEGIN_TURN, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionPierceBoxBreak], false, true);
	}

	public static Buff CreateBuff_WallAtkPierce_ArmorPiercing(AppCharacter addChr)
	{
		// Stored with amount 0; the type alone picks its effect and text in BuffEffectSet and
		// BuffTextEffectSet.
		return CreateBuff(addChr, 0, eEffectiveType.ARMOR_PIERCING, eBuffTiming.BEGIN_TURN, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionPierceArmorPierce], false, true);
	}

	public static Buff CreateBuff_WallAtkRange(AppCharacter addChr)
	{
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallAttack_RangeKnockUp"), eEffectiveType.KNOCK_UP, eBuffTiming.MY_TURN, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionRange], true, true);
	}

	public static Buff CreateBuff_ConfuseChain(AppCharacter addChr)
	{
		// Uses HIT_PLAYER timing, while the other wall helpers use enemy-hit or turn timings.
		return CreateBuff(addChr, 0, eEffectiveType.CONFUSE_ADD, eBuffTiming.HIT_PLAYER, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionReflectConfuse], false, true);
	}

	public static Buff CreateBuff_Crucifixion(AppCharacter addChr)
	{
		// A FIRST_HIT_ENEMY timing, so IsCheckFirstTiming and IsCheckHitTiming are both true for
		// this buff.
		return CreateBuff(addChr, 0, eEffectiveType.CRUCIFIXION, eBuffTiming.FIRST_HIT_ENEMY, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionEmptyCrucifixion], false, true);
	}

	public static Buff CreateBuff_WingBleedAdd(AppCharacter addChr)
	{
		return CreateBuff(addChr, 0, eEffectiveType.BLEEDING_ADD, eBuffTiming.HIT_ENEMY, eCountTiming.ALL_TURN, 1, mBuffNameList[BuffName.WallActionWingBleedAdd], true, true);
	}

	public static Buff CreateBuff_BleedDamage(AppCharacter addChr, AppCharacter takeChr)
	{
		int damage = (int)(takeChr.GetSeedAttack() * Utility.ToRatingCast(SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Bleed_DamageRate")));
		// The damage comes from the attack stat of takeChr and lasts 7 ALL_TURN counts. The bleed
		// name registered here is what isDebuff uses to leave this buff out.
		return CreateBuff(addChr, damage, eEffectiveType.SLIP_DAMAGE, eBuffTiming.BEGIN_TURN, eCountTiming.ALL_TURN, 7, mBuffNameList[BuffName.BleedState_Damage], false, true);
	}

	public static Buff CreateBuff_BleedSpeedDown(AppCharacter addChr)
	{
		// Pairs with CreateBuff_BleedDamage: the same BEGIN_TURN timing and seven ALL_TURN counts,
		// with a rate read from the battle parameters.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("Bleed_SpeedDownParam"), eEffectiveType.SPD_DOWN, eBuffTiming.BEGIN_TURN, eCountTiming.ALL_TURN, 7, mBuffNameList[BuffName.BleedState_SpeedDown], true, true);
	}

	public static Buff CreateBuff_FrameReleaseAttackUp(AppCharacter addChr)
	{
		// The parameter key includes the current frame level. Count timing INVALID keeps the buff
		// until it is removed elsewhere.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt(string.Format("FrameRelease_{0}_AttackUp", addChr.NowFrameLevel)), eEffectiveType.ATK_UP, eBuffTiming.BEGIN_TURN, eCountTiming.INVALID, 0, mBuffNameList[BuffName.FrameReleasePower], true, true);
	}

	public static Buff CreateBuff_FrameReleaseSpeedUp(AppCharacter addChr)
	{
		// The same pattern as the attack version, with a fixed amount.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt(string.Format("FrameRelease_{0}_SpeedUp", addChr.NowFrameLevel)), eEffectiveType.SPD_UP, eBuffTiming.BEGIN_TURN, eCountTiming.INVALID, 0, mBuffNameList[BuffName.FrameReleaseSpeed], false, true);
	}

	public static Buff CreateBuff_FrameReleaseBreakWeapon(AppCharacter addChr)
	{
		// HIT_ENEMY timing with INVALID counting: UpdateBuffTimer keeps it through the hit branch
		// and then returns true at the INVALID check.
		return CreateBuff(addChr, SystemBase<BattleSystem>.Instance.getBattleSystemParamInt(string.Format("FrameRelease_{0}_BreakWeapon", addChr.NowFrameLevel)), eEffectiveType.BREAK_WEAPON, eBuffTiming.HIT_ENEMY, eCountTiming.INVALID, 0, mBuffNameList[BuffName.FrameReleaseQuinqueBreak], true, true);
	}

	#endregion

	#region 定義

	/// <summary>バフを受けるキャラクタ</summary>
	public interface BuffTarget { }

	/// <summary>
	/// Keys of mBuffNameList. NONAME has no entry, so looking it up throws. BuffNameList's int
	/// indexer casts numbers to this enum, so the member order fixes which number means which name.
	/// </summary>
	public enum BuffName
	{
		NONAME = 0,
		GHOUL_RECOVERY,
		GHOUL_EXTEND_RECOVERY,
		ExtendPowerLv3,
		ExtendSpeedLv3,
		ExtendRangeLv3,
		ExtendKnockUpLv3,
		ExendQuinqueBreak,
		BleedState_Damage,
		BleedState_SpeedDown,
		WallActionWingBleedAdd,
		WallActionPierceAtkUp,
		WallActionPierceBoxBreak,
		WallActionPierceArmorPierce,
		WallActionRange,
		WallActionReflect,
		WallActionReflectConfuse,
		WallActionEmptyCrucifixion,
		FrameReleasePower,
		FrameReleaseSpeed,
		FrameReleaseQuinqueBreak,
	}

	/// <summary>
	/// Bits for mParamFlag. The composite values are unions of these bits: PASSIVE_CHECK 136 = 8 +
	/// 128, CLEARBUFF_CHECK 392 = 8 + 128 + 256, and COND_CHECK 3698 = 2 + 16 + 32 + 64 + 512 +
	/// 1024 + 2048.
	/// </summary>
	public struct ParamFlag
	{
		public const uint AREA_APPLY = 1u;
		public const uint COND_APPLY = 2u;
		public const uint SKILL_BUFF = 4u;
		public const uint PASSIVE_SKILL = 8u;
		public const uint CONDA_APPLY = 16u;
		public const uint CONDB_APPLY = 32u;
		public const uint COND_REVERSE = 64u;
		public const uint SPECIAL_SKILL = 128u;
		public const uint SYSTEM_BUFF = 256u;
		public const uint CONDC_APPLY = 512u;
		public const uint COND_SOME_APPLY = 1024u;
		public const uint COND_PARENT_APPLY = 2048u;
		public const uint PASSIVE_CHECK = 136u;
		public const uint CLEARBUFF_CHECK = 392u;
		public const uint COND_CHECK = 3698u;
	}

	//! パッシブスキルが作るバフの mParamFlag
	public const uint CHECK_NONE_ATK_DEF	= ParamFlag.COND_APPLY;							//!< 条件あり(攻撃・防御以外)
	public const uint CHECK_AB				= ParamFlag.CONDA_APPLY | ParamFlag.CONDB_APPLY;	//!< 条件A・B
	public const uint CHECK_C				= ParamFlag.CONDC_APPLY;						//!< 条件C
	public const uint CHECK_NOT_TARGET		= ParamFlag.COND_SOME_APPLY;					//!< 対象以外の条件
	public const uint CHECK_PASSIVEBUFF		= ParamFlag.PASSIVE_SKILL;						//!< パッシブスキルのバフ
	/// <summary>
	/// Bit 4096, above every single-bit ParamFlag value, which stop at 2048.
	/// </summary>
	public const uint CHECK_WITHOUT_UPDATE	= 1u << 12;										//!< 条件を監視しない(差し引き)

	//! バフの追加フラグ
	public enum BuffAddParamFlag : uint
	{
		/// <summary>
		/// Bit 8192, one above CHECK_WITHOUT_UPDATE, so neither bit overlaps a ParamFlag bit.
		/// </summary>
		IS_NOT_PASSIVE_COUNTDOWN = 1u << 13,	//!< パッシブでもカウントダウンしない
	}

	//! バフを作った仕組み
	public enum eSystemType : uint
	{
		/// <summary>
		/// SPECIAL is 128 and SPECIAL_TARGET is 130 = 128 + 2. Both contain the SPECIAL_SKILL bit
		/// that PASSIVE_CHECK includes.
		/// </summary>
		STANDARD		= 0,						//!< 通常
		SPECIAL			= ParamFlag.SPECIAL_SKILL,	//!< スペシャルスキル
		SPECIAL_TARGET	= ParamFlag.SPECIAL_SKILL | ParamFlag.COND_APPLY,	//!< 対象条件付きのスペシャルスキル
	}

	//! バフ名の表(BuffName でも、その番号でも引ける)
	public class BuffNameList : Dictionary<BuffName, string>
	{
		/// <summary>
		/// Casts the number to BuffName and uses the enum indexer, so a number with no table entry
		/// throws just like a missing enum key.
		/// </summary>
		public string this[int index] { get { return this[(BuffName)index]; } }
	}

	/// <summary>
	/// Values are implicit and consecutive from INVALID = 0, so inserting a member renumbers every
	/// timing after it and changes what stored numbers mean.
	/// </summary>
	public enum eBuffTiming
	{
		INVALID = 0,
		INFINITY,
		INSTANTLY,
		BEGIN_TURN,
		END_TURN,
		MY_TURN,
		PLAYER_TURN,
		FIRST_HIT_ENEMY,
		FIRST_HIT_PLAYER,
		FIRST_HIT_MYSELF,
		HIT_ENEMY,
		HIT_PLAYER,
		HIT_MYSELF,
		HIT_WALL,
		TAKE_ENEMY,
		TAKE_PLAYER,
		TAKE_MYSELF,
		END_BUFF,
		BREAK_GIMMICK,
		HIT_GIMMICK,
		BEGIN_WAVE,
		FIRST_HIT_ENEMY_TO_MYSELF,
		FIRST_HIT_PARTY_TO_MYSELF,
		HIT_ENEMY_TO_MYSELF,
		HIT_PARTY_TO_MYSELF,
		SKILL_USE_END_TURN,
		FIRST_HIT_ENEMY_GHOUL,
		FIRST_HIT_ENEMY_INV,
		FIRST_HIT_PLAYER_GHOUL,
		FIRST_HIT_PLAYER_INV,
		HIT_ENEMY_GHOUL,
		HIT_ENEMY_INV,
		HIT_PLAYER_GHOUL,
		HIT_PLAYER_INV,
		EFFECTIVE_TAKE_ENEMY,
		EFFECTIVE_TAKE_PLAYER,
		GHOUL_ASSIST,
		HIT_ENEMY_COND,
		HIT_PLAYER_COND,
		FIRST_HIT_ENEMY_COND,
		FIRST_HIT_PLAYER_COND,
		TAKE_EMATK_MYSELF,
		TAKE_PLATK_MYSELF,
		TAKE_COND_ENEMY,
		TAKE_COND_PLAYER,
		TAKE_COND_MYSELF,
		TAKE_COND_EMATK,
		TAKE_COND_PLATK,
		FIRST_TAKE_ENEMY,
		FIRST_TAKE_PLAYER,
		FIRST_TAKE_MYSELF,
		FIRST_TAKE_EMATK_MYSELF,
		FIRST_TAKE_PLATK_MYSELF,
		FIRST_TAKE_COND_ENEMY,
		FIRST_TAKE_COND_PLAYER,
		FIRST_TAKE_COND_MYSELF,
		FIRST_TAKE_COND_EMATK,
		FIRST_TAKE_COND_PLATK,
		COUNT_HIT_ENEMY_TO_MYSELF,
		SKILL_USE_BEGIN,
		SKILL_USE_END,
		ATK_ENEMY,
		ATK_ENEMY_GHL,
		ATK_ENEMY_INV,
		ATK_PLAYER,
		ATK_PLAYER_GHL,
		ATK_PLAYER_INV,
		ATK_MYSELF,
		ATK_ENEMY_COND,
		ATK_PLAYER_COND,
		ATK_MYSELF_COND,
		FIRST_ATK_ENEMY,
		FIRST_ATK_ENEMY_GHL,
		FIRST_ATK_ENEMY_INV,
		FIRST_ATK_PLAYER,
		FIRST_ATK_PLAYER_GHL,
		FIRST_ATK_PLAYER_INV,
		FIRST_ATK_MYSELF,
		FIRST_ATK_ENEMY_COND,
		FIRST_ATK_PLAYER_COND,
		FIRST_ATK_MYSELF_COND,
		GHOUL_ASSIST_COND,
		FIRST_GHOUL_ASSIST,
		FIRST_GHOUL_ASSIST_COND,
		INV_ASSIST,
		INV_ASSIST_COND,
		FIRST_INV_ASSIST,
		FIRST_INV_ASSIST_COND,
		INV_ASSIST_MYSELF,
		INV_ASSIST_MYSELF_COND,
		FIRST_INV_ASSIST_MYSELF,
		FIRST_INV_ASSIST_MYSELF_COND,
		PLAYER_TOUCH_MYSELF,
		FIRST_PLAYER_TOUCH_MYSELF,
		PLAYER_COND_TOUCH_MYSELF,
		FIRST_PLAYER_COND_TOUCH_MYSELF,
		PLAYER_COND_ASSIST_MYSELF,
		FIRST_PLAYER_COND_ASSIST_MYSELF,
		PLAYER_TOUCH_PLAYER,
		FIRST_PLAYER_TOUCH_PLAYER,
		PLAYER_COND_TOUCH_PLAYER,
		FIRST_PLAYER_COND_TOUCH_PLAYER,
		ENEMY_TEAM_DEAD,
		ENEMY_TEAM_COND_DEAD,
		PLAYER_TEAM_DEAD,
		PLAYER_TEAM_COND_DEAD,
		USED_ENEMY_SKILL,
		USED_PLAYER_SKILL,
		ENEMY_WAIT_TIME,
		END_MY_TURN,
		PLAYER_TAKE_MYSELF_COND,
		FIRST_PLAYER_TAKE_MYSELF_COND,
		ENEMY_TAKE_MYSELF_COND,
		FIRST_ENEMY_TAKE_MYSELF_COND,
		MYSELF_COND_TAKE_PLAYER,
		FIRST_MYSELF_COND_TAKE_PLAYER,
		MYSELF_COND_TAKE_PLAYER_COND,
		FIRST_MYSELF_COND_TAKE_PLAYER_COND,
		MYSELF_COND_TAKE_ENEMY,
		MYSELF_COND_TAKE_ENEMY_GHL,
		MYSELF_COND_TAKE_ENEMY_INV,
		MYSELF_COND_TAKE_ENEMY_COND,
		FIRST_MYSELF_COND_TAKE_ENEMY,
		FIRST_MYSELF_COND_TAKE_ENEMY_GHL,
		FIRST_MYSELF_COND_TAKE_ENEMY_INV,
		FIRST_MYSELF_COND_TAKE_ENEMY_COND,
		ENEMY_GHL_TAKE_MYSELF,
		ENEMY_INV_TAKE_MYSELF,
		ENEMY_GHL_TAKE_MYSELF_COND,
		ENEMY_INV_TAKE_MYSELF_COND,
		ENEMY_COND_TAKE_MYSELF_COND,
		PLAYER_COND_TAKE_MYSELF_COND,
		FIRST_ENEMY_GHL_TAKE_MYSELF,
		FIRST_ENEMY_INV_TAKE_MYSELF,
		FIRST_ENEMY_GHL_TAKE_MYSELF_COND,
		FIRST_ENEMY_INV_TAKE_MYSELF_COND,
		FIRST_ENEMY_COND_TAKE_MYSELF_COND,
		FIRST_PARTY_COND_TAKE_MYSELF_COND,
		ENEMY_GHL_TAKE_ENEMY_GHL,
		ENEMY_INV_TAKE_ENEMY_INV,
		FIRST_ENEMY_GHL_TAKE_ENEMY_GHL,
		FIRST_ENEMY_INV_TAKE_ENEMY_INV,
		MYSELF_COND_ATK_ENEMY,
		MYSELF_COND_ATK_PLAYER,
		MYSELF_COND_ATK_ENEMY_GHL,
		MYSELF_COND_ATK_ENEMY_INV,
		MYSELF_COND_ATK_ENEMY_COND,
		MYSELF_COND_ATK_PLAYER_GHL,
		MYSELF_COND_ATK_PLAYER_INV,
		MYSELF_COND_ATK_PLAYER_COND,
		ENEMY_ATK_MYSELF,
		ENEMY_GHL_ATK_MYSELF,
		ENEMY_INV_ATK_MYSELF,
		ENEMY_COND_ATK_MYSELF,
		ENEMY_ATK_MYSELF_COND,
		ENEMY_GHL_ATK_MYSELF_COND,
		ENEMY_INV_ATK_MYSELF_COND,
		ENEMY_COND_ATK_MYSELF_COND,
		PLAYER_GHL_ATK_MYSELF,
		PLAYER_INV_ATK_MYSELF,
		PLAYER_COND_ATK_MYSELF,
		PLAYER_GHL_ATK_MYSELF_COND,
		PLAYER_INV_ATK_MYSELF_COND,
		PLAYER_COND_ATK_MYSELF_COND,
		FIRST_MYSELF_COND_ATK_ENEMY,
		FIRST_MYSELF_COND_ATK_PLAYER,
		FIRST_MYSELF_COND_ATK_ENEMY_GHL,
		FIRST_MYSELF_COND_ATK_ENEMY_INV,
		FIRST_MYSELF_COND_ATK_ENEMY_COND,
		FIRST_MYSELF_COND_ATK_PLAYER_GHL,
		FIRST_MYSELF_COND_ATK_PLAYER_INV,
		FIRST_MYSELF_COND_ATK_PLAYER_COND,
		FIRST_ENEMY_ATK_MYSELF,
		FIRST_ENEMY_GHL_ATK_MYSELF,
		FIRST_ENEMY_INV_ATK_MYSELF,
		FIRST_ENEMY_COND_ATK_MYSELF,
		FIRST_ENEMY_ATK_MYSELF_COND,
		FIRST_ENEMY_GHL_ATK_MYSELF_COND,
		FIRST_ENEMY_INV_ATK_MYSELF_COND,
		FIRST_ENEMY_COND_ATK_MYSELF_COND,
		FIRST_PLAYER_GHL_ATK_MYSELF,
		FIRST_PLAYER_INV_ATK_MYSELF,
		FIRST_PLAYER_COND_ATK_MYSELF,
		FIRST_PLAYER_GHL_ATK_MYSELF_COND,
		FIRST_PLAYER_INV_ATK_MYSELF_COND,
		FIRST_PLAYER_COND_ATK_MYSELF_COND,
		ASSIST_PLAYER_GHL,
		ASSIST_PLAYER_INV,
		MYSELF_COND_ASSIST_PLAYER,
		MYSELF_COND_ASSIST_PLAYER_GHL,
		MYSELF_COND_ASSIST_PLAYER_INV,
		MYSELF_COND_ASSIST_PLAYER_COND,
		PLAYER_COND_ASSIST_MYSELF_COND,
		FIRST_ASSIST_PLAYER_GHL,
		FIRST_ASSIST_PLAYER_INV,
		FIRST_MYSELF_COND_ASSIST_PLAYER,
		FIRST_MYSELF_COND_ASSIST_PLAYER_GHL,
		FIRST_MYSELF_COND_ASSIST_PLAYER_INV,
		FIRST_MYSELF_COND_ASSIST_PLAYER_COND,
		FIRST_PLAYER_COND_ASSIST_MYSELF_COND,
	}

	/// <summary>
	/// ALL_TURN counts down every turn, PARTY_TURN on the holder's side's turns, and MY_TURN only
	/// on the holder's own turn. INVALID and WAVE_END never count down here.
	/// </summary>
	public enum eCountTiming
	{
		INVALID = 0,
		ALL_TURN,
		PARTY_TURN,
		MY_TURN,
		WAVE_END,
		/// <summary>
		/// Has no special case in UpdateBuffTimer, so there it counts down by the same rules as
		/// PARTY_TURN.
		/// </summary>
		CHRS_DEATH,		//!< キャラクタが倒れるたび
		/// <summary>
		/// An alias of the same value 0, so UpdateBuffTimer's INVALID checks also catch NONE.
		/// </summary>
		NONE = INVALID,
	}

	/// <summary>
	/// Values are implicit and consecutive. TAKE_DEBUFF compares a numeric param with (int)mType,
	/// so reordering members changes which type a stored number means.
	/// </summary>
	public enum eEffectiveType
	{
		INVALID = 0,
		ADD_DAMAGE,
		ADD_HEAL,
		ATK_UP,
		ATK_DOWN,
		SPD_UP,
		SPD_DOWN,
		DAMAGE_CUT,
		DAMAGE_UP,
		BREAK_WEAPON,
		GUARD_WEAPON,
		ABSORB,
		KNOCK_UP,
		KNOCK_DOWN,
		SLOW_ADD,
		HATE_ADD,
		QUICK,
		RELOAD_CUT,
		RELOAD_ADD,
		GHL_AST_UP,
		INV_AST_UP,
		CLEAR_DEBUFF,
		CLEAR_BUFF,
		AREA_UP,
		AREA_DOWN,
		LIFE_UP,
		LIFE_DOWN,
		FREEZE,
		VITALITY,
		EXTEND_FORCE,
		CCG_ATTACK,
		SLIP_DAMAGE,
		REGENE_HEAL,
		DMG_CUT_COND,
		DMG_UP_COND,
		CONFUSE_ADD,
		BLEEDING_ADD,
		BOX_BREAK_UP,
		INVALID_PIERCE,
		ARMOR_PIERCING,
		CRUCIFIXION,
		KNOCK_DOWN_2,
		SKILL_SEAL,
		REVIVE,
		AVOID,
		EXTEND_UPHOLD,
		EXTEND_DOWNHOLD,
		EXTEND_DOWN,
		WALLATK_RNGUP,
		WALLATK_RNGDOWN,
		ATTACK_CHANGE,
		ACT_SKL_LVUP,
		CLEAR_SEL_BUFF,
		HEAL_POWERUP,
		REGENE_UP,
		ADD_PER_DAMAGE,
		DEBUFF_VITALITY,
		ENDURE,
		SKL_LVUP_CLR,
		FLAG_A_ON,
		FLAG_B_ON,
		FLAG_A_OFF,
		FLAG_B_OFF,
		SKILL_AREACNG,
		RELOAD_ABSORB,
		RCGAUGE_UP,
		RCGAUGE_DOWN,
		PROTECT_BUFF,
		KNOCKRATE_CHG,
		ELEMENT_CHANGE,
		/// <summary>
		/// No case in checkParamUseBuff, BuffEffectSet or BuffTextEffectSet handles it, so those
		/// fall to their defaults.
		/// </summary>
		BUFF_TYPE,
	}

	/// <summary>
	/// Chosen by the bool rate argument of the constructor and CreateBuff: true gives RATE and
	/// false FIXED.
	/// </summary>
	public enum eParamAddType
	{
		INVALID = 0,
		FIXED,
		RATE,
	}

	/// <summary>
	/// mEftId is cast to these values. The numbers jump from 16 to 120, so stored ids must use the
	/// values as listed, not their positions.
	/// </summary>
	public enum eUseEffectID
	{
		/// <summary>
		/// Equal to mEftId's unset value. The instance BuffEffectSet tests mEftId for -1 before
		/// casting, so INVALID is never requested through mEftId.
		/// </summary>
		INVALID = -1,
		USE_SKILL = 0,
		SLIP_DAMAGE = 1,
		HP_HEAL = 2,
		HP_REGENE = 3,
		ATK_UP = 4,
		ATK_DOWN = 5,
		SPD_UP = 6,
		SPD_DOWN = 7,
		DMG_CUT = 8,
		DMG_UP = 9,
		BREAK_WEAPON = 10,
		WEAPON_GUARD = 11,
		ABSORB = 12,
		INPACT_UP = 13,
		INPACT_DOWN = 14,
		SLOW_ADD = 15,
		HATE_ADD = 16,
		QUICK = 120,
		RELOAD_CUT = 121,
		RELOAD_ADD = 122,
		GHL_AST_UP = 123,
		INV_AST_UP = 124,
		CLEAR_DEBUFF = 125,
		CLEAR_BUFF = 126,
		AREA_UP = 127,
		AREA_DOWN = 128,
		LIFE_UP = 129,
		LIFE_DOWN = 130,
		FREEZE = 131,
		VITALITY = 132,
		EXTEND_FORCE = 133,
		CCG_ATTACK = 134,
		CONFUSE_ADD = 135,
		BLEEDING_ADD = 136,
		SKILL_SEAL = 137,
		REVIVE = 138,
		AVOID = 139,
		EXTEND_UPHOLD = 140,
		EXTEND_DOWNHOLD = 141,
		EXTEND_DOWN = 142,
		WALLATK_RNGUP = 143,
		WALLATK_RNGDOWN = 144,
		CRUCIFIXION = 145,
		DEBUFF_VITALITY = 146,
		ENDURE = 147,
		RCGAUGE_UP = 148,
		RCGAUGE_DOWN = 149,
		PROTECT_BUFF = 150,
	}

	#endregion
}
