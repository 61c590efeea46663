/*
 * Base component for character animation states. Awake binds the AppCharacter on the same object,
 * resets the timers and calls the virtual Init; Update calls the virtual Exec every frame, where
 * subclasses call base.Exec first to advance AnimTime and AnimStepTime by Owner.DeltaTime and then
 * switch on AnimStep. Subclasses move between steps with NextStep and compare AnimTime with
 * AnimEndTime, which holds the last clip's length or -1. Helpers build clip names by appending
 * weapon, race, sex, attack-type and "_w" suffixes, and a small event queue lets events be posted
 * and then consumed once.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

public class AnimBase : MonoBehaviour
{
	public AppCharacter Owner;
	public float mAnimTime;
	public int mAnimStep;
	public float mAnimStepTime;
	/// <summary>
	/// Added to the hokanTime argument of every MotionPlay and MotionPlayChild call; it can be set
	/// only through the write-only HokanTime property.
	/// </summary>
	private float mHokanTime;
	/// <summary>
	/// -1 means no clip length is known yet; every end check requires this to be non-negative.
	/// </summary>
	public float mAnimEndTime = -1;
	/// <summary>
	/// End checks also require this to be non-empty; it is the name handed to Owner.animReq when a
	/// state finishes.
	/// </summary>
	public string mAnimReqName = "AnimKAMAE";
	/// <summary>
	/// Holds eAnimEvent values in arrival order, capped at mAnimEventQueueMax entries.
	/// </summary>
	private ArrayList mAnimEventQueue;
	/// <summary>
	/// Threshold that the END step of AnimBACK_DAMAGE_LOW_BUTT waits for Owner.GetSpeed() to drop
	/// below.
	/// </summary>
	readonly protected float TakeDownSpeed = 1.0f;
	readonly private int mAnimEventQueueMax = 10;

	public float AnimTime
	{
		get
		{
			return mAnimTime;
		}
		set
		{
			mAnimTime = value;
		}
	}

	public int AnimStep
	{
		get
		{
			return mAnimStep;
		}
		set
		{
			mAnimStep = value;
		}
	}

	public float AnimStepTime
	{
		get
		{
			return mAnimStepTime;
		}
		set
		{
			mAnimStepTime = value;
		}
	}

	public string AnimReqName
	{
		get
		{
			return mAnimReqName;
		}
		set
		{
			mAnimReqName = value;
		}
	}

	public float AnimEndTime
	{
		get
		{
			return mAnimEndTime;
		}
		set
		{
			mAnimEndTime = value;
		}
	}

	public float HokanTime
	{
		set
		{
			mHokanTime = value;
		}
	}

	private void Awake()
	{
		Owner = gameObject.GetComponent<AppCharacter>();
		mAnimTime = 0.0f;
		mAnimStep = 0;
		mAnimStepTime = 0.0f;
		mAnimEndTime = -1.0f;
		mAnimReqName = "AnimKAMAE";
		// Init is virtual, so a subclass Init runs here after Owner is bound and the timers are
		// reset, and it can already call Owner members.
		Init();
	}

	private void Start()
	{
	}

	private void Update()
	{
		Exec();
	}

	private void OnDestroy()
	{
		finalAnimEventQueue();
	}

	public virtual eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.NONE;
	}

	public virtual void Init()
	{
		initAnimEventQueue();
	}

	public virtual void Exec()
	{
		// Subclass Exec must call this first, or its time checks never advance.
		AnimTime += Owner.DeltaTime;
		AnimStepTime += Owner.DeltaTime;
	}

	public virtual bool AnimEndCheck()
	{
		// Once the last clip's length has elapsed, this requests AnimReqName and returns true;
		// with AnimEndTime at -1 or an empty request name it returns false on every frame.
		if ((AnimEndTime >= 0.0f) && (AnimTime >= AnimEndTime) && (AnimReqName.Length > 0)) {
			Owner.animReq(AnimReqName, DamageInterTime);
			return true;
		}
		return false;
	}

	public void NextStep(int step)
	{
		// Only the step time is reset; AnimTime keeps counting, so later end checks compare total
		// time in this state with the newest clip length.
		mAnimStep = step;
		mAnimStepTime = 0.0f;
	}

	/// <summary>次のステップへ</summary>
	public void NextStep()
	{
		NextStep(mAnimStep + 1);
	}

	/// <summary>スキル系アニメのステップ(開始・ループ・終了待ち)</summary>
	public static class eAnimStep
	{
		/// <summary>
		/// These values match the first three STEP values of the damage states, so either can be
		/// compared with AnimStep.
		/// </summary>
		public const int Start	= 0;
		public const int Loop	= 1;
		public const int End	= 2;
	}

	/// <summary>
	/// Passed as the second argument to Owner.animReq when a state finishes.
	/// </summary>
	static public readonly float DamageInterTime = 0.10f;

	public static bool IsAnimEnd(GameObject gobj)
	{
		// Returns false as soon as any state has 0 < time < length; a null object, no Animation
		// component, or states all at zero or past their length count as ended.
		if (gobj == null) {
			return true;
		}
		Animation anim = gobj.GetComponent<Animation>();
		if (anim) {
			foreach (AnimationState state in anim) {
				if ((state.time < state.length) && (state.time > 0.0f)) {
					return false;
				}
			}
		}
		return true;
	}

	public void MotionPlay(string name, float hokanTime = 0.0f, float speed = 1.0f)
	{
		// The stored mHokanTime is added to the argument, e.g. 0.2 stored plus 0.1 passed gives
		// 0.3 to Owner.MotionPlay.
		Owner.MotionPlay(name, mHokanTime + hokanTime, speed);
	}

	public void MotionPlayChild(string name, GameObject child, float hokanTime = 0.0f)
	{
		Owner.MotionPlayChild(name, child, mHokanTime + hokanTime);
	}

	[Flags]
	public enum eMotionNameFlag : int
	{
		ADD_NONE	= 0x00,
		ADD_SEX		= 0x01,
		ADD_KAGUNE	= 0x02,
		ADD_WEAPON	= 0x04,
		ADD_WEPPRM	= 0x08,
		NOT_UNIQUE	= 0x10,
		ADD_ALL		= ADD_SEX|ADD_KAGUNE,
		ADD_KAGWEP	= ADD_KAGUNE|ADD_WEAPON,
	}

	public void CreateMotionName(string motionname, out string dst, eMotionNameFlag flag)
	{
		// Suffixes are appended in a fixed order: weapon ID, ghoul unique ID, race, sex, attack
		// type, then "_w". Example with ADD_KAGWEP for an equipable non-ghoul of type SHOOT with
		// weapon ID "43": "backdamage_butto_start_low" becomes
		// "backdamage_butto_start_low_43_s_wing_w". An unresolved race, sex or attack type leaves
		// dst empty, which callers test for.
		StringBuilder workbuf = new StringBuilder(128);
		workbuf.Append(motionname);

		//固有武器
		if (Owner.isEquipable && flag != eMotionNameFlag.ADD_NONE && (flag & eMotionNameFlag.NOT_UNIQUE) == 0
		    && Owner.AttackType != ChrDefine.eAtkType.KNOCK) { //固有以外
			workbuf.Append("_");
			workbuf.Append(Owner.Weapon.mWeaponID);
		}

		//グール専用モーションID
		if (Owner.RaceType == ChrDefine.eRace.GHOUL ||
		    (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)) {
			if (Owner.mGhoulUniqueMotionID != string.Empty) {
				workbuf.Append("_");
				workbuf.Append(Owner.mGhoulUniqueMotionID);
			}
		}

		//グールか、スターターか
		if (Owner.RaceType == ChrDefine.eRace.GHOUL ||
		    (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)) {
			workbuf.Append("_g");	//グール
		} else if (Owner.isEquipable) {
			workbuf.Append("_s");	//スターター
		} else {
			// Neither ghoul nor equipable means there is no race suffix, so the whole name fails.
			Debug.LogError("Race Failed.");
			dst = string.Empty;
			return;
		}

		if ((flag & eMotionNameFlag.ADD_SEX) != 0) {
			if (Owner.mSex == ChrDefine.eSex.MAN) {
				workbuf.Append("_m");
			} else if (Owner.mSex == ChrDefine.eSex.WOMAN) {
				workbuf.Append("_f");
			} else {
				Debug.LogError("Sex Failed.");
				dst = string.Empty;
				return;
			}
		}

		if ((flag & eMotionNameFlag.ADD_KAGUNE) != 0) {
			switch (Owner.AttackType) {
			case ChrDefine.eAtkType.SHOOT: workbuf.Append("_wing"); break;
			case ChrDefine.eAtkType.RANGE: workbuf.Append("_shell"); break;
			case ChrDefine.eAtkType.PIERCE: workbuf.Append("_scales"); break;
			case ChrDefine.eAtkType.REFLECT: workbuf.Append("_tale"); break;
			case ChrDefine.eAtkType.KNOCK: workbuf.Append("_none"); break;
			default:
				Debug.LogError("Kagune Failed.");
				dst = string.Empty;
				return;
			}
		}

		if ((flag & eMotionNameFlag.ADD_WEAPON) != 0) {
			workbuf.Append("_w");	//武器
		}

		dst = workbuf.ToString();
	}

	/// <summary>
	/// Unlike CreateMotionName, suffixes are added only in specific cases; otherwise the base name
	/// is returned unchanged.
	/// </summary>
	/// <param name="isPassError">on an unknown sex or attack type, keep the name built so far instead of failing</param>
	public void CreateCommonMotionName(string motionname, out string dst, eMotionNameFlag flag, bool motionOptAdd = false, bool isPassError = false)
	{
		// Ghouls get suffixes only when they have a unique motion ID or motionOptAdd is set.
		// Equipable non-ghouls get "_<id>_s" plus the attack-type suffix only for matching names
		// and weapon flags, with no sex or "_w" suffix. Everyone else gets motionname back
		// unchanged.
		StringBuilder workbuf = new StringBuilder(128);
		workbuf.Append(motionname);

		//グール専用モーションID
		if (Owner.RaceType == ChrDefine.eRace.GHOUL ||
		    (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)) {
			if (Owner.mGhoulUniqueMotionID != string.Empty) {
				workbuf.Append("_");
				workbuf.Append(Owner.mGhoulUniqueMotionID);
				motionOptAdd = true;
			}
			if (motionOptAdd == true) {
				workbuf.Append("_g"); //グール

				if ((flag & eMotionNameFlag.ADD_SEX) != 0) {
					if (Owner.mSex == ChrDefine.eSex.MAN) {
						workbuf.Append("_m");
					} else if (Owner.mSex == ChrDefine.eSex.WOMAN) {
						workbuf.Append("_f");
					} else if (!isPassError) {
						Debug.LogError("Sex Failed.");
						dst = string.Empty;
						return;
					}
				}

				if ((flag & eMotionNameFlag.ADD_KAGUNE) != 0) {
					switch (Owner.AttackType) {
					case ChrDefine.eAtkType.SHOOT: workbuf.Append("_wing"); break;
					case ChrDefine.eAtkType.RANGE: workbuf.Append("_shell"); break;
					case ChrDefine.eAtkType.PIERCE: workbuf.Append("_scales"); break;
					case ChrDefine.eAtkType.REFLECT: workbuf.Append("_tale"); break;
					case ChrDefine.eAtkType.KNOCK: workbuf.Append("_none"); break;
					default:
						if (isPassError) break;
						Debug.LogError("Kagune Failed.");
						dst = string.Empty;
						return;
					}
				}

				if ((flag & eMotionNameFlag.ADD_WEAPON) != 0) {
					workbuf.Append("_w");	//武器
				}
			}
		} else if (Owner.isEquipable) {
			bool add_check = false;
			// "damage" also matches names such as "backdamage_..."; with flag 16, REFLECT and
			// weapon ID "43", "backdamage_butto_loop_low" becomes
			// "backdamage_butto_loop_low_43_s_tale".
			if(motionname.Contains("damage")) {
				if ((Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 16U))
				    || (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 256U))
				    || (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 2048U))) {
					add_check = true;
				}
			} else if (motionname.Contains("wall_throw_yarare")) {
				if (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 256U)) {
					add_check = true;
				}
			}
			if (add_check == true) {
				workbuf.Append("_");
				workbuf.Append(Owner.Weapon.mWeaponID);
				workbuf.Append("_s");

				if ((flag & eMotionNameFlag.ADD_KAGUNE) != 0) {
					switch (Owner.AttackType) {
					case ChrDefine.eAtkType.SHOOT: workbuf.Append("_wing"); break;
					case ChrDefine.eAtkType.RANGE: workbuf.Append("_shell"); break;
					case ChrDefine.eAtkType.PIERCE: workbuf.Append("_scales"); break;
					case ChrDefine.eAtkType.REFLECT: workbuf.Append("_tale"); break;
					case ChrDefine.eAtkType.KNOCK: workbuf.Append("_none"); break;
					default:
						if (isPassError) break;
						Debug.LogError("Kagune Failed.");
						dst = string.Empty;
						return;
					}
				}
			}
		}
		dst = workbuf.ToString();
	}

	public void CommonWeaponMotionCall(string motionname)
	{
		StringBuilder workbuf = new StringBuilder(128);

		workbuf.Append(motionname);
		// The weapon clip shares the character clip name, with "_w" appended.
		workbuf.Append("_w");
		Owner.Weapon.MotionPlay(workbuf.ToString());
	}

	public void CheckCharacterUniqueMotion(string motionname, out string dst, eMotionNameFlag flag)
	{
		// True when the Animation has a clip of that name, so a built name is adopted only if that
		// clip exists.
		Func<string, bool> CheckFunc = (string motname) => {
			return (animation[motname]) ? true : false;
		};

		string add_name = string.Empty;
		// Falls back to the unchanged name; only the first matching weapon-flag branch below is
		// tried, and the ghoul check at the end can still override its result.
		dst = motionname;

		if(Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 4U)) {
			CreateMotionName(motionname, out add_name, flag);
			if(CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if(Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 8U)) {
			CreateMotionName(motionname, out add_name, flag);
			if(CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if ((Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 16U))
			|| (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 256U))) {
			CreateMotionName(motionname, out add_name, flag);
			if (CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 32U)) {
			if (motionname.Contains("death_wait")) {
				// mWeaponID is set to "11" for death_wait names while the name is built, and to
				// "13" afterwards whatever it held before.
				Owner.Weapon.mWeaponID = "11";
			}
			CreateMotionName(motionname, out add_name, flag);
			Owner.Weapon.mWeaponID = "13";
			if (CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if(Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 64U)) {
			if (motionname.Contains("attack_assist")) {
				// Every "20" in the name is replaced with the weapon ID, e.g. "attack_assist_20"
				// with ID "44" becomes "attack_assist_44".
				add_name = motionname.Replace("20", Owner.Weapon.mWeaponID);
				if (CheckFunc(add_name) == true) {
					dst = add_name;
				}
			}
		} else if (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 128U)) {
			if (motionname.Contains("attack_assist")) {
				add_name = "attack_assist_44_s_tale";
				if (CheckFunc(add_name) == true) {
					dst = add_name;
				}
			} else {
				CreateMotionName(motionname, out add_name, flag);
				if (CheckFunc(add_name) == true) {
					dst = add_name;
				}
			}
		} else if (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 1024U)) {
			CreateMotionName(motionname, out add_name, flag);
			if (CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if ((Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 256U))
			|| (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 512U))) {
			CreateMotionName(motionname, out add_name, flag);
			if(CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 2048U)) {
			CreateMotionName(motionname, out add_name, flag);
			if(CheckFunc(add_name) == true) {
				dst = add_name;
			}
		} else if (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 4096U)) {
			CreateMotionName(motionname, out add_name, flag);
			if(CheckFunc(add_name) == true) {
				dst = add_name;
			}
		}

		if (Owner.RaceType == ChrDefine.eRace.GHOUL || (Owner.RaceType == ChrDefine.eRace.HYBRID && Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE)) {
			if (Owner.mGhoulUniqueMotionID != string.Empty) {
				CreateMotionName(motionname, out add_name, flag);
				if(CheckFunc(add_name) == true) {
					dst = add_name;
				}
			}
		}
	}

	private void initAnimEventQueue()
	{
		mAnimEventQueue = new ArrayList();
	}

	private void finalAnimEventQueue()
	{
		mAnimEventQueue.Clear();
	}

	public enum eAnimEvent
	{
		NO_ANIM_EVENT = 0,
		SHELL_WALLATK_ANIM_EVENT = 1,
		WALL_DASH_ANIM_EVENT = 2,
	};

	public bool pushAnimEventQueue(eAnimEvent eventno)
	{
		// A full queue rejects the new event and returns false; nothing is evicted.
		if (mAnimEventQueue.Count >= mAnimEventQueueMax) {
			return false;
		}

		mAnimEventQueue.Add(eventno);

		return true;
	}

	public bool isEventCheck(eAnimEvent eventno)
	{
		if (mAnimEventQueue.Count == 0) {
			return false;
		}

		int pos = -1;
		int cnt = 0;
		// Only the first matching entry is removed, so an event pushed twice is reported on two
		// calls.
		foreach (eAnimEvent tmpcode in mAnimEventQueue) {
			if (eventno == tmpcode) {
				pos = cnt;
				break;
			}
			cnt++;
		}

		if (pos != -1) {
			mAnimEventQueue.RemoveAt(pos);
			return true;
		}

		return false;
	}

	//泣き別れ・完食のダッシュモーション名作成
	protected string createDashAnimName(string motionname)
	{
		StringBuilder workbuf = new StringBuilder(128);
		workbuf.Append(motionname);

		// KNOCK owners skip the weapon part and end up with "_s_none". Listed IDs append
		// themselves, "41" maps to "_40", "10" takes two characters from the loaded weapon name,
		// and any other ID returns motionname with no suffix at all. Example: ID "41", SHOOT and
		// "dash" give "dash_40_s_wing".
		if (Owner.AttackType != ChrDefine.eAtkType.KNOCK) { //固有以外
			switch (Owner.Weapon.mWeaponID) {
			case "11":
			case "23":
			case "13":
			case "14":
			case "15":
			case "16":
			case "17":
			case "25":
			case "26":
			case "34":
			case "40":
			case "43":
			case "20":
				workbuf.Append("_");
				workbuf.Append(Owner.Weapon.mWeaponID);
				break;
			case "41":
				workbuf.Append("_40");
				break;
			case "10":
				string weaponid = Owner.Weapon.mLoadWeaponName.Replace("quinque_", string.Empty);
				workbuf.Append("_");
				// Substring(0, 2) throws if fewer than two characters remain after "quinque_" is
				// removed; "quinque_27x" yields "27".
				workbuf.Append(weaponid.Substring(0, 2));
				break;
			default:
				return motionname;
			}
		}

		workbuf.Append("_s");

		switch (Owner.AttackType) {
		case ChrDefine.eAtkType.SHOOT:
			workbuf.Append("_wing");
			break;
		case ChrDefine.eAtkType.RANGE:
			workbuf.Append("_shell");
			break;
		case ChrDefine.eAtkType.PIERCE:
			workbuf.Append("_scales");
			break;
		case ChrDefine.eAtkType.REFLECT:
			workbuf.Append("_tale");
			break;
		case ChrDefine.eAtkType.KNOCK:
			workbuf.Append("_none");
			break;
		default:
			// The name is still returned, ending in "_s" with no attack-type suffix.
			Debug.LogError("Kagune Failed.");
			break;
		}

		return workbuf.ToString();
	}

	protected void WhipWeaponMotionCast(ref string motionname)
	{
		if (Owner.Weapon.mWeaponID == "41") {
			// Reverses the 41-to-40 mapping of createDashAnimName for every "40" in the name:
			// "dash_40_s_wing" becomes "dash_41_s_wing".
			motionname = motionname.Replace("40", "41");
		}
	}

	public enum eANIMNO : int
	{
		NONE = -1,
		KAMAE,
		DEMO_KAMAE,
		WARMUP01,
		WARMUP02,
		READY,
		SHOTREADY,
		FORWARD_STEP,
		DASH,
		DASHATK,
		WALLATK_READY,
		WALLATK,
		WALLDASH,
		WALLDASH_END,
		WALLDASH_NEW,
		WALLTHROW,
		WALLTHROWED,
		WALLJUMP,
		ATK_W,
		ATK_M,
		ATK_S,
		ASSIST_ATK,
		ASSIST_GHOUL,
		SPATK,
		SPATK2,
		ATK_TATA,
		DAMAGE_HIGH_W,
		DAMAGE_LOW_W,
		BACK_DAMAGE_HIGH_W,
		BACK_DAMAGE_LOW_W,
		DAMAGE_HIGH_BUTT,
		DAMAGE_LOW_BUTT,
		BACK_DAMAGE_HIGH_BUTT,
		BACK_DAMAGE_LOW_BUTT,
		BACK_STEP,
		STUN,
		TAKEON,
		DOWN,
		DOWN_BOUND_O,
		TATA_DOWN_BOUND_O,
		DAMAGE_UKI,
		DAMAGE_TATA,
		GUARD_STAND,
		DEAD,
		DEAD_PLAYER,
		WIN,
		WIN01,
		WIN02,
		SKILL_CUTIN,
		SKILL_KAMAE,
		SKILL_USE,
		SKILL_RECOVERY,
		SKILL_BUILDUP,
		SKILL_ATTACK,
		JUMP_READY,
		JUMP_ATTACK,
		AVOID,
		NUM,
		// Numbers of states other versions of the actions name; they come after NUM so each
		// playable number keeps its own name (animReq builds the component name from it).
		STAND,			//!< 立ち
		IDLE,			//!< 待機
		WAIT,			//!< 待機(必殺開始待ち)
		TAKEON_S,		//!< 取り込み開始
		TAKEON_E,		//!< 取り込み終了
		DAMAGE_S_DEAD,	//!< ダメージからの死亡
		DAMAGE_B_R,		//!< 背面ダメージ
		GUARD_END,		//!< ガード終了
	}
}
