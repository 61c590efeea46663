/*
 * Turns one row of skill data into up to three configured buffs and applies them to characters
 * when the skill is used. setSkillData maps the row's category number to an effect count and to
 * per-effect flag masks (area, condition slots, negation, target). It then builds the primary,
 * secondary and tertiary Buff objects, binds their conditions, and records target kind, area shape
 * and area values. useSkill runs each built effect through skillEffective with one
 * DamageListControl; skillEffective picks targets by shape, target kind and conditions and hands
 * each one to applyBuff. applyBuff drops targets flagged dead, resistant or protected, applies
 * instant effects at once and attaches timed effects as a clone, so setSkillData must have run
 * before useSkill or getPrimaryEffectiveType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
// ==========================================
//! アクティブスキルクラス
// ==========================================
[System.Serializable]
public class ActiveSkill : BaseSkill
{
    public enum eAreaType
    {
        INVALID = 0,
        FAN_90,
        FAN_120,
        FAN_135,
        TORUS_120,
        RECT,
        CIRCLE,
    };

    /// <summary>
    /// The numeric values equal the counts they name, so setSkillData's (int)ParamNumData[...]
    /// &gt;= 2 test and useSkill's (int)mParamNum &gt;= TWO test read them as counts.
    /// </summary>
    public enum eParamNum
    {
        INVALID = 0,			// 無効
        ONE = 1,						// 1つ
        TWO = 2,						// 2つ
        THR = 3,						// 3つ
    };

    /// <summary>
    /// Maps each category to how many effects setSkillData builds for it (primary, then secondary,
    /// then tertiary). setSkillData indexes it directly with the category cast from data, so a
    /// number with no entry throws KeyNotFoundException there. A new category needs a row here as
    /// well as a case in setSkillData's flag switch; without a case it only gets the TARGET bit.
    /// </summary>
    private static Dictionary<eSkillCategoryType, eParamNum> ParamNumData = new Dictionary<eSkillCategoryType, eParamNum>()
    {
        { eSkillCategoryType.INVALID,									eParamNum.INVALID },
        { eSkillCategoryType.ONE,												eParamNum.ONE },
        { eSkillCategoryType.AREA_ONE,									eParamNum.ONE },
        { eSkillCategoryType.COND_ONE,									eParamNum.ONE },
        { eSkillCategoryType.AREA_COND_ONE,							eParamNum.ONE },
        { eSkillCategoryType.ONE_TWO,										eParamNum.TWO },
        { eSkillCategoryType.ONE_AREA_TWO,							eParamNum.TWO },
        { eSkillCategoryType.ONE_COND_TWO,							eParamNum.TWO },
        { eSkillCategoryType.ONE_AREA_COND_TWO,					eParamNum.TWO },
        { eSkillCategoryType.AREA_ONE_TWO,							eParamNum.TWO },
        { eSkillCategoryType.AREA_ONE_AREA_TWO,					eParamNum.TWO },
        { eSkillCategoryType.AREA_ONE_COND_TWO,					eParamNum.TWO },
        { eSkillCategoryType.AREA_ONE_AREA_COND_TWO,		eParamNum.TWO },
        { eSkillCategoryType.COND_ONE_TWO,							eParamNum.TWO },
        { eSkillCategoryType.COND_ONE_AREA_TWO,					eParamNum.TWO },
        { eSkillCategoryType.COND_ONE_COND_TWO,					eParamNum.TWO },
        { eSkillCategoryType.COND_ONE_AREA_COND_TWO,		eParamNum.TWO },
        { eSkillCategoryType.AREA_COND_ONE_TWO,					eParamNum.TWO },
        { eSkillCategoryType.AREA_COND_ONE_AREA_TWO,		eParamNum.TWO },
        { eSkillCategoryType.AREA_COND_ONE_COND_TWO,		eParamNum.TWO },
        { eSkillCategoryType.AREA_COND_ONE_AND_TWO,			eParamNum.TWO },
        { eSkillCategoryType.COND_ONE_NOT_TWO,					eParamNum.TWO },
        { eSkillCategoryType.AREA_COND_ONE_NOT_TWO,			eParamNum.TWO },
        { eSkillCategoryType.CONDA_ONE_CONDB_TWO,				eParamNum.TWO },
        { eSkillCategoryType.CONDA_ONE_AREA_CONDB_TWO,	eParamNum.TWO },
        { eSkillCategoryType.AREA_CONDA_ONE_CONDB_TWO,	eParamNum.TWO },
        { eSkillCategoryType.AREA_CONDA_ONE_AREA_CONDB_TWO, eParamNum.TWO },
        { eSkillCategoryType.ONE_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_COND_ONE_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_COND_ONE_AREA_TWO_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_COND_ONE_AREA_COND_TWO_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AND_TWO_AND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_COND_ONE_AND_TWO_AND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_CONDA_TWO_AREA_CONDB_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_COND_ONE_AREA_COND_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_COND_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_TWO_AREA_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_COND_TWO_AREA_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.COND_ONE_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.COND_ONE_COND_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.COND_ONE_COND_TWO_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.ONE_CONDA_TWO_CONDB_THR,  eParamNum.THR },
        { eSkillCategoryType.CONDA_ONE_CONDB_TWO_CONDC_THR,  eParamNum.THR },
        { eSkillCategoryType.COND_ONE_NOT_TWO_NOT_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_COND_TWO_AREA_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_TWO_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.COND_ONE_COND_TWO_NOT_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_COND_TWO_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_CONDA_ONE_AREA_CONDB_TWO_AREA_CONDC_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_CONDB_ONE_COND_TWO,  eParamNum.TWO },
        { eSkillCategoryType.AREA_CONDB_ONE_AREA_CONDC_TWO_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_COND_TWO_COND_THR,  eParamNum.THR },
        { eSkillCategoryType.AREA_ONE_AREA_CONDA_TWO_CONDB_THR,  eParamNum.THR },
    };

    /// <summary>
    /// Members are numbered implicitly from 0 and setSkillData casts the row's category number
    /// straight to this type, so inserting or reordering members would remap every stored category.
    /// The name lists, part by part, which effect gets an area test (AREA), a condition (COND,
    /// CONDA, CONDB, CONDC) or a negated one (NOT); for example AREA_ONE_COND_TWO gives the primary
    /// AREA and the secondary COND.
    /// </summary>
    public enum eSkillCategoryType
    {
        INVALID = 0,						// 無効
        ONE,										// 1つ
        AREA_ONE,								// エリア+1つ
        COND_ONE,								// 条件+1つ
        AREA_COND_ONE,					// エリア+条件+1つ
        ONE_TWO,								// 1つ + 2つ
        ONE_AREA_TWO,						// 1つ + エリア+2つ
        ONE_COND_TWO,						// 1つ + 条件+2つ
        ONE_AREA_COND_TWO,			// 1つ + エリア+条件+2つ
        AREA_ONE_TWO,						// エリア+1つ + 2つ
        AREA_ONE_AREA_TWO,			// エリア+1つ + エリア+2つ
        AREA_ONE_COND_TWO,			// エリア+1つ + 条件+2つ
        AREA_ONE_AREA_COND_TWO,	// エリア+1つ + エリア+条件+2つ
        COND_ONE_TWO,						// 条件+1つ + 2つ
        COND_ONE_AREA_TWO,			// 条件+1つ + エリア+2つ
        COND_ONE_COND_TWO,			// 条件+1つ + 条件+2つ
        COND_ONE_AREA_COND_TWO,	// 条件+1つ + エリア+条件+2つ
        AREA_COND_ONE_TWO,			// エリア+条件+1つ + 2つ
        AREA_COND_ONE_AREA_TWO,	// エリア+条件+1つ + エリア+2つ
        AREA_COND_ONE_COND_TWO,	// エリア+条件+1つ + 条件+2つ
        AREA_COND_ONE_AND_TWO,	// エリア+条件+1つ + エリア+条件+2つ
        COND_ONE_NOT_TWO,				// 条件+1つ + 反条件+ 2つ
        AREA_COND_ONE_NOT_TWO,	// エリア+条件+1つ + エリア+反条件+ 2つ
        CONDA_ONE_CONDB_TWO,		// 条件A+1つ + 条件B+2つ
        CONDA_ONE_AREA_CONDB_TWO,// 条件A+1つ + エリア+条件B+2つ
        AREA_CONDA_ONE_CONDB_TWO,// エリア+条件A+1つ + 条件B+2つ
        AREA_CONDA_ONE_AREA_CONDB_TWO,// エリア+条件A+1つ + エリア+条件B+2つ
        ONE_TWO_THR,  //1つ＋2つ＋3つ
        AREA_ONE_AREA_TWO_THR,  //エリア＋1つ＋エリア＋2つ＋3つ
        AREA_ONE_TWO_THR,  //エリア＋1つ＋2つ＋3つ
        AREA_COND_ONE_TWO_THR,  //エリア＋条件＋1つ＋2つ＋3つ
        AREA_COND_ONE_AREA_TWO_COND_THR,  //エリア＋条件＋1つ＋エリア＋2つ＋条件＋3つ
        AREA_COND_ONE_AREA_COND_TWO_COND_THR,  //エリア＋条件＋1つ＋エリア＋条件＋2つ＋条件＋3つ
        AREA_ONE_AND_TWO_AND_THR,  //エリア＋1つ＋エリア＋2つ＋エリア＋3つ
        AREA_COND_ONE_AND_TWO_AND_THR,  //エリア＋条件＋1つ＋エリア＋条件＋2つ＋エリア＋条件＋3つ
        AREA_ONE_AREA_CONDA_TWO_AREA_CONDB_THR,  //エリア＋1つ＋エリア＋条件A＋2つ＋エリア＋条件B＋3つ
        AREA_COND_ONE_AREA_COND_TWO_THR,  //エリア＋条件＋1つ＋エリア＋条件＋2つ＋3つ
        AREA_ONE_AREA_COND_TWO_THR,  //エリア＋1つ＋エリア＋条件＋2つ＋3つ
        AREA_ONE_AREA_TWO_AREA_COND_THR,  //エリア＋1つ＋エリア＋2つ＋エリア＋条件＋3つ
        AREA_ONE_AREA_COND_TWO_AREA_COND_THR,  //エリア＋1つ＋エリア＋条件＋2つ＋エリア＋条件＋3つ
        COND_ONE_TWO_THR,  //条件＋1つ＋2つ＋3つ
        COND_ONE_COND_TWO_THR,  //条件＋1つ＋条件＋2つ＋3つ
        COND_ONE_COND_TWO_COND_THR,  //条件＋1つ＋条件＋2つ＋条件＋3つ
        ONE_CONDA_TWO_CONDB_THR,  //1つ＋条件A＋2つ＋条件B＋3つ
        CONDA_ONE_CONDB_TWO_CONDC_THR,  //条件A＋1つ＋条件B＋2つ＋条件C＋3つ
        COND_ONE_NOT_TWO_NOT_THR,  //条件＋1つ＋反条件＋2つ＋反条件＋3つ
        AREA_ONE_COND_TWO_AREA_THR,  //エリア＋1つ＋条件＋2つ＋エリア＋3つ
        AREA_ONE_AREA_TWO_COND_THR,  //エリア＋1つ＋エリア＋2つ＋条件＋3つ 
        COND_ONE_COND_TWO_NOT_THR,  /// 条件＋1つ＋条件＋2つ＋反条件＋3つ
        AREA_ONE_COND_TWO_THR,  //エリア＋1つ＋条件＋2つ＋3つ
        AREA_CONDA_ONE_AREA_CONDB_TWO_AREA_CONDC_THR,  //条件A＋エリア＋1つ＋条件B＋エリア＋2つ＋条件C＋エリア＋3つ
        AREA_CONDB_ONE_COND_TWO, //エリア＋条件B＋1つ＋条件＋2つ
        AREA_CONDB_ONE_AREA_CONDC_TWO_COND_THR,  //エリア＋条件B＋1つ＋エリア＋条件C＋2つ＋条件＋3つ
        AREA_ONE_COND_TWO_COND_THR,  //エリア＋1つ＋条件＋2つ＋条件＋3つ
        AREA_ONE_AREA_CONDA_TWO_CONDB_THR,	//エリア＋1つ＋エリア＋条件A＋2つ＋条件B＋3つ
    };

    /// <summary>
    /// Cast from the row's target number by setSkillData. The kind decides the candidate list
    /// (enemies from getTargetList, allies from getPartyList). In skillEffective it also decides
    /// whether every hit is applied or only the nearest or farthest one, and NOT_PARENT kinds skip
    /// the owner there.
    /// </summary>
    public enum eSkillTargetType
    {
        INVALID = 0,
        ALL_ENEMY,     //敵全員
        NEAR_ENEMY,    //敵単体最近傍
        FAR_ENEMY,     //敵単体最遠方
        ALL_PLAYER,    //味方全員
        NEAR_PLAYER,   //味方単体最近傍
        FAR_PLAYER,    //味方単体最遠方
        ALL_PLAYER_NOT_PARENT, //自分以外の味方全員
        ALL_CHARACTER,    //全キャラクター
        ALL_CHARACTER_NOT_PARENT, //自分以外の全キャラクター
        SELECT_UI_PLAYER, //UIで選択中のキャラクター
    };

    /// <summary>
    /// Cast from the row's area_type. NULL and MAP_WIDE share the values of INVALID and ALL, so a
    /// switch can list only one name of each pair. In skillEffective, LINE uses mAreaValue2 for
    /// half length and mAreaValue1 for half width, and CIRCLE uses mAreaValue1 as radius and
    /// mAreaValue2 as a forward offset. Fans use mAreaValue1 only, and torus shapes use fixed
    /// ChrDefine distances.
    /// </summary>
    public enum eSkillAreaType
    {
        INVALID = 0,		// 範囲無し
        NULL = INVALID,
        LINE,						// 直線 (rect) X : 外側の再奥端から 内側の再手前端の内側 Y : 外側の再奥端から外側の再奥端 Z : cX - mZ * 0.5
        CIRCLE,					// 円   (circle)   X : 内側の半径 ( キャラクター位置なら0で通る ) Y : 外側の半径     
        FAN_90,					// 扇形 (fan90)     X : 距離  Y : 横幅
        FAN_135,
        FAN_180,
        TORUS_120,			// ドーナツ型(内円の外径が外円の内径に入るように) (torus120) X: 内円の半径 Y : 外円の半径
        TORUS_180,
        ALL,
        MAP_WIDE = ALL,			// マップ全体
    }

    /// <summary>
    /// Both are filled by setSkillData; mSkillArea keeps the exact shape used for hit tests, while
    /// mSkillAreaType returns a coarser version.
    /// </summary>
    public eSkillTargetType mSkillTarget;		// スキルターゲットタイプ(単体、範囲、全員等)
    public eSkillAreaType mSkillArea;		// スキル範囲タイプ(単体、扇形、円)

    /// <summary>
    /// Backing store for mParamNum, starting at INVALID; the property casts between eParamNum and
    /// the int held in the CryptInt's Param. setSkillData raises it to TWO or THR, and useSkill
    /// reads it to decide how many effects run.
    /// </summary>
    private Utility.CryptInt cryptParamNum = new Utility.CryptInt( (int)eParamNum.INVALID );
    private eParamNum mParamNum
    {
        get { return (eParamNum)cryptParamNum.Param; }
        set { cryptParamNum.Param = (int)value; }
    }

    //! 味方自身がターゲットの範囲攻撃(持ち主が被ダメージを受けない)
    public bool NotParentTargetSkill
    {
        // True only when an area shape is set and the target kind is one of the two NOT_PARENT
        // kinds; an arealess skill reports false even with such a target kind.
        get
        {
            if( mSkillArea != eSkillAreaType.INVALID )
            {
                if( mSkillTarget == eSkillTargetType.ALL_PLAYER_NOT_PARENT )
                {
                    return true;
                }
                if (mSkillTarget == eSkillTargetType.ALL_CHARACTER_NOT_PARENT)
                {
                    return true;
                }
            }
            return false;
        }
    }
    //! スキル範囲
    public eSkillAreaType mSkillAreaType
    {
        // Collapses the wider shapes for callers of this property: FAN_135 and FAN_180 read as
        // FAN_90, TORUS_180 as TORUS_120, and every other value comes back unchanged.
        // skillEffective switches on mSkillArea instead, so hit tests still use the real angle and
        // distances.
        get
        {
            //! 広範囲攻撃はドーナツ形の範囲を当たり内に表記する
            if( mSkillArea == eSkillAreaType.FAN_135 || mSkillArea == eSkillAreaType.FAN_180 )
            {
                return eSkillAreaType.FAN_90;
            }
            else if (mSkillArea == eSkillAreaType.TORUS_180)
            {
                return eSkillAreaType.TORUS_120;
            }
            return mSkillArea;
        }
    }

    /// <summary>
    /// Area size inputs parsed from the row's text by setSkillData. Each starts at 0 and keeps its
    /// old value when the text is empty or not an integer. They become distances through
    /// ChrDefine.GetSkillRange only when the skill is used.
    /// </summary>
    private Utility.CryptInt cryptAreaValue1 = new Utility.CryptInt(0);
    public int mAreaValue1
    {
        get { return cryptAreaValue1.Param; }
        set { cryptAreaValue1.Param = value; }
    }
    private Utility.CryptInt cryptAreaValue2 = new Utility.CryptInt(0);
    public int mAreaValue2
    {
        get { return cryptAreaValue2.Param; }
        set { cryptAreaValue2.Param = value; }
    }

    //! スキル使用可能条件
    public eUsableType UsableType
    {
        set { mUsableType = value; }
        get { return mUsableType; }
    }

    /// <summary>
    /// With PARTY_TURN the skill is usable whenever BattleSystem.IsPlayerAtk is true, and an owner
    /// tagged "Enemys" passes whatever that flag says. With MY_TURN only the character equal to
    /// TurnStartChr may use it, and INVALID or any other value yields false.
    /// </summary>
    public bool IsUsableOk 
    {
        get{
            if( mUsableType == eUsableType.PARTY_TURN )
            {
                if( SystemBase<BattleSystem>.Instance.IsPlayerAtk )
                {
                    return true;
                }
                else if (this.mParent.tag == "Enemys")
                {
                    return true;
                }
            }
            else if( mUsableType == eUsableType.MY_TURN )
            {
                if( SystemBase<BattleSystem>.Instance.TurnStartChr == mParent )
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Cast from the row's sp_usable_time; 0 (INVALID) makes IsUsableOk false in every case.
    /// </summary>
    public enum eUsableType
    {
        INVALID = 0,
        PARTY_TURN,     //味方ターン中
        MY_TURN,          //自分のターン中
    };

    //! スキルの種別
    public eSkillType SkillType
    {
        set { mSkillType = value; }
        get { return mSkillType; }
    }

    //! スキルの種別
    public enum eSkillType
    {
        /// <summary>
        /// setSkillType picks one of these from the primary effect alone, and the AREA_* members
        /// need the AREA bit in that effect's mask.
        /// </summary>
        BUILD_UP,	//個人バフ
        HEAL,		//個人回復
        AREA_ATTACK,	//範囲攻撃
        INFIGHT,		//インファイト
        REVIVE,		//個人反魂
        AREA_HEAL,		//範囲回復
        AREA_BUILDUP, //範囲バフ
    };

    /// <summary>
    /// Set from the row's enemyflag and auto_use_flag; only the value 1 gives true.
    /// </summary>
    public bool EnemyUsable { get; set; }
    public bool PlayerAIUsable { get; set; }

    private eUsableType mUsableType;
    private eSkillType mSkillType;
    /// <summary>
    /// Category number from the row, cast without a range check; it keys ParamNumData and the flag
    /// switch in setSkillData.
    /// </summary>
    private eSkillCategoryType mCategory;
    /// <summary>
    /// The row last passed to setSkillData; setCondition and the buff builders read condition and
    /// effect columns from it.
    /// </summary>
    private MemberSkillSetting mSkilldata;

    //! 即時発動スキル
    private bool mInstantSkill;

    /// <summary>
    /// Returns candidates for a target kind with no area, distance or condition test. ALL_CHARACTER
    /// kinds get a new list of enemies followed by party members, and enemy or party kinds return
    /// whatever getTargetList or getPartyList returns. INVALID and SELECT_UI_PLAYER match no case
    /// and return null. The owner is not removed for NOT_PARENT kinds here; that exclusion exists
    /// only in skillEffective.
    /// </summary>
    public List<AppCharacter> getSkillTargetPlayer( AppCharacter chr )
    {
        List<AppCharacter> list = null;

        switch (mSkillTarget)
        {
            case eSkillTargetType.ALL_CHARACTER:
            case eSkillTargetType.ALL_CHARACTER_NOT_PARENT:
                list = new List<AppCharacter>();
                list.AddRange(chr.getTargetList());
                list.AddRange(chr.getPartyList());
                break;
            case eSkillTargetType.ALL_ENEMY:
            case eSkillTargetType.NEAR_ENEMY:
            case eSkillTargetType.FAR_ENEMY:
                list = chr.getTargetList();
                break;
            case eSkillTargetType.ALL_PLAYER:
            case eSkillTargetType.NEAR_PLAYER:
            case eSkillTargetType.FAR_PLAYER:
            case eSkillTargetType.ALL_PLAYER_NOT_PARENT:
                list = chr.getPartyList();
                break;
        }

        return list;
    }

    //! 設定データ
    public void setSkillData(MemberSkillSetting skill)
    {
        // The row is stored before the name check, so a row with a null or empty name still
        // replaces mSkilldata. Category, buffs and every other field keep what they held before.
        mSkilldata = skill;

        if (skill.name == null || skill.name == string.Empty)
        {
            return;
        }

        mCategory = (eSkillCategoryType)mSkilldata.categoly;

        // The count follows ParamNumData, as the buff construction further down does.
        // Single-effect categories leave mParamNum at the INVALID it was created with, which
        // useSkill treats as primary only.
        if( ParamNumData[mCategory] == eParamNum.THR )
        {
            mParamNum = eParamNum.THR;
        }
        else if( ParamNumData[mCategory] == eParamNum.TWO )
        {
            mParamNum = eParamNum.TWO;
        }
        // flag, flagNum1 and flagNum2 become the eSkillParamFlag masks of the primary, secondary
        // and tertiary effects. For example, AREA_COND_ONE_AREA_TWO_COND_THR ends with flag =
        // AREA|COND|TARGET, flagNum1 = AREA|TARGET and flagNum2 = COND.
        uint flag = 0;
        uint flagNum1 = 0;
        uint flagNum2 = 0;
        // Each case ORs bits into the masks of the parts its category name marks, and a part with
        // no marker keeps 0. INVALID, ONE, ONE_TWO and ONE_TWO_THR have no case, so all three
        // masks stay 0 until TARGET is added below.
        switch (mCategory)
        {
            case eSkillCategoryType.AREA_ONE:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                break;
            case eSkillCategoryType.COND_ONE:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.AREA_COND_ONE:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.ONE_AREA_TWO:
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                break;
            case eSkillCategoryType.ONE_COND_TWO:
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.ONE_AREA_COND_TWO:
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.AREA_ONE_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);

                break;
            case eSkillCategoryType.AREA_ONE_AREA_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);

                break;
            case eSkillCategoryType.AREA_ONE_COND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.AREA_ONE_AREA_COND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);

                break;

            case eSkillCategoryType.COND_ONE_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.COND_ONE_AREA_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);

                break;
            case eSkillCategoryType.COND_ONE_COND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.COND_ONE_AREA_COND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

            case eSkillCategoryType.AREA_COND_ONE_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.AREA_COND_ONE_AREA_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);

                break;
            case eSkillCategoryType.AREA_COND_ONE_COND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;
            case eSkillCategoryType.AREA_COND_ONE_AND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

            case eSkillCategoryType.COND_ONE_NOT_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.NOT);
                break;

            case eSkillCategoryType.AREA_COND_ONE_NOT_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.NOT);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);

                break;
            case eSkillCategoryType.CONDA_ONE_CONDB_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDB);

                break;
            case eSkillCategoryType.CONDA_ONE_AREA_CONDB_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDB);

                break;
            case eSkillCategoryType.AREA_CONDA_ONE_CONDB_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDB);

                break;
            case eSkillCategoryType.AREA_CONDA_ONE_AREA_CONDB_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDB);
                break;

            case eSkillCategoryType.AREA_ONE_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                break;
            case eSkillCategoryType.AREA_COND_ONE_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋2つ＋3つ
            case eSkillCategoryType.AREA_ONE_AREA_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                break;

                //! エリア＋条件＋1つ＋エリア＋2つ＋条件＋3つ
            case eSkillCategoryType.AREA_COND_ONE_AREA_TWO_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋条件＋1つ＋エリア＋条件＋2つ＋条件＋3つ
            case eSkillCategoryType.AREA_COND_ONE_AREA_COND_TWO_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋2つ＋エリア＋3つ
            case eSkillCategoryType.AREA_ONE_AND_TWO_AND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                break;

                //! エリア＋条件＋1つ＋エリア＋条件＋2つ＋エリア＋条件＋3つ
            case eSkillCategoryType.AREA_COND_ONE_AND_TWO_AND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋条件A＋2つ＋エリア＋条件B＋3つ
            case eSkillCategoryType.AREA_ONE_AREA_CONDA_TWO_AREA_CONDB_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.CONDB);
                break;

                //! エリア＋条件＋1つ＋エリア＋条件＋2つ＋3つ
            case eSkillCategoryType.AREA_COND_ONE_AREA_COND_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋条件＋2つ＋3つ
            case eSkillCategoryType.AREA_ONE_AREA_COND_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋2つ＋エリア＋条件＋3つ
            case eSkillCategoryType.AREA_ONE_AREA_TWO_AREA_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋条件＋2つ＋エリア＋条件＋3つ
            case eSkillCategoryType.AREA_ONE_AREA_COND_TWO_AREA_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! 条件＋1つ＋2つ＋3つ
            case eSkillCategoryType.COND_ONE_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                break;

                //! 条件＋1つ＋条件＋2つ＋3つ
            case eSkillCategoryType.COND_ONE_COND_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

                //! 条件＋1つ＋条件＋2つ＋条件＋3つ
            case eSkillCategoryType.COND_ONE_COND_TWO_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! 1つ＋条件A＋2つ＋条件B＋3つ
            case eSkillCategoryType.ONE_CONDA_TWO_CONDB_THR:
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.CONDB);
                break;

                //! 条件A＋1つ＋条件B＋2つ＋条件C＋3つ
            case eSkillCategoryType.CONDA_ONE_CONDB_TWO_CONDC_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDB);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.CONDC);
                break;

                //! 条件＋1つ＋反条件＋2つ＋反条件＋3つ
            case eSkillCategoryType.COND_ONE_NOT_TWO_NOT_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.NOT);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.NOT);
                break;

                //! エリア＋1つ＋条件＋2つ＋エリア＋3つ
            case eSkillCategoryType.AREA_ONE_COND_TWO_AREA_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                break;

                //! エリア＋1つ＋エリア＋2つ＋条件＋3つ
            case eSkillCategoryType.AREA_ONE_AREA_TWO_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! 条件＋1つ＋条件＋2つ＋反条件＋3つ
            case eSkillCategoryType.COND_ONE_COND_TWO_NOT_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.NOT);
                break;

                //! エリア＋1つ＋条件＋2つ＋3つ
            case eSkillCategoryType.AREA_ONE_COND_TWO_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

                //! 条件A＋エリア＋1つ＋条件B＋エリア＋2つ＋条件C＋エリア＋3つ
            case eSkillCategoryType.AREA_CONDA_ONE_AREA_CONDB_TWO_AREA_CONDC_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDB);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.CONDC);
                break;

                //! エリア＋条件B＋1つ＋条件＋2つ
            case eSkillCategoryType.AREA_CONDB_ONE_COND_TWO:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDB);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋条件B＋1つ＋エリア＋条件C＋2つ＋条件＋3つ
            case eSkillCategoryType.AREA_CONDB_ONE_AREA_CONDC_TWO_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.CONDB);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDC);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋条件＋2つ＋条件＋3つ
            case eSkillCategoryType.AREA_ONE_COND_TWO_COND_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.COND);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.COND);
                break;

                //! エリア＋1つ＋エリア＋条件A＋2つ＋条件B＋3つ	
            case eSkillCategoryType.AREA_ONE_AREA_CONDA_TWO_CONDB_THR:
                Utility.orFLAG(ref flag, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.AREA);
                Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.CONDA);
                Utility.orFLAG(ref flagNum2, (uint)eSkillParamFlag.CONDB);
                break;
        }
        // TARGET goes into the primary and secondary masks for every category but never into
        // flagNum2. A tertiary effect carries only the bits its case set, which is 0 for
        // categories such as AREA_ONE_TWO_THR.
        Utility.orFLAG(ref flag, (uint)eSkillParamFlag.TARGET);
        Utility.orFLAG(ref flagNum1, (uint)eSkillParamFlag.TARGET);

        // Only the primary effect's timing code decides IsInstantSkill, and the code 2 sets it to
        // true.
        if (mSkilldata.eft1_timing == 2)
        {
            mInstantSkill = true;
        }

        // Each effect's Buff takes value, effect type, timing, count type and count value from its
        // own column group. Its label is built from the row index and the owner's name, so mParent
        // must be set before this call. The last argument is true only when the rate column is 2.
        mPrimaryBuff = new Buff(mSkilldata.eft1_value, (Buff.eEffectiveType)mSkilldata.eft1_id, (Buff.eBuffTiming)mSkilldata.eft1_timing, (Buff.eCountTiming)mSkilldata.eft1_cnttype, mSkilldata.eft1_cntvalue, string.Format("{0}_{1}_Primary", mSkilldata.index, mParent.name), mSkilldata.eft1_rate == 2 ? true : false);
        mPrimaryBuff.mParamFlag = flag;
        // The primary checks CONDA, then CONDB, then COND, and only the first match binds: CONDA
        // binds slot a alone, CONDB slot b alone, COND every non-empty slot. A primary with none
        // of these still gets every slot bound when the buff reports IsCheckEffectiveCondition.
        // Example: AREA_CONDB_ONE_COND_TWO gives the primary AREA|CONDB|TARGET, so only condition
        // b is attached.
        if (Utility.tstFLAG(mPrimaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDA))
        {
            setCondition(ref mPrimaryBuff, 0);
        }
        else if (Utility.tstFLAG(mPrimaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDB))
        {
            setCondition(ref mPrimaryBuff, 1);
        }
        else if (Utility.tstFLAG(mPrimaryBuff.mParamFlag, (uint)eSkillParamFlag.COND))
        {
            setCondition(ref mPrimaryBuff);
        }
        else if( mPrimaryBuff.IsCheckEffectiveCondition )
        {
            setCondition( ref mPrimaryBuff );
        }

        // The same effect_level number is written to the mEftId of every built effect. A non-empty
        // value is read with int.Parse, so it must be an integer, or the call throws and the rest
        // of setSkillData does not run.
        if (mSkilldata.effect_level != string.Empty)
        {
            mPrimaryBuff.mEftId = int.Parse(mSkilldata.effect_level);
        }

        // The secondary is built for any category with count TWO or THR, from the eft2 columns and
        // flagNum1. Unlike the primary, its chain also tests CONDC.
        if ((int)ParamNumData[mCategory] >= 2)
        {
            mSecondaryBuff = new Buff(mSkilldata.eft2_value, (Buff.eEffectiveType)mSkilldata.eft2_id, (Buff.eBuffTiming)mSkilldata.eft2_timing, (Buff.eCountTiming)mSkilldata.eft2_cnttype, mSkilldata.eft2_cntvalue, string.Format("{0}_{1}_Secondary", mSkilldata.index, mParent.name), mSkilldata.eft2_rate == 2 ? true : false);
            mSecondaryBuff.mParamFlag = flagNum1;
            if (Utility.tstFLAG(mSecondaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDA))
            {
                setCondition(ref mSecondaryBuff, 0);
            }
            else if (Utility.tstFLAG(mSecondaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDB))
            {
                setCondition(ref mSecondaryBuff, 1);
            }
            else if (Utility.tstFLAG(mSecondaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDC))
            {
                setCondition(ref mSecondaryBuff, 2);
            }
            else if (Utility.tstFLAG(mSecondaryBuff.mParamFlag, (uint)eSkillParamFlag.COND | (uint)eSkillParamFlag.NOT))
            {
                setCondition(ref mSecondaryBuff);
            }
            else if( mSecondaryBuff.IsCheckEffectiveCondition )
            {
                setCondition( ref mSecondaryBuff );
            }
            if (mSkilldata.effect_level != string.Empty)
            {
                mSecondaryBuff.mEftId = int.Parse(mSkilldata.effect_level);
            }
        }
        // The tertiary is built only for THR categories, from the eft3 columns and flagNum2. Its
        // chain never tests CONDA.
        if (ParamNumData[mCategory] == eParamNum.THR)
        {
            mTertiaryBuff = new Buff(mSkilldata.eft3_value, (Buff.eEffectiveType)mSkilldata.eft3_id, (Buff.eBuffTiming)mSkilldata.eft3_timing, (Buff.eCountTiming)mSkilldata.eft3_cnttype, mSkilldata.eft3_cntvalue, string.Format("{0}_{1}_Tertiary", mSkilldata.index, mParent.name), mSkilldata.eft3_rate == 2 ? true : false);
            mTertiaryBuff.mParamFlag = flagNum2;

            // The tertiary effect tests COND and NOT before CONDB and CONDC, so when either is
            // present it binds all slots rather than a single one.
            if (Utility.tstFLAG(mTertiaryBuff.mParamFlag, (uint)eSkillParamFlag.COND | (uint)eSkillParamFlag.NOT))
            {
                setCondition(ref mTertiaryBuff);
            }
            else if (Utility.tstFLAG(mTertiaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDB))
            {
                setCondition(ref mTertiaryBuff, 1);
            }
            else if (Utility.tstFLAG(mTertiaryBuff.mParamFlag, (uint)eSkillParamFlag.CONDC))
            {
                setCondition(ref mTertiaryBuff, 2);
            }
            else if (mTertiaryBuff.IsCheckEffectiveCondition)
            {
                setCondition(ref mTertiaryBuff);
            }
            
            if (mSkilldata.effect_level != string.Empty)
            {
                mTertiaryBuff.mEftId = int.Parse(mSkilldata.effect_level);
            }
        }

        // Usability, the two owner-side flags, target kind and area shape are cast straight from
        // row numbers with no range check, so an out-of-range value is kept as its raw number.
        mUsableType = (eUsableType)mSkilldata.sp_usable_time;

        // The skill type is derived from the primary alone, after its mask is set, because
        // setSkillType reads mParamFlag for the AREA bit.
        setSkillType(mPrimaryBuff);

        EnemyUsable = mSkilldata.enemyflag == 1 ? true : false;
        PlayerAIUsable = mSkilldata.auto_use_flag == 1 ? true : false;

        mSkillTarget = (eSkillTargetType)mSkilldata.target;
        mSkillArea = (eSkillAreaType)mSkilldata.area_type;

        int workAreaVal1 = 0;
        int workAreaVal2 = 0;

        // int.TryParse assigns only on success, so "12" stores 12. Empty, non-numeric or
        // out-of-range text leaves the value from before this call, which is 0 on a fresh
        // instance.
        if (!string.IsNullOrEmpty(mSkilldata.area_value1) && int.TryParse(mSkilldata.area_value1, out workAreaVal1))
        {
            mAreaValue1 = workAreaVal1;
        }
        if (!string.IsNullOrEmpty(mSkilldata.area_value2) && int.TryParse(mSkilldata.area_value2, out workAreaVal2))
        {
            mAreaValue2 = workAreaVal2;
        }

        //! 名前
        name = mSkilldata.name;

        //! 説明
        explain = mSkilldata.explain_text;
    }

    /// <summary>
    /// Instant effects: ADD_HEAL or REGENE_HEAL become AREA_HEAL or HEAL depending on the AREA bit,
    /// and REVIVE becomes REVIVE. Any other instant effect becomes AREA_ATTACK with AREA and
    /// BUILD_UP without it. Non-instant effects with hit or hit-attack timing become INFIGHT before
    /// AREA is looked at; the rest become AREA_BUILDUP or BUILD_UP. Example: an instant ADD_DAMAGE
    /// primary with AREA is AREA_ATTACK, but without AREA it is BUILD_UP.
    /// </summary>
    private void setSkillType(Buff buff) {
        //! 即時バフ
        if (buff.IsCheckBuffTiming(Buff.eBuffTiming.INSTANTLY))
        {
            //! 回復
            if (buff.mType == Buff.eEffectiveType.ADD_HEAL || buff.mType == Buff.eEffectiveType.REGENE_HEAL)
            {
                if (Utility.tstFLAG(buff.mParamFlag, (uint)eSkillParamFlag.AREA))
                {
                    SkillType = eSkillType.AREA_HEAL;
                }
                else
                {
                    SkillType = eSkillType.HEAL;
                }
            }
            //! 反魂
            else if (buff.mType == Buff.eEffectiveType.REVIVE)
            {
                SkillType = eSkillType.REVIVE;
            }
            //! 攻撃
            else if( Utility.tstFLAG(buff.mParamFlag, (uint)eSkillParamFlag.AREA) )
            {
                SkillType = eSkillType.AREA_ATTACK;
            }
            else
            {
                SkillType = eSkillType.BUILD_UP;
            }
        }
        //! インファイトかどうか
        else if( buff.IsCheckHitTiming || buff.IsCheckHitAttackTiming )
        {
            SkillType = eSkillType.INFIGHT;
        }
        else if( Utility.tstFLAG(buff.mParamFlag, (uint)eSkillParamFlag.AREA ) )
        {
            SkillType = eSkillType.AREA_BUILDUP;
        }
        else
        {
            SkillType = eSkillType.BUILD_UP;
        }
    }

    /// <summary>
    /// slot selects one condition slot (0 = a, 1 = b, 2 = c). The default of -1 binds every slot
    /// whose condition text is not empty.
    /// </summary>
    private void setCondition( ref Buff buff, int slot = -1 )
    {
        // Slot numbers map to buff positions 0, 1 and 2, each with the matching value column. Any
        // other slot number, such as 3, binds nothing.
        if( slot == 0 || slot == -1 )
        {
            if (mSkilldata.condition_a != string.Empty)
            {
                buff.setCondition(0, mSkilldata.condition_a, mSkilldata.condition_a_value);
            }
        }
        if (slot == 1 || slot == -1)
        {
            if (mSkilldata.condition_b != string.Empty)
            {
                buff.setCondition(1, mSkilldata.condition_b, mSkilldata.condition_b_value);
            }
        }
        if( slot == 2 || slot == -1 )
        {
            if (mSkilldata.condition_c != string.Empty)
            {
                buff.setCondition(2, mSkilldata.condition_c, mSkilldata.condition_c_value);
            }
        }
    }

    /// <summary>
    /// Runs the built effects in the order primary, secondary, tertiary against the one
    /// DamageListControl created here. An ABSORB effect can therefore read damage that an earlier
    /// effect of the same call recorded. The method returns true whenever it completes.
    /// </summary>
    public bool useSkill()
    {
        DamageListControl damageControl = new DamageListControl();
        skillEffective(mPrimaryBuff, ref damageControl);
        // The count comes from mParamNum as set from ParamNumData for the category.
        if ((int)mParamNum >= (int)eParamNum.TWO)
        {
            skillEffective(mSecondaryBuff, ref damageControl);
        }
        if (mParamNum == eParamNum.THR)
        {
            skillEffective(mTertiaryBuff, ref damageControl);
        }

        // Reflesh runs once, after every effect of this use has added its results to the list.
        damageControl.Reflesh();

        return true;
    }

    /// <summary>
    /// Applies one effect. With the AREA bit it gathers candidates by target kind and keeps those
    /// inside the shape of mSkillArea. It then applies to every survivor or, for NEAR and FAR
    /// kinds, only to the single closest or farthest one. Without AREA the effect goes to the owner
    /// alone, first checked against its own conditions when COND_CHECK is set and the buff is
    /// instant or checks on add.
    /// </summary>
    private void skillEffective(Buff orgbuff, ref DamageListControl damagecontrol)
    {
        // Everything below works on the object returned by Clone(), not on orgbuff itself.
        Buff buff = (Buff)orgbuff.Clone();
        if (Utility.tstFLAG(buff.mParamFlag, (uint)eSkillParamFlag.AREA))
        {
            List<AppCharacter> workTargetList = new List<AppCharacter>();

            // An area effect with target INVALID logs an error and applies nothing. The return
            // leaves only this effect, so the other effects of the same useSkill still run.
            if (mSkillTarget == eSkillTargetType.INVALID)
            {
                Debug.LogError("SkillTableSetting Error!! ");
                return;
            }
            else if( mSkillTarget == eSkillTargetType.SELECT_UI_PLAYER )
            {
                // SELECT_UI_PLAYER takes the character currently selected in the battle system, or
                // no candidate when none is selected. That character must still pass the shape
                // test below.
                if( SystemBase<BattleSystem>.Instance.mSelectUICharacter != null )
                {
                    workTargetList.Add(SystemBase<BattleSystem>.Instance.mSelectUICharacter);
                }
            }
            else if( mSkillTarget == eSkillTargetType.ALL_CHARACTER || mSkillTarget == eSkillTargetType.ALL_CHARACTER_NOT_PARENT )
            {
                // ALL_CHARACTER kinds list enemies first and party members second, which is the
                // order the per-target loops below apply in.
                workTargetList.AddRange(mParent.getTargetList());
                workTargetList.AddRange(mParent.getPartyList());
            }
            else if( mSkillTarget == eSkillTargetType.ALL_ENEMY || mSkillTarget == eSkillTargetType.FAR_ENEMY || mSkillTarget == eSkillTargetType.NEAR_ENEMY )
            {
                workTargetList.AddRange(mParent.getTargetList());
            }
            else 
            {
                // Every other kind, including ALL_PLAYER, NEAR_PLAYER, FAR_PLAYER,
                // ALL_PLAYER_NOT_PARENT and any out-of-range value, draws from the party list.
                workTargetList.AddRange(mParent.getPartyList());
            }



            // 条件チェック判定
            System.Func<Buff, AppCharacter, bool> ChkCondFunc = (Buff buf, AppCharacter target) =>
            {
                //! OnAddを指定していて、ターゲットに付与する即時攻撃スキルの場合
                //! ここではチェックしない
                if (buff.mTiming == Buff.eBuffTiming.INSTANTLY && buff.mType == Buff.eEffectiveType.ADD_DAMAGE)
                {
                    return true;
                }

                // A target fails here only when the buff has COND_CHECK and checkCondition(target,
                // owner) returns false; a buff without COND_CHECK passes every target.
                if (Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK) && !buf.checkCondition(target, mParent))
                {
                    return false;
                }

                return true;
            };

            // FAR kinds start at float.Epsilon, so the first candidate farther than that wins;
            // NEAR kinds start at positive infinity, so any candidate is nearer. Example with
            // in-area candidates at 5 then 3: NEAR sets mostChr at 5, then replaces it with 3. FAR
            // keeps 5, since 3 is not greater. FAR never chooses a candidate at distance 0 from
            // the owner.
            float dist = float.Epsilon;
            //! ターゲット距離判定
            //! 大きいほうが対象となる
            if( mSkillTarget == eSkillTargetType.NEAR_ENEMY || mSkillTarget == eSkillTargetType.NEAR_PLAYER )
            {
                dist = float.PositiveInfinity;
            }
            AppCharacter mostChr = null;

            // Returns true only for kinds that apply to every hit. For NEAR and FAR kinds it
            // updates the captured mostChr and dist and returns false, so the loops apply nothing
            // and the choice is made after the shape switch. A kind it does not name, such as an
            // out-of-range value, also returns false.
            System.Func<AppCharacter,bool> TargetDistFunc = (AppCharacter Chr) =>
            {
                switch( mSkillTarget )
                {
                    case eSkillTargetType.ALL_ENEMY:
                    case eSkillTargetType.ALL_PLAYER:
                    case eSkillTargetType.ALL_CHARACTER:
                    case eSkillTargetType.SELECT_UI_PLAYER:
                        return true;

                    // The owner is removed here, after the shape test, so NOT_PARENT kinds skip
                    // the caster even when it stands inside its own shape.
                    case eSkillTargetType.ALL_PLAYER_NOT_PARENT:
                    case eSkillTargetType.ALL_CHARACTER_NOT_PARENT:
                        if (Chr == mParent) return false;
                        return true;

                    case eSkillTargetType.FAR_ENEMY:
                    case eSkillTargetType.FAR_PLAYER:
                        {
                            float work = (Chr.transform.position - mParent.transform.position).magnitude;
                            if (work > dist)
                            {
                                mostChr = Chr;
                                dist = work;
                            }
                        }
                        break;

                    case eSkillTargetType.NEAR_ENEMY:
                    case eSkillTargetType.NEAR_PLAYER:
                        {
                            float work = (Chr.transform.position - mParent.transform.position).magnitude;
                            if (work < dist)
                            {
                                mostChr = Chr;
                                dist = work;
                            }
                        }
                        break;
                }

                return false;
            };



            // Each case runs the hit test first, and TargetDistFunc and ChkCondFunc only if it
            // passes, through && short-circuiting. NEAR and FAR therefore choose among characters
            // inside the shape without regard to conditions, which are checked on the chosen one
            // afterwards. INVALID applies nothing, even for NEAR and FAR, because mostChr stays
            // null.
            switch( mSkillArea )
            {
                case eSkillAreaType.INVALID:
                    break;

                case eSkillAreaType.LINE:
                    {
                        // Half length comes from mAreaValue2 and half width from mAreaValue1, both
                        // scaled by GetSkillRange for the owner. They are passed with the owner's
                        // position and GetDir() to isAreaTargetHit.
                        float half_length = ChrDefine.GetSkillRange(mParent, mAreaValue2);
                        float half_width = ChrDefine.GetSkillRange(mParent, mAreaValue1);

                        foreach (AppCharacter targetChr in workTargetList)
                        {

                            if (mParent.isAreaTargetHit(targetChr, mParent.transform.position, mParent.GetDir(), half_length, half_width) && TargetDistFunc(targetChr) && ChkCondFunc(buff, targetChr))
                            {
                                // The last argument is false only when the target is the owner; in
                                // applyBuff it suppresses the ADD_DAMAGE hit and text effects on
                                // the caster.
                                applyBuff(buff, targetChr, mParent == targetChr ? false : true, ref damagecontrol);
                            }
                        }
                    }
                    break;

                case eSkillAreaType.CIRCLE:
                    {
                        Vector3 center = mParent.transform.position; // 発生位置
                        // A positive mAreaValue2 moves the circle's centre forward along GetDir()
                        // by its scaled range; 0 or a negative value keeps the centre on the
                        // owner. The radius is mAreaValue1, scaled the same way.
                        if (mAreaValue2 > 0)
                        {
                            center += (mParent.GetDir() * ChrDefine.GetSkillRange(mParent, mAreaValue2));
                        }
                        float radiusWork = ChrDefine.GetSkillRange(mParent, mAreaValue1);

                        foreach (AppCharacter targetChr in workTargetList )
                        {
                            if ( mParent.isRangeTargetHit(targetChr, center, radiusWork) && TargetDistFunc(targetChr) && ChkCondFunc(buff, targetChr))
                            {
                                applyBuff(buff, targetChr, mParent == targetChr ? false : true, ref damagecontrol);
                            }
                        }

                    }
                    break;

                case eSkillAreaType.FAN_90:
                case eSkillAreaType.FAN_135:
                case eSkillAreaType.FAN_180:
                    {
                        // The angle is a ChrDefine constant picked by the exact fan kind, and the
                        // radius comes from mAreaValue1; mAreaValue2 is not read for fans.
                        float deg    = ChrDefine.FAN_90_HIT_DEG;

                        if (mSkillArea == eSkillAreaType.FAN_135) {
                            deg = ChrDefine.FAN_135_HIT_DEG;
                        }
                        if (mSkillArea == eSkillAreaType.FAN_180)
                        {
                            deg = ChrDefine.FAN_180_HIT_DEG;
                        }

                        float radiusWork = ChrDefine.GetSkillRange(mParent, mAreaValue1);

                        foreach( AppCharacter targetChr in workTargetList )
                        {
                            if ( mParent.isFanTargetHit(targetChr, mParent.transform.position, mParent.GetDir(), deg, radiusWork) && TargetDistFunc(targetChr) && ChkCondFunc(buff, targetChr))
                            {
                                applyBuff(buff, targetChr, mParent == targetChr ? false : true, ref damagecontrol);
                            }
                        }
                    }
                    break;

                case eSkillAreaType.TORUS_120:
                case eSkillAreaType.TORUS_180:
                    {
                        // Torus angle and inner and outer distances are fixed ChrDefine constants
                        // chosen by TORUS_180 versus TORUS_120. mAreaValue1 and mAreaValue2 are
                        // not read here.
                        float deg = mSkillArea == eSkillAreaType.TORUS_180 ? ChrDefine.TORUS_180_HIT_DEG : ChrDefine.TORUS_120_HIT_DEG;

                        float shortlen = mSkillArea == eSkillAreaType.TORUS_180 ? ChrDefine.TORUS_180_SHORT_DIST : ChrDefine.TORUS_120_SHORT_DIST;
                        float longlen = mSkillArea == eSkillAreaType.TORUS_180 ? ChrDefine.TORUS_180_LONG_DIST : ChrDefine.TORUS_120_LONG_DIST;
                        foreach( AppCharacter targetChr in workTargetList )
                        {
                            if ( mParent.isTorusTargetHit(targetChr, mParent.transform.position, mParent.GetDir(), deg, shortlen, longlen) && TargetDistFunc( targetChr ) && ChkCondFunc( buff, targetChr ) )
                            {
                                applyBuff(buff, targetChr, mParent == targetChr ? false : true, ref damagecontrol);
                            }
                        }
                    }

                    break;

                // ALL has no shape test, so every candidate goes straight to TargetDistFunc and
                // the condition check.
                case eSkillAreaType.ALL:
                    foreach (AppCharacter targetChr in workTargetList)
                    {
                        if (TargetDistFunc(targetChr) && ChkCondFunc(buff, targetChr) )
                        {
                            applyBuff(buff, targetChr, mParent == targetChr ? false : true, ref damagecontrol);
                        }
                    }
                    break;
            }

            //! 最遠でターゲットする場合はこちらで処理させる
            if( mSkillTarget == eSkillTargetType.NEAR_ENEMY || mSkillTarget == eSkillTargetType.NEAR_PLAYER || mSkillTarget == eSkillTargetType.FAR_ENEMY || mSkillTarget == eSkillTargetType.FAR_PLAYER )
            {
                // For NEAR and FAR kinds the chosen character gets the effect only if it also
                // passes ChkCondFunc. If it fails, no other candidate is tried.
                if( mostChr != null )
                {
                    if( ChkCondFunc(buff, mostChr) )
                    {
                        applyBuff(buff, mostChr, mParent == mostChr ? false : true, ref damagecontrol);
                    }
                }
            }
        }
        //! ターゲット指定なし
        //! 即時直接スキル
        else if( buff.mTiming == Buff.eBuffTiming.INSTANTLY && Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK))
        {
            // Arealess instant effects with COND_CHECK test the owner against itself, with
            // checkCondition's third argument set to true, as in the on-add branch below.
            if (buff.checkCondition(mParent, mParent, true))
            {
                applyBuff(buff, mParent, false, ref damagecontrol);
            }
        }
        else if( buff.IsCheckCondOnAdd && Utility.tstFLAG(buff.mParamFlag, Buff.ParamFlag.COND_CHECK))
        {
            if (buff.checkCondition( mParent, mParent, true ) )
            {
                applyBuff(buff, mParent, false, ref damagecontrol);
            }
        }
        else
        {
            // Any other arealess effect is applied to the owner with no check here, including a
            // conditional one that is neither instant nor checked on add. For non-instant effects,
            // applyBuff then decides whether the attached copy keeps its conditions.
            applyBuff(buff, mParent, false, ref damagecontrol);
        }
    }

    /// <summary>
    /// Filters, then applies one effect to one target. The gates run in order: a target flagged
    /// dead is skipped unless the effect is REVIVE, then debuff resistance, then bleeding or
    /// confusion resistance, then any protect buff on the target for this effect type. Each gate
    /// just returns. Instant effects act at once and add their results to damageControl; others are
    /// attached to the target as a clone.
    /// </summary>
    public void applyBuff(Buff buff, AppCharacter targetChr, bool effect, ref DamageListControl damageControl)
    {
        //! 対象が死んでいたら(HP0)ならreturn
        if (Utility.tstFLAG(targetChr.mChrF, ChrDefine.eCHR_isdead) && buff.mType != Buff.eEffectiveType.REVIVE)
        {
            return;
        }

        //! デバフの場合はデバフ耐性があるか
        if (buff.isDebuff && !mParent.checkDebuffVitality(targetChr))
        {
            return;
        }

        //! 出血・混乱付与の場合は耐性があるか
        if (buff.mType == Buff.eEffectiveType.BLEEDING_ADD || buff.mType == Buff.eEffectiveType.CONFUSE_ADD)
        {
            if (!mParent.checkVitality(targetChr))
            {
                return;
            }
        }

        //! 保護バフあるとここで終了
        if (targetChr.checkProtectBuff(buff.mType))
        {
            return;
        }

        // isPlayerSide is set on the passed buff itself, before either branch. It is true only
        // when the owner's tag is "Players".
        buff.isPlayerSide = mParent.tag == "Players" ? true : false;

        if (buff.mTiming == Buff.eBuffTiming.INSTANTLY)
        {
            if (buff.mType == Buff.eEffectiveType.ADD_DAMAGE)
            {
                // ADD_DAMAGE and BREAK_WEAPON record resultSp as is, while ADD_HEAL, ABSORB and
                // the fallback branch record -resultSp. DamageListControl receives these signs as
                // given.
                int resultSp = 0;
                int resultDamage = 0;

                targetChr.applyBuffInstantEffective(mParent, targetChr, buff, ref resultDamage, ref resultSp, 0, true);
                damageControl.addDamageList(targetChr, mParent, resultDamage, resultSp);
                
                // Hit and text effects play only when effect is true, that is, for targets other
                // than the owner.
                if (effect)
                {
                    // GHOUL owners, and HYBRID owners on GHOUL_BASE, pick a common hit effect by
                    // attack type at the same joint. Attack types not listed get no hit effect,
                    // though the text effect below still plays. All other owners use their
                    // mAttackProperty.
                    if (mParent.RaceType == ChrDefine.eRace.GHOUL || (mParent.RaceType == ChrDefine.eRace.HYBRID && mParent.mQsBase == ChrDefine.eQsBase.GHOUL_BASE))
                    {
                        switch (mParent.AttackType)
                        {
                            case ChrDefine.eAtkType.SHOOT:
                                mParent.setAttackHitEffect(targetChr, ChrDefine.eEftHitType.Eft_CmnHitShot, "breast_j2");
                                break;
                            case ChrDefine.eAtkType.RANGE:
                            case ChrDefine.eAtkType.REFLECT:
                                mParent.setAttackHitEffect(targetChr, ChrDefine.eEftHitType.Eft_CmnHitSlash, "breast_j2");
                                break;
                            case ChrDefine.eAtkType.PIERCE:
                            case ChrDefine.eAtkType.KNOCK:
                                mParent.setAttackHitEffect(targetChr, ChrDefine.eEftHitType.Eft_CmnHitBrow, "breast_j2");
                                break;
                        }
                    }
                    else
                    {
                        mParent.setAttackHitEffect(targetChr, mParent.mAttackProperty);
                    }
                    targetChr.CreateTextEft(mParent, "breast_j2", "Joint");
                }
            }
            else if (buff.mType == Buff.eEffectiveType.ADD_HEAL)
            {
                int resultSp = 0;
                int resultDamage = 0;
                targetChr.applyBuffInstantEffective(mParent, targetChr, buff, ref resultDamage, ref resultSp, 0, false);
                // ADD_HEAL also calls BuffEffectSet on the target, which the damage branch does
                // not.
                damageControl.addDamageList(targetChr, mParent,resultDamage, -resultSp);
                buff.BuffEffectSet(targetChr, false);
            }
            else if (buff.mType == Buff.eEffectiveType.BREAK_WEAPON)
            {
                // Applied only while the target's weapon is not already marked broken; otherwise
                // nothing is recorded.
                if (!targetChr.Weapon.mbBrokenQuinke)
                {
                    int resultSp = 0;
                    int resultDamage = 0;
                    targetChr.applyBuffInstantEffective(mParent,  targetChr, buff, ref resultDamage, ref resultSp, 0, false);
                    damageControl.addDamageList(targetChr, mParent, resultDamage, resultSp);
                }
            }
            else if (buff.mType == Buff.eEffectiveType.ABSORB)
            {
                int resultSp = 0;
                // Reads the damage already recorded for this target in damageControl, for example
                // 120 from a primary ADD_DAMAGE earlier in the same useSkill. It passes that
                // amount both by reference and as the last argument, with the owner in the target
                // position. The damage figure is then zeroed, so only -resultSp is recorded,
                // against the owner.
                int resultDamage = damageControl.getDamage(targetChr);
                targetChr.applyBuffInstantEffective(mParent, mParent, buff, ref resultDamage, ref resultSp, resultDamage, false);
                resultDamage = 0;
                damageControl.addDamageList(mParent, mParent, resultDamage, -resultSp);
            }
            else
            {
                int resultSp = 0;
                int resultDamage = 0;
                targetChr.applyBuffInstantEffective(mParent, targetChr, buff, ref resultDamage, ref resultSp, 0, true);

                damageControl.addDamageList(targetChr, mParent, resultDamage, -resultSp );
            }
        }
        else
        {
            // BuffEffectSet runs on the passed buff before the zero-parameter check below, so it
            // has already run even when that check returns.
            buff.BuffEffectSet(targetChr, false);

            Buff work = (Buff)buff.Clone();
            //! OnHitやOnAssitやEffectiveConditionが指定されていない場合は
            //内部で条件チェックしない様にBuffパラメータを変更
            if (!work.IsCheckHitTiming && !work.IsCheckHitAttackTiming && !work.IsCheckAssistTiming && !work.IsCheckEffectiveCondition)
            {
                // Effects with no hit, hit-attack, assist or effective-condition timing resolve
                // their condition now. mParam is multiplied by the owner's boost rate (for example
                // 10 × 1.5 = 15), conditions are reset and COND_CHECK is cleared. The attached
                // copy then carries a fixed value and is not checked again.
                work.mParam = work.mParam * work.getBoostConditionRate(mParent);
                work.ResetCondition();
                Utility.clrFLAG(ref work.mParamFlag, Buff.ParamFlag.COND_CHECK);
            }

            // Tests the possibly scaled copy: an effect flagged IsCheckParamUseBuff whose value
            // ends at 0, for example after a rate of 0, is not attached.
            if( buff.IsCheckParamUseBuff && work.mParam == 0 )
            {
                return;
            }

            // HYBRID targets stamp their current mQsBase onto the copy's mQsMode before it is
            // attached.
            if( targetChr.RaceType == ChrDefine.eRace.HYBRID )
            {
                work.mQsMode = targetChr.mQsBase;
            }

            // The text effect plays only when addBuff reports success and the copy has turn-apply
            // timing; it is played from the passed buff, not the copy.
            if( targetChr.addBuff(work,true) && work.IsCheckTurnApplyTiming )
            {
                buff.BuffTextEffectSet(targetChr);
            }
        }
    }

    //! 即時スキルかどうか
    public bool IsInstantSkill()
    {
        // Reflects only the primary effect's timing code as read by setSkillData; it stays false
        // until a row whose code is 2 is loaded.
        return mInstantSkill;
    }

    public Buff.eEffectiveType getPrimaryEffectiveType()
    {
        // Needs setSkillData to have built the primary effect, which happens only for a row with a
        // non-empty name.
        return mPrimaryBuff.mType;
    }
};
