/*
 * Declares the bit flags held in the character's flag fields, plus the members that connect buffs,
 * damage, effects, sounds, materials and contacts for a battle character. A hit's damage comes
 * from calcDamageForDirectAtk and then passes through the attacker's and the receiver's buff
 * passes. Those passes add to four running totals: damage, damage back to the attacker, heal of
 * the target and heal of oneself. The totals are applied only at the end. Timing buffs for skill
 * use, deaths, gimmicks and waits run through ApplyTimingBuffs or GimmickBuffEffective. Hit text
 * and hit sound are requested first and produced later, and each request is consumed once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// AppCharacter: flag definitions and the members the other parts call but none declares
/// (buff timings of assist/skill/gimmick/death, hit effects and sounds, materials, aura).
/// </summary>
public partial class AppCharacter
{
	#region フラグ定義
	/// <summary>mPrgF: 行動プログラムフラグ</summary>
	public enum eProgressFlag : uint
	{
		/// <summary>
		/// These bits share mPrgF with ePRGFLAG. ePRGFLAG uses bits 27 and 28, above the highest
		/// bit used here (26), so both enums fit in one field without clashing.
		/// </summary>
		DEFAULT			= 1U << 0,	//!< デフォルト
		NORMAL			= 1U << 1,	//!< 通常
		DMG				= 1U << 7,	//!< ダメージ中
		STIFF			= 1U << 8,	//!< 硬直中
		DOWN			= 1U << 12,	//!< ダウン中
		DIE				= 1U << 15,	//!< 死亡中
		SAKAFUTO		= 1U << 17,	//!< 逆吹っ飛び
		PATHED			= 1U << 18,	//!< 経路移動済み
		TAKEON_FALLOUT	= 1U << 19,	//!< 取り込みから外れた
		TAKEON_REQ		= 1U << 20,	//!< 取り込み要求
		BEGIN_SP		= 1U << 22,	//!< 必殺開始
		BACKATTACK		= 1U << 23,	//!< 背面攻撃
		NODIVECAM		= 1U << 26,	//!< ダイブカメラなし
		/// <summary>
		/// Combines DEFAULT and NORMAL, so its value is 3.
		/// </summary>
		DEFAULT_FLAG	= DEFAULT | NORMAL,	//!< 初期状態
	}

	/// <summary>mPrgF: 行動プログラムフラグ(待機・大ダメージ)</summary>
	public enum ePRGFLAG : uint
	{
		PRG_ACTY_WAIT	= 1U << 27,	//!< 行動待ち
		PRG_DAMAGELARGE	= 1U << 28,	//!< 大ダメージ
	}

	/// <summary>mAnmF: アニメーションフラグ</summary>
	public enum eAnmFlag : uint
	{
		/// <summary>
		/// Shares mAnmF with eANMFLAG and the ANMF_ constants, which use bits 0, 2, 3, 4 and 10
		/// that this enum leaves free.
		/// </summary>
		SIT					= 1U << 1,
		FLOAT				= 1U << 5,
		FOOT				= 1U << 7,
		PROC				= 1U << 8,
		PROCEND				= 1U << 9,
		BATTON				= 1U << 12,
		TAKEONED			= 1U << 15,
		LASTATK				= 1U << 16,
		WALLTHROWED_FORWARD	= 1U << 24,
		/// <summary>
		/// ALL_ATTACK covers bits 11 to 13, so it includes BATTON (bit 12); testing or clearing it
		/// also touches BATTON.
		/// </summary>
		ALL_ATTACK			= (1U << 11) | (1U << 12) | (1U << 13),
		/// <summary>
		/// ALL_ESCAPE covers bits 6, 8 and 9, so it includes PROC and PROCEND; clearing it clears
		/// both.
		/// </summary>
		ALL_ESCAPE			= (1U << 6) | (1U << 8) | (1U << 9),
		/// <summary>
		/// Every bit set, for clearing or testing the whole field at once.
		/// </summary>
		ALL					= 0xFFFFFFFFU,
	}

	/// <summary>mAnmF: 待機アニメ</summary>
	public enum eANMFLAG : uint
	{
		ANM_WAIT = 1U << 0,
	}

	/// <summary>mChrF: キャラクタ状態ビット(ChrDefine.eChrState と同じ値)</summary>
	public enum eChrState : uint
	{
		/// <summary>
		/// Each member takes its value from ChrDefine.eChrState, so casting between the two enums
		/// keeps the meaning of a bit.
		/// </summary>
		BEGIN_SP	= ChrDefine.eChrState.BEGIN_SP,
		CAN_ATK		= ChrDefine.eChrState.CAN_ATK,
		RESET_FLAG	= ChrDefine.eChrState.RESET_FLAG,
	}

	/// <summary>mEtcF: その他フラグ</summary>
	public enum eEtcFlag : uint
	{
		/// <summary>
		/// Several names here (STAMP, DODGE, HOVERING, DOWN, BUTT_UPPER) recur in other enums at
		/// other bits. Each enum fits only the field it is declared for.
		/// </summary>
		TAKEONED		= 1U << 0,
		BUTT_UPPER		= 1U << 1,
		BUTT_UPPERED	= 1U << 2,
		BUTT_DOWN		= 1U << 3,
		BUTT_DOWNED		= 1U << 4,
		FALL_WIND		= 1U << 5,
		CLSPATH			= 1U << 6,
		STAMP			= 1U << 7,
		STAMPED			= 1U << 8,
		JUMP			= 1U << 9,
		ATKEND			= 1U << 10,
		DODGE			= 1U << 11,
		PUSH			= 1U << 12,
		PULL			= 1U << 13,
		SAND_FALL		= 1U << 14,
		SAND_ABSORB		= 1U << 15,
		SAND_RISE		= 1U << 16,
		DOWN			= 1U << 17,
		HOVERING		= 1U << 18,
		ALL				= 0xFFFFFFFFU,
	}

	/// <summary>mEt2F: その他フラグ2</summary>
	public enum eEtcFlag2 : uint
	{
		/// <summary>
		/// Shares mEt2F with eETCFLAG (bits 16, 17) and the ESF_/EST_ constants (bits 18, 19). This
		/// enum stays below bit 16, so none of them overlap.
		/// </summary>
		BUTT_UPPER		= 1U << 0,
		DEADSOON		= 1U << 1,
		STAMP			= 1U << 2,
		HIT_AND_AWAY	= 1U << 3,
		KICK_DASH		= 1U << 4,
		BATON_JOINT		= 1U << 5,
		ONCE_ANM_END	= 1U << 7,
		INVISIBLE		= 1U << 8,
		ATTACHED		= 1U << 10,
		MINIMUM_DAMAGE	= 1U << 11,
		DODGE			= 1U << 12,
		WALL_ATK_KICKED	= 1U << 13,
		HOVERING		= 1U << 15,
	}

	/// <summary>mEt2F: 壁アクションフラグ</summary>
	public enum eETCFLAG : uint
	{
		ETCFLAG_WALLACT			= 1U << 16,	//!< 壁アクション中
		ETCFLAG_WALLACT_LOCKON	= 1U << 17,	//!< 壁アクションのロックオン
	}

	/// <summary>mNotF: 通知フラグ</summary>
	public enum eNotificationFlag : uint
	{
		/// <summary>
		/// Shares mNotF with eNOTFLAG, whose bits start at 20, above this enum's highest bit (17).
		/// </summary>
		DEAD			= 1U << 0,
		KNOCKBACK		= 1U << 1,
		FALL			= 1U << 2,
		THROW			= 1U << 3,
		THROWED			= 1U << 4,
		STAMP			= 1U << 5,
		FRAMEIN			= 1U << 6,
		FRAMEOUT		= 1U << 7,
		LAND			= 1U << 8,
		NOMOVE			= 1U << 9,
		NOATTACKED		= 1U << 10,
		PASSDEADLINE	= 1U << 11,
		SAVEVIT			= 1U << 12,
		HIDE			= 1U << 13,
		LOCK			= 1U << 14,
		STANDBY			= 1U << 15,
		HOVERING		= 1U << 16,
		READY			= 1U << 17,
	}

	/// <summary>mNotF: 次の行動の抑止</summary>
	public enum eNOTFLAG : uint
	{
		NOT_NEXT		= 1U << 20,	//!< 次の行動へ進まない
		NOT_NEXT_BS_BP	= 1U << 21,	//!< 吹っ飛ばし中は次へ進まない
		NOT_AVOID		= 1U << 22,	//!< 回避しない
	}

	/// <summary>mNo2F: 通知フラグ2</summary>
	public enum eNotificationFlag2 : uint
	{
		ATK_RESTART	= 1U << 0,	//!< 攻撃再開
		ALL			= 0xFFFFFFFFU,
	}

	/// <summary>mDmgF: ダメージフラグ</summary>
	public enum eDamageFlag : uint
	{
		/// <summary>
		/// Only the full mask is declared for mDmgF.
		/// </summary>
		ALL = 0xFFFFFFFFU,
	}

	/// <summary>mStateF: 状態フラグ</summary>
	public enum eStateFlag : uint
	{
		/// <summary>
		/// Shares mStateF with eCHARAFLAG (bits 15 to 19), eState (bit 10) and the ST_ constants
		/// (bits 5 to 7). No two of them use the same bit.
		/// </summary>
		WALL_ACTION	= 1U << 12,	//!< 壁アクション中
		ALL			= 0xFFFFFFFFU,
	}

	/// <summary>mStateF: キャラクタフラグ</summary>
	public enum eCHARAFLAG : uint
	{
		CHARAFLAG_WALL_REFLECT			= 1U << 15,	//!< 壁反射中
		CHARAFLAG_WALL_REFLECT_GHOUL	= 1U << 16,	//!< 喰種の壁反射中
		CHARAFLAG_INVESTIGATOR_LOCK_ON	= 1U << 17,	//!< 捜査官のロックオン
		CHARAFLAG_GHOUL_ASSIST			= 1U << 18,	//!< 喰種アシスト中
		CHARAFLAG_FIXED					= 1U << 19,	//!< 固定
	}

	/// <summary>mStateF: 状態</summary>
	public enum eState : uint
	{
		TARGET_ANGERS = 1U << 10,	//!< ターゲットを引きつける
	}

	/// <summary>mAnmF: 登場中</summary>
	public const uint ANMF_APPEARING			= 1U << 2;
	/// <summary>mAnmF: スキルエフェクトを作る</summary>
	public const uint ANMF_CREATE_SKILL_EFF		= 1U << 3;
	/// <summary>mAnmF: 向きを変えない</summary>
	public const uint ANMF_NOSETDIR				= 1U << 4;
	/// <summary>mAnmF: 羽の鋭い攻撃(EX)</summary>
	public const uint ANMF_WING_ATTACK_SHARP_EX	= 1U << 10;
	/// <summary>mEt2F: 喰種アシスト中</summary>
	public const uint ESF_GHOUL_ASSIST			= 1U << 18;
	/// <summary>mEt2F: 主ターゲットだけに当てる</summary>
	public const uint EST_ONLY_MAIN_TARGET		= 1U << 19;
	/// <summary>mStateF: 反撃の攻撃</summary>
	public const uint ST_COUNTER_ATACK			= 1U << 5;
	/// <summary>mStateF: 魚(壁)攻撃</summary>
	public const uint ST_FISH_WALL_ATTACK		= 1U << 6;
	/// <summary>mStateF: 喰種アシストを受けた</summary>
	public const uint ST_GHOUL_ASSISTED			= 1U << 7;
	#endregion

	#region 攻撃力・速度
	/// <summary>加算方法に従った加算値(FIXED: 値そのもの、RATE: 基準値の百分率)</summary>
	public float AddTypeCalc(Buff.eParamAddType type, int param, float baseValue)
	{
		// FIXED returns param as a float and ignores baseValue. Any other type falls through to 0,
		// so an unknown add type adds nothing.
		switch (type)
		{
			case Buff.eParamAddType.FIXED:	return param;
			case Buff.eParamAddType.RATE:	return baseValue * Utility.ToRatingCast(param);
		}
		return 0f;
	}

	/// <summary>バフ一覧から移動速度の加算値を計算し直す</summary>
	public void AddSpeedCalc()
	{
		float rate = 1f;
		float add = 0f;
		// RATE buffs are summed into rate and all other add types into add; SPD_DOWN counts
		// negative. Unlike AddTypeCalc, a non-RATE buff here is always treated as a fixed amount.
		foreach (Buff buff in BuffList)
		{
			// Skips cleared buffs and buffs whose apply timing isn't now. Buffs flagged COND_CHECK
			// are also skipped when their condition fails with this character on both sides.
			if (buff.isClear || !buff.IsApplyTiming(this)) continue;
			if (buff.mType != Buff.eEffectiveType.SPD_UP && buff.mType != Buff.eEffectiveType.SPD_DOWN) continue;
			if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buff.checkCondition(this, this, false, false)) continue;
			float sign = buff.mType == Buff.eEffectiveType.SPD_UP ? 1f : -1f;
			if (buff.mRate == Buff.eParamAddType.RATE) rate += sign * Utility.ToRatingCast(buff.mParam);
			else add += sign * buff.mParam;
		}
		// mAddSpeed is the change from mSpeedMax, not the final speed. Example: mSpeedMax 10, rate
		// 1.2 and add 3 give 10*1.2 - 10 + 3 = 5. Rate is clamped at 0, so with rate -0.5 and add
		// 0 the result is -10.
		mAddSpeed = mSpeedMax * Mathf.Max(rate, 0f) - mSpeedMax + add;
	}

	/// <summary>武器と仮面を含めた攻撃力(表示用の整数)</summary>
	public int getPlayerAttack()
	{
		// A null Kamen counts as 0, and the cast drops the fractional part.
		return (int)(mAttack + mAddAttack + Weapon.AddAttack + (Kamen != null ? Kamen.AddAttack : 0));
	}

	/// <summary>バフ計算の基準になる攻撃力</summary>
	public float GetSeedAttack()
	{
		// Unlike getPlayerAttack, this leaves out mAddAttack and keeps the fraction.
		return mAttack + Weapon.AddAttack + (Kamen != null ? Kamen.AddAttack : 0);
	}
	#endregion

	#region ダメージ
	/// <summary>味方からの攻撃(ぶつかり・喰種アシスト)のダメージ。0 なら演出だけ</summary>
	public void AddPartyDamage(AppCharacter chr, int damage)
	{
		int addDamage = damage;
		int addMyDamage = 0;
		int targetHeal = 0;
		int myselfHeal = 0;
		// The other character's touch buffs may raise addDamage and fill the other totals. Damage
		// starts at the given value, so a damage of 0 does something only if a buff adds to a
		// total.
		chr.touchBuffEffective(this, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
		if (addDamage > 0) chr.AddDamage(addDamage, this);
		// A heal is applied as negative damage. Totals of zero or below are skipped, so a negative
		// addDamage never turns into a heal. Example: damage 0 and targetHeal 30 call
		// chr.AddDamage(-30, this).
		if (targetHeal > 0) chr.AddDamage(-targetHeal, this);
		if (addMyDamage > 0) AddDamage(addMyDamage, this);
		if (myselfHeal > 0) AddDamage(-myselfHeal, this);
	}

	/// <summary>プレイヤーの攻撃が当たった時の処理(atkChr が攻撃した側、this が受けた側)</summary>
	public void GetPlayerAtkDamage(AppCharacter atkChr, bool isSkill = false, bool isFirst = true)
	{
		// Base damage comes from the attacker's attack and element. Then the attacker's hit buffs
		// run, then this character's damage buffs, and both add to the same totals.
		int damage = calcDamageForDirectAtk(atkChr, isSkill);
		int addMyDamage = 0;
		int targetHeal = 0;
		int myselfHeal = 0;
		// The last argument is true for every hit but the first.
		atkChr.HitAttackBuffEffective(this, ref damage, ref addMyDamage, ref targetHeal, ref myselfHeal, !isFirst);
		DamageBuffEffective(atkChr, ref damage, ref addMyDamage, ref targetHeal, ref myselfHeal);
		// targetHeal lowers the damage this character takes instead of being applied separately.
		// If it exceeds the damage, AddDamage receives a negative amount; e.g. damage 50 and
		// targetHeal 70 give AddDamage(-20, ...).
		AddDamage(damage - targetHeal, atkChr, false, isSkill);
		// Damage back to the attacker and the attacker's own heal are netted into one call, made
		// only when either is nonzero. The attacker is passed as its own source.
		if (addMyDamage != 0 || myselfHeal != 0) atkChr.AddDamage(addMyDamage - myselfHeal, atkChr);
	}

	/// <summary>直接攻撃のダメージ(攻撃力 × バフ × 属性相性)</summary>
	public int calcDamageForDirectAtk(AppCharacter atkChr, bool isSkill)
	{
		float atk = atkChr.mAttack + atkChr.mAddAttack + atkChr.Weapon.AddAttack + (atkChr.Kamen != null ? atkChr.Kamen.AddAttack : 0);
		// CalcElementDamageRate is an offset (-0.25 strong, +0.5 weak, 0 even), not a multiplier.
		float damage = atk * (1f + CalcElementDamageRate(atkChr.mElement));
		// The skill rate multiplies after the element offset. Example: attack 100, offset 0.5 and
		// skill rate 2 give 100 * 1.5 * 2 = 300.
		if (isSkill) damage *= CalcSkillDamageRate(atkChr);
		// The cast truncates, and the return is never below 1, even when the offset or rate drives
		// the product to zero or below.
		return Mathf.Max((int)damage, 1);
	}

	/// <summary>スキル効果のダメージ(固定値 fixedDamage、または攻撃力 × rate)</summary>
	public int calcDamageForSkill(AppCharacter atkChr, int fixedDamage, float rate)
	{
		// A positive fixedDamage is returned as is, ignoring rate and element. Zero or a negative
		// value falls through to the rate formula.
		if (fixedDamage > 0) return fixedDamage;
		// Uses GetSeedAttack, so mAddAttack isn't counted here, unlike in direct attacks. The
		// result is truncated and at least 1.
		return Mathf.Max((int)(atkChr.GetSeedAttack() * rate * (1f + CalcElementDamageRate(atkChr.mElement))), 1);
	}

	/// <summary>被ダメージ時のバフ(DamageBuffEffective から)。TAKE_ 系のタイミングで効果を出す</summary>
	public bool procDamageBuffEffective(Buff buff, AppCharacter atkChr, ref int addDamage, ref int addMyDamage, ref int targetHeal, ref int myselfHeal)
	{
		bool result = false;
		// Returns true only when a FIRST_ timing's effect was applied; every other case leaves the
		// result false.
		switch (buff.mTiming)
		{
			case Buff.eBuffTiming.TAKE_MYSELF:
			case Buff.eBuffTiming.FIRST_TAKE_MYSELF:
			case Buff.eBuffTiming.TAKE_COND_MYSELF:
			case Buff.eBuffTiming.FIRST_TAKE_COND_MYSELF:
				// The _COND_ variants also need the buff's condition to hold with this character
				// on both sides. If it fails, the buff does nothing.
				if ((buff.mTiming == Buff.eBuffTiming.TAKE_COND_MYSELF || buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_COND_MYSELF) && !buff.checkCondition(this, this)) break;
				// Self timings apply with this character as the target and write into addDamage
				// and myselfHeal. The current addDamage is also passed by value as the amount the
				// effect works from.
				if (applyBuffInstantEffective(atkChr, this, buff, ref addDamage, ref myselfHeal, addDamage, true))
				{
					result = buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_MYSELF || buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_COND_MYSELF;
				}
				break;
			case Buff.eBuffTiming.TAKE_ENEMY:
			case Buff.eBuffTiming.TAKE_PLAYER:
			case Buff.eBuffTiming.FIRST_TAKE_ENEMY:
			case Buff.eBuffTiming.FIRST_TAKE_PLAYER:
			case Buff.eBuffTiming.TAKE_COND_ENEMY:
			case Buff.eBuffTiming.TAKE_COND_PLAYER:
			case Buff.eBuffTiming.FIRST_TAKE_COND_ENEMY:
			case Buff.eBuffTiming.FIRST_TAKE_COND_PLAYER:
				// Timings that concern the attacker need one; with a null attacker they are
				// skipped.
				if (atkChr == null) break;
				if ((buff.mTiming == Buff.eBuffTiming.TAKE_COND_ENEMY || buff.mTiming == Buff.eBuffTiming.TAKE_COND_PLAYER ||
					 buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_COND_ENEMY || buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_COND_PLAYER) && !buff.checkCondition(atkChr, this)) break;
				// Runs on the attacker with the two characters' roles swapped, and writes into
				// addMyDamage and targetHeal instead.
				if (atkChr.applyBuffInstantEffective(this, atkChr, buff, ref addMyDamage, ref targetHeal, addDamage, true))
				{
					result = buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_ENEMY || buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_PLAYER ||
						buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_COND_ENEMY || buff.mTiming == Buff.eBuffTiming.FIRST_TAKE_COND_PLAYER;
				}
				break;
		}
		return result;
	}
	#endregion

	#region バフのタイミング
	/// <summary>喰種アシストした時のバフ(GHOUL_ASSIST 系)</summary>
	public void GhoulAssistBuffEffective(AppCharacter chr)
	{
		int addDamage = 0, addMyDamage = 0, targetHeal = 0, myselfHeal = 0;
		// Only the four ghoul assist timings pass the filter. The delegate returns true only for a
		// FIRST_ timing whose effect applied.
		processApplyBuffList(delegate (Buff buff, AppCharacter target, ref int d, ref int md, ref int th, ref int mh)
		{
			if (buff.mTiming != Buff.eBuffTiming.GHOUL_ASSIST && buff.mTiming != Buff.eBuffTiming.GHOUL_ASSIST_COND &&
				buff.mTiming != Buff.eBuffTiming.FIRST_GHOUL_ASSIST && buff.mTiming != Buff.eBuffTiming.FIRST_GHOUL_ASSIST_COND) return false;
			if ((buff.mTiming == Buff.eBuffTiming.GHOUL_ASSIST_COND || buff.mTiming == Buff.eBuffTiming.FIRST_GHOUL_ASSIST_COND) && !buff.checkCondition(this, this)) return false;
			// The effect is applied with this character as both sides, writing only md and mh,
			// with d as the base amount.
			return applyBuffInstantEffective(this, this, buff, ref md, ref mh, d, true) &&
				(buff.mTiming == Buff.eBuffTiming.FIRST_GHOUL_ASSIST || buff.mTiming == Buff.eBuffTiming.FIRST_GHOUL_ASSIST_COND);
		}, chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal, false);
		// Only the own totals are applied, once, after processApplyBuffList has gone through the
		// list.
		DamageHealEffectiveApply(addMyDamage, myselfHeal);
	}

	/// <summary>捜査官アシストのバフを実行して結果を反映する</summary>
	public void invAssistBuffApply(AppCharacter chr)
	{
		int addDamage = 0, addMyDamage = 0, targetHeal = 0, myselfHeal = 0;
		invAssistBuffEffective(chr, ref addDamage, ref addMyDamage, ref targetHeal, ref myselfHeal);
		// The target's totals go to chr and the own totals to this character, each as one
		// damage-and-heal call.
		chr.DamageHealEffectiveApply(addDamage, targetHeal);
		DamageHealEffectiveApply(addMyDamage, myselfHeal);
	}

	/// <summary>スキル使用の開始(true)/終了(false)のバフ</summary>
	public void SkillUseBuffEffective(bool begin)
	{
		Buff.eBuffTiming timing = begin ? Buff.eBuffTiming.SKILL_USE_BEGIN : Buff.eBuffTiming.SKILL_USE_END;
		// The lambda captures timing, so begin and end calls run separate sets of buffs.
		ApplyTimingBuffs(b => b.mTiming == timing);
	}

	/// <summary>スキルを使ったことを周りに伝える(USED_PLAYER_SKILL / USED_ENEMY_SKILL)</summary>
	public void UsedSkillBuffEffective()
	{
		// FindObjectsOfType scans every active AppCharacter in the scene on each call. The skill
		// user and dead characters are skipped.
		foreach (AppCharacter chr in FindObjectsOfType<AppCharacter>())
		{
			if (chr == this || chr.isDead(false)) continue;
			// The timing is chosen from the receiver's view: USED_PLAYER_SKILL when the user is in
			// chr's party, USED_ENEMY_SKILL otherwise.
			Buff.eBuffTiming timing = chr.checkPartyMember(this) ? Buff.eBuffTiming.USED_PLAYER_SKILL : Buff.eBuffTiming.USED_ENEMY_SKILL;
			chr.ApplyTimingBuffs(b => b.mTiming == timing);
		}
	}

	/// <summary>キャラクタが倒れた時、周りのバフ(PLAYER_TEAM_DEAD / ENEMY_TEAM_DEAD)</summary>
	public void CharacterDeadBuffEffective()
	{
		foreach (AppCharacter chr in FindObjectsOfType<AppCharacter>())
		{
			if (chr == this || chr.isDead(false)) continue;
			// Party membership is judged from each survivor's side. The _COND_ timing also needs
			// its condition to hold with the survivor on both sides.
			bool party = chr.checkPartyMember(this);
			Buff.eBuffTiming timing = party ? Buff.eBuffTiming.PLAYER_TEAM_DEAD : Buff.eBuffTiming.ENEMY_TEAM_DEAD;
			Buff.eBuffTiming cond = party ? Buff.eBuffTiming.PLAYER_TEAM_COND_DEAD : Buff.eBuffTiming.ENEMY_TEAM_COND_DEAD;
			chr.ApplyTimingBuffs(b => b.mTiming == timing || (b.mTiming == cond && b.checkCondition(chr, chr)));
		}
	}

	/// <summary>ギミックを壊した時のバフ。HP回復率と推奨値に加算する</summary>
	public void BreakGimmickBuffEffective(ref int hpRateUp, ref int recommend)
	{
		GimmickBuffEffective(Buff.eBuffTiming.BREAK_GIMMICK, ref hpRateUp, ref recommend);
	}

	/// <summary>ギミックに当たった時のバフ。HP回復率と推奨値に加算する</summary>
	public void HitGimmickBuffEffective(ref int hpRateUp, ref int recommend)
	{
		GimmickBuffEffective(Buff.eBuffTiming.HIT_GIMMICK, ref hpRateUp, ref recommend);
	}

	/// <summary>
	/// Adds to the caller's values instead of resetting them. LIFE_UP buffs raise hpRateUp, and
	/// every other type with the timing raises recommend. Unlike ApplyTimingBuffs, neither
	/// condition nor apply timing is checked. Example: a LIFE_UP of 10 and another buff of 5 turn
	/// (0, 0) into (10, 5).
	/// </summary>
	private void GimmickBuffEffective(Buff.eBuffTiming timing, ref int hpRateUp, ref int recommend)
	{
		foreach (Buff buff in BuffList)
		{
			if (buff.isClear || buff.mTiming != timing) continue;
			if (buff.mType == Buff.eEffectiveType.LIFE_UP) hpRateUp += buff.mParam;
			else recommend += buff.mParam;
		}
	}

	/// <summary>条件に合うバフを自分に適用し、ダメージと回復を反映する</summary>
	private void ApplyTimingBuffs(System.Func<Buff, bool> match)
	{
		int addDamage = 0, addHeal = 0;
		// Iterates a copy of BuffList, so a buff added or removed while applying doesn't break the
		// loop.
		foreach (Buff buff in BuffList.ToArray())
		{
			// Each matched buff is applied with a base amount of 0. Its damage and heal are only
			// summed here.
			if (!buff.isClear && match(buff)) applyBuffInstantEffective(this, this, buff, ref addDamage, ref addHeal, 0, true);
		}
		// The sums from all matched buffs are applied in one call.
		DamageHealEffectiveApply(addDamage, addHeal);
	}

	/// <summary>敵が待機を選んだ時のバフ(ENEMY_WAIT_TIME)</summary>
	public void AIwaitBuffEffective()
	{
		ApplyTimingBuffs(b => b.mTiming == Buff.eBuffTiming.ENEMY_WAIT_TIME);
	}

	/// <summary>攻撃開始前に「攻撃されていない」通知を消す</summary>
	public void clearNoDamage()
	{
		Utility.clrFLAG(ref mNotF, (uint)eNotificationFlag.NOATTACKED);
	}

	/// <summary>効果がその場で終わる必殺(構えを続けない)か</summary>
	public bool IsImmediateSPSkill()
	{
		// False when there is no active skill; otherwise the opposite of IsSPSkill.
		return mActiveSkill != null && !IsSPSkill();
	}

	/// <summary>パッシブスキルがかけたバフを能力値に反映する(全部かけ終わってから一度)</summary>
	public void ReflectionPassiveSkill()
	{
		foreach (Buff buff in BuffList.ToArray())
		{
			// Only buffs flagged PASSIVE_CHECK are reflected, iterating a copy of the list.
			if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.PASSIVE_CHECK)) applyBuffStatusEffective(buff, true, true);
		}
		// Derived values are recomputed once after all buffs, not once per buff.
		updateAddParam();
	}

	/// <summary>ターン開始時に HP が最大かどうかを覚える</summary>
	public void UpdateIsTurnStartHPMax()
	{
		// False when no status is set. The >= comparison also counts HP above the maximum as full.
		mIsTurnStartHPMax = mStatus != null && mStatus.HitPoint >= mStatus.HitPointMax;
	}
	#endregion

	#region エフェクト・SE
	/// <summary>攻撃の軌跡エフェクト名(eff_cm_13NN_00、スキル時は eff_sk_13NN_00)</summary>
	public void CreateEffectTrackName(out string name, int val, bool isSkill = false)
	{
		// {0:00} pads val to at least two digits. Example: val 5 gives eff_cm_1305_00, and val 12
		// with isSkill gives eff_sk_1312_00. Values above 99 make the name longer.
		name = string.Format(isSkill ? "eff_sk_13{0:00}_00" : "eff_cm_13{0:00}_00", val);
	}

	/// <summary>要求中のテキストエフェクトを出す(ヒット時)</summary>
	public void CreateTextEft(AppCharacter atkChr, string joint, string typename)
	{
		ChrDefine.eTextEft eft = atkChr.mReqTextEft;
		// The request is cleared before the effect is made, so each requested text appears on one
		// hit only.
		atkChr.mReqTextEft = ChrDefine.eTextEft.NONE;
		CreateTextEft(atkChr, eft, joint, typename);
	}

	/// <summary>テキストエフェクト eft を this の joint に出し、対応するヒット SE を要求する</summary>
	public void CreateTextEft(AppCharacter atkChr, ChrDefine.eTextEft eft, string joint, string typename)
	{
		if (eft == ChrDefine.eTextEft.NONE) return;
		// Falls back to this character's own object when the joint isn't found.
		Transform tr = transform.Find(ChrDefine.GetJointPath(joint));
		GameObject target = tr != null ? tr.gameObject : gameObject;
		// The effect name comes from the enum's number, padded to two digits.
		SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, target, string.Format("eff_tx_{0:00}_00", (int)eft), typename);
		ChrDefine.eHitSE se;
		// The linked hit sound is requested on the attacker, not on the character hit. A text with
		// no linked sound requests none.
		if (ChrDefine.mHitSeTextLink.TryGetValue(eft, out se)) atkChr.ReqHitSE(se);
	}

	/// <summary>次のヒットで出すテキストエフェクトを要求する</summary>
	public void ReqTextEft(ChrDefine.eTextEft eft)
	{
		// Replaces any pending request, so only the last one before the hit shows.
		mReqTextEft = eft;
	}

	/// <summary>次の更新で鳴らすヒット SE を要求する</summary>
	public void ReqHitSE(ChrDefine.eHitSE se)
	{
		// Overwrites any pending request, so of several requests before CallHitSE only the last
		// one plays.
		mReqHitSE = se;
	}

	/// <summary>要求されたヒット SE を鳴らす(更新ごとに一度)</summary>
	public void CallHitSE()
	{
		if (mReqHitSE == ChrDefine.eHitSE.NONE) return;
		// The sound name is se_hit_ followed by the enum member's name in lower case.
		SystemBase<AudioManager2>.Instance.ReqSE("se_hit_" + mReqHitSE.ToString().ToLower());
		// Cleared after playing, so each request plays once.
		mReqHitSE = ChrDefine.eHitSE.NONE;
	}

	/// <summary>とどめの打撃のテキストを一度だけ出す</summary>
	public void RequestFinishBrowText()
	{
		// Once the flag is set, later calls do nothing until something clears it.
		if (mbFinishBrowTextEft) return;
		mbFinishBrowTextEft = true;
		ReqTextEft(ChrDefine.eTextEft.FINISH);
	}

	/// <summary>攻撃が当たった位置にヒットエフェクトを出す(種類から)</summary>
	public void setAttackHitEffect(AppCharacter target, ChrDefine.eEftHitType type, string joint = "breast_j2")
	{
		// The joint is searched under the target, not the attacker. Without it, the effect goes on
		// the target's root object.
		Transform tr = target.transform.Find(ChrDefine.GetJointPath(joint));
		SystemBase<EffectControlSystem>.Instance.CreateEft(target.gameObject, tr != null ? tr.gameObject : target.gameObject, string.Format("eff_cm_14{0:00}_00", (int)type), "Joint");
	}

	/// <summary>攻撃属性に合ったヒットエフェクトを出す</summary>
	public void setAttackHitEffect(AppCharacter target, ChrDefine.eAtkProperty property, string joint = "breast_j2")
	{
		ChrDefine.eEftHitType type;
		// BULLET, SHOT and KNIFE share one effect, and BITE and GRAP share another. Any property
		// not listed gets the Brow hit.
		switch (property)
		{
			case ChrDefine.eAtkProperty.BULLET:
			case ChrDefine.eAtkProperty.SHOT:
			case ChrDefine.eAtkProperty.KNIFE:	type = ChrDefine.eEftHitType.Eft_CmnHitShot; break;
			case ChrDefine.eAtkProperty.SLASH:	type = ChrDefine.eEftHitType.Eft_CmnHitSlash; break;
			case ChrDefine.eAtkProperty.BITE:
			case ChrDefine.eAtkProperty.GRAP:	type = ChrDefine.eEftHitType.Eft_CmnHitBite; break;
			default:							type = ChrDefine.eEftHitType.Eft_CmnHitBrow; break;
		}
		setAttackHitEffect(target, type, joint);
	}

	/// <summary>武器破壊のエフェクト</summary>
	public void setWeaponBreakEffect()
	{
		SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_0800_00", "Joint");
		SystemBase<AudioManager2>.Instance.ReqSE("se_WeaponBreak");
	}

	/// <summary>スキル攻撃のヒットエフェクト</summary>
	public void CreateSkillEffectTrack()
	{
		CreateEffectTrack(1, true, true);
	}

	/// <summary>出し続けているエフェクト(軌跡・オーラ・混乱)を全部消す</summary>
	public void ClearInfinityEftAll()
	{
		ClearTrailEft();
		ClearAulaEft();
		SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_0710_00", 0f);
	}

	/// <summary>演出中はキャラクタのエフェクトを切る(SetEffectApply で戻す)</summary>
	public void EffectOffSet()
	{
		ClearInfinityEftAll();
	}

	/// <summary>ミニステータスの位置矢印の表示</summary>
	public void SetMiniStatusArrowActive(bool active)
	{
		GameObject gauge = GetGauge();
		if (gauge == null) return;
		// Passing true to GetComponentsInChildren includes inactive children, so a hidden arrow
		// can be turned back on. Every child with that name is switched. Does nothing without a
		// gauge.
		foreach (Transform tr in gauge.GetComponentsInChildren<Transform>(true))
		{
			if (tr.name == "chara_pos_arrow") tr.gameObject.SetActive(active);
		}
	}

	/// <summary>軌跡エフェクトを全部消す</summary>
	public void ClearTrailEft()
	{
		foreach (string name in new[] { "eff_cm_6400_00", "eff_cm_6410_00", "eff_cm_6420_00", "eff_cm_6401_00", "eff_cm_6402_00", "eff_cm_6411_00", "eff_cm_6412_00", "eff_cm_6430_00" })
		{
			SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, name, 0f);
		}
	}

	/// <summary>オーラ(拡張レベルのエフェクト)を消す</summary>
	public void ClearAulaEft()
	{
		foreach (string name in new[] { "eff_cm_5000_00", "eff_cm_5001_00", "eff_cm_5002_00", "eff_cm_5010_00", "eff_cm_5011_00", "eff_cm_5012_00" })
		{
			SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, name, 0f);
		}
		// Destroys the object held in mAura and drops the reference, so WallActionAuraEffect
		// creates a new one next time.
		if (mAura != null) Destroy(mAura.gameObject);
		mAura = null;
	}

	/// <summary>復活後、今の状態のエフェクト(拡張オーラ)をかけ直す</summary>
	public void SetEffectApply()
	{
		// Clears first so reapplying doesn't add a second aura. characterExtend runs only when the
		// extend level is above 0.
		ClearAulaEft();
		if (mExtendLevel > 0) characterExtend(false);
	}

	/// <summary>壁アクション中のオーラ</summary>
	public void WallActionAuraEffect()
	{
		Utility.orFLAG(ref mStateF, (uint)eStateFlag.WALL_ACTION);
		// The aura is created only when none is held, so repeated calls don't stack effects. The
		// flag set above tells WallActionAuraEnd there is something to undo.
		if (mAura == null) mAura = SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_5100_00", "Infinite");
		setMaterial(ChrDefine.eMaterialType.WALLACT_AURA);
	}

	/// <summary>壁アクションのオーラを終える</summary>
	public void WallActionAuraEnd()
	{
		// Returns at once unless the wall action flag is set, so ending twice, or without a start,
		// changes nothing.
		if (!Utility.tstFLAG(mStateF, (uint)eStateFlag.WALL_ACTION)) return;
		Utility.clrFLAG(ref mStateF, (uint)eStateFlag.WALL_ACTION);
		SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_5100_00", 0f);
		// Only the reference is dropped here; the effect itself is removed by name above.
		mAura = null;
		SetDefaultMaterial();
	}

	/// <summary>必殺の暗転(拡張モード)を始める</summary>
	public void beginExtendMode()
	{
		SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_5200_00", "Infinite");
	}

	/// <summary>暗転を終える</summary>
	public void endExtendMode()
	{
		SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_5200_00", 0f);
	}
	#endregion

	#region マテリアル
	/// <summary>モデルのシェーダーを覚える(最初のマテリアル設定)</summary>
	public void InitMaterial()
	{
		// Shader.Find returns null for a shader that isn't found or isn't included in the build.
		mBaseShader = Shader.Find("Custom/Character");
		mTransShader = Shader.Find("Custom/CharacterTrans");
		mSubBaseShader = Shader.Find("Custom/Weapon");
		mSubTransShader = Shader.Find("Custom/WeaponTrans");
		SetDefaultMaterial();
	}

	/// <summary>標準の色に戻す</summary>
	public void SetDefaultMaterial()
	{
		setMaterial(ChrDefine.eMaterialType.DEFAULT);
	}

	/// <summary>マテリアルの種類に合った色にする</summary>
	public void setMaterial(ChrDefine.eMaterialType type)
	{
		// The second colour is the outline: red for wall action and berserk, black otherwise. Any
		// type not listed, DEFAULT included, restores white with a black outline.
		switch (type)
		{
			case ChrDefine.eMaterialType.WALLACT_AURA:	SetModelColor(new Color(1f, 0.6f, 0.6f, 1f), Color.red); break;
			case ChrDefine.eMaterialType.BERSERK:		SetModelColor(new Color(0.6f, 0.2f, 0.2f, 1f), Color.red); break;
			default:									SetModelColor(Color.white, Color.black); break;
		}
	}

	/// <summary>縁取りは黒のままで色を変える</summary>
	public void SetModelColor(Color set_col)
	{
		// The outline stays black but takes set_col's alpha, so a transparent colour makes the
		// outline equally transparent.
		SetModelColor(set_col, new Color(0f, 0f, 0f, set_col.a));
	}
	#endregion

	#region 接触
	/// <summary>攻撃中のプレイヤーが敵に当たった: 攻撃タイプごとのヒット処理</summary>
	public void PlayerHitToEnemy(AppCharacter target, Vector3 point)
	{
		// Dispatches on this character's AttackType; any type not listed uses the default hit
		// action.
		switch (AttackType)
		{
			case ChrDefine.eAtkType.SHOOT:		HitActionShootType(target); break;
			case ChrDefine.eAtkType.PIERCE:		HitActionPierceType(target); break;
			case ChrDefine.eAtkType.RANGE:		HitActionRangeType(target); break;
			case ChrDefine.eAtkType.REFLECT:	HitActionReflectType(target); break;
			default:							HitActionDefaultType(target); break;
		}
	}

	/// <summary>このターン攻撃していない側が攻撃側に当たった: ヒット処理は攻撃側だけがする</summary>
	public void EnemyHitToPlayer(AppCharacter target, Vector3 point)
	{
	}

	/// <summary>味方に当たった: 喰種はアシスト攻撃、捜査官はアシスト</summary>
	public void PlayerHitToPlayer(AppCharacter target, Vector3 point)
	{
		// A hybrid counts as a ghoul only with GHOUL_BASE. Every other race or base takes the
		// investigator assist.
		if (RaceType == ChrDefine.eRace.GHOUL || (RaceType == ChrDefine.eRace.HYBRID && mQsBase == ChrDefine.eQsBase.GHOUL_BASE))
		{
			AssistActionGhoul(target);
		}
		else
		{
			AssistActionInvestigator(target);
		}
	}

	/// <summary>敵どうしが当たった: 味方どうしと同じ</summary>
	public void EnemyHitToEnemy(AppCharacter target, Vector3 point)
	{
		// Enemies touching each other assist just as party members do.
		PlayerHitToPlayer(target, point);
	}

	/// <summary>壁に当たった: 法線で反射する</summary>
	public void HitToWall(RaycastHit hit)
	{
		Vector3 dir = GetDir();
		// DirReflect changes dir in place through ref, and the result is set back as the new
		// direction.
		DirReflect(ref dir, hit.normal);
		SetDir(dir);
	}
	#endregion

	#region 壁アクション
	/// <summary>壁ターン: 向きを反転して終わる(1 = 終了)</summary>
	private int FlowActionWallTurn()
	{
		// Negates every component of the direction, a full reversal.
		SetDir(-GetDir());
		return 1;
	}
	#endregion
}
