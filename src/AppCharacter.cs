/*
 * Holds one battle character's stats, skills, flags and movement state, and turns them into
 * effective values for the battle code. Many stats are kept in Utility.CryptFloat or
 * Utility.CryptInt fields and are read and written only through each wrapper's Param property.
 * Derived getters add buff, weapon and Kamen bonuses to base values and clamp the totals with
 * BattleSystem parameters, so speed, range and push power change as soon as any input changes.
 * Race, mQsBase and mChangeAttackType pick which weapon, attack type and attack property apply.
 * Setting RCPower caps the value and calls updateFrameReleaseBuff whenever the frame level
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクタの情報を保持するMonoBehaviour
/// </summary>
public partial class AppCharacter : MonoBehaviour
{
    #region 定数

    /// <summary>押され判定のカウント最大値 </summary>
    public const int PUSH_COUNT_MAX = 300;

    #endregion

    #region 変数
    //ターゲット情報更新フラグ
    private bool mIsTargetUpdate = false;
    //対象となっているキャラクタの情報
    private BattleSystem.TargetInfo mCurrentTargetInfo;
    //最後に攻撃判定を取ったキャラクタ（ドロップアイテムの取得に利用）
    private GameObject mLastHitTarget = null;
    //ダッシュ移動
    public WallSlideDirInfo mNaviDirInfo;
    /// <summary>
    /// Owner of the equipped weapon's scene object; the two CharacterWeapon fields below are what
    /// the Weapon, MainWeapon and SubWeapon properties return.
    /// </summary>
    private GameObject mWeaponObject = null;
    /// <summary>
    /// Primary weapon slot: Weapon returns it for every race except a HYBRID whose mQsBase is
    /// GHOUL_BASE.
    /// </summary>
    private CharacterWeapon mWeapon = null;
    /// <summary>
    /// Secondary weapon slot: Weapon returns it only for a HYBRID with GHOUL_BASE, and SubWeapon
    /// always exposes it.
    /// </summary>
    private CharacterWeapon mSubWeapon = null;
    /// <summary>
    /// Optional mask; every getter that reads its bonuses checks it for null first and adds 0 when
    /// it is missing.
    /// </summary>
    private CharacterKamen mKamen = null;

    /// <summary>性別</summary>
    public ChrDefine.eSex mSex = ChrDefine.eSex.NONE;
    /// <summary>レベル</summary>
    public int mLevel = 0;
    /// <summary>名前</summary>
    public string mChrName = string.Empty;
    /// <summary>短い名前</summary>
    public string mChrShortName = string.Empty;
    /// <summary>肩書き</summary>
    public string mChrTitle = string.Empty;
    /// <summary>
    /// Starts at 250, the same value as mAttackOrigin, so the current attack and its initial value
    /// agree until one of them is changed.
    /// </summary>
    Utility.CryptFloat cryptAttack = new Utility.CryptFloat(250f);
    /// <summary>攻撃力</summary>
    public float mAttack { get { return cryptAttack.Param; } set { cryptAttack.Param = value; } }
    /// <summary>攻撃力の初期値</summary>
    private float mAttackOrigin = 250;
    /// <summary>
    /// Starts at 0, matching mDefenceOrigin's default.
    /// </summary>
    Utility.CryptFloat cryptDefence = new Utility.CryptFloat(0f);
    /// <summary>防御力</summary>
    public float mDefence { get { return cryptDefence.Param; } set { cryptDefence.Param = value; } }
    /// <summary>防御力の初期値</summary>
    private float mDefenceOrigin = 0;
    /// <summary>射程のレベル（エディタ登録用）</summary>
    public ChrDefine.eRangeLevel mRangeLevel;
    /// <summary>射程のレベル（ハネ用）</summary>
    private ChrDefine.eRangeLevel mRangeLevelOrigin;
    /// <summary>イズミ射程レベル</summary>
    public ChrDefine.eRangeLevel mAssistRangeLevel = 0;
    /// <summary>
    /// Default F1; setQsSkillUseCount writes this field and getQsSkillUseCount reads it.
    /// </summary>
    public ChrDefine.eFrameLevel mQsSkillUseCount = ChrDefine.eFrameLevel.F1;
    /// <summary>
    /// Write-only converter from a plain count to eFrameLevel.
    /// </summary>
    public int setQsSkillUseCount
    {
        set
        {
            // Any count of 6 or more is stored as F5, e.g. 6 or 10 both give F5. Smaller values go
            // through Enum.ToObject, which does not validate, so 3 becomes the enum value whose
            // underlying number is 3, and a negative count gives an unnamed enum value.
            if (value >= 6)
                mQsSkillUseCount = ChrDefine.eFrameLevel.F5;
            else
                mQsSkillUseCount = (ChrDefine.eFrameLevel)System.Enum.ToObject(typeof(ChrDefine.eFrameLevel), value);
        }
    }
    /// <summary>
    /// Read-only counterpart of setQsSkillUseCount that returns the stored level unchanged.
    /// </summary>
    public ChrDefine.eFrameLevel getQsSkillUseCount
    {
        get
        {
            return mQsSkillUseCount;
        }
    }

    /// <summary> RC最大値 </summary>
    public ChrDefine.eFrameLevel mMaxFrame;
    /// <summary> 現在のRC値 </summary>
    private int mRCPower = 0;
    /// <summary> 今回の戦闘で得られたRC増加値 </summary>
    public int mRCGain = 0;
    /// <summary>
    /// Level seen on the previous RCPower assignment; the setter compares it with the new level to
    /// decide whether buffs need updating. It starts at the enum's default value.
    /// </summary>
    ChrDefine.eFrameLevel OldFrameLevel;

    /// <summary> 現在のRCフレームレベル </summary>
    public ChrDefine.eFrameLevel NowFrameLevel
    {
        // Integer division of the RC value by the per-level size, cast to eFrameLevel. For
        // example, with a level size of 100, an RC value of 250 gives the level whose underlying
        // value is 2.
        get { return (ChrDefine.eFrameLevel)(mRCPower / SystemBase<BattleSystem>.Instance.FrameOneLevelValue); }
    }

    /// <summary> RC値（最大値で制限し、フレームレベルが変わったらバフを更新） </summary>
    public int RCPower
    {
        // Returns the stored value; clamping happens only in the setter.
        get
        {
            return mRCPower;
        }
        set
        {
            // Stores the raw value first, so the cap below can override it.
            mRCPower = value;
            // Upper cap is the max frame level times the per-level size. For example, with
            // (int)mMaxFrame = 3 and a level size of 100, setting 420 stores 300. No lower bound
            // is applied here.
            if (mRCPower > (int)mMaxFrame * SystemBase<BattleSystem>.Instance.FrameOneLevelValue)
            {
                mRCPower = (int)mMaxFrame * SystemBase<BattleSystem>.Instance.FrameOneLevelValue;
            }
            // Buffs are refreshed only when the assignment crosses a level boundary, e.g. going
            // from 180 to 230 with a level size of 100. Changes inside one level skip
            // updateFrameReleaseBuff.
            if (OldFrameLevel != NowFrameLevel)
            {
                updateFrameReleaseBuff();
            }
            // Recorded after the comparison so the next assignment compares against this one's
            // level.
            OldFrameLevel = NowFrameLevel;
        }
    }

    /// <summary>種族の属性値</summary>
    public ChrDefine.eRace mRace;
    /// <summary>ハイブリットの元タイプ</summary>
    public ChrDefine.eQsBase mQsBase;
    /// <summary>攻撃属性値</summary>
    public ChrDefine.eElement mElement = ChrDefine.eElement.NONE;
    /// <summary>眼の種類</summary>
    public ChrDefine.eEyeType mEyeType = ChrDefine.eEyeType.INVALID;
    /// <summary>眼の場所補正</summary>
    public Vector3 mEyeOffset = Vector3.zero;
    /// <summary>攻撃属性値</summary>
    public ChrDefine.eAtkType mAttackType;
    /// <summary>攻撃属性値</summary>
    public ChrDefine.eAtkProperty mAttackProperty;
    /// <summary>必要アクティブスキル</summary>
    public float mTakeoverAtk = 0.0f;
    /// <summary>討伐対象(イベント用)</summary>
    public ChrDefine.eEnemyType mEnemyType = ChrDefine.eEnemyType.NONE;
    /// <summary>性格</summary>
    public ChrDefine.ePersonality mPersonality;
    /// <summary>カードタイプ</summary>
    public ChrDefine.eCardType mCardType;
    /// <summary>モデルタイプ</summary>
    public string mModelType = string.Empty;
    /// <summary>モデルにより指定したユニークモーション</summary>
    public string mGhoulUniqueMotionID = string.Empty;
    /// <summary>アイコンタイプ</summary>
    public string mIconType = string.Empty;
    /// <summary>装備アニメタイプ（両手用）</summary>
    public string mWeaponTypeMain = string.Empty;
    /// <summary>装備アニメタイプ（片手）／備考：「mWeaponIndex」</summary>
    public string mWeaponTypeSub = string.Empty;
    /// <summary>装備アニメタイプ（装備なし？）</summary>
    public string mWeaponTypeBackup = string.Empty;
    /// <summary>行動順</summary>
    public int mLineIndex = 0;

    /// <summary>倍率制御</summary>
    float mScale = 1.0f;
    //ユニットグループ
    public string[] mGroup = new string[3]{ "GRP_none", "GRP_none", "GRP_none" };
    /// <summary>カードID</summary>
    public string mCardID = string.Empty;

    /// <summary>
    /// 激情ライトエフェクト
    /// </summary>
    ParticleSystem eyeLight = null;

    /// <summary>
    /// Additive attack bonus, starting at 0.
    /// </summary>
    Utility.CryptFloat cryptAddAttack = new Utility.CryptFloat(0f);
    /// <summary>攻撃力追加補正</summary>
    public float mAddAttack { get { return cryptAddAttack.Param; } set { cryptAddAttack.Param = value; } }
    /// <summary>
    /// Additive speed bonus; FinalSpeed and isFinalOver include it in the speed sum.
    /// </summary>
    Utility.CryptFloat cryptAddSpeed = new Utility.CryptFloat(0f);
    /// <summary>移動速度追加補正</summary>
    public float mAddSpeed { get { return cryptAddSpeed.Param; } set { cryptAddSpeed.Param = value; } }
    /// <summary>RC回復速度</summary>
    public float mAddRecovery;

    /// <summary>攻撃力の初期値</summary>
    private float mAddAttackOrigin = 0;
    /// <summary>移動速度の初期値</summary>
    private float mAddSpeedOrigin = 0;
    /// <summary>RCの初期値</summary>
    private float mAddRecoveryOrigin;
    /// <summary> 押し出し追加補正 </summary>
    Utility.CryptFloat cryptAddPushPower = new Utility.CryptFloat(0f);
    /// <summary>
    /// Added to mPushPower in PushPower for every race.
    /// </summary>
    public float mAddPushPower { get { return cryptAddPushPower.Param; } set { cryptAddPushPower.Param = value; } }
    /// <summary> 対魔王ノックバック軽減 </summary>
    Utility.CryptFloat cryptDownKnockBack = new Utility.CryptFloat(0f);
    /// <summary>
    /// Wrapper-backed knock-back value that starts at 0.
    /// </summary>
    public float mDownKnockBack { get { return cryptDownKnockBack.Param; } set { cryptDownKnockBack.Param = value; } }
    /// <summary> ライフ補正 </summary>
    Utility.CryptFloat cryptAddLife = new Utility.CryptFloat(0f);
    /// <summary>
    /// Wrapper-backed life bonus that starts at 0.
    /// </summary>
    public float mAddLife { get { return cryptAddLife.Param; } set { cryptAddLife.Param = value; } }
    /// <summary>ライフ中心を外したボーナス</summary>
    Utility.CryptFloat cryptAddLifeOrigin = new Utility.CryptFloat(0f);
    /// <summary>
    /// Wrapper-backed companion to mAddLife, also starting at 0.
    /// </summary>
    public float mAddLifeOrigin { get { return cryptAddLifeOrigin.Param; } set { cryptAddLifeOrigin.Param = value; } }

    /// <summary>射程追加補正</summary>
    Utility.CryptInt cryptAddRange = new Utility.CryptInt(0);
    /// <summary>
    /// Integer range-level bonus that Range and AssistRange add to the base level before calling
    /// ChrDefine.GetRange.
    /// </summary>
    public int mAddRange { get { return cryptAddRange.Param; } set { cryptAddRange.Param = value; } }
    /// <summary>壁取得距離追加補正</summary>
    Utility.CryptFloat cryptAddWallRange = new Utility.CryptFloat(0f);
    /// <summary>
    /// Flat distance added to WallRange and JumpWallRange after the rate multiplier.
    /// </summary>
    public float mAddWallRange { get { return cryptAddWallRange.Param; } set { cryptAddWallRange.Param = value; } }
    /// <summary> 壁補正倍率 </summary>
    Utility.CryptFloat cryptAddWallRangeRate = new Utility.CryptFloat(0f);
    /// <summary>
    /// Rate added to 1 to scale wall ranges, e.g. 0.2 scales them by 1.2. The factor is floored at
    /// 0, so rates of -1 or lower zero the scaled part.
    /// </summary>
    public float mAddWallRangeRate { get { return cryptAddWallRangeRate.Param; } set { cryptAddWallRangeRate.Param = value; } }

    /// <summary>スキル射程補正</summary>
    Utility.CryptInt cryptAddSkillRange = new Utility.CryptInt(0);
    /// <summary>
    /// Wrapper-backed skill range bonus that starts at 0.
    /// </summary>
    public int mAddSkillRange { get { return cryptAddSkillRange.Param; } set { cryptAddSkillRange.Param = value; } }

    /// <summary>相性倍率補正</summary>
    public int mAddAffinityRate = 0;
    /// <summary>レッドアイ強制変更</summary>
    public ChrDefine.eAtkType mChangeAttackType;
    /// <summary>前の倍率(一気にあげすぎると重くなる演出あり)</summary>
    private int mOldAddActiveSkillLevel = 0;
    /// <summary>全体倍率補正</summary>
    public int mAddActiveSkillLevel = 0;

    /// <summary>攻撃した対象</summary>
    public AppCharacter mLatestHitTarget = null;
    /// <summary>攻撃の中心座標</summary>
    public Vector3 mAttackPosition = Vector3.zero;

    /// <summary>最終的に被ダメージをしたキャラ（ｈｐが0になったとき以外はnull）</summary>
    public AppCharacter mFinalTakeDamegeChr = null;

    /// <summary>
    /// SP必殺技のアニメ名
    /// </summary>
    public string mSPSkillName = string.Empty;
    /// <summary>
    /// SP必殺技の発動メッセージ
    /// </summary>
    public string mSPSkillText = string.Empty;
    /// <summary>
    /// SP必殺技の持続ターン数
    /// </summary>
    private int mSPSkillKeepTurn = 0;
    /// <summary>
    /// SP必殺技の持続ターン数の上限（余剰分は自動的にカット）
    /// </summary>
    public int mSPSkillKeepTurnMax;
    /// <summary>
    /// 派生レベル
    /// </summary>
    public int mSPSkillEffectLevel = 0;
    /// <summary>
    /// SPスキルが使用可能な最大回数（-1で使用回数に限度なし）
    /// </summary>
    public int mUseSPSkillCountMax = -1;
    /// <summary>
    /// アクティブスキルが発動しているか。戦闘専用。
    /// キャラ情報で扱われるので、省いてStatusControallerに移しても良いかと思ったが、
    /// アクティブ倍率が掲載されているため、こっちに入れておく。
    /// </summary>
    public bool mIsUseSPSkill = false;
    /// <summary>
    /// 初回攻撃かどうか
    /// </summary>
    public bool mSPSkillFirstTouch = false;
    /// <summary>
    /// アクティブスキル
    /// </summary>
    public ActiveSkill mActiveSkill = null;
    /// <summary>
    /// アクティブスキル ディレクションで使用する識別ID
    /// QPからAPIでくる
    /// </summary>
    public string mActiveSkillID = string.Empty;
    /// <summary>
    /// リーダースキル
    /// </summary>
    PassiveSkill _leaderSkill = null;
    /// <summary>
    /// パッシブスキル
    /// </summary>
    PassiveSkill _passiveSkill = null;
    /// <summary>
    /// 追加のパッシブ
    /// </summary>
    public List<PassiveSkill> mAddSkill = new List<PassiveSkill>();
    /// <summary>
    /// １フレームごとのパッシブレベル加算
    /// </summary>
    public int mAddSkillLevel = 0;
    /// <summary>
    /// 特殊スキル
    /// </summary>
    SpecialSkill _specialSkill = null;
    /// <summary>
    /// キャラが保有するバフ/デバフの一覧
    /// </summary>
    [SerializeField]
    public List<Buff> BuffList = new List<Buff>();
    /// <summary>
    /// アクティブスキルが発動しているか。戦闘専用。
    /// </summary>
    public bool mIsSkillUsed = false;
    /// <summary>
    /// RCスキルが発動しているか。戦闘専用。
    /// </summary>
    public bool mIsRCSkillUsed = false;
    /// <summary>
    /// アクティブスキルが発動しきったか。戦闘専用。
    /// </summary>
    public bool mIsSkillApply = false;
    /// <summary>
    /// SPスキルが終了しているか
    /// </summary>
    public bool mIsEndSPSkill = false;
    /// <summary>
    /// ターン開始時のHP満タンフラグ
    /// </summary>
    public bool mIsTurnStartHPMax = false;

    /// <summary> 最初に攻撃が当たる時にだけ使用 </summary>
    public bool mIsAttackVoiceFirst = false;
    /// <summary> 最初に被弾ダメージが当たる時にだけ使用 </summary>
    public bool mIsDamageVoiceFirst = false;

    /// <summary>
    /// Skill names start as the literal "なし" while the matching text fields start empty.
    /// </summary>
    public string mPassiveSkillName = "なし";
    public string mPassiveSkillText = string.Empty;
    public string mLeaderSkillName = "なし";
    public string mLeaderSkillText = string.Empty;
    /// <summary>
    /// 最初に攻撃が当たる時にだけ使用 演出がクリアするバフ
    /// </summary>
    List<Buff> firstHitFinishBuffList = new List<Buff>();

    //拡張度
    Utility.CryptInt cryptExtendLevel = new Utility.CryptInt(0);
    /// <summary> 拡張度 </summary>
    public int mExtendLevel { get { return cryptExtendLevel.Param; } set { cryptExtendLevel.Param = value; } }
    //拡張度の継続ターン数
    Utility.CryptInt cryptExtendKeepTurn = new Utility.CryptInt(0);
    /// <summary> 拡張の継続ターン数 </summary>
    public int mExtendKeepTurn { get { return cryptExtendKeepTurn.Param; } set { cryptExtendKeepTurn.Param = value; } }

    //拡張度の継続ターン数最大
    int mExtendTurnMax = 3;

    //グールリジェネ
    Utility.CryptInt cryptGhoulRegene = new Utility.CryptInt(0);
    /// <summary>
    /// グールリジェネ
    /// </summary>
    public int mGhoulRegene { get { return cryptGhoulRegene.Param; } set { cryptGhoulRegene.Param = value; } }

    /// <summary> 拡張の継続ターン数の最大値 </summary>
    public int ExtendTurnMax
    {
        // The turn's starting character gets one extra turn.
        get
        {
            // The null check comes before Equals, so the method is never called on a missing turn
            // starter.
            if (SystemBase<BattleSystem>.Instance.TurnStartChr != null
                && SystemBase<BattleSystem>.Instance.TurnStartChr.Equals(this))
            {
                // With the default mExtendTurnMax of 3, this returns 4.
                return mExtendTurnMax + 1;
            }

            // Every other character gets the base value, 3 by default.
            return mExtendTurnMax;
        }
    }

    /// <summary> 最大拡張度であるか </summary>
    public bool isExtendMax
    {
        get
        {
            // True only when the level is exactly 3; a level above 3 also returns false.
            return (mExtendLevel == 3) ? true : false;
        }
    }

    /// <summary>
    /// Bleed turn counter kept in an integer wrapper, starting at 0.
    /// </summary>
    Utility.CryptInt cryptBleedTurn = new Utility.CryptInt(0);
    /// <summary>
    /// 出血の残りターン
    /// </summary>
    public int mBleedTurn { get { return cryptBleedTurn.Param; } set { cryptBleedTurn.Param = value; } }

    /// <summary>
    /// Backing store for mCombination, declared apart from its property.
    /// </summary>
    Utility.CryptInt cryptCombination = new Utility.CryptInt(0);

    /// <summary>
    /// フレーム内回復中フラグ
    /// </summary>
    public bool isGhoulRegene { get; set; }

    /// <summary>
    /// 連携した回数
    /// </summary> 
    public int mCombination { get { return cryptCombination.Param; } set { cryptCombination.Param = value; } }

    /// <summary>
    /// ターン内連携回数
    /// </summary>
    public int mCombinationInTurn = 0;

    /// <summary>
    /// Backing store for mBreakBoxCount.
    /// </summary>
    Utility.CryptInt cryptBreakBoxCount = new Utility.CryptInt(0);
    /// <summary>
    /// 壊した禁断の箱の数
    /// </summary>
    public int mBreakBoxCount { get { return cryptBreakBoxCount.Param; } set { cryptBreakBoxCount.Param = value; } }

    /// <summary>
    /// Backing store for mBreakQuinqueCount.
    /// </summary>
    Utility.CryptInt cryptBreakQuinqueCount = new Utility.CryptInt(0);
    /// <summary>
    /// 壊したクインケの数
    /// </summary>
    public int mBreakQuinqueCount { get { return cryptBreakQuinqueCount.Param; } set { cryptBreakQuinqueCount.Param = value; } }

    /// <summary>レベル制御</summary>
    public int mLimitLevel = 0;
    /// <summary>一部のハイブリット人物機能が使える</summary>
    public bool IsGhoulRegene = false;

    /// <summary>
    /// 1フレーム前の位置
    /// </summary> 
    public Vector3 mPosOld = Vector3.zero;

    /// <summary>
    /// 向いている方向
    /// </summary> 
    private Vector3 mDir = Vector3.zero;

    /// <summary> 
    /// 前フレームの進行方向
    /// </summary> 
    private Vector3 mFaceForward = Vector3.zero;

    /// <summary> 
    /// 進行方向
    /// </summary> 
    private Vector3 mMove = Vector3.zero;

    /// <summary> 
    /// 移動スピード（有効な移動方向と中心線までの距離から取得した値）
    /// </summary> 
    private float mSpeed = 0.0f;

    /// <summary>加速度</summary> 
    public float mAccel = -5.0f;
    /// <summary>2段階目加速度</summary> 
    public float mAccelSecond = -40.0f;
    /// <summary>前回の移動割合</summary>
    public float mOldMoveRate;

    /// <summary> 移動スピードの最大値 </summary>
    Utility.CryptFloat cryptSpeedMax = new Utility.CryptFloat(20.0f);
    /// <summary>
    /// Speed multiplier stored per character; the code here does not read it.
    /// </summary>
    public float mSpeedMaxCoefficient = 1.5f;

    /// <summary>
    /// Backing store for the private mFatigue property, starting at 0.
    /// </summary>
    Utility.CryptFloat cryptFatigue = new Utility.CryptFloat(0.0f);
    /// <summary>
    /// Fatigue ceiling, 2 by default.
    /// </summary>
    public float mFatigueMax = 2f;

    /// <summary>
    /// Movement state flags for the dash slide and deceleration phases; the code here does not
    /// change them.
    /// </summary>
    private bool mbStartDashOver = false;   // ダッシュ開始後の滑り状態
    private bool mbDeceleration = false;   		// 減速中

    /// <summary>
    /// 押し出しの大きさ
    /// </summary>
    Utility.CryptFloat cryptPushPower = new Utility.CryptFloat(30f);
    /// <summary>
    /// 押し出しの大きさ（キャラ毎）
    /// </summary>
    public float mPushCoefficient = 0.8f;

    /// <summary>
    /// 押し出し判定カウント
    /// </summary> 
    public float mPushMoveStartCount = 0.0f;
    /// <summary>
    /// 壁判定取れてるかフレーム前情報
    /// </summary>
    private bool mIsWallHitOld = false;
    /// <summary>押し出しキャラ超過カウント</summary>
    public int mPushChrOverCount;
    /// <summary>宝の種類</summary>
    public ChrDefine.eTreasure mTreasureKind = ChrDefine.eTreasure.NONE;
    /// <summary>宝の金額</summary>
    public int mTreasureMoney;

    /// <summary>攻撃ターン数初回値</summary>
    public int mAtkTurnFirst = 2;
    /// <summary>攻撃ターン数最大値</summary>
    public int mAtkTurnMax = 3;
    /// <summary>移動時の位置記憶</summary>
    private Vector3 mAtkStartPos = Vector3.zero;
    /// <summary>攻撃時間</summary>
    private float mAtkTime = 0.0f;
    /// <summary>移動終了</summary>
    private bool mIsMoveEnd = false;
    /// <summary>攻撃行動終了</summary>
    private bool mIsAtkEnd = false;
    /// <summary>被ダメージ反応処理</summary>
    private bool mIsDamage = false;
    /// <summary>AIタイプ</summary>
    public ChrDefine.eEnemyAIType mAIType = ChrDefine.eEnemyAIType.Mob_AI_easy;
    /// <summary>カットイン設定</summary>
    public int mCutinIndex = -1;
    /// <summary>BOSS出現条件ID</summary>
    public string mBossAppearId = string.Empty;
    /// <summary>BOSSAI条件ID</summary>
    public string mBossConditionId = string.Empty;
    /// <summary>BossAI用 HP割合記憶</summary>
    public int mBossMemoryHitpoint = -1;
    /// <summary>チーム指定</summary>
    public int mTeamId = -1;
    /// <summary>タイプ: 0 ⇒プレイヤー / 1 ⇒エネミー</summary>
    public int mType = 0;
    /// <summary>体型: 0 ⇒中　/　1 ⇒大</summary>
    public int mBody = 0;
    /// <summary>現在のアニメーション</summary>
    public AnimBase mCurrentAnim = null;
    /// <summary>No Take-onアニメーション無し状態</summary>
    public int mAnmNoTakeon = -1;
    /// <summary>アニメスピード</summary>
    public float mAnimSpeed = 1.0f;
    /// <summary>アクティブスキルの描画速度</summary>
    public float mMotSpeed = 1.0f;
    /// <summary>アニメブレンドタイム</summary>
    public float mHokanTime = 0f;
    //つよつよステータスフラグ
    public uint mChrF;
    //アニメステート遷移変更フラグ
    public uint mAnmF;
    //アニメ遷移状態フラグ
    public uint mPrgF;
    //回避フラグ条件
    public uint mNotF;
    //回避フラグ条件2
    public uint mNo2F;
    //ダメージ受つよつよステータスフラグ
    public uint mDmgF;
    //今回のステートがフラグ条件を満たしているか
    public uint mEtcF;
    //今回のステートがフラグ条件2を満たしているか
    public uint mEt2F;
    //今回のユーザフラグ条件
    public uint mUsrF;
    //現在の状態管理フラグ
    public uint mStateF;
    //一フレーム前のステートフラグ記憶
    public uint mAnmFOld;
    /// <summary>
    /// Paired with mAnmFOld as the previous frame's values of the progress flags.
    /// </summary>
    public uint mPrgFOld;

    /// <summary>被ダメージしないデバッグ用</summary>
    public bool mDebugNoDamage = false;
    /// <summary>即死デバッグ用</summary>
    public bool mDebugDeath = false;
    /// <summary>討伐デバッグ用</summary>
    public bool mDebugAIOverwrite = false;
    /// <summary>討伐デバッグ用</summary>
    private ChrDefine.eEnemyAIType _debugAI;

    /// <summary>カメラ追従範囲</summary>
    public float mCameraRange = 8.0f;
    /// <summary>
    /// キャラクタの状態を管理する
    /// </summary>
    protected StatusController mStatus = null;
    /// <summary>
    /// オーラ
    /// </summary>
    AppParticleController mAura = null;
    /// <summary>
    /// Pending text effect request; NONE means nothing is queued.
    /// </summary>
    ChrDefine.eTextEft mReqTextEft = ChrDefine.eTextEft.NONE; // 要求中のエフェクトテキスト
    /// <summary>
    /// Records that the brow text effect has already fired once.
    /// </summary>
    bool mbFinishBrowTextEft = false; // 一度発動したブローのテキストエフェクト
    /// <summary>
    /// Pending hit sound request; NONE means nothing is queued.
    /// </summary>
    ChrDefine.eHitSE mReqHitSE = ChrDefine.eHitSE.NONE;

    /// <summary>スタートダッシュ時の速度倍率</summary>
    public readonly float mStartDashRate = 1.1f;
    #endregion

    /// <summary>
    /// キャラクタ用データ置き場プレハブ
    /// </summary>
    private GameObject mMiniStatusPrefab = null;

    /// <summary>最終的な移動速度</summary>
    public float FinalSpeed
    {
        // Weapon must be non-null here, because its AddSpeed is read without a check.
        get
        {
            // Sums base speed, the speed bonus, weapon speed and mask speed (0 with no mask), then
            // caps the total at CharacterMaxSpeed and raises it to at least CharacterMinSpeed. For
            // example, 20 + 2 + 1 + 0 = 23 with a max of 22 gives 22. Because Max is applied last,
            // the minimum wins if it exceeds the maximum.
            return Mathf.Max(
                Mathf.Min(
                    mSpeedMax + mAddSpeed + Weapon.AddSpeed + (Kamen != null ? Kamen.AddSpeed : 0),
                    SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("CharacterMaxSpeed")),
                SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("CharacterMinSpeed"));
        }
    }

    /// <summary>移動速度が上限を超えているか</summary>
    public bool isFinalOver
    {
        // Uses the same unclamped sum as FinalSpeed.
        get
        {
            // Reaching the maximum counts as over: a sum of exactly CharacterMaxSpeed returns
            // true.
            if (mSpeedMax + mAddSpeed + Weapon.AddSpeed + (Kamen != null ? Kamen.AddSpeed : 0)
                >= SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("CharacterMaxSpeed"))
                return true;

            // False whenever the unclamped sum stays below the cap.
            return false;
        }
    }

    /// <summary>表示用の移動速度</summary>
    public float RealSpeed { get { return Utility.Round(FinalSpeed / 3.33f, 2); } }

    /// <summary>最終的な押し出しの大きさ</summary>
    public float PushPower
    {
        // Mask push bonus counts only for GHOUL characters.
        get
        {
            // GHOUL with a mask adds three terms: base push power, the push bonus and the mask's
            // push bonus.
            if (RaceType == ChrDefine.eRace.GHOUL && Kamen != null)
                return mPushPower + mAddPushPower + Kamen.AddPushPower;

            // Every other case, including a GHOUL without a mask, uses only base push power plus
            // the bonus.
            return mPushPower + mAddPushPower;
        }
    }

    /// <summary>移動スピードの最大値（装備を含まず）</summary> 
    public float mSpeedMax { get { return cryptSpeedMax.Param; } set { cryptSpeedMax.Param = value; } }

    /// <summary>疲労度</summary>
    private float mFatigue { get { return cryptFatigue.Param; } set { cryptFatigue.Param = value; } }

    /// <summary>押し出しの大きさ</summary> 
    public float mPushPower { get { return cryptPushPower.Param; } set { cryptPushPower.Param = value; } }

    /// <summary>
    /// Wall attack reach: a base distance from battle parameters, scaled and offset by the wall
    /// bonuses, with a floor of 2.
    /// </summary>
    public float WallRange
    {
        get
        {
            // Normal base distance.
            float vResult = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallAttackAction_RangeDist");
            // Extension level 2 or higher switches to the extended distance parameter instead.
            if (mExtendLevel >= 2)
                vResult = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallAttackAction_ExtendRangeDist");
            // Rate applied only when nonzero. For example, a base of 5 and a rate of 0.2 give 6.
            if (mAddWallRangeRate != 0)
                vResult *= Mathf.Max(0, 1f + mAddWallRangeRate);
            // Flat bonus added after scaling: 6 plus 1 gives 7.
            if (mAddWallRange != 0)
                vResult += mAddWallRange;

            // Floor of 2, so negative bonuses or a zeroed rate never shrink the reach below 2.
            vResult = Mathf.Max(2f, vResult);

            // Returns the distance after all adjustments.
            return vResult;
        }
    }
    /// <summary>
    /// Wall jump reach, built from the character's own attack Range instead of a fixed distance.
    /// </summary>
    public float JumpWallRange
    {
        get
        {
            // This parameter is a rate, not a distance; it is multiplied by Range below.
            float vResult = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_Jump_RangeRate");
            // Extension level 2 or higher uses the extended rate.
            if (mExtendLevel >= 2)
                vResult = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_Jump_ExtendRangeRate");

            // For example, a rate of 0.5 with a Range of 6 gives 3.
            vResult *= Range;
            // Unlike WallRange, the scaling is applied unconditionally; a rate bonus of 0 leaves
            // the factor at 1. Continuing the example, a rate bonus of 0.2 and a flat bonus of 1
            // give 3 × 1.2 + 1 = 4.6.
            vResult = vResult * Mathf.Max(0, 1f + mAddWallRangeRate) + mAddWallRange;
            // Same floor of 2 as WallRange.
            vResult = Mathf.Max(2f, vResult);

            // Returns the jump distance after the floor.
            return vResult;
        }
    }

    /// <summary>
    /// Plain pass-through to mSPSkillKeepTurn.
    /// </summary>
    public int SPSkillKeepTurn
    {
        // Returns the stored count unchanged.
        get
        {
            return mSPSkillKeepTurn;
        }
        // Writes the value as given; this setter does no clamping.
        set
        {
            // Direct store into the private field.
            mSPSkillKeepTurn = value;
        }
    }
    /// <summary> リーダースキル</summary>
    public PassiveSkill mLeaderSkill { get { return _leaderSkill; } set { _leaderSkill = value; } }

    /// <summary> パッシブスキル</summary>
    public PassiveSkill mPassiveSkill { get { return _passiveSkill; } }

    /// <summary> 特殊スキル</summary>
    public SpecialSkill mSpecialSkill
    { 
        // Returns the stored special skill, which may be null.
        get { return _specialSkill; } 
        // Stores the assigned special skill, including null.
        set { _specialSkill = value; } 
    }
    /// <summary>
    /// A special skill counts as available only when all of the checks below pass.
    /// </summary>
    public bool isSpecialSkill
    {
        get
        {
            // No special skill assigned: unavailable.
            if (this.mSpecialSkill == null) return false;

            // Ghost mode always disables it.
            if (SystemBase<QuestManager>.Instance.isGhostMode) return false;

            // In story mode it stays locked while the current part ID is below the common
            // event_begin_chapter value; other game modes skip this check.
            if (SystemBase<QuestManager>.Instance.mGameMode == ChrDefine.eGameMode.STORY
                && SystemBase<QuestManager>.Instance.mQuestCheckTelegram.partid < MstDefinesGetter.GetCommon().event_begin_chapter
                ) return false;

            // Reached only when every check above has passed.
            return true;
        }
    }

    /// <summary>デバッグ用AIタイプ</summary>
    public ChrDefine.eEnemyAIType mDebugAIType
    {
        // Returns whatever the setter last accepted.
        get
        {
            // Holds the enum default until a value is accepted.
            return _debugAI;
        }
        // Keeps bosses on boss AI types and others on mob AI types. This relies on every mob value
        // sorting below Boss_AI_easy.
        set
        {
            // Boss status comes from mEnemyType through IsBoss.
            if (IsBoss)
            {
                // For a boss, a stored Mob_AI_easy is first promoted to Boss_AI_easy, even when
                // the new value is then rejected.
                if (_debugAI == ChrDefine.eEnemyAIType.Mob_AI_easy)
                    _debugAI = ChrDefine.eEnemyAIType.Boss_AI_easy;
                // Bosses accept only values at or above Boss_AI_easy.
                if (value >= ChrDefine.eEnemyAIType.Boss_AI_easy)
                    _debugAI = value;
            }
            else if (value < ChrDefine.eEnemyAIType.Boss_AI_easy)
            {
                // Non-boss characters accept only values below Boss_AI_easy; any other value is
                // ignored, leaving the previous setting.
                _debugAI = value;
            }
        }
    }

    /// <summary>
    /// Forces the active skill to be used; does nothing when no active skill is set.
    /// </summary>
    public void ReqForcePlaySkill()
    {
        // Without an active skill neither the flag nor the counter is touched.
        if (this.mActiveSkill != null)
        {
            // Flags the active skill for use.
            this.mIsUseSPSkill = true;
            // Resets the status counter to 0; mStatus must already be set, since it is
            // dereferenced without a check.
            this.mStatus.SkillCount = 0;
        }
    }

    /// <summary>
    /// Empties the list of buffs cleared on first hit so a new sequence starts with none.
    /// </summary>
    public void resetFirstHitFinishBuffList()
    {
        // Removes all entries; the list object itself is kept.
        firstHitFinishBuffList.Clear();
    }
}

/// <summary>
/// キャラクタの情報を保持するMonoBehaviour
/// </summary>
public partial class AppCharacter : MonoBehaviour
{

    /// <summary>
    /// ステータスを管理するクラスの参照を取得
    /// </summary>
    /// <returns></returns>
    public StatusController Status
    {
        // Returns the StatusController, which is null until assigned.
        get { return mStatus; }
        // Assigned from outside; ReqForcePlaySkill needs it to be set.
        set { this.mStatus = value; }
    }
    /// <summary>
    /// エフェクトを返す
    /// </summary>
    public AppParticleController Aura
    {
        // Read-only; mAura cannot be replaced through this property.
        get { return mAura; }
    }

    /// <summary>HPサークル</summary>
    public HPCircleControl HPCircle { get; set; }

    /// <summary>種族（グールの場合は眼の種類と位置補正も設定）</summary>
    public ChrDefine.eRace RaceType
    {
        // Returns the stored race.
        get
        {
            // Reading mRace directly gives the same value, but writing it directly skips the eye
            // setup in the setter.
            return mRace;
        }
        // Stores the race; only GHOUL also sets up eye type and eye offset.
        set
        {
            // Assigned before the GHOUL check, so the race is stored for every value.
            mRace = value;
            // Other races leave mEyeType and mEyeOffset unchanged.
            if (mRace == ChrDefine.eRace.GHOUL)
            {
                // Reads five characters starting at index 4, so mCardID must be at least nine
                // characters long when the race becomes GHOUL.
                string vChrKey = mCardID.Substring(4, 5);
                // Chooses the eye type from this five-character key.
                switch (vChrKey)
                {
                    // These two keys give a one-eyed left type.
                    case "KANEK":
                    // Shares the left-eye result above.
                    case "KURON":
                        // Left one-eyed type.
                        mEyeType = ChrDefine.eEyeType.ONE_EYED_LEFT;
                        // Ends the left-eye case.
                        break;
                    // These two keys give a one-eyed right type.
                    case "ETO--":
                    // Shares the right-eye result above.
                    case "SHIRO":
                        // Right one-eyed type.
                        mEyeType = ChrDefine.eEyeType.ONE_EYED_RIGHT;
                        // Ends the right-eye case.
                        break;
                    // Any other key falls back to both eyes.
                    default:
                        // Both-eyes type.
                        mEyeType = ChrDefine.eEyeType.BOTH_EYES;
                        // Ends the default case.
                        break;
                }

                // Eye offset is chosen by model type independently of the card key.
                switch (mModelType)
                {
                    // Zero offset for this model.
                    case "ghoul_1000":
                        // No shift.
                        mEyeOffset = Vector3.zero;
                        // Ends this model case.
                        break;
                    // This model shifts the eye 0.02 along negative X.
                    case "ghoul_1001":
                        // Shift of 0.02.
                        mEyeOffset = new Vector3(-0.02f, 0f, 0f);
                        // Ends this model case.
                        break;
                    // This model shifts the eye 0.005 along negative X.
                    case "ghoul_1002":
                        // Shift of 0.005.
                        mEyeOffset = new Vector3(-0.005f, 0f, 0f);
                        // Ends this model case.
                        break;
                    // Any other model gets no shift.
                    default:
                        // Zero offset.
                        mEyeOffset = Vector3.zero;
                        // Ends the default case.
                        break;
                }
            }
        }
    }

    /// <summary>装備可能か</summary>
    public bool isEquipable
    {
        // Evaluated on each read from RaceType and mQsBase.
        get
        {
            // HUMAN, or a HYBRID with HUMAN_BASE, may equip.
            if (RaceType == ChrDefine.eRace.HUMAN || (RaceType == ChrDefine.eRace.HYBRID && mQsBase == ChrDefine.eQsBase.HUMAN_BASE))
                return true;

            // Every other race or base returns false.
            return false;
        }
    }

    /// <summary>攻撃タイプ（強制変更があればそちらを優先）</summary>
    public ChrDefine.eAtkType AttackType
    {
        // The forced type wins over the stored one.
        get
        {
            // Starts from the stored type.
            ChrDefine.eAtkType vType = mAttackType;
            // NONE means no override is active.
            if (mChangeAttackType != ChrDefine.eAtkType.NONE)
                vType = mChangeAttackType;

            // Returns either the override or the stored type.
            return vType;
        }
        // Writes mAttackType only, so reads still return mChangeAttackType while it is not NONE.
        set
        {
            // Stores the base type.
            mAttackType = value;
        }
    }

    /// <summary>攻撃属性（強制変更があれば変更後のタイプから決定）</summary>
    public ChrDefine.eAtkProperty AttackProperty
    {
        // Stored property unless an override is active, in which case it is derived from the
        // override type.
        get
        {
            // Returned unchanged when there is no override.
            ChrDefine.eAtkProperty vProperty = mAttackProperty;
            // Only an override type other than NONE changes the result.
            if (mChangeAttackType != ChrDefine.eAtkType.NONE)
            {
                // Maps the override type to a property.
                switch (mChangeAttackType)
                {
                    // SHOOT gives SHOT.
                    case ChrDefine.eAtkType.SHOOT:
                        // SHOT property.
                        vProperty = ChrDefine.eAtkProperty.SHOT;
                        // Ends the SHOOT case.
                        break;
                    // RANGE and PIERCE both give SLASH.
                    case ChrDefine.eAtkType.RANGE:
                        // SLASH property.
                        vProperty = ChrDefine.eAtkProperty.SLASH;
                        // Ends the RANGE case.
                        break;
                    // PIERCE also gives SLASH.
                    case ChrDefine.eAtkType.PIERCE:
                        // SLASH property.
                        vProperty = ChrDefine.eAtkProperty.SLASH;
                        // Ends the PIERCE case.
                        break;
                    // REFLECT gives KNIFE.
                    case ChrDefine.eAtkType.REFLECT:
                        // KNIFE property.
                        vProperty = ChrDefine.eAtkProperty.KNIFE;
                        // Ends the REFLECT case.
                        break;
                    // Every other override type chooses between BROW and BITE.
                    default:
                        {
                            // Defaults to BITE unless set below.
                            bool vIsBrow = false;
                            // Holds the weapon name with its prefix removed.
                            string vWeaponNo = string.Empty;
                            // Only GHOUL characters look at the loaded weapon.
                            if (RaceType == ChrDefine.eRace.GHOUL)
                            {
                                // Weapon must be non-null. An empty name keeps BITE.
                                if (!string.IsNullOrEmpty(Weapon.mLoadWeaponName))
                                {
                                    // Removes the "kagune_" text from the name.
                                    vWeaponNo = Weapon.mLoadWeaponName.Replace("kagune_", string.Empty);
                                    // Parses the four characters at index 3 as an integer, so the
                                    // stripped name needs digits at positions 3 to 6. For example,
                                    // "kagune_abc0001" becomes "abc0001", which gives 1 and so
                                    // BROW.
                                    if (int.Parse(vWeaponNo.Substring(3, 4)) == 1)
                                        vIsBrow = true;
                                }
                            }
                            else
                            {
                                // Non-GHOUL races always get BROW.
                                vIsBrow = true;
                            }

                            // The flag decides between the two properties.
                            if (vIsBrow)
                                vProperty = ChrDefine.eAtkProperty.BROW;
                            else
                                vProperty = ChrDefine.eAtkProperty.BITE;
                        }
                        // Ends the default case.
                        break;
                }
            }
            // Returns the stored or derived property.
            return vProperty;
        }
        // Writes only the stored property; an active override still decides what the getter
        // returns.
        set
        {
            // Stores the base property.
            mAttackProperty = value;
        }
    }

    // 射程
    public float Range
    {
        // Range for the current attack type, including override, range bonus and mask bonus.
        get
        {
            // Adds the enum level, the integer bonus and the mask's range bonus, then casts back
            // to eRangeLevel. For example, level value 2 plus bonus 1 looks up level 3.
            return ChrDefine.GetRange(
                AttackType,
                (ChrDefine.eRangeLevel)(mRangeLevel + mAddRange + (Kamen != null ? Kamen.AddAttackRange : 0)));
        }
    }

    // イズミ限定支援射程　射程ではない！
    public float AssistRange
    {
        // Same lookup as Range, but starting from mAssistRangeLevel and adding the mask's assist
        // bonus instead.
        get { return ChrDefine.GetRange(
            AttackType,
            (ChrDefine.eRangeLevel)(mAssistRangeLevel + mAddRange + (Kamen != null ? Kamen.AddAssistRange : 0))); }
    }

    //	武器
    public CharacterWeapon Weapon
    {
        // Many getters dereference this result without a check, so the chosen slot must be filled.
        get
        {
            // グールベースのハイブリッドならサブ武器を返す
            if (RaceType == ChrDefine.eRace.HYBRID)
            {
                // HYBRID with any base other than GHOUL_BASE uses the primary weapon.
                if (mQsBase == ChrDefine.eQsBase.GHOUL_BASE)
                    return mSubWeapon;
                else return mWeapon;
            }
            // Non-HYBRID races always use the primary weapon.
            return mWeapon;
        }
    }
    /// <summary>
    /// Primary slot, regardless of race.
    /// </summary>
    public CharacterWeapon MainWeapon { get { return mWeapon; } }
    /// <summary>
    /// Secondary slot, regardless of race.
    /// </summary>
    public CharacterWeapon SubWeapon { get { return mSubWeapon; } }

    // 仮面
    public CharacterKamen Kamen { get { return mKamen; } }
    /// <summary>
    /// 赤目眼球エフェクト
    /// </summary>
    /// <returns></returns>
    string RedEyesEffectName
    {
        // Inserts the integer values of mEyeType and mSex into a fixed pattern. For example, 2 and
        // 1 give "eff_cm_5022_01".
        get { return string.Format("eff_cm_502{0}_0{1}", (int)mEyeType, (int)mSex); }
    }

    //味方か敵かを返す
    public string HostileTag
    {
        // Maps this object's tag to the opposing side's tag.
        get
        {
            // Players face Enemys.
            if (this.tag == "Players")
            {
                // Opposing tag for a player.
                return "Enemys";
            }
            else if (this.tag == "Enemys")
            {
                // Opposing tag for an enemy.
                return "Players";
            }
            // Any other tag returns an empty string.
            return string.Empty;
        }
    }

    //倍率
    public float CharaScale
    {
        // Setting applies the scale uniformly on all three axes.
        set
        {
            // Stored first so the getter returns it.
            mScale = value;
            // A setting of 1.5 gives localScale (1.5, 1.5, 1.5).
            base.transform.localScale = new Vector3(mScale, mScale, mScale);
        }
        // Returns the stored value, not the transform's scale, so changes made directly on the
        // transform are not reflected.
        get
        {
            // Last value set, 1.0 by default.
            return mScale;
        }
    }

    /// <summary>
    /// Marker state and text position slots; EffectTextDispUsePos has five entries.
    /// </summary>
    private eChrMarker mCurrentChrMarker;
    public AppParticleController mMarker = null;//ターゲットマーカー
    public eElementAtkInfo IsElementAttackNavi;
    /// <summary>
    /// Five slots, all false at start.
    /// </summary>
    public bool[] EffectTextDispUsePos = new bool[5];

    /// <summary>
    /// Per-character battle counters, starting at 0.
    /// </summary>
    public int mBiteCount;
    public int mKillGhoulCount;
    public int mKillHumanCount;

    /// <summary>
    /// Each character gets its own ActionFlowManage instance when it is created.
    /// </summary>
    private ActionFlowManage mActionFlow = new ActionFlowManage();
    public WallDash mWallDash;

    /// <summary>
    /// Readonly, so these can be set only in the instance constructor.
    /// </summary>
    private readonly float MaxDashDist;
    private readonly float MinDashDist;
    private readonly float MarginDashDist;
    /// <summary>
    /// Set both at declaration and in the constructor, to the same value.
    /// </summary>
    float WALL_ERROR_TIME = 1.0f;
    public bool bWallEndOk;

    /// <summary>
    /// Shared by all characters and filled once by the static constructor.
    /// </summary>
    private static Dictionary<AnimBase.eANIMNO, AnimBase.eANIMNO> mDamageDic;
    

    /// <summary>
    /// Fixes the dash distance limits for every instance at construction time.
    /// </summary>
    public AppCharacter()
    {
        // Maximum dash distance of 8.
        MaxDashDist = 8f;
        // Minimum dash distance of 2.5.
        MinDashDist = 2.5f;
        // Margin of 1.
        MarginDashDist = 1f;
        // Repeats the field initializer's value.
        WALL_ERROR_TIME = 1.0f;
    }

    /// <summary>
    /// Runs once before the type is first used, and fills the damage animation map.
    /// </summary>
    static AppCharacter()
    {
        // The map is created here, so it exists before any instance reads it.
        mDamageDic = new Dictionary<AnimBase.eANIMNO, AnimBase.eANIMNO>();
        // Maps each front damage animation to its back-damage counterpart. Each key is added once;
        // a repeated Add with the same key would throw.
        mDamageDic.Add(AnimBase.eANIMNO.DAMAGE_LOW_W, AnimBase.eANIMNO.BACK_DAMAGE_LOW_W);
        // High W variant.
        mDamageDic.Add(AnimBase.eANIMNO.DAMAGE_HIGH_W, AnimBase.eANIMNO.BACK_DAMAGE_HIGH_W);
        // Low BUTT variant.
        mDamageDic.Add(AnimBase.eANIMNO.DAMAGE_LOW_BUTT, AnimBase.eANIMNO.BACK_DAMAGE_LOW_BUTT);
        // High BUTT variant.
        mDamageDic.Add(AnimBase.eANIMNO.DAMAGE_HIGH_BUTT, AnimBase.eANIMNO.BACK_DAMAGE_HIGH_BUTT);
    }

    /// <summary>
    /// Auto-property with no logic, 0 by default.
    /// </summary>
    public int mChrIndexID { get; set; }

    /// <summary>
    /// Any of the three boss kinds, including MID_BOSS; the debug AI setter uses this check.
    /// </summary>
    public bool IsBoss { get { return mEnemyType == ChrDefine.eEnemyType.BOSS || mEnemyType == ChrDefine.eEnemyType.LASTBOSS || mEnemyType == ChrDefine.eEnemyType.MID_BOSS; } }
    /// <summary>
    /// BOSS or LASTBOSS, excluding MID_BOSS.
    /// </summary>
    public bool IsMainBoss { get { return mEnemyType == ChrDefine.eEnemyType.BOSS || mEnemyType == ChrDefine.eEnemyType.LASTBOSS; } }
    /// <summary>
    /// Middle boss only.
    /// </summary>
    public bool IsMidBoss { get { return mEnemyType == ChrDefine.eEnemyType.MID_BOSS; } }
    /// <summary>
    /// BOSS only.
    /// </summary>
    public bool IsNormalBoss { get { return mEnemyType == ChrDefine.eEnemyType.BOSS; } }
    /// <summary>
    /// LASTBOSS only.
    /// </summary>
    public bool IsLastBoss { get { return mEnemyType == ChrDefine.eEnemyType.LASTBOSS; } }

    /// <summary>
    /// Tests the AI type, not the enemy type, so a character can be a boss without boss AI and the
    /// reverse.
    /// </summary>
    public bool IsBossAI { get { return mAIType == ChrDefine.eEnemyAIType.Boss_AI_easy || mAIType == ChrDefine.eEnemyAIType.Boss_AI_nomal || mAIType == ChrDefine.eEnemyAIType.Boss_AI_hard; } }

    /// <summary>
    /// Read-only view of the current target data.
    /// </summary>
    public BattleSystem.TargetInfo CurrentTargetInfo
    {
        // Returns the stored target info.
        get { return mCurrentTargetInfo; }
    }

    /// <summary>
    /// Shader references; the code here does not assign them.
    /// </summary>
    private Shader mBaseShader;
    private Shader mTransShader;
    private Shader mSubBaseShader;
    private Shader mSubTransShader;
    /// <summary>
    /// Buff list refresh flag, false at start.
    /// </summary>
    private bool isRefreshBuffList = false;

    //-----------------
    // Functions
    //-----------------

    /// <summary> 攻撃力の初期値 </summary>
    public float AttackOrigin
    {
        // Returns the initial attack, 250 by default.
        get { return mAttackOrigin; }
        // Changes only the recorded initial value; mAttack is not touched.
        set { mAttackOrigin = value; }
    }

    /// <summary> 防御力の初期値</summary>
    public float DefenceOrigin { get { return mDefenceOrigin; } }

    /// <summary> 射程レベル </summary>
    public ChrDefine.eRangeLevel RangeOrigin
    {
        // Returns the stored level.
        get { return mRangeLevelOrigin; }
        // Writes the stored level only; mRangeLevel, which Range reads, is left unchanged.
        set { mRangeLevelOrigin = value; }
    }
}
