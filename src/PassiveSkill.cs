/*
 * Turns one PassiveSkillSetting record into buffs on the characters around its parent.
 * setSkillData copies up to three effect slots into EffectiveContainer entries, parses up to three
 * conditions into mCond/mCondParam, and setWatching decides whether the skill must be re-run when
 * states change. setPassiveSkill picks, by category, which slots apply at once, which are gated by
 * a condition test, and whether a count over the party or enemy list gates them. setParamTarget
 * turns each slot's target into characters, and setPassiveBuff builds and adds the Buff. Each
 * slot's buffs share a name built from skill name, prefix and parent name, which clearPassiveBuff
 * uses to remove them before WaveBeginUpdate or checkSkillEffective re-applies them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance holds a single passive skill for one parent character. setParent and the prefix
/// must be set before setSkillData, because every buff name built there embeds both, and those
/// names are the only key clearPassiveBuff has for finding the buffs again.
/// </summary>
[Serializable]
public class PassiveSkill : BaseSkill
{
	/// <summary>
	/// パッシブスキルのカテゴリー.
	/// </summary>
	public enum ePassiveSkillCategory
	{
		/// <summary>
		/// The category is cast straight from the setting's categoly number. INVALID is the only
		/// value that reaches the default branch of setPassiveSkill, so a skill with category 0
		/// applies nothing.
		/// </summary>
		INVALID			= 0,

		// 全効果をかける
		ALL_EFFECTIVE	= 1,

		// 全効果をかける.
		// 自パーティに指定条件が含まれている場合のみ
		ALL_EFFECTIVE_PARTY_COND = 2,

		// 全効果をかける.
		// 自分に指定条件が含まれている場合のみ
		ALL_EFFECTIVE_MYSELF_COND = 3,

		// 全効果をかける.
		// 自パーティに指定条件が含まれている場合のみ
		// 1ウェーブに1回のみ
		ALL_EFFECTIVE_PARTY_COND_ONCE = 4,

		// 全効果をかける.
		// 敵パーティに指定条件が含まれている場合のみ
		ALL_EFFECTIVE_ENEMY_COND	= 5,

		// 全効果をかける.
		// 敵パーティに指定条件が含まれている場合のみ
		// 1ウェーブに1回のみ
		ALL_EFFECTIVE_ENEMY_COND_ONCE	= 6,

		// 3対象に
		// 一つ目の条件を達成している者がいると①.
		// 二つ目の条件を達成している者がいると②.
		ONE_COND_TARGET_TWO_COND_TARGET		= 7,

		// 3効果発動する
		// 自分が一つ目の条件を達成していると①.
		// 自分が二つ目の条件を達成していると②.
		ONE_MYSELF_COND_TWO_MYSELF_COND		= 8,

		// 効果1種のスキル
		// 指定条件が同パーティ含まれていると効果1発動
		ONE_EFT_OTHER_PARTY_COND			= 9,

		// 効果1、2種のスキル
		// 指定条件が同パーティ含まれていると効果1発動
		// 指定条件が同パーティ含まれていると効果2発動
		ONE_TWO_EFT_THREE_PARTY_COND		= 10,

		// 効果1種のスキル
		// 指定条件が同パーティに含まれていると効果1発動
		// 1ウェーブに1回のみ
		ONE_EFT_OTHER_PARTY_COND_ONCE		= 11,

		// 効果1、2種のスキル
		// 指定条件が同パーティ含まれていると効果1発動
		// 指定条件が同パーティ含まれていると効果2発動
		// 1ウェーブに1回のみ
		ONE_TWO_EFT_THREE_PARTY_COND_ONCE	= 12,

		// 効果1種のスキル
		// 指定条件が他パーティ含まれていると効果1発動
		ONE_EFT_OTHER_ENEMY_COND			= 13,

		// 効果1、2種のスキル
		// 指定条件が他パーティ含まれていると効果1発動
		// 指定条件が他パーティ含まれていると効果2発動
		ONE_TWO_EFT_THREE_ENEMY_COND		= 14,

		// 効果1種のスキル
		// 指定条件が他パーティ含まれていると効果1発動
		// 1ウェーブに1回のみ
		ONE_EFT_OTHER_ENEMY_COND_ONCE		= 15,

		// 効果1、2種のスキル
		// 指定条件が他パーティ含まれていると効果1発動
		// 指定条件が他パーティ含まれていると効果2発動
		// 1ウェーブに1回のみ
		ONE_TWO_EFT_THREE_ENEMY_COND_ONCE	= 16,

		// 効果1
		// 指定条件が未達成だと効果発動
		ONE_EFT_OTHER_MYSELF_COND			= 17,

		// 効果1.2
		// 指定条件が未達成だと効果発動
		// 指定条件が未達成だと効果発動
		ONE_TWO_EFT_THREE_MYSELF_COND		= 18,

		// 効果1
		// 指定条件が未達成だと効果発動
		// 1ウェーブに1回のみ
		ONE_EFT_OTHER_MYSELF_COND_ONCE		= 19,

		// 効果1.2
		// 指定条件が未達成だと効果発動
		// 指定条件が未達成だと効果発動
		// 1ウェーブに1回のみ
		ONE_TWO_EFT_THREE_MYSELF_COND_ONCE	= 20,

		// 全効果を自身A条件達成時にかけられる.
		ALL_EFFECTIVE_MYSELF_CONDA			= 21,

		// 効果1種のスキル
		// 指定条件が同パーティにいると効果1発動
		ONE_EFT_OTHER_PARTY_CONDA			= 22,

		// 効果1種のスキル
		// 指定条件が他パーティにいると効果1発動
		ONE_EFT_OTHER_ENEMY_CONDA			= 23,

		// 効果1種のスキル
		// 自身A条件達成時の効果
		ONE_EFT_OTHER_MYSELF_CONDA			= 24,

		// 効果1種のスキル
		// 指定条件が同パーティにいると効果1発動
		ONE_EFT_OTHER_PARTY_CONDAB			= 25,

		// 効果1種のスキル
		// 指定条件が他パーティにいると効果1発動
		ONE_EFT_OTHER_ENEMY_CONDAB			= 26,

		// 効果1種のスキル
		// 指定条件AB達成時の効果
		ONE_EFT_OTHER_MYSELF_CONDAB			= 27,

		// 効果1種のスキル
		// 指定条件が同パーティにいると効果1発動
		// 1ウェーブに1回のみ
		ONE_EFT_OTHER_PARTY_CONDAB_ONCE = 28,

		// 効果1種のスキル
		// 指定条件が他パーティにいると効果1発動
		// 1ウェーブに1回のみ
		ONE_EFT_OTHER_ENEMY_CONDAB_ONCE = 29,

		// 効果1種のスキル
		// 指定条件AB達成時の効果
		// 1ウェーブに1回のみ
		ONE_EFT_OTHER_MYSELF_CONDAB_ONCE	= 30,

		// 効果1、2種のスキル
		// 指定条件が同パーティにいると効果1発動
		// 指定条件が同パーティにいると効果2発動
		ONE_TWO_EFT_THREE_PARTY_CONDA			= 31,

		// 効果1、2種のスキル
		// 指定条件が他パーティにいると効果1発動
		// 指定条件が他パーティにいると効果2発動
		ONE_TWO_EFT_THREE_ENEMY_CONDA			= 32,

		// 効果1、2種のスキル
		// 指定条件達成時ならば
		ONE_TWO_EFT_THREE_MYSELF_CONDA			= 33,

		// 効果1、2種のスキル
		// 指定条件が同パーティにいると効果1発動
		// 指定条件が同パーティにいると効果2発動
		ONE_TWO_EFT_THREE_PARTY_CONDAB			= 34,

		// 効果1、2種のスキル
		// 指定条件が他パーティにいると効果1発動
		// 指定条件が他パーティにいると効果2発動
		ONE_TWO_EFT_THREE_ENEMY_CONDAB			= 35,

		// 効果1、2種のスキル
		// 指定条件達成時ならば
		ONE_TWO_EFT_THREE_MYSELF_CONDAB			= 36,

		// 効果1、2種のスキル
		// 指定条件が同パーティにいると効果1発動
		// 指定条件が同パーティにいると効果2発動
		// 1ウェーブに1回のみ
		ONE_TWO_EFT_THREE_PARTY_CONDAB_ONCE		= 37,

		// 効果1、2種のスキル
		// 指定条件が他パーティにいると効果1発動
		// 指定条件が他パーティにいると効果2発動
		// 1ウェーブに1回のみ
		ONE_TWO_EFT_THREE_ENEMY_CONDAB_ONCE		= 38,

		// 効果1、2種のスキル
		// 指定条件達成時ならば
		// 1ウェーブに1回のみ
		ONE_TWO_EFT_THREE_MYSELF_CONDAB_ONCE	= 39,


		// 効果1、2、3種のスキル
		// ①指定条件. ②指定条件. ③指定条件.
		ONE_CONDA_TWO_CONDB_THR_CONDC	= 40,
	};

	/// <summary>
	/// パッシブスキルの効果対象.
	/// </summary>
	public enum ePassiveSkillTarget
	{
		// 無効.
		INVALID			= 0,

		/// <summary>
		/// Handled by setParamTarget without any condition check: the parent always receives this
		/// slot's buff.
		/// </summary>
		MYSELF			= 1,

		/// <summary>
		/// Every member of mParent.getPartyList() receives the buff, the parent included; this is
		/// the only party target that lands in the inner default branch of setParamTarget.
		/// </summary>
		PARTY			= 2,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND		= 3,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND		= 4,

		// パーティの喰種族のみ.
		PARTY_GHL		= 5,

		// パーティの人間族のみ.
		PARTY_INV		= 6,

		// 敵.
		ENEMY			= 7,

		// 敵. 敵陣に指定条件を満たす敵がいること.
		ENEMY_COND		= 8,

		// 敵の喰種族のみ.
		ENEMY_GHL		= 9,

		// 敵の人間族のみ.
		ENEMY_INV		= 10,

		// 自身抜きのパーティ.
		PARTY_WITHOUT_ME= 11,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_A		= 12,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_B		= 13,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_C		= 14,

		// パーティ&自身指定条件抜き. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_WITHOUT_ME		= 15,

		// パーティ. パーティいずれかに指定条件を満たす仲間がいること.
		PARTY_COND_SOME				= 16,

		// パーティ. パーティいずれかに指定条件を満たす仲間がいること.
		PARTY_COND_SOME_WITHOUT_ME	= 17,

		// パーティ&敵. 全キャラクター.
		ALL_CHARACTER				= 18,

		// パーティ&敵. 本人以外全キャラクター.
		ALL_CHARACTER_WITHOUT_ME	= 19,

		// 敵. 敵陣に指定条件を満たす敵がいること.
		ENEMY_COND_A		= 20,

		// 敵. 敵陣に指定条件を満たす敵がいること.
		ENEMY_COND_B		= 21,

		// 敵. 敵陣に指定条件を満たす敵がいること.
		ENEMY_COND_C		= 22,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND_A		= 23,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND_B		= 24,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND_C		= 25,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND_SOME	= 26,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_A_WITHOUT_ME		= 27,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_B_WITHOUT_ME		= 28,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_C_WITHOUT_ME		= 29,

		// 敵. 敵陣に指定条件を満たす敵がいること.
		ENEMY_COND_AB		= 30,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_AB		= 31,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_AB_WITHOUT_ME		= 32,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND_AB		= 33,

		// 敵. 敵陣に指定条件を満たす敵がいること.
		ENEMY_COND_BC		= 34,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_BC		= 35,

		// パーティ. パーティに指定条件を満たす仲間がいること.
		PARTY_COND_BC_WITHOUT_ME		= 36,

		// 自身. 自身が指定条件を満たしていること.
		MYSELF_COND_BC		= 37,

	};

	//-------------------------------------------------------------------
	/** @biref 発動条件のプレフィックス
	 */
	//-------------------------------------------------------------------
	static public string[] PrefixWord = 
	{
		"AddChrOne_",				// 基礎特性1(キャラ1)
		"AddChrTwo_",				// 基礎特性2(キャラ2)
		"AddChrThr_",				// 基礎特性3(キャラ3)
		"AddMainWepOne_",			// 固有特性1(主武装1)
		"AddMainWepTwo_",			// 固有特性2(主武装2)
		"AddMainWepThr_",			// 固有特性3(主武装3)
		"AddSubWepOne_",			// 固有特性1(副武装1)
		"AddSubWepTwo_",			// 固有特性2(副武装2)
		"AddSubWepThr_",			// 固有特性3(副武装3)
		"Support_",					// 耐性特性
		"KamenSupport_",			// 面耐性
		"KamenAddOne_",				// 面固有1
		"KamenAddTwo_",				// 面固有2
		"KamenAddThr_",				// 面固有3
	};

	//-------------------------------------------------------------------
	/** @biref プレフィックスの種類
	 */
	//-------------------------------------------------------------------
	public enum ePrefix{
		/// <summary>
		/// Each value is used as an index into PrefixWord, so the order here must stay the same as
		/// the order of that array.
		/// </summary>
		ChrAddSkill01 = 0,			// 基礎特性1(キャラ1)
		ChrAddSkill02,				// 基礎特性2(キャラ2)
		ChrAddSkill03,				// 基礎特性3(キャラ3)
		MainWepAddSkill01,			// 固有特性1(主武装１)
		MainWepAddSkill02,			// 固有特性2(主武装２)
		MainWepAddSkill03,			// 固有特性3(主武装３)
		SubWepAddSkill01,			// 固有特性1(副武装１)
		SubWepAddSkill02,			// 固有特性2(副武装２)
		SubWepAddSkill03,			// 固有特性3(副武装３)
		SupportSkill,				// 耐性特性
		MaskSkill,					// (面耐性)
		KamenAddSkill01,			// (仮面固有1)
		KamenAddSkill02,			// (仮面固有2)
		KamenAddSkill03,			// (仮面固有3)
		/// <summary>
		/// Equals the number of PrefixWord entries (14).
		/// </summary>
		Max,
	};

	/// <summary>
	/// One effect slot read from the setting: what the buff does, when it fires, how it counts
	/// down, who receives it, and the name every copy of it is given.
	/// </summary>
	private class EffectiveContainer
	{
		/// <summary>
		/// Cast directly from the setting's eftN_id. A zero id for slot 2 or 3 means that slot is
		/// left null.
		/// </summary>
		public Buff.eEffectiveType mEftType;
		public Buff.eBuffTiming mTiming;
		public Buff.eCountTiming mCountTiming;
		/// <summary>
		/// Picks the branch in setParamTarget and clearPassiveBuff. The same target value must
		/// resolve to the same character set in both methods, or buffs added in one are not removed
		/// by the other.
		/// </summary>
		public ePassiveSkillTarget mTarget;
		/// <summary>
		/// Unique per slot through its _primary, _secondary or _tertiary suffix. clearBuff looks
		/// buffs up by this string.
		/// </summary>
		public string mName;

		/// <summary>
		/// The effect amount is kept inside a Utility.CryptInt and read or written only through its
		/// Param, never as a plain field.
		/// </summary>
		Utility.CryptInt cryptValue = new Utility.CryptInt(0);
		/// <summary>
		/// The base amount. setPassiveBuff may multiply it by mBoostNum before it goes into
		/// Buff.CreateBuff.
		/// </summary>
		public int mValue
		{
			set { cryptValue.Param = value; }
			get { return cryptValue.Param; }
		}

		Utility.CryptInt cryptRate = new Utility.CryptInt(0);
		/// <summary>
		/// Stored as 1 or 0. The getter is true only when the stored number is exactly 1.
		/// </summary>
		public bool mRate
		{
			set { cryptRate.Param = ((value) ? 1 : 0); }
			get { return cryptRate.Param == 1; }
		}

		/// <summary>
		/// Paired with mCountTiming. A non-NONE count timing makes setPassiveBuff drop the buff on
		/// non-startup passes unless the skill is a watching one.
		/// </summary>
		Utility.CryptInt cryptCount = new Utility.CryptInt(0);
		public int mCount
		{
			set { cryptCount.Param = value; }
			get { return cryptCount.Param; }
		}
	};

	/// <summary>
	/// Selects the branch of setPassiveSkill and answers the Is*Category properties. It is set only
	/// in setSkillData.
	/// </summary>
	ePassiveSkillCategory mCategory;
	/// <summary>
	/// After setSkillData with a named setting, this holds three entries. Slot 0 is always built,
	/// and slots 1 and 2 are null when their effect id is 0. The loops in setWatching,
	/// setPassiveSkill and clearPassiveBuff read it, so they need setSkillData to have run first.
	/// </summary>
	EffectiveContainer[] mParams;
	PassiveSkillSetting mSkillData;
	/// <summary>
	/// Set by setWatching. When true, checkSkillEffective re-applies the skill on state changes,
	/// and setPassiveBuff keeps count-limited buffs outside startup.
	/// </summary>
	bool mbCheckSkill = false;

	/// <summary>
	/// -1 means no boost. It is assigned only in the count-gated branch of setPassiveSkill, from
	/// Buff.getBoostConditionRate. setPassiveBuff multiplies non-basic buff values by it whenever
	/// it is 0 or more.
	/// </summary>
	int mBoostNum = -1;

	/// <summary>
	/// Builds an empty skill. getAddSkill follows with setParent, setPrefix and setSkillData in
	/// that order.
	/// </summary>
	public PassiveSkill()
	{

	}

	/// <summary>
	/// True for MYSELF, MYSELF_COND and MYSELF_COND_A, _B, _C and _SOME; MYSELF_COND_AB and
	/// MYSELF_COND_BC return false. isSetMyself uses it to decide whether a watching condition may
	/// skip the immediate condition test.
	/// </summary>
	public bool IsCheckTargetMyself(ePassiveSkillTarget target)
	{
		if(target == ePassiveSkillTarget.MYSELF)
		{
			return true;
		}
		if(target == ePassiveSkillTarget.MYSELF_COND)
		{
			return true;
		}
		if(target == ePassiveSkillTarget.MYSELF_COND_A)
		{
			return true;
		}
		if(target == ePassiveSkillTarget.MYSELF_COND_B)
		{
			return true;
		}
		if(target == ePassiveSkillTarget.MYSELF_COND_C)
		{
			return true;
		}
		if(target == ePassiveSkillTarget.MYSELF_COND_SOME)
		{
			return true;
		}

		return false;
	}


	//--------------------------------------------------------
	/** @brief 指定条件のみのカテゴリーか.
	 */
	//--------------------------------------------------------
	public bool IsCategoryCondOnce
	{
		// True for exactly the fourteen categories whose names end in _ONCE. The value is passed
		// as the last argument of every Buff.staticCheckCondition call here. It also makes
		// setWatching look at the conditions of these categories.
		get
		{
			if(mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_PARTY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB_ONCE)
			{
				return true;
			}
			return false;
		}
	}

	//--------------------------------------------------------
	/** @brief 敵陣をみるカテゴリーか.
	 */
	//--------------------------------------------------------
	public bool IsEnemyCategory
	{
		// True for the twelve categories with ENEMY in their names. The count-gated branch of
		// setPassiveSkill then counts matches over mParent.getTargetList() instead of the party
		// list.
		get
		{
			if(mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_ENEMY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND_ONCE)
			{
				return true;
			}


			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDA)
			{
				return true;
			}

			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB_ONCE)
			{
				return true;
			}
			
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDA)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB_ONCE)
			{
				return true;
			}

			return false;
		}
	}

	//--------------------------------------------------------
	/** @brief 1効果調べるカテゴリーか.
	 */
	//--------------------------------------------------------
	public bool IsOneEffectiveCategory
	{
		// True for the fifteen ONE_EFT_OTHER_ categories. For these, setPassiveSkill applies slot
		// 0 before any gating and skips it in the gated loop, so only slots 1 and 2 depend on the
		// condition.
		get
		{
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_COND_ONCE)
			{
				return true;
			}

			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDA)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDA)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDA)
			{
				return true;
			}


			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB)
			{
				return true;
			}

			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB_ONCE)
			{
				return true;
			}

			return false;
		}
	}

	//--------------------------------------------------------
	/** @brief 1効果, 2効果調べるカテゴリーか.
	 */
	//--------------------------------------------------------
	public bool IsOneTwoEffectiveCategory
	{
		// True for the fifteen ONE_TWO_EFT_THREE_ categories. Slots 0 and 1 are applied before any
		// gating, so only slot 2 depends on the condition.
		get
		{
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_COND)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_COND_ONCE)
			{
				return true;
			}

			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDA)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDA)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDA)
			{
				return true;
			}
			
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB)
			{
				return true;
			}
			
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB_ONCE)
			{
				return true;
			}
			if(mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB_ONCE)
			{
				return true;
			}
			
			return false;
		}
	}



	//--------------------------------------------------------
	/** @brief 条件を含むカテゴリーかどうか.
	 */
	//--------------------------------------------------------
	public static bool IsCheckCondTarget(ePassiveSkillTarget target)
	{
		// These targets make setPassiveBuff treat the buff as basic: the conditions are copied
		// into the buff and mBoostNum is not applied. The A/B/C enemy, self and WITHOUT_ME
		// variants are not in this list and fall to the default branch.
		switch(target)
		{
		case ePassiveSkillTarget.MYSELF_COND:
			return true;

		case ePassiveSkillTarget.PARTY_COND:
			return true;

		case ePassiveSkillTarget.ENEMY_COND:
			return true;
			// 追加.
		case ePassiveSkillTarget.PARTY_COND_A:
			return true;
		case ePassiveSkillTarget.PARTY_COND_B:
			return true;
		case ePassiveSkillTarget.PARTY_COND_C:
			return true;
		case ePassiveSkillTarget.PARTY_COND_SOME:
			return true;
		case ePassiveSkillTarget.PARTY_COND_SOME_WITHOUT_ME:
			return true;

		default:
			return false;
		}
	}

	/// <summary>
	/// The setting is stored first, even when its name is empty. In that case the method returns
	/// before mParams, mCategory, the conditions, name and explain are touched.
	/// </summary>
	public void setSkillData( PassiveSkillSetting skill )
	{
		mSkillData = skill;
		if(skill.name == null || skill.name == string.Empty )
		{
			return;
		}

		// Three slots are always allocated, so index 0 to 2 is valid everywhere once this has run.
		mParams = new EffectiveContainer[3];
		mParams[0] = new EffectiveContainer();
		mParams[0].mEftType		= (Buff.eEffectiveType)mSkillData.eft1_id;
		mParams[0].mTiming		= (Buff.eBuffTiming)mSkillData.eft1_timing;
		mParams[0].mCountTiming	= (Buff.eCountTiming)mSkillData.eft1_cnttype;
		mParams[0].mCount		= mSkillData.eft1_cntvalue;
		mParams[0].mValue		= mSkillData.eft1_value;
		// Only a setting rate of 2 gives true. Any other number, 0 and 1 included, stores false.
		mParams[0].mRate		= (mSkillData.eft1_rate == 2) ? true : false;
		mParams[0].mTarget		= (ePassiveSkillTarget)mSkillData.eft1_target;
		// For example, skill name S, prefix AddChrOne_ and parent Hero give
		// S_AddChrOne_Hero_primary. The prefix and the parent must already be set, since this
		// reads both.
		mParams[0].mName		= string.Format("{0}_{1}{2}_primary" ,mSkillData.name ,prefix, this.mParent.name);

		// An eft2_id of 0 means the setting has no second effect, so slot 1 stays null and every
		// loop skips it.
		if(mSkillData.eft2_id != 0)
		{
			mParams[1] = new EffectiveContainer();
			mParams[1].mEftType		= (Buff.eEffectiveType)mSkillData.eft2_id;
			mParams[1].mTiming		= (Buff.eBuffTiming)mSkillData.eft2_timing;
			mParams[1].mCountTiming	= (Buff.eCountTiming)mSkillData.eft2_cnttype;
			mParams[1].mCount		= mSkillData.eft2_cntvalue;
			mParams[1].mValue		= mSkillData.eft2_value;
			mParams[1].mRate		= (mSkillData.eft2_rate == 2) ? true : false;
			mParams[1].mTarget		= (ePassiveSkillTarget)mSkillData.eft2_target;
			mParams[1].mName		= string.Format("{0}_{1}{2}_secondary" ,mSkillData.name , prefix, this.mParent.name );
		}
		else{
			mParams[1] = null;
		}

		// The third slot follows the same rule. It is the only slot gated by a count in the
		// ONE_TWO categories.
		if(mSkillData.eft3_id != 0)
		{
			mParams[2] = new EffectiveContainer();
			mParams[2].mEftType		= (Buff.eEffectiveType)mSkillData.eft3_id;
			mParams[2].mTiming		= (Buff.eBuffTiming)mSkillData.eft3_timing;
			mParams[2].mCountTiming	= (Buff.eCountTiming)mSkillData.eft3_cnttype;
			mParams[2].mCount		= mSkillData.eft3_cntvalue;
			mParams[2].mValue		= mSkillData.eft3_value;
			mParams[2].mRate		= (mSkillData.eft3_rate == 2) ? true : false;
			mParams[2].mTarget		= (ePassiveSkillTarget)mSkillData.eft3_target;
			mParams[2].mName		= string.Format("{0}_{1}{2}_tertiary" ,mSkillData.name , prefix, this.mParent.name );
		}
		else{
			mParams[2] = null;
		}

		// Read after the slots are filled; setWatching below depends on it.
		mCategory = (ePassiveSkillCategory)mSkillData.categoly;

		// 条件 A.
		if(mSkillData.condition_a != string.Empty)
		{
			// Text that cannot be parsed is logged and replaced with NONE, which setWatching
			// skips. The numeric parameter below is stored either way. A blank condition string
			// leaves mCond[0] and mCondParam[0] untouched.
			if(!Utility.TryParse(mSkillData.condition_a, out mCond[0]))
			{
				Debug.LogWarning("パッシブスキルの条件が不正です！= {0}:{1} " ,name , mSkillData.condition_a);
				mCond[0] = ChrDefine.eCondition.NONE;
			}
			mCondParam[0] = mSkillData.condition_a_value;
		}

		// 条件 B.
		if(mSkillData.condition_b != string.Empty)
		{
			// Same parse and fallback for condition B, which the CHECK_AB flag selects later.
			if(!Utility.TryParse(mSkillData.condition_b, out mCond[1]))
			{
				Debug.LogWarning("パッシブスキルの条件が不正です！= {0}:{1} " ,name , mSkillData.condition_b);
				mCond[1] = ChrDefine.eCondition.NONE;
			}
			mCondParam[1] = mSkillData.condition_b_value;
		}

		// 条件 C.
		if(mSkillData.condition_c != string.Empty)
		{
			// Same parse and fallback for condition C, which the CHECK_C flag selects later.
			if(!Utility.TryParse(mSkillData.condition_c, out mCond[2]))
			{
				Debug.LogWarning("パッシブスキルの条件が不正です！= {0}:{1} " ,name , mSkillData.condition_c);
				mCond[2] = ChrDefine.eCondition.NONE;
			}
			mCondParam[2] = mSkillData.condition_c_value;
		}

		// Must run after mCategory, mParams and all three conditions are filled, because it reads
		// every one of them.
		setWatching();

		// The skill's own name and explain text are taken from the setting only once parsing has
		// finished.
		name = mSkillData.name;
		explain = mSkillData.explain_text;
	}

	//--------------------------------------------------------
	/** @brief カテゴリから、監視系スキルになるかチェック.
	 */
	//--------------------------------------------------------
	void setWatching()
	{
		// Conditions are examined only for these categories; for the others only the timing loop
		// below can turn on watching. IsCategoryCondOnce brings in every _ONCE category as well.
		if(mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_MYSELF_COND 
		   ||	// 全効果スキル自身1
		   mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_PARTY_COND
		   ||	// 全効果スキル条件参照
		   mCategory == ePassiveSkillCategory.ALL_EFFECTIVE_ENEMY_COND
		   ||	// 全効果スキル条件参照
		   IsCategoryCondOnce
		   ||	// 全効果スキル条件参照(一度のみ)
		   mCategory == ePassiveSkillCategory.ONE_MYSELF_COND_TWO_MYSELF_COND
		   ||	// 3効果スキル自身2
		   mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_COND
		   ||	// 1効果スキル条件参照
		   mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_COND
		   ||	// 2効果スキル条件参照
		   mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND
		   ||	// 1効果スキル条件参照
		   mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND
		   ||	// 2効果スキル条件参照
		   mCategory == ePassiveSkillCategory.ONE_COND_TARGET_TWO_COND_TARGET
		   ||	// 3効果スキル条件参照
		   mCategory == ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_COND
		   ||	// 1効果スキル自身1
		   mCategory == ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_COND
		   ||	// 2効果スキル自身2
		   mCategory == ePassiveSkillCategory.ONE_CONDA_TWO_CONDB_THR_CONDC
		   )	// 3効果スキル条件A,B,C参照
		{
			// NONE conditions are skipped. COND_NOTWATHING forces false and returns at once, which
			// also skips the timing loop. Any condition that Buff.IsCheckWatchingBuff accepts
			// turns watching on, but never back off.
			for(int i=0;i<3;i++)
			{
				if( mCond[i] == ChrDefine.eCondition.NONE )
				{
					continue;
				}

				if( mCond[i] == ChrDefine.eCondition.COND_NOTWATHING )
				{
					mbCheckSkill = false;
					return;
				}

				if( Buff.IsCheckWatchingBuff(mCond[i]) )
				{
					mbCheckSkill = true;
				}
			}
		}
		// Checked for every category. A slot whose timing passes Buff.checkFirstTiming, or which
		// counts COUNT_HIT_ENEMY_TO_MYSELF, makes the skill watching; the first such slot ends the
		// loop.
		for(int i = 0;i < 3;i ++)
		{
			if( mParams[i] != null )
			{
				if(Buff.checkFirstTiming(mParams[i].mTiming))
				{
					// 初回.
					mbCheckSkill = true;
					break;
				}

				if(mParams[i].mTiming == Buff.eBuffTiming.COUNT_HIT_ENEMY_TO_MYSELF)
				{
					// 敵を倒した回数タイミング.
					mbCheckSkill = true;
					break;
				}
				
			}
		}
	}

	/// <summary>
	/// No per-frame work; all application is driven by the wave, state-change and add-skill entry
	/// points.
	/// </summary>
	public void Update()
	{

	}

	/// <summary>Wave 開始時: かけていたバフを外して、その Wave の条件でかけ直す</summary>
	public void WaveBeginUpdate()
	{
		// Buffs are removed by name before re-applying, so the new wave's buffs replace last
		// wave's rather than sitting beside them.
		clearPassiveBuff();
		checkWaveBeginEffective();
	}
	/// <summary>
	/// questStart is passed as the startup flag, which lets count-limited buffs through. The parent
	/// check runs after application and only logs, naming the skill id when a setting exists.
	/// </summary>
	public void StartApply( bool questStart )
	{
		setPassiveSkill( questStart );
		if(mParent == null)
		{
			if(mSkillData != null) {
				Debug.LogError("パッシブスキルの親が見つかりません！！ SkillID={0}" ,mSkillData.name );
			}else{
				Debug.LogError("パッシブスキルの親が見つかりません！！ SkillID=null" );
			}
		}
	}

	//--------------------------------------------------------
	/** @brief 最初のWaveに進んだ時の.
	 */
	//--------------------------------------------------------
	public void checkWaveBeginEffective()
	{
		// Current HP of each party member is saved so that anything setPassiveSkill does to
		// HitPoint is undone. For example, a member at 120 stays at 120 even if a buff raised it
		// to 150. The same list object is reused for the restore, so hitPoint[i] goes back to the
		// same character.
		List<AppCharacter> partyList = mParent.getPartyList();
		int[] hitPoint = new int[partyList.Count];
		for(int i=0;i<partyList.Count;i++)
		{
			hitPoint[i] = partyList[i].Status.HitPoint;
		}

		// Non-startup application: a count-limited buff is kept only if the skill is watching or
		// the buff reports IsCheckNotPassiveCountDown.
		setPassiveSkill( false );

		for(int i=0;i<partyList.Count;i++)
		{
			partyList[i].Status.HitPoint = hitPoint[i];
		}
	}

	//--------------------------------------------------------
	/** @brief 状態変化があった時の効果検索.
	 */
	//--------------------------------------------------------
	public void checkSkillEffective()
	{
		// While CheckAddSkillUpdate holds, the skill's buffs are removed and nothing is
		// re-applied, so the skill stays off until resetAddSkillUpdate runs.
		if( CheckAddSkillUpdate() )
		{
			// スキル追加条件のキャラが付けられているならスキル発動を凍結しておく
			clearPassiveBuff();
			return;
		}

		// Non-watching skills keep whatever buffs they already placed; state changes do not touch
		// them.
		if( !mbCheckSkill )
		{
			return ;
		}
		clearPassiveBuff();
		// 状態監視スキルは、チェックを外すのを見送れないので、ここでチェック設定する
		SystemBase<BattleSystem>.Instance.isSetupBuffMode = true;
		setPassiveSkill( false );
		SystemBase<BattleSystem>.Instance.isSetupBuffMode = false;
	}
	
	//--------------------------------------------------------
	/** @brief 特性スキル追加条件を満たして更新する場合true.
	 */
	//--------------------------------------------------------
	public bool CheckAddSkillUpdate()
	{
		// With no parent there is nothing to test, and the skill is not frozen.
		if( mParent == null )
		{
			return false;
		}

		// Either the main weapon is broken while mMainQuinque is held, or the parent is HYBRID
		// with a GHOUL_BASE mQsBase. Only then is the prefix examined.
		if( ( mParent.MainWeapon.mbBrokenQuinke && mParent.MainWeapon.mMainQuinque.mbHave ) ||
		   ( mParent.RaceType == ChrDefine.eRace.HYBRID && mParent.mQsBase == ChrDefine.eQsBase.GHOUL_BASE) ) {
			
			// Contains is a substring test on the skill's prefix. Only the three main-weapon
			// add-skill prefixes freeze the skill; any other prefix falls through to false.
			if( prefix.Contains(PrefixWord[(int)ePrefix.MainWepAddSkill01]) ){
				//こっくり覚醒時の赫子の足場スキル
				return true;
			}
			else if( prefix.Contains(PrefixWord[(int)ePrefix.MainWepAddSkill02]) ){
				//こっくり覚醒時のＡＴスリップダメージ
				return true;
			}
			else if( prefix.Contains(PrefixWord[(int)ePrefix.MainWepAddSkill03]) ){
				//こっくり覚醒時のアクティブステップ攻撃追加
				return true;
			}
		}
		return false;
	}
	
	//--------------------------------------------------------
	/** @brief 特性スキル追加条件をリセットしたときの解除チェックをまわす.
	 */
	//--------------------------------------------------------
	public void resetAddSkillUpdate()
	{
		// Counterpart of CheckAddSkillUpdate: it re-applies the skills that were frozen there,
		// without the startup flag.
		if( mParent == null )
		{
			return;
		}

		// HYBRID parents with GHOUL_BASE return here, so their frozen main-weapon skills stay
		// frozen.
		if( mParent.RaceType == ChrDefine.eRace.HYBRID && mParent.mQsBase == ChrDefine.eQsBase.GHOUL_BASE )
		{
			// ハイブリッド種は取り払わない
			return;
		}
		// While mMainQuinque is held, a skill with any of the three main-weapon prefixes is
		// re-applied.
		if( mParent.MainWeapon.mMainQuinque.mbHave )
		{
			if( prefix.Contains(PrefixWord[(int)ePrefix.MainWepAddSkill01]) ){
				//こっくり覚醒時の赫子の足場スキル
				setPassiveSkill( false );
			}
			else if( prefix.Contains(PrefixWord[(int)ePrefix.MainWepAddSkill02]) ){
				//こっくり覚醒時のＡＴスリップダメージ
				setPassiveSkill( false );
			}
			else if( prefix.Contains(PrefixWord[(int)ePrefix.MainWepAddSkill03]) ){
				//こっくり覚醒時のアクティブステップ攻撃追加
				setPassiveSkill( false );
			}
		}
		// For other HYBRID parents, skills whose prefix contains Support_ are re-applied. Being a
		// substring test, this also matches a prefix containing KamenSupport_.
		if( mParent.RaceType == ChrDefine.eRace.HYBRID )
		{
			if( prefix.Contains(PrefixWord[(int)ePrefix.SupportSkill]) ){
				setPassiveSkill( false );
			}
		}
	}

	//--------------------------------------------------------
	/** @brief パッシブスキルを追加する.
	 * @param startup 初期設定の場合
	 */
	//--------------------------------------------------------
	void setPassiveSkill( bool startup=false )
	{
		// Condition selector bits gather in this one variable during a call. The isSetMyself
		// lambda captures it and ORs bits into it, so bits added for one slot are still set when
		// later slots are applied.
		uint flag = 0;

		// Decides whether one slot may be applied under a self-type rule. The category's A or AB
		// selector bits are ORed into the shared flag first.
		System.Func<EffectiveContainer, bool > isSetMyself = (EffectiveContainer container)=>
		{		
			switch(mCategory)
			{
			case ePassiveSkillCategory.ALL_EFFECTIVE_MYSELF_CONDA:
			case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDA:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDA:
				// The CONDA self categories select condition A only.
				Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				break;
				
			case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB:
			case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB_ONCE:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB_ONCE:
				// The CONDAB self categories add both CHECK_NONE_ATK_DEF and CHECK_AB to the flag.
				Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				Utility.orFLAG(ref flag, Buff.CHECK_AB);
				break;
				
			default:
				break;
			}
				
			// For self-type targets, a watching condition means acceptance without testing now.
			// The flag gets CHECK_WITHOUT_UPDATE unless COND_CHECK is already set. Otherwise the
			// parent's conditions are tested right away.
			if(IsCheckTargetMyself( container.mTarget ))
			{
				if( checkRealTimeCondition() )
				{
					// 条件が含まれる.
					if( !Utility.tstFLAG(flag, Buff.ParamFlag.COND_CHECK ) )
					{
						// 差し引きの設定にする.
						Utility.orFLAG(ref flag, Buff.CHECK_WITHOUT_UPDATE);
					}
				}
				else
				{
					if(!Buff.staticCheckCondition(mParent, mParent, mParent, mCond, mCondParam, flag, true, IsCategoryCondOnce))
					{
						return false;
					}
				}
				return true;
			}
			
			// Non-self targets are always tested against the parent's conditions, with the parent
			// in all three character arguments.
			if( Buff.staticCheckCondition(mParent, mParent, mParent, mCond, mCondParam, flag, true, IsCategoryCondOnce))
			{
				return true;
			}
			return false;
		};

		switch(mCategory)
		{
		// No skill-level condition: each present slot goes to setParamTarget with an empty flag,
		// where the slot's own target may still test conditions.
		case ePassiveSkillCategory.ALL_EFFECTIVE:
		{
			for(int i=0;i<3;i++)
			{
				if(mParams[i] != null)
				{
					setParamTarget( mParams[i], startup, flag );
				}
			}
		}
			break;

		// Count-gated group: slots not applied up front are added only if at least one character
		// in the chosen list meets the conditions.
		case ePassiveSkillCategory.ALL_EFFECTIVE_PARTY_COND:
		// 付与タイミング
		case ePassiveSkillCategory.ALL_EFFECTIVE_PARTY_COND_ONCE:
			// 一度のみ.
		case ePassiveSkillCategory.ALL_EFFECTIVE_ENEMY_COND:
		case ePassiveSkillCategory.ALL_EFFECTIVE_ENEMY_COND_ONCE:
		case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_COND:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_COND:
			
		case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_COND_ONCE:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_COND_ONCE:
		case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND:
		case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_COND_ONCE:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_COND_ONCE:

		case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDA:
		case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDA:
		case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB:
		case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB:
		case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB_ONCE:
		case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB_ONCE:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDA:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDA:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB_ONCE:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB_ONCE:
		{
			// 1効果のみか2効果設定.
			if(IsOneEffectiveCategory || IsOneTwoEffectiveCategory)
			{
				if(mParams[0] != null)
				{
					// 指定数を条件チェック.
					setParamTarget( mParams[0], startup, flag );
				}
			}

			// In the ONE_TWO categories the second slot is also applied before the count, leaving
			// only slot 2 gated.
			if(IsOneTwoEffectiveCategory)
			{
				if(mParams[1] != null)
				{
					setParamTarget( mParams[1], startup, flag );
				}
			}

			// The list that is counted: the enemy list for enemy categories, the party list
			// otherwise, the parent included.
			List<AppCharacter> condCheck = new List<AppCharacter>();
			if( IsEnemyCategory )
			{
				// 敵リスト.
				condCheck = mParent.getTargetList();
			}
			else
			{
				// 自分リスト.
				condCheck = mParent.getPartyList();
			}

			// These selector bits are added after the up-front slots were applied, so they affect
			// only the count below and the gated slots.
			switch(mCategory)
			{
			// パーティにいるか.
			case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDA:
			case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDA:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDA:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDA:
				Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				break;
				
				
			// パーティにいるか.
			case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB:
			case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB:
			case ePassiveSkillCategory.ONE_EFT_OTHER_PARTY_CONDAB_ONCE:
			case ePassiveSkillCategory.ONE_EFT_OTHER_ENEMY_CONDAB_ONCE:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_PARTY_CONDAB_ONCE:
			case ePassiveSkillCategory.ONE_TWO_EFT_THREE_ENEMY_CONDAB_ONCE:
				Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				Utility.orFLAG(ref flag, Buff.CHECK_AB);
				break;
				
			default:
				break;
			}

			// 條件に合う者の数
			int condNum = 0;
			// Each character in the list is tested against the parent's conditions with the
			// character in first place. condNum counts the matches.
			foreach( AppCharacter chr in condCheck )
			{
				// ボードかデッキ最奥からチェック.
				if(Buff.staticCheckCondition(chr, mParent, mParent, mCond, mCondParam, flag, false, IsCategoryCondOnce))
				{
					// 条件に含まれる.
					condNum ++;
				}
			}

			//-------------------------------------------------
			// 条件ブースト値を得る.

			// 本来の条件抽出.
			mBoostNum = Buff.getBoostConditionRate(mParent, mCond, mCondParam, condCheck);


			// Nothing qualifies, so the gated slots are not applied; slots already applied above
			// remain.
			if(condNum == 0)
			{
				// 条件に対象者がいない.
				return;
			}

			// Skips the slots already applied. For example, ONE_EFT categories gate slots 1 and 2,
			// ONE_TWO categories gate only slot 2, and ALL_EFFECTIVE_*_COND categories gate all
			// three.
			for(int i=0;i<3;i++)
			{
				if(i == 0 )
				{
					// 一つ目.
					if(IsOneEffectiveCategory || IsOneTwoEffectiveCategory)
					{
						// 一つ目は指定数ある場合はとばす.
						continue;
					}
				}else if(i == 1 )
				{
					// 二つ目.
					if(IsOneTwoEffectiveCategory)
					{
						// 二つ目は指定数ある場合はとばす.
						continue;
					}
				}
				
				if(mParams[i] != null)
				{
					setParamTarget( mParams[i], startup, flag );
				}
			}
		}
			break;


		// Every present slot goes through isSetMyself before being applied. For the CONDA
		// category, that call also ORs CHECK_NONE_ATK_DEF into the flag first.
		case ePassiveSkillCategory.ALL_EFFECTIVE_MYSELF_COND:
			//-----------------------------------------------------------
			// 自分ならかける.
		case ePassiveSkillCategory.ALL_EFFECTIVE_MYSELF_CONDA:
		{
			for(int i=0;i<3;i++)
			{
				if(mParams[i] != null)
				{
					if( isSetMyself(mParams[i]))
					{
						setParamTarget( mParams[i], startup, flag );
					}
				}
			}
		}
			break;


			//-----------------------------------------------------------
			// 自分のみ条件.
		case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_COND:
		// Self-condition categories: same split between up-front and later slots as the count
		// group, but there is no count and mBoostNum is not recomputed.
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_COND:
		case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_COND_ONCE:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_COND_ONCE:
		case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDA:
		case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB:
		case ePassiveSkillCategory.ONE_EFT_OTHER_MYSELF_CONDAB_ONCE:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDA:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB:
		case ePassiveSkillCategory.ONE_TWO_EFT_THREE_MYSELF_CONDAB_ONCE:
		{
			// 1効果のみか2効果設定.
			if(IsOneEffectiveCategory || IsOneTwoEffectiveCategory)
			{
				if(mParams[0] != null)
				{
					// 指定数を条件チェック.
					setParamTarget( mParams[0], startup, flag );
				}
			}
			
			if(IsOneTwoEffectiveCategory)
			{
				if(mParams[1] != null)
				{
					setParamTarget( mParams[1], startup, flag );
				}
			}
			
			for(int i=0;i<3;i++)
			{
				if(i == 0 )
				{
					// 一つ目.
					if(IsOneEffectiveCategory || IsOneTwoEffectiveCategory)
					{
						// 一つ目は指定数ある場合はとばす.
						continue;
					}
				}else if(i == 1 )
				{
					// 二つ目.
					if(IsOneTwoEffectiveCategory)
					{
						// 二つ目は指定数ある場合はとばす.
						continue;
					}
				}
				
				// The remaining slots must pass isSetMyself, which may add CONDA or CONDAB
				// selector bits before setParamTarget reads the flag.
				if(mParams[i] != null)
				{
					if( isSetMyself(mParams[i]))
					{
						setParamTarget( mParams[i], startup, flag );
					}
				}
			}
		}
			break;
			//-----------------------------------------------------------
			// 2つの指定条件.
		case ePassiveSkillCategory.ONE_COND_TARGET_TWO_COND_TARGET:
		{
			// 一つ目
			if(mParams[0] != null)
			{
				// The bit chosen here decides which condition setPassiveBuff copies into the buff:
				// CHECK_NONE_ATK_DEF keeps index 0.
				Utility.setFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				setParamTarget( mParams[0], startup, flag );
			}

			// 二つ目.
			if(mParams[1] != null)
			{
				// CHECK_AB keeps index 1, condition B, in setPassiveBuff's copy loop.
				Utility.setFLAG(ref flag, Buff.CHECK_AB);
				setParamTarget( mParams[1], startup, flag );
			}
		}
			break;

			//-----------------------------------------------------------
			// 自身のみ2つの指定条件.
		case ePassiveSkillCategory.ONE_MYSELF_COND_TWO_MYSELF_COND:
		{
			// 一つ目
			if(mParams[0] != null)
			{
				Utility.setFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				if( isSetMyself(mParams[0] ))
				{
					setParamTarget( mParams[0], startup, flag );
				}
			}
			
			// 二つ目.
			if(mParams[1] != null)
			{
				Utility.setFLAG(ref flag, Buff.CHECK_AB);
				if( isSetMyself(mParams[1] ))
				{
					setParamTarget( mParams[1], startup, flag );
				}
			}
		}
			break;

			//-----------------------------------------------------------
			// 3つの指定条件
		case ePassiveSkillCategory.ONE_CONDA_TWO_CONDB_THR_CONDC:
		{
			// 一つ目
			if(mParams[0] != null)
			{
				Utility.setFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
				setParamTarget( mParams[0], startup, flag );
			}
			
			// 二つ目.
			if(mParams[1] != null)
			{
				Utility.setFLAG(ref flag, Buff.CHECK_AB);
				setParamTarget( mParams[1], startup, flag );
			}

			// 三つ目.
			if(mParams[2] != null)
			{
				// CHECK_C keeps index 2, condition C, in setPassiveBuff.
				Utility.setFLAG(ref flag, Buff.CHECK_C);
				setParamTarget( mParams[2], startup, flag );
			}
		}
			break;

			
		// Only INVALID lands here, and nothing is applied.
		default:
			// またはなし.
			break;
		}
	}
	




	//--------------------------------------------------------
	/** @brief 指定ターゲットにバフを設定する.
	 */
	//--------------------------------------------------------
	void setParamTarget( EffectiveContainer container, bool startup, uint flag)
	{
		// flag arrives by value, but checkCharacterCondition takes it by ref. Bits added here,
		// CHECK_WITHOUT_UPDATE included, carry on to later characters in the same loop and into
		// their buffs, but never back to setPassiveSkill. INVALID has no case, so it applies
		// nothing.
		switch(container.mTarget)
		{
		// No condition test: the parent always gets the buff.
		case ePassiveSkillTarget.MYSELF:
			// このキャラクター.
			setPassiveBuff( mParent, container, startup, flag );
			break;
			
		// The buff goes to the parent only if checkCharacterCondition passes for the parent. It
		// also passes whenever any condition is a watching one.
		case ePassiveSkillTarget.MYSELF_COND:
			// このキャラクター.
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		// Adds the condition A selector before testing the parent.
		case ePassiveSkillTarget.MYSELF_COND_A:
			// このキャラクター.
			Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		case ePassiveSkillTarget.MYSELF_COND_B:
			// このキャラクター.
			Utility.orFLAG(ref flag, Buff.CHECK_AB);
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		case ePassiveSkillTarget.MYSELF_COND_C:
			// このキャラクター.
			Utility.orFLAG(ref flag, Buff.CHECK_C);
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		// CHECK_NOT_TARGET is ORed in before the parent is tested.
		case ePassiveSkillTarget.MYSELF_COND_SOME:
			// このキャラクター.
			Utility.orFLAG(ref flag, Buff.CHECK_NOT_TARGET);
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		// Both the A and AB selectors are added before the parent is tested.
		case ePassiveSkillTarget.MYSELF_COND_AB:
			// このキャラクター.
			Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
			Utility.orFLAG(ref flag, Buff.CHECK_AB);
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		// Only CHECK_C is added here before the parent is tested.
		case ePassiveSkillTarget.MYSELF_COND_BC:
			// このキャラクター.
			Utility.orFLAG(ref flag, Buff.CHECK_C);
			if( checkCharacterCondition(mParent, ref flag))
			{
				setPassiveBuff( mParent, container, startup, flag );
			}
			break;

		// Every party target loops over mParent.getPartyList(). Each inner case either skips a
		// member with continue or lets the loop fall through to setPassiveBuff.
		case ePassiveSkillTarget.PARTY:
		case ePassiveSkillTarget.PARTY_COND:
		case ePassiveSkillTarget.PARTY_GHL:
		case ePassiveSkillTarget.PARTY_INV:
		case ePassiveSkillTarget.PARTY_WITHOUT_ME:
			// パーティ.
		case ePassiveSkillTarget.PARTY_COND_A:
		case ePassiveSkillTarget.PARTY_COND_B:
		case ePassiveSkillTarget.PARTY_COND_C:
		case ePassiveSkillTarget.PARTY_COND_WITHOUT_ME:
		case ePassiveSkillTarget.PARTY_COND_SOME:
		case ePassiveSkillTarget.PARTY_COND_SOME_WITHOUT_ME:

		case ePassiveSkillTarget.PARTY_COND_A_WITHOUT_ME:
		case ePassiveSkillTarget.PARTY_COND_B_WITHOUT_ME:
		case ePassiveSkillTarget.PARTY_COND_C_WITHOUT_ME:

		case ePassiveSkillTarget.PARTY_COND_AB:
		case ePassiveSkillTarget.PARTY_COND_AB_WITHOUT_ME:
		case ePassiveSkillTarget.PARTY_COND_BC:
		case ePassiveSkillTarget.PARTY_COND_BC_WITHOUT_ME:
		{
			foreach( AppCharacter chr in mParent.getPartyList() )
			{
				switch(container.mTarget)
				{
				// The member must meet the conditions, tested with the member as the first
				// character.
				case ePassiveSkillTarget.PARTY_COND:
					// ボードかデッキ最奥からチェック.
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
					
				//-----------------------------------------
				// 追加ABC.
					
				case ePassiveSkillTarget.PARTY_COND_A:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				case ePassiveSkillTarget.PARTY_COND_B:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				case ePassiveSkillTarget.PARTY_COND_C:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_C);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				case ePassiveSkillTarget.PARTY_COND_AB:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
				case ePassiveSkillTarget.PARTY_COND_BC:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					Utility.orFLAG(ref flag, Buff.CHECK_C);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				//-----------------------------------------
				// 喰種族.
				case ePassiveSkillTarget.PARTY_GHL:
					// PARTY_GHL only skips members whose RaceType is HUMAN; any other race value
					// passes.
					if( chr.RaceType == ChrDefine.eRace.HUMAN )
					{
						continue;
					}
					break;
					
					// 人間族のみ.
				case ePassiveSkillTarget.PARTY_INV:
					// PARTY_INV only skips members whose RaceType is GHOUL; any other race value
					// passes.
					if( chr.RaceType == ChrDefine.eRace.GHOUL )
					{
						continue;
					}
					break;
					
					// 自分以外.
				case ePassiveSkillTarget.PARTY_WITHOUT_ME:
					// The parent is identified with Equals against mParent.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					break;
				// The parent is skipped before its conditions are tested, so it never counts
				// toward or receives the buff.
				case ePassiveSkillTarget.PARTY_COND_WITHOUT_ME:
					// 自分以外.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					// ボードかデッキ最奥からチェック.
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				// いずれか一人を通す.
				case ePassiveSkillTarget.PARTY_COND_SOME:
					// Adds CHECK_NOT_TARGET before testing each member. Because the flag is
					// shared, the bit stays for the rest of the loop.
					Utility.orFLAG(ref flag, Buff.CHECK_NOT_TARGET);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				// いずれか一人を通す.
				case ePassiveSkillTarget.PARTY_COND_SOME_WITHOUT_ME:
					// 自分.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					Utility.orFLAG(ref flag, Buff.CHECK_NOT_TARGET);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
				// The parent is skipped first; the other members are then tested with the
				// condition A selector.
				case ePassiveSkillTarget.PARTY_COND_A_WITHOUT_ME:
					// 自分以外.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				// The parent is skipped first; the other members are then tested with the AB
				// selector.
				case ePassiveSkillTarget.PARTY_COND_B_WITHOUT_ME:
					// 自分以外.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				// The parent is skipped first; the other members are then tested with the C
				// selector.
				case ePassiveSkillTarget.PARTY_COND_C_WITHOUT_ME:
					// 自分以外.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					Utility.orFLAG(ref flag, Buff.CHECK_C);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				// The parent is skipped first; the other members are then tested with both the A
				// and AB selectors.
				case ePassiveSkillTarget.PARTY_COND_AB_WITHOUT_ME:
					// 自分以外.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				// The parent is skipped first; the other members are then tested with both the AB
				// and C selectors.
				case ePassiveSkillTarget.PARTY_COND_BC_WITHOUT_ME:
					// 自分以外.
					if( chr.Equals( this.mParent ) )
					{
						// 自分なので抜けてください.
						continue;
					}
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					Utility.orFLAG(ref flag, Buff.CHECK_C);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
				// Reached only for PARTY, since every other party target has its own case. No
				// filtering applies.
				default :
					// 何かしらの条件.
					break;
				}

				// Members that pass are given a buff built fresh for each of them by
				// setPassiveBuff.
				setPassiveBuff( chr, container, startup, flag );
			}
		}
			break;
			
			
		// Enemy targets loop over mParent.getTargetList() using the same skip-or-apply pattern as
		// the party loop.
		case ePassiveSkillTarget.ENEMY:
		case ePassiveSkillTarget.ENEMY_COND:
		case ePassiveSkillTarget.ENEMY_GHL:
		case ePassiveSkillTarget.ENEMY_INV:
			// 敵.
		case ePassiveSkillTarget.ENEMY_COND_A:
		case ePassiveSkillTarget.ENEMY_COND_B:
		case ePassiveSkillTarget.ENEMY_COND_C:
		case ePassiveSkillTarget.ENEMY_COND_AB:
		case ePassiveSkillTarget.ENEMY_COND_BC:
			{
			foreach( AppCharacter chr in mParent.getTargetList() )
			{
				switch(container.mTarget)
				{
				case ePassiveSkillTarget.ENEMY_COND:
					// ボードかデッキ最奥からチェック.
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
					
					// 喰種族.
				case ePassiveSkillTarget.ENEMY_GHL:
					// ENEMY_GHL only skips enemies whose RaceType is HUMAN.
					if( chr.RaceType == ChrDefine.eRace.HUMAN )
					{
						continue;
					}
					break;
					
					// 人間族のみ.
				case ePassiveSkillTarget.ENEMY_INV:
					// ENEMY_INV only skips enemies whose RaceType is GHOUL.
					if( chr.RaceType == ChrDefine.eRace.GHOUL )
					{
						continue;
					}
					break;
					
				//-----------------------------------------
				// 追加ABC.
				case ePassiveSkillTarget.ENEMY_COND_A:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
					
				case ePassiveSkillTarget.ENEMY_COND_B:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
					
				case ePassiveSkillTarget.ENEMY_COND_C:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_C);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;

				case ePassiveSkillTarget.ENEMY_COND_AB:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_NONE_ATK_DEF);
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
				case ePassiveSkillTarget.ENEMY_COND_BC:
					// ボードかデッキ最奥からチェック.
					Utility.orFLAG(ref flag, Buff.CHECK_AB);
					Utility.orFLAG(ref flag, Buff.CHECK_C);
					if( !checkCharacterCondition(chr, ref flag) )
					{
						continue;
					}
					break;
					
				// Reached only for ENEMY, which buffs every character in the target list.
				default :
					// 何かしらの条件.
					break;
				}

				setPassiveBuff(chr , container, startup, flag );
			}
		}
			break;


		// The buff goes to both lists with no condition test. WITHOUT_ME skips the parent wherever
		// Equals finds it.
		case ePassiveSkillTarget.ALL_CHARACTER:
		case ePassiveSkillTarget.ALL_CHARACTER_WITHOUT_ME:
			//---------------------------------------------
			// せいぜいボードしか意味がないかな.
			//自陣.
			foreach( AppCharacter chr in mParent.getPartyList() )
			{
				if( container.mTarget == ePassiveSkillTarget.ALL_CHARACTER_WITHOUT_ME )
				{
					// 本人以外.
					if( chr.Equals( mParent ) )
					{
						continue;
					}
				}
				setPassiveBuff(chr , container, startup, flag );
			}
			//敵陣.
			foreach( AppCharacter chr in mParent.getTargetList() )
			{
				if( container.mTarget == ePassiveSkillTarget.ALL_CHARACTER_WITHOUT_ME )
				{
					// 本人以外.
					if( chr.Equals( mParent ) )
					{
						continue;
					}
				}
				setPassiveBuff(chr , container, startup, flag );
			}
			break;
		}
	}
	


	//--------------------------------------------------------
	/** @brief このスキルで付与したバフをすべて削除する.
	 */
	//--------------------------------------------------------
	public void clearPassiveBuff()
	{
		// Buffs are removed by slot name from the characters in the list tied to the slot's
		// target: the parent, the party list, the target list, or both lists. A character that
		// never received the buff is asked to remove it anyway.
		for(int i=0;i<3;i++)
		{
			if(mParams[i] != null)
			{
				switch(mParams[i].mTarget)
				{
				case ePassiveSkillTarget.MYSELF:
				case ePassiveSkillTarget.MYSELF_COND:
				case ePassiveSkillTarget.MYSELF_COND_A:
				case ePassiveSkillTarget.MYSELF_COND_B:
				case ePassiveSkillTarget.MYSELF_COND_C:
				case ePassiveSkillTarget.MYSELF_COND_SOME:
				case ePassiveSkillTarget.MYSELF_COND_AB:
				case ePassiveSkillTarget.MYSELF_COND_BC:
					// Self targets remove the buff only from the parent.
					mParent.clearBuff(mParams[i].mName, false, true);
					break;
					
				case ePassiveSkillTarget.PARTY:
				case ePassiveSkillTarget.PARTY_COND:
				case ePassiveSkillTarget.PARTY_GHL:
				case ePassiveSkillTarget.PARTY_INV:
				case ePassiveSkillTarget.PARTY_WITHOUT_ME:
				case ePassiveSkillTarget.PARTY_COND_A:
				case ePassiveSkillTarget.PARTY_COND_B:
				case ePassiveSkillTarget.PARTY_COND_C:
				case ePassiveSkillTarget.PARTY_COND_WITHOUT_ME:

				case ePassiveSkillTarget.PARTY_COND_A_WITHOUT_ME:
				case ePassiveSkillTarget.PARTY_COND_B_WITHOUT_ME:
				case ePassiveSkillTarget.PARTY_COND_C_WITHOUT_ME:
				case ePassiveSkillTarget.PARTY_COND_AB:
				case ePassiveSkillTarget.PARTY_COND_AB_WITHOUT_ME:
				case ePassiveSkillTarget.PARTY_COND_BC:
				case ePassiveSkillTarget.PARTY_COND_BC_WITHOUT_ME:
					foreach( AppCharacter chr in mParent.getPartyList() )
					{
						chr.clearBuff(mParams[i].mName, false, true);
					}
					break;
					
				case ePassiveSkillTarget.ENEMY:
				case ePassiveSkillTarget.ENEMY_COND:
				case ePassiveSkillTarget.ENEMY_GHL:
				case ePassiveSkillTarget.ENEMY_INV:
				case ePassiveSkillTarget.ENEMY_COND_A:
				case ePassiveSkillTarget.ENEMY_COND_B:
				case ePassiveSkillTarget.ENEMY_COND_C:
				case ePassiveSkillTarget.ENEMY_COND_AB:
				case ePassiveSkillTarget.ENEMY_COND_BC:
					foreach( AppCharacter chr in mParent.getTargetList() )
					{
						chr.clearBuff(mParams[i].mName, false, true);
					}
					break;

				case ePassiveSkillTarget.ALL_CHARACTER:
				case ePassiveSkillTarget.ALL_CHARACTER_WITHOUT_ME:
					foreach( AppCharacter chr in mParent.getTargetList() )
					{
						chr.clearBuff(mParams[i].mName, false, true);
					}
					foreach( AppCharacter chr in mParent.getPartyList() )
					{
						chr.clearBuff(mParams[i].mName, false, true);
					}
					break;
				}
			}
		}
	}

	//--------------------------------------------------------
	/** @brief 指定相手にパッシブ効果を与える.
	 */
	//--------------------------------------------------------
	void setPassiveBuff( AppCharacter chr, EffectiveContainer container, bool startup, uint flag )
	{
		// A basic buff has its conditions copied into it and is never boosted; a non-basic buff is
		// boosted but carries no conditions.
		bool bBasicSkill = false;
		int value = container.mValue;
		
		// Any of three things makes the buff basic: COND_CHECK in the flag,
		// Buff.checkEffectiveCondition for the type and timing, or a target that IsCheckCondTarget
		// accepts.
		if( Utility.tstFLAG(flag, Buff.ParamFlag.COND_CHECK) 
		   || Buff.checkEffectiveCondition( container.mEftType, container.mTiming) 
		   || IsCheckCondTarget(container.mTarget) )
		{
			// 条件をプロパティに保持する場合.
			// 特別なフラグ以外.
			// ターン効果などはここ.
			// カウンターなどに関しては.
			// 基本特性.
			bBasicSkill = true;
		}

		if(!bBasicSkill)
		{
			// For example, a value of 10 with mBoostNum 3 becomes 30, and mBoostNum 0 gives 0. The
			// default of -1 leaves 10 unchanged.
			if(mBoostNum >= 0)
			{
				value = value * mBoostNum;
			}
		}

		// Marks the buff as coming from a passive skill. This changes only the local copy of the
		// flag.
		Utility.orFLAG(ref flag, Buff.CHECK_PASSIVEBUFF);
		// The buff is built before the startup check below, so it is created even when that check
		// then drops it.
		Buff buff = Buff.CreateBuff(mParent, value, container.mEftType, container.mTiming, container.mCountTiming, container.mCount, container.mName, container.mRate, flag);

		if(!startup)
		{
			// スタートアップでない、 使ったらなくなる場合で監視型でないと外す.
			if(container.mCountTiming != Buff.eCountTiming.NONE && !mbCheckSkill && !buff.IsCheckNotPassiveCountDown)
			{
				return;
			}
		}

		if(bBasicSkill)
		{
			// Selector bits choose which conditions are copied: CHECK_NONE_ATK_DEF keeps index 0,
			// CHECK_AB keeps 1, and CHECK_C keeps 2. With none of them set, all three conditions
			// are copied.
			for(int i=0;i<3;i++)
			{
				//-------------------------------------------------
				if(Utility.tstFLAG(flag, Buff.CHECK_NONE_ATK_DEF))
				{
					if(i != 0)
					{
						continue;
					}
				}
				if(Utility.tstFLAG(flag, Buff.CHECK_AB))
				{
					if(i != 1)
					{
						continue;
					}
				}
				if(Utility.tstFLAG(flag, Buff.CHECK_C))
				{
					if(i != 2)
					{
						continue;
					}
				}
				//-------------------------------------------------
				
				buff.setCondition( i , mCond[i] , mCondParam[i] );
			}
		}

		// The side is taken from the parent's Unity tag: only the tag Players gives true, even
		// when the buff goes onto an enemy.
		buff.isPlayerSide = mParent.tag == "Players" ? true : false;

		// The buff is added to the receiving character; the startup flag is passed through.
		chr.addBuff(buff, false, startup, false);
	}

	//--------------------------------------------------------
	/** @brief ボードにいる場合も、デッキの最奥のキャラクター（リザーブ）にいる場合もチェックできる条件チェック関数.
	 */
	//--------------------------------------------------------
	public bool checkCharacterCondition( AppCharacter chr, ref uint flag )
	{
		// Both condition arrays must hold exactly three entries; any other length makes every
		// character fail.
		if(mCond.Length != 3)
		{
			return false;
		}

		if(mCondParam.Length != 3)
		{
			return false;
		}

		bool bCheckWatching = false;

		// If any condition is a watching one, CHECK_WITHOUT_UPDATE is added to the flag unless
		// COND_CHECK is set, and the result is true without testing chr.
		for( int j=0;j<3;j++)
		{
			if( Buff.IsCheckWatchingBuff(mCond[j]) )
			{
				//　状態チェック条件を含んでいる場合.

				if(!Utility.tstFLAG(flag, Buff.ParamFlag.COND_CHECK))
				{
					Utility.orFLAG(ref flag, Buff.CHECK_WITHOUT_UPDATE);
					//　差し引いた分を埋め込む設定.
				}

				bCheckWatching = true;
				break;
			}
		}

		if( bCheckWatching )
		{
			// 状態監視スキルの場合は飛ばす.
			return true;
		}

		// Otherwise chr is tested against the conditions, with the parent as the other two
		// characters. The seventh argument is false here, while isSetMyself passes true.
		return Buff.staticCheckCondition(chr, mParent, mParent, mCond, mCondParam, flag, false, IsCategoryCondOnce);
	}

	// ---------------------------------------
	/// 条件チェックのみ
	// ---------------------------------------
	public bool checkRealTimeCondition()
	{
		// Same length guard as checkCharacterCondition. It reports only whether any condition is a
		// watching one and never changes the flag.
		if(mCond.Length != 3)
		{
			return false;
		}
		
		if(mCondParam.Length != 3)
		{
			return false;
		}

		bool bCheckWatching = false;
		
		for( int j=0;j<3;j++)
		{
			if( Buff.IsCheckWatchingBuff(mCond[j]) )
			{
				//　状態チェック条件を含んでいる場合.
				bCheckWatching = true;
				break;
			}
		}
		
		if( bCheckWatching )
		{
			return true;
		}
		return false;
	}

	//--------------------------------------------------------
	/** @brief 追加特性の取得.
	 */
	//--------------------------------------------------------
	public static PassiveSkill getAddSkill(string addSkillIndex, AppCharacter parent, string addPrefix)
	{
		// Returns null when the index is empty, when no setting is found for it, or when the index
		// is Pas_skl_None.
		PassiveSkill wepAddSkill01 = null;
		if(addSkillIndex != string.Empty)
		{
			PassiveSkillSetting psSetting = UtilityGame.getSkillSetting(addSkillIndex);
			if( psSetting != null )
			{
				// A setting with an empty name is logged but still used; setSkillData then returns
				// early and the skill gets no effect slots.
				if(string.IsNullOrEmpty(psSetting.name))
				{
					Debug.LogError("AddSkill Error! (追加特性スキルが不正です) Name[ {0} ] / SkillID[ {1} ] / SkillName[ {1} ]",
					               parent.name , addSkillIndex, psSetting.name);
				}
				if( addSkillIndex != "Pas_skl_None")
				{
					wepAddSkill01 = new PassiveSkill();
					// Parent and prefix are set before setSkillData, because the buff names built
					// there read both.
					wepAddSkill01.setParent(parent);
					wepAddSkill01.setPrefix = addPrefix;
					wepAddSkill01.setSkillData(psSetting);
				}
			}
		}
		return wepAddSkill01;
	}
}
