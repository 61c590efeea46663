/*
 * Declares the battle controller singleton's shared state: step enums for the game, main, enemy
 * and other flows, character lists, gauge gain settings, reward and combo counters, result flag
 * words and small work structs. Callers request a flow change by writing a requested step rather
 * than the current one. ReqSkillQue and RequestCommonActironQue queue work and set mMainStepOrder,
 * while mMainStep itself is left unchanged. Gauge gain settings are loaded by initRCGainParam into
 * a five-slot array that RCGParam and the rate properties read, so that call must come first for
 * those reads to see table values instead of defaults.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DeviceKit;
using CallbackDefs;
using Elements;

/// <summary>
/// Serializable record of a character, an attack position and a small-attack flag; all three fields
/// are private and the class exposes no accessors.
/// </summary>
[Serializable]
public class UnderAttackInfo
{
	AppCharacter mChr;
	Vector3 mAtkPos = Vector3.zero;
	bool mSmallAtk;
}

/// <summary>
/// Holds a selection flag, start and end positions, a defending character and an effect object for
/// a pair support; like UnderAttackInfo, every field is private.
/// </summary>
public class PairSupportInfo
{
	bool mSelected;
	Vector3 mStartPos;
	Vector3 mEndPos;
	AppCharacter mDefChar;
	AppParticleController mEffObj;
}

//------------------------------------------------------------------------------
//  道選択肢防止用のカメラ補正で使用するワーク
//------------------------------------------------------------------------------
public class CorrectPathWorkBK
{
	/// <summary>
	/// Same field set as BattleSystem.CorrectPathWork, but the two are distinct types, so a value
	/// of one cannot be assigned to a variable of the other.
	/// </summary>
	public bool isCorrect;
	public bool isBadCamera;
	public Vector3 plPos;
	public Vector3 camPos;
	public Vector3 camTarget;
	public byte rayHitCWall;
	public GameObject cWallObj;
	public Transform rayHitPath;
	public Vector3 newCamPos;
}

public partial class BattleSystem : SystemBase<BattleSystem>
{
	public const float RAY_LENGTH = 5000f;
	private const float mTurnWaitTime = 2.5f;
	public const int NaviMax = 2;
	public const int BreakNaviMax = 1;
	private const float ENEMY_AI_ALLHIT_INTERVAL = 2f;

	/// <summary>
	/// Each flow keeps a current step, a requested (Order) step and a timer; the game and main
	/// steps start at UNKNOWN (-1), below ENTER (0).
	/// </summary>
	private eGSTEP mGameStep = eGSTEP.UNKNOWN;
	private eGSTEP mGameStepOrder = eGSTEP.UNKNOWN;
	private float mGameStepTime;
	private eMSTEP mMainStep = eMSTEP.UNKNOWN;
	private eMSTEP mMainStepOrder = eMSTEP.UNKNOWN;
	private int mMainStepSub;
	private float mMainStepTime;
	private AttackMenusetting_Getter mCutinWait;
	public AppCharacter TurnStartChr;
	/// <summary>
	/// mPlList1 and mAlivePlList1 are handed out by reference through PlList1 and AlivePlList1, so
	/// callers can change their contents directly.
	/// </summary>
	private List<AppCharacter> mPlList1 = new List<AppCharacter>();
	private GameObject mPlChr1;
	private AppCharacter mPlChr1_Ctrl;
	private AppCharacter mPlChr2_Ctrl;
	public int mPlChr1Index;
	public string mPlChr1Name = string.Empty;
	/// <summary>
	/// SerializeField makes Unity serialize this private list, so it shows in the Inspector while
	/// the battle runs.
	/// </summary>
	[SerializeField]
	private List<AppCharacter> mAlivePlList1 = new List<AppCharacter>();
	public int mAlivePlayerNum;
	private List<AppCharacter> mSupportList = new List<AppCharacter>();
	private List<StageGimmick> mGimmickList = new List<StageGimmick>();
	private List<AppCharacter> mEmList = new List<AppCharacter>();
	private List<KillEnemyData> mKillEmDataList = new List<KillEnemyData>();
	private List<GameObject> mDropItemList = new List<GameObject>();
	[SerializeField]
	private List<AppCharacter> mAttackOrderList = new List<AppCharacter>();
	private AppCharacter mBossChr;
	private bool mFirstEnemyAttack;
	private AppCharacter mCurrentAtkEnemy;
	private AppCharacter mAtkEnemyTargetPl;
	private eEnemyAction mAtkEnemyAction;
	public List<AppCharacter> mAtkEnemyList = new List<AppCharacter>();
	private List<AppCharacter> mNotAtkEnemyList = new List<AppCharacter>();
	public int mAtkEnemyCount;
	public int mCutinIndexNum;
	[SerializeField]
	public AITarget mTargetPoint;
	private eEASTEP mEnemyAtkStep;
	private eEASTEP mEnemyAtkStepOrder;
	private float mEnemyAtkStepTime;
	/// <summary>
	/// FIFO of skill requests filled by ReqSkillQue; each entry carries only the requesting
	/// character.
	/// </summary>
	private Queue<SkillQue> mReqSkillQue = new Queue<SkillQue>();
	private AppCharacter mCurrentSkillChr;
	/// <summary>
	/// FIFO of common actions filled by both RequestCommonActironQue overloads; an entry carries
	/// either a target or a vector, and the other stays at its default.
	/// </summary>
	private Queue<CommonActionQue> mRequestCommonActionQue = new Queue<CommonActionQue>();
	/// <summary>
	/// These defaults of 1 stay in effect until initRCGainParam overwrites them from the battle
	/// parameter table.
	/// </summary>
	private int mFrameOneLevelValue = 1;
	private float mInvGainRate = 1f;
	private float mGhlGainRate = 1f;
	private float mFinishGainRate = 1f;
	/// <summary>
	/// Five gain settings, one per RCParamName key 0 to 4; initRCGainParam fills them and RCGParam
	/// reads them.
	/// </summary>
	private RCGData[] mRCGainParams = new RCGData[5];
	/// <summary>
	/// Maps a slot index to the name used in parameter keys. Its keys are exactly 0 through 4,
	/// matching the loop in initRCGainParam, so every lookup there finds a name.
	/// </summary>
	private static Dictionary<int, string> RCParamName = new Dictionary<int, string>
	{
		{ 4, "Fight" },
		{ 2, "Penetration" },
		{ 0, "Shooting" },
		{ 3, "Reflection" },
		{ 1, "Range" },
	};
	public bool mForceSkillOk;
	public bool mDebugLose;
	public bool mDebugWin;
	public bool mDebugZakoAllKill;
	public bool mDebugEndlessMyTurn;
	public bool mDebugNoDeath;
	public bool mDebugNextTurn;
	public bool mDebugNoEnemyTurn;
	public bool mDebugFullCare;
	public bool mDebugDying;
	public bool mAlwaysNaviline;
	public bool mDebugStonePointZero;
	public bool mDebugContinueIdClash;
	public bool mDebugHellMode;
	public bool mDebugBoxNeverBroken;
	public bool mDebugBoxAllClash;
	public bool mDebugGotoResult;
	private bool mIsMoveSkillAction;
	public bool isSelectUIMode;
	public AppCharacter mSelectUICharacter;
	public bool isSetupBuffMode;
	/// <summary>
	/// CancelRadius switches on this mode: NearView gives mNearCancelRadius (1.5), and any other
	/// mode gives mCancelRadius (3.5).
	/// </summary>
	private UpCamera.eCameraMode mbGodsEyeViewMode = UpCamera.eCameraMode.QuarterView;
	private bool mbCameraLockMode;
	public bool mbAutoMode;
	private bool mbOldAutoMode;
	private float mAutoModeBeginTimer;
	private Vector3 mAutoShotDir = Vector3.zero;
	private float AUTOMODE_START_TIME = 2f;
	private bool mAutoSkillSetup;
	private AppCharacter mAutoSkillChr;
	public bool mbAutoModeRelease;
	public bool isAutomodeEnable = true;
	public eTactics mTacticsType;
	/// <summary>
	/// Applied only while mbAutoMode is set; see PlayBoostRate and DeltaTime.
	/// </summary>
	private float mPlayBoostRate = 1f;
	private float mCancelRadius = 3.5f;
	private float mNearCancelRadius = 1.5f;
	private float mCancelRadiusScr = 50f;
	private bool mIsTouchStart;
	private Vector3 m3DivClickDir = new Vector3();
	private bool mbDragResetCheck;
	private int mCameraDelay;
	private bool mbPlayerTouch;
	private bool mbFirstTouch;
	private bool mbTouchEnemy;
	private bool mIsFirstAttackEnd;
	public float mFirstAttackRate = 1.5f;
	private int mPlTurnNum;
	/// <summary>
	/// The pair support indices start at -1, outside any valid list index.
	/// </summary>
	private List<int> mPairSupportIndexList = new List<int>();
	private int mPairSupportIndex = -1;
	private List<float> mPairSupportSkillRateList = new List<float>();
	private int mPairSupportSkillRateIndex = -1;
	/// <summary>
	/// mNaviLine is sized from NaviLineNum, so it holds a single line object.
	/// </summary>
	private static readonly int NaviLineNum = 1;
	private GameObject[] mNaviLine = new GameObject[NaviLineNum];
	private GameObject mBreakNaviLine;
	private AppParticleController mPlMarker;
	private static readonly string StageObjPath = "Quest/Fieldbox/Bgbox/Stage";
	private List<Vector3> mInputQueueList = new List<Vector3>();
	public BackAttackController mBackAtkControl;
	private bool mIsGimmickAction;
	public GameObject mLastHitGimmick;
	public int WaveBattleElapsedTurn;
	public int WaveBattleCondTurn;
	public int WaveContinueNum;
	public bool isWinningRun;
	private Queue<TargetInfo> mReqTargetInfo = new Queue<TargetInfo>();
	private IActionTelop mControllerTelop;
	public static SimpleFader mFader;
	private bool mIsFlickSE;
	private static int mCalcWallCorrectTime = 3;
	public static readonly float FinishSlowTime = 1f;
	public static readonly float BackAtkSlowTime = 1.5f;
	public static readonly int FinishSlowTimeRateBase = 3;
	public static readonly float FinishSlowTimeMin = 0.5f;
	private bool mIsPlayerAtk;
	private bool mIsSkillDialogActive;
	private bool mIsRegene;
	private BreakParamSaveData mBreakSaveData = new BreakParamSaveData();
	private PlayLogSaveData mPlayLogSaveData = new PlayLogSaveData();
	private BreakParamSaveData mSyncParamData = new BreakParamSaveData();
	private bool mIsSync;
	/// <summary>
	/// UnityEngine.Random.Range with int bounds excludes the upper bound, so the starting seed is 0
	/// to 79; ShootRandomSeed can overwrite it.
	/// </summary>
	private int mShootRandomSeed = UnityEngine.Random.Range(0, 80);
	private NEXT_BLOCK_TAKEOVER_DATA mNextBlockTakeoverData;
	private eNBSTEP mNextBlockStep;
	private eNBSTEP mNextBlockStepOrder;
	private float mNextBlockStepTime;
	private eGWSTEP mGetWaitStep;
	private eGWSTEP mGetWaitStepOrder;
	private float mGetWaitStepTime;
	private AppCharacter mFirstHitChr;
	private AppCharacter mLastDamageEnemy;
	[SerializeField]
	private PassiveSkill mLeaderSkill;
	[SerializeField]
	private PassiveSkill mFriendSkill;
	public AppCharacter mLeaderCharacter;
	public AppCharacter mFriendCharacter;
	private string mBreakShotName = string.Empty;
	private string mBreakShotText = string.Empty;
	private int mGetMoney;
	private int mGetTreasureGold;
	private int mGetTreasureSilver;
	private int mGetTreasureBronze;
	private int mAddGetTreasureGold;
	private int mAddGetTreasureSilver;
	private int mAddGetTreasureBronze;
	private int mAddGetMoney;
	/// <summary>
	/// Combo count and damage are kept in Utility.CryptInt wrappers and reach callers through their
	/// Param via ComboCount and ComboDamage.
	/// </summary>
	private Utility.CryptInt cryptComboCount = new Utility.CryptInt(0);
	private Utility.CryptInt cryptComboDamage = new Utility.CryptInt(0);
	/// <summary>
	/// Starts with an empty function and no object, so DoAddComboCB returns early until
	/// SetAddComboCB installs an object and a callback.
	/// </summary>
	private CallBack mOnAddComboCB = new CallBack { mFunc = () => { } };
	private int mEnemyDamageCount;
	private int mKillEnemyOfTurn;
	/// <summary>
	/// Three independent uint flag words for clear, failed and retire; each is changed only through
	/// the Utility flag helpers in the methods at the end of the class.
	/// </summary>
	private uint mClearF;
	private uint mFailedF;
	private uint mRetireF;
	private int mFriendlyCombo;
	private bool mAllReflectMode;
	public bool mForceAllReflect;
	public float ShotReadyTime = 0.2f;
	public float ShotTypeOutDeg = 108f;
	public float ShotTypeInDeg = 36f;
	public float ShotTypeJumpDeg = 180f;
	public Vector3 WallAuraShotParam = new Vector3(0.5f, 1.6f, 0.12f);
	public Vector3 WallAuraQuinqueShotParam = new Vector3(0.5f, 1.6f, 0.12f);
	public float WallDashLoopBeginHeight = 3.5f;
	public float GhoulAssistTime1 = 0.3f;
	public float GhoulAssistTime2 = 0.3f;
	public Dictionary<string, ChrIconControlBase> IconControlBaseList = new Dictionary<string, ChrIconControlBase>();
	public Dictionary<string, ChrIconControl> IconControlList = new Dictionary<string, ChrIconControl>();
	public bool ReqPauseOn;
	public bool ReqPauseOff;
	private bool mPause;
	/// <summary>
	/// Registered step change records for the main flow, each typed on eMSTEP.
	/// </summary>
	private List<StepChangeCaller<eMSTEP>> mMainStepCaller = new List<StepChangeCaller<eMSTEP>>();
	public bool ForceFixCamera;
	private bool mOptionFixCamera;
	private bool mOptionDrawEffect;
	private Texture[] mKaguneTexture = new Texture[8];
	private Texture[] mNaviTexture = new Texture[6];
	public int MouseButtonInfo;
	public bool syncCommunicationCheck;
	public bool syncCommunicationSet;
	public Vector3 DragDir;
	public bool CheckFlg;
	public bool CheckStart;
	public bool syncShotFlg;
	private readonly float ZakoEasy_ElemRate = 0.25f;
	private readonly float ZakoEasy_WallActRate = 0.5f;
	private readonly float ZakoFool_FindPathRate = 0.5f;
	/// <summary>
	/// Holds one HitSlowData per eHitSlowList member before NUM_MAX, 18 entries in all. The Wing,
	/// Range, Pierce, Reflect and Knock assist entries and Reflect_WallThrow are all zeros.
	/// Range_WallAttack is the only entry with a nonzero first value.
	/// </summary>
	private Dictionary<eHitSlowList, HitSlowData> mHitSlowList = new Dictionary<eHitSlowList, HitSlowData>
	{
		{ eHitSlowList.Wing_Attack01, new HitSlowData(0f, 0.3f, 0.5f) },
		{ eHitSlowList.Wing_Attack02, new HitSlowData(0f, 0.3f, 0.5f) },
		{ eHitSlowList.Wing_Attack03, new HitSlowData(0f, 0.3f, 0.5f) },
		{ eHitSlowList.Wing_Assist, new HitSlowData(0f, 0f, 0f) },
		{ eHitSlowList.Wing_JumpAttack, new HitSlowData(0f, 0.3f, 0.5f) },
		{ eHitSlowList.Range_Attack, new HitSlowData(0f, 0.4f, 0.5f) },
		{ eHitSlowList.Range_Assist, new HitSlowData(0f, 0f, 0f) },
		{ eHitSlowList.Range_WallAttack, new HitSlowData(0.202f, 0.8f, 0.015f) },
		{ eHitSlowList.Pierce_Attack, new HitSlowData(0f, 0.3f, 0.5f) },
		{ eHitSlowList.Pierce_Assist, new HitSlowData(0f, 0f, 0f) },
		{ eHitSlowList.Pierce_WallAttack, new HitSlowData(0f, 0.8f, 0.1f) },
		{ eHitSlowList.Reflect_Attack, new HitSlowData(0f, 0.2f, 0.4f) },
		{ eHitSlowList.Reflect_Assist, new HitSlowData(0f, 0f, 0f) },
		{ eHitSlowList.Reflect_WallThrow, new HitSlowData(0f, 0f, 0f) },
		{ eHitSlowList.Knock_Attack, new HitSlowData(0f, 0.2f, 0.4f) },
		{ eHitSlowList.Knock_Assist, new HitSlowData(0f, 0f, 0f) },
		{ eHitSlowList.Ghoul_Assist, new HitSlowData(0f, 0.5f, 0f) },
		{ eHitSlowList.Investigator_Assist, new HitSlowData(0f, 0.2f, 0f) },
	};
	private float mHitSlowTime;
	private float mHitSlowDelay = -1f;
	private float mHitSlowOrder;
	private float mHitSlow = 1f;
	/// <summary>
	/// mBA, mEA and mRA use the parameterless struct constructor, which bypasses
	/// BossAppearParam(type) and RivalAppearParam(type). So rotX, dist and special start at their
	/// zero defaults, not at the random or None values those constructors set.
	/// </summary>
	public BossAppearParam mBA = new BossAppearParam();
	private AppCharacter sceneBoss;
	public EnemyAppearParam mEA = new EnemyAppearParam();
	public RivalAppearParam mRA = new RivalAppearParam();
	private GameObject mQuestMainMenu;
	private GameObject mBattleUICharaOffset;
	private GameObject mSelectEftObj;

	public struct SkillQue
	{
		public AppCharacter mChr;
	}

	/// <summary>
	/// mVector is set only by the Vector3 overload of RequestCommonActironQue, and mTarget only by
	/// the other overload.
	/// </summary>
	public struct CommonActionQue
	{
		public AppCharacter mChr;
		public BattleSystem.eCommonActType mActionType;
		public float mFloatValue;
		public Vector3 mVector;
		public AppCharacter mTarget;
	}

	/// <summary>
	/// Same layout as the top-level CorrectPathWorkBK, nested here under BattleSystem.
	/// </summary>
	public class CorrectPathWork
	{
		public bool isCorrect;
		public bool isBadCamera;
		public Vector3 plPos;
		public Vector3 camPos;
		public Vector3 camTarget;
		public byte rayHitCWall;
		public GameObject cWallObj;
		public Transform rayHitPath;
		public Vector3 newCamPos;
	}

	/// <summary>
	/// Implements IDeviceInputDelegate with empty Update and OnInputPlayer, so only OnGUI does any
	/// work.
	/// </summary>
	public class PluralListForGodsEyeView : IDeviceInputDelegate
	{
		Rect mScrollView = new Rect();

		/// <summary>
		/// Resets the rectangle origin to (100, 60) on every call. Then, only while a BattleSystem
		/// instance exists and is in select-UI mode, it sizes the rectangle to the screen minus 400
		/// in width and minus 140 in height: a 1920 by 1080 screen gives 1520 by 940. Outside that
		/// mode the width and height keep their last values.
		/// </summary>
		public void OnGUI()
		{
			mScrollView.x = 100;
			mScrollView.y = 60;
			if ((null == Instance) || (false == Instance.isSelectUIMode))
			{
				return;
			}

			mScrollView.width = UIUtility.realScreenSizeX - 200 * 2;
			mScrollView.height = UIUtility.realScreenSizeY - (20 + 60 * 2);
		}

		public void Update()
		{
		}

		public void OnInputPlayer(DeviceKit.DeviceWrapper dev)
		{
		}
	}

	/// <summary>
	/// UNKNOWN is -1 and ENTER is 0, and later members count up by one (MAIN is 1, INIT is 2).
	/// MAXNUM equals the number of members from ENTER onward.
	/// </summary>
	public enum eGSTEP
	{
		UNKNOWN = -1,
		ENTER = 0,
		MAIN,
		INIT, SETUP, READY, APPEAR_BOSS, WAVE_CUTIN, TURN_UPDATE, NEXT_BLOCK, CLEAR, STAGE_CLEAR, STAGE_CLEAR_DEMO_WAIT, STAGE_CLEAR_DEMO_NEXT, STAGE_CLEAR_GET_WAIT, STAGE_CLEAR_TAP_WAIT, CLEAR_TAP_WAIT, ROULETTE24, FAILED, RETIRE, CONTINUE_WAIT, CONTINUE_END, ALL_REVIVE, RESULT, RETURN_TITLE, END, EXIT,
		MAXNUM,
	};

	public enum eMSTEP
	{
		UNKNOWN = -1,
		ENTER = 0,
		APPEAR,
		MAIN,
		PLAYER_ATTACK,
		PLAYER_ACTION,
		ACTION_END,
		CHANGE_NEXT_PLAYER,
		ENEMY_ATTACK,
		INTERVAL_TIME,
		REGION_START,
		BREAK,
		TURNOVER,
		DEMO_WAIT,
		NEXTBLOCK_TAKEOVER,
		FINISH_BEGIN,
		FINISH_ADD_DISP,
		ALLKILL_FINISH,
		NEXTBLOCK_WAIT,
		FINISH_WAIT,
		BLOCK_END,
		BLOCK_MESSAGE,
		PREV_BATTLE_END_WAIT,
		JUMP_IN,
		RCS_TO_INV_WAIT,
		FINISH_LEADER_WAIT,
		FINISH_FINAL_WAIT,
		INVEST_FINISH,
		INVEST_TO_GHOUL_WAIT,
		GHOUL_TO_DRAMA_WAIT,
		BEFORE_BATTLE_FADEOUT,
		BOSS_ENTRY_WAIT,
		BATTLE_END_DRAMA_WAIT,
		GET_ITEM_CUTIN,
		EXCHANGE_WAIT,
		GODSEYE,
		USER_SKILL_SETUP,
		ENEMY_SKILL_WAIT,
		MESSAGE_WAIT,
		INPUT_WAIT, PL_TURN, PL_ATTACK, PL_ATTACK_END, SYNC, ONEMORE_DEMO_CHECK, ONEMORE_DEMO_WAIT, TUTORIAL_RESTART, EM_ATTACK_PRE, EM_ATTACK, GET_ITEM, TURN_END, GAME_END,
		MAXNUM,
		COMMONACTION_DEMO_WAIT,
	};

	/// <summary>
	/// INVALID is declared as Invalid, so both names have the same value and compare equal.
	/// </summary>
	public enum eEnemyAction
	{
		ATTACK = 0,
		WALK,
		NormalAtk, SkillUseAtk, SkillUseAtkArea, SkillUseBuildUp, SkillUseBuildUp_Wait, SkillUseAreaBuildUp, SkillUseAreaBuildUp_Wait, Wait, Invalid, INVALID = Invalid,
	};

	/// <summary>
	/// Codes are grouped by tens: 0 to 3 for magnet and look-at setup, 10 to 13 for animations and
	/// straight control, 20 to 22 for parabolic magnets, 30 for guard, 50 for rotation and 99 for
	/// finish.
	/// </summary>
	public struct eCommonAct
	{
		public const uint SET_MOVE_MAGNET = 0;
		// バウンドマグネット
		public const uint SET_BOUND_MAGNET = 1;
		// 距離固定の移動マグネット
		public const uint SET_MOVE_HOLDLENGTH_MAGNET = 2;
		// キャラクターが移動している注視点を登録
		public const uint SET_LOOKAT_TRANSFORM = 3;

		public const uint SET_SHOOTING_ANIMATION = 10;
		public const uint SET_PIERCE_ANIMATION = 11;
		public const uint SET_RANGE_ANIMATION = 12;
		public const uint SET_STRAIGHT_CONTROL_MAGNET = 13;

		public const uint SET_PARABOLIC_MAGNET = 20;
		public const uint SET_PARABOLIC_MAGNET_HORIZONTAL_CAMERA = 21;
		public const uint SET_PARABOLIC_MAGNET_NO_LANDING = 22;

		public const uint SET_GUARD_MAGNET = 30;

		public const uint SET_ROTATION_BOST = 50;

		public const uint FINISH_COMMON_ACT = 99;
	}

	public class RuntimeParamInt
	{
		/// <summary>
		/// The constructor is private, so only code inside RuntimeParamInt can create instances; an
		/// omitted value defaults to -1.
		/// </summary>
		RuntimeParamInt(string name, int value = -1, bool debFix = false)
		{
			mName = name;
			mValue = value;
		}

		string mName;
		int mValue;
		bool mDebFix;
	}

	//------------------------------------------------------------------------------
	//  環境子キャラサーチ用ワーク
	//------------------------------------------------------------------------------
	public struct AROUND_DATA
	{
		public AppCharacter mChr;
		public float mDist;
	}

	public struct BossAppearParam
	{
		/// <summary>
		/// Picks rotX from the four angles in mrotX with equal chance, because the int Range
		/// excludes the upper bound 4. It picks dist uniformly between 3 and 6, and every timing
		/// field stays at 0.
		/// </summary>
		public BossAppearParam(Player1VS1DemoSelect.MotionType type)
		{
			this.type = type;
			rotX = mrotX[UnityEngine.Random.Range(0, mrotX.Length)];
			dist = UnityEngine.Random.Range(3.0f, 6.0f);
		}

		public Player1VS1DemoSelect.MotionType type;
		public float rotX;
		public float dist;
		public float boss_se, firstcamera_on, ui_revert;
		public Vector2 warning_on, bosscamera_on, telop_on, condition_on, camera_revert;
		/// <summary>
		/// Static, so the four angles are shared by every BossAppearParam value.
		/// </summary>
		static float[] mrotX = new float[]{310, 330, 30, 50};
	}

	public struct EnemyAppearParam
	{
		public int silueUsedNum;
		public bool isFirstSpecial;
		public Player1VS1DemoSelect.MotionType data;
		public float enemy_se, telop_on, vs_info;
		public Vector2 nextcamera_set, camera_revert, wave_cutin;
		// The whole configured length of the appear sequence.
		public float GetTotalTime { get { return telop_on + nextcamera_set.y + vs_info + camera_revert.y + wave_cutin.y; } }
	}

	public struct RivalAppearParam
	{
		/// <summary>
		/// Only type and special are set; all timing floats and vectors start at 0.
		/// </summary>
		public RivalAppearParam(Player1VS1DemoSelect.MotionType type)
		{
			this.type = type;
			this.special = RivalAppearFinish.Special.None;
		}

		public Player1VS1DemoSelect.MotionType type;
		public RivalAppearFinish.Special special;
		public float enemy_se, vs_on, vs_info;
		public Vector2 telop_on, leaderskill_set, nextcamera_set, camera_revert, wave_cutin;
	}

	public enum eEnemyStep
	{
		ENTER = 0,
		NEAR,
		PREPARE,
		EXECUTE,
		FIND_PATH,
		EXIT,
	}

	enum eAreaResetSequence
	{
		NONE,
		CLEAR_MAP,
		FORCE_INIT,
	};

	enum eAreaResetStep
	{
		NONE,
		FADE_OUT,
		DESTROY,
		SCENE_CHG,
		FADE_IN,
	}

	public enum eHitSlowList
	{
		Wing_Attack01 = 0,
		Wing_Attack02,
		Wing_Attack03,
		Wing_Assist,
		Wing_JumpAttack,
		Range_Attack,
		Range_Assist,
		Range_WallAttack,
		Pierce_Attack,
		Pierce_Assist,
		Pierce_WallAttack,
		Reflect_Attack,
		Reflect_Assist,
		Reflect_WallThrow,
		Knock_Attack,
		Knock_Assist,
		Ghoul_Assist,
		Investigator_Assist,

		NUM_MAX,
	}

	public enum eEnemyActionSelect
	{
		ENEMY_ATTACK,
		ENEMY_WALK_TOWARD,
		ENEMY_WALK_AWAY,
		PEND,
	}

	public enum eMarkerType
	{
		PlayerWeak,
		PlayerStrong,
		PlayerActable,
		PlayerFinishAbsolutely,
		Max
	}

	/// <summary>
	/// Describes a step transition with its from and to steps, the objects involved, an owner, and
	/// a callback that takes a step value.
	/// </summary>
	public struct StepChangeCaller<T>
	{
		public T fromStep;
		public T toStep;

		public UnityEngine.Object sender;
		public UnityEngine.Object receiver;
		public MonoBehaviour mOwner;
		public Action<T> mCallBack;
	}
	public delegate void StepChangeFunc<T>(T from, T to);

	/// <summary>
	/// The current game step is read-only from outside, while OrderGameStep lets callers read and
	/// write the requested step.
	/// </summary>
	public eGSTEP GameStep
	{
		get { return mGameStep; }
	}

	public eGSTEP OrderGameStep
	{
		get { return mGameStepOrder; }
		set { mGameStepOrder = value; }
	}

	public float GameStepTime
	{
		get { return mGameStepTime; }
	}

	public List<AppCharacter> PlList1
	{
		get { return mPlList1; }
	}

	public GameObject PlChr1
	{
		get { return mPlChr1; }
	}

	public AppCharacter PlChr1_Ctrl
	{
		get { return mPlChr1_Ctrl; }
	}

	public AppCharacter PlChr2_Ctrl
	{
		get { return mPlChr2_Ctrl; }
	}

	public List<AppCharacter> AlivePlList1
	{
		get { return mAlivePlList1; }
	}

	public List<KillEnemyData> KillEmDataList
	{
		get { return mKillEmDataList; }
	}

	public List<GameObject> DropItemList
	{
		get { return mDropItemList; }
	}

	public List<AppCharacter> AttackOrderList
	{
		get { return mAttackOrderList; }
	}

	public AppCharacter BossChr
	{
		get { return mBossChr; }
	}

	/// <summary>
	/// In a matched session the skill use is first sent through WSCoopBattle. The request is then
	/// queued in every case, and DEMO_WAIT becomes the requested main step, replacing any earlier
	/// request.
	/// </summary>
	public void ReqSkillQue(AppCharacter chr)
	{
		if (LocationEntityBase<Quest>.getInstance().matchingflg)
		{
			SystemBase<WSCoopBattle>.Instance.sendSkillUse(chr);
		}
		mReqSkillQue.Enqueue(new SkillQue { mChr = chr });
		mMainStepOrder = eMSTEP.DEMO_WAIT;
	}

	public AppCharacter CurrentSkillChr
	{
		get { return mCurrentSkillChr; }
		set { mCurrentSkillChr = value; }
	}

	/// <summary>
	/// Queues an action aimed at a character target; mVector stays Vector3.zero.
	/// </summary>
	public void RequestCommonActironQue(AppCharacter chr, eCommonActType Action, float value = 0f, AppCharacter target = null)
	{
		mRequestCommonActionQue.Enqueue(new CommonActionQue { mChr = chr, mActionType = Action, mFloatValue = value, mTarget = target });
		// When a common action demo is already the current step and chr is in its gimmick action
		// time, chr's wall action demo is reset as the new request is queued.
		if (mMainStep == eMSTEP.COMMONACTION_DEMO_WAIT && chr.isGimmickActionTime())
		{
			chr.WallActionDemoReset();
		}
		mMainStepOrder = eMSTEP.COMMONACTION_DEMO_WAIT;
	}

	/// <summary>
	/// Same flow as the target overload, but it stores a vector and leaves mTarget null; value has
	/// no default here.
	/// </summary>
	public void RequestCommonActironQue(AppCharacter chr, eCommonActType Action, float value, Vector3 vector)
	{
		mRequestCommonActionQue.Enqueue(new CommonActionQue { mChr = chr, mActionType = Action, mFloatValue = value, mVector = vector });
		if (mMainStep == eMSTEP.COMMONACTION_DEMO_WAIT && chr.isGimmickActionTime())
		{
			chr.WallActionDemoReset();
		}
		mMainStepOrder = eMSTEP.COMMONACTION_DEMO_WAIT;
	}

	/// <summary>
	/// For each slot 0 to 4, the method builds keys from the slot's name and reads nine values.
	/// Slot 0, for example, reads RCGainPower_Shooting as Gain, RCGainPower_Shooting_Action as
	/// WallGain and RCGainPower_Shooting_Quincke as SkillGainRate, then the _A, _B and _C combo
	/// keys.
	/// </summary>
	public void initRCGainParam()
	{
		for (int i = 0; i < 5; i++)
		{
			string paramName = RCParamName[i];
			mRCGainParams[i].Gain = getBattleSystemParamInt(string.Format("RCGainPower_{0}", paramName));
			mRCGainParams[i].WallGain = getBattleSystemParamInt(string.Format("RCGainPower_{0}_Action", paramName));
			mRCGainParams[i].SkillGainRate = getBattleSystemParamFloat(string.Format("RCGainPower_{0}_Quincke", paramName));
			mRCGainParams[i].ComboGainRateA = getBattleSystemParamFloat(string.Format("RCGainPower_{0}_Quincke_A", paramName));
			// ComboGainRateA and ComboGainNumA are read from the same key, once through the float
			// getter and once through the int getter; B and C follow the same pattern.
			mRCGainParams[i].ComboGainNumA = getBattleSystemParamInt(string.Format("RCGainPower_{0}_Quincke_A", paramName));
			mRCGainParams[i].ComboGainRateB = getBattleSystemParamFloat(string.Format("RCGainPower_{0}_Quincke_B", paramName));
			mRCGainParams[i].ComboGainNumB = getBattleSystemParamInt(string.Format("RCGainPower_{0}_Quincke_B", paramName));
			mRCGainParams[i].ComboGainRateC = getBattleSystemParamFloat(string.Format("RCGainPower_{0}_Quincke_C", paramName));
			mRCGainParams[i].ComboGainNumC = getBattleSystemParamInt(string.Format("RCGainPower_{0}_Quincke_C", paramName));
		}
		// The four values after the loop are not tied to a slot; they replace the defaults of 1
		// declared on the fields.
		mFrameOneLevelValue = getBattleSystemParamInt("RCMaxGauge");
		mInvGainRate = getBattleSystemParamFloat("RCGainPower_INV");
		mGhlGainRate = getBattleSystemParamFloat("RCGainPower_GHL");
		mFinishGainRate = getBattleSystemParamFloat("FinishRCGainBonus");
	}

	public int FrameOneLevelValue
	{
		get { return mFrameOneLevelValue; }
	}

	public float InvGainRate
	{
		get { return mInvGainRate; }
	}

	public float GhlGainRate
	{
		get { return mGhlGainRate; }
	}

	public float FinishGainRate
	{
		get { return mFinishGainRate; }
	}

	/// <summary>
	/// Converts the attack type to a zero-based slot by subtracting 1, so a type with value 1 reads
	/// slot 0, the Shooting settings. A type value outside 1 to 5 gives an index outside the
	/// five-slot array and throws IndexOutOfRangeException.
	/// </summary>
	public static RCGData RCGParam(ChrDefine.eAtkType type)
	{
		int index = (int)type - 1;
		return Instance.mRCGainParams[index];
	}

	public bool IsMoveSkillAction
	{
		get { return mIsMoveSkillAction; }
		set { mIsMoveSkillAction = value; }
	}

	public UpCamera.eCameraMode GodsEyeViewMode
	{
		get { return mbGodsEyeViewMode; }
		set { mbGodsEyeViewMode = value; }
	}

	public bool CameraLockMode
	{
		get { return mbCameraLockMode; }
		set { mbCameraLockMode = value; }
	}

	/// <summary>
	/// Checks run in a fixed order. On the first tutorial stage, auto mode is enabled only once the
	/// tutorial reaches category step 6, part step 7 or later; it is disabled there if no tutorial
	/// controller exists. Elsewhere it is disabled unless mbAutoModeRelease is set, select-UI mode
	/// is off and isAutomodeEnable is true.
	/// </summary>
	public bool isDisableAutoMode
	{
		get
		{
			if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
			{
				TutorialWindowController tutorial = SystemBase<TutorialWindowController>.Instance;
				if (tutorial != null && tutorial.TutorialCategoryStep == 6 && tutorial.TutorialPartStep >= 7)
				{
					return false;
				}
				return true;
			}
			if (!mbAutoModeRelease)
			{
				return true;
			}
			if (Instance.isSelectUIMode)
			{
				return true;
			}
			if (!isAutomodeEnable)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Returns mPlayBoostRate only in auto mode; otherwise the rate is 1 and game time runs at
	/// normal speed.
	/// </summary>
	public float PlayBoostRate
	{
		get { return mbAutoMode ? mPlayBoostRate : 1f; }
	}

	/// <summary>
	/// With auto mode on and mPlayBoostRate at 2, a 0.016 frame yields 0.032. mPlayBoostRate starts
	/// at 1, so until it is changed DeltaTime equals Time.deltaTime in both modes.
	/// </summary>
	public float DeltaTime
	{
		get { return Time.deltaTime * PlayBoostRate; }
	}

	public float CancelRadius
	{
		get
		{
			if (mbGodsEyeViewMode == UpCamera.eCameraMode.NearView)
			{
				return mNearCancelRadius;
			}
			return mCancelRadius;
		}
	}

	/// <summary>
	/// True only when a touch has started and it is on the player.
	/// </summary>
	public bool ShootReadyNow
	{
		get { return mIsTouchStart && mbPlayerTouch; }
	}

	public int PlTurnNum
	{
		get { return mPlTurnNum; }
	}

	public AppParticleController PlMarker
	{
		get { return mPlMarker; }
		set { mPlMarker = value; }
	}

	public bool IsGimmickAction
	{
		get { return mIsGimmickAction; }
		set { mIsGimmickAction = value; }
	}

	public bool IsPlayerAtk
	{
		get { return mIsPlayerAtk; }
	}

	public bool IsSkillDialogActive
	{
		get { return mIsSkillDialogActive; }
		set { mIsSkillDialogActive = value; }
	}

	public BreakParamSaveData BreakSaveData
	{
		get { return mBreakSaveData; }
	}

	public PlayLogSaveData PlayLogSaveData
	{
		get { return mPlayLogSaveData; }
	}

	public BreakParamSaveData SyncParamData
	{
		get { return mSyncParamData; }
		set { mSyncParamData = value; }
	}

	public bool IsSync
	{
		get { return mIsSync; }
		set { mIsSync = value; }
	}

	public int ShootRandomSeed
	{
		get { return mShootRandomSeed; }
		set { mShootRandomSeed = value; }
	}

	public AppCharacter FirstHitChr
	{
		get { return mFirstHitChr; }
		set { mFirstHitChr = value; }
	}

	public AppCharacter LastDamageEnemy
	{
		get { return mLastDamageEnemy; }
		set { mLastDamageEnemy = value; }
	}

	public string BreakShotName
	{
		get { return mBreakShotName; }
	}

	public string BreakShotText
	{
		get { return mBreakShotText; }
	}

	public int GetMoney
	{
		get { return mGetMoney; }
	}

	/// <summary>
	/// Money is adjusted with no lower or upper bound, so repeated SubGetMoney calls can drive it
	/// below zero.
	/// </summary>
	public void AddGetMoney(int money)
	{
		mGetMoney += money;
	}

	public void SubGetMoney(int money)
	{
		mGetMoney -= money;
	}

	/// <summary>
	/// Each call adds exactly one to its treasure counter; nothing here resets these counters.
	/// </summary>
	public void AddGetTreasureGold()
	{
		mGetTreasureGold++;
	}

	public void AddGetTreasureSilver()
	{
		mGetTreasureSilver++;
	}

	public void AddGetTreasureBronze()
	{
		mGetTreasureBronze++;
	}

	public int GetTreasureGold
	{
		get { return mGetTreasureGold; }
	}

	public int GetTreasureSilver
	{
		get { return mGetTreasureSilver; }
	}

	public int GetTreasureBronze
	{
		get { return mGetTreasureBronze; }
	}

	/// <summary>
	/// The AddTreasure values are separate from the GetTreasure counters and are set directly by
	/// callers rather than incremented.
	/// </summary>
	public int AddTreasureGold
	{
		get { return mAddGetTreasureGold; }
		set { mAddGetTreasureGold = value; }
	}

	public int AddTreasureSilver
	{
		get { return mAddGetTreasureSilver; }
		set { mAddGetTreasureSilver = value; }
	}

	public int AddTreasureBronze
	{
		get { return mAddGetTreasureBronze; }
		set { mAddGetTreasureBronze = value; }
	}

	/// <summary>
	/// Reads and writes mAddGetMoney, not mGetMoney, so it does not change GetMoney.
	/// </summary>
	public int AddTresureCoin
	{
		get { return mAddGetMoney; }
		set { mAddGetMoney = value; }
	}

	public int ComboCount
	{
		get { return cryptComboCount.Param; }
		set { cryptComboCount.Param = value; }
	}

	public int ComboDamage
	{
		get { return cryptComboDamage.Param; }
		set { cryptComboDamage.Param = value; }
	}

	/// <summary>
	/// Replaces any earlier registration, so only one combo callback is held at a time.
	/// </summary>
	public void SetAddComboCB(GameObject obj, Action cb)
	{
		mOnAddComboCB = new CallBack { mObj = obj, mFunc = cb };
	}

	/// <summary>
	/// Runs the callback only when an object was registered with it, which skips the empty default
	/// installed at construction.
	/// </summary>
	private void DoAddComboCB()
	{
		if (mOnAddComboCB.mObj == null)
		{
			return;
		}
		mOnAddComboCB.mFunc();
	}

	public int EnemyDamageCount
	{
		get { return mEnemyDamageCount; }
	}

	/// <summary>
	/// The damage and kill counters only go up by one per call until their Clear method sets them
	/// back to 0.
	/// </summary>
	public void AddEnemyDamageCount()
	{
		mEnemyDamageCount++;
	}

	public void ClearEnemyDamageCount()
	{
		mEnemyDamageCount = 0;
	}

	public int KillEnemyOfTurn
	{
		get { return mKillEnemyOfTurn; }
	}

	public void AddKillEnemyOfTurn()
	{
		mKillEnemyOfTurn++;
	}

	public void ClearKillEnemyOfTurn()
	{
		mKillEnemyOfTurn = 0;
	}

	/// <summary>
	/// The ClearF methods apply Utility setFLAG, orFLAG, clrFLAG and tstFLAG to mClearF. The
	/// FailedF and RetireF methods below do the same on their own words, so a change to one word
	/// leaves the other two untouched.
	/// </summary>
	public void ClearFSet(uint value)
	{
		Utility.setFLAG(ref mClearF, value);
	}

	public void ClearFOr(uint value)
	{
		Utility.orFLAG(ref mClearF, value);
	}

	public void ClearFClr(uint value)
	{
		Utility.clrFLAG(ref mClearF, value);
	}

	public bool ClearFTst(uint value)
	{
		return Utility.tstFLAG(mClearF, value);
	}

	public void FailedFSet(uint value)
	{
		Utility.setFLAG(ref mFailedF, value);
	}

	public void FailedFOr(uint value)
	{
		Utility.orFLAG(ref mFailedF, value);
	}

	public void FailedFClr(uint value)
	{
		Utility.clrFLAG(ref mFailedF, value);
	}

	public bool FailedFTst(uint value)
	{
		return Utility.tstFLAG(mFailedF, value);
	}

	public void RetireFSet(uint value)
	{
		Utility.setFLAG(ref mRetireF, value);
	}

	public void RetireFOr(uint value)
	{
		Utility.orFLAG(ref mRetireF, value);
	}

	public void RetireFClr(uint value)
	{
		Utility.clrFLAG(ref mRetireF, value);
	}
}
