using UnityEngine;

/// <summary>
/// Camera of the battle demos: plays the demo animation of a name (an animation clip of the
/// camera object) and says how long it lasts. With auto reset on, the battle camera goes back to
/// the auto-back camera when the demo ends; with visible on, the characters hidden for the demo
/// are shown again.
/// </summary>
public class DemoCamera : CameraBase
{
	/// <summary>The battle demos; a demo's clip is named after its value.</summary>
	public enum eBDemoID
	{
		Start_02, Start_03,
		End_01, End_02, WaveEnd,
		Boss_01, Boss_02, Boss_03, Boss_Dead,
		Skill_Attack, Skill_Support, SkillCutin_00,
		Assist_Attack_GHL, Assist_Attack_INV,
		OneMore_Cmn,
		Wall_ThrowCutin, Wall_Throw_Player, Wall_Throw_Enemy, Wall_Jump,
		Wall_Attack_Start_Player, Wall_Attack_Loop_Range, Wall_Attack_End_Range, Wall_Attack_End_Pierce,
		Wall_Dash_R, Wall_Dash_L,
	}

	private string mCurrentAnimName = string.Empty;
	private float mTime;
	private float mLength;
	private bool mIsAutoReset;
	private bool mIsPlaying;
	public uint mLockFlag;

	public string CurrentAnimName
	{
		get { return mCurrentAnimName; }
	}

	public static string GetDemoCamName(eBDemoID id)
	{
		return id.ToString();
	}

	/// <summary>The one-more demo of a ghoul's own motion.</summary>
	public static string GetOnemoreDemoCamName(string motionID)
	{
		return string.Format("{0}_{1}", eBDemoID.OneMore_Cmn, motionID);
	}

	/// <summary>Length in seconds of the demo of the name (0 when the camera has no such clip).</summary>
	public float getDemoTime(string animName)
	{
		Animation anim = GetComponent<Animation>();
		if (anim == null || string.IsNullOrEmpty(animName))
		{
			return 0f;
		}
		AnimationState state = anim[animName];
		return state != null ? state.length : 0f;
	}

	/// <summary>Plays the demo and returns its length.</summary>
	public float PlayDemo(string animName, bool isAutoReset, bool isVisible, uint lockflg = 0)
	{
		mCurrentAnimName = animName;
		mIsAutoReset = isAutoReset;
		mIsVisible = isVisible;
		mLockFlag = lockflg;
		mLength = getDemoTime(animName);
		mTime = 0f;
		mIsPlaying = true;
		Animation anim = GetComponent<Animation>();
		if (anim != null && anim[animName] != null)
		{
			anim.Play(animName);
		}
		return mLength;
	}

	public bool isMotionPlaying(eBDemoID id)
	{
		return mIsPlaying && mCurrentAnimName == GetDemoCamName(id);
	}

	void Update()
	{
		if (!mIsPlaying)
		{
			return;
		}
		mTime += Time.deltaTime;
		if (mTime < mLength)
		{
			return;
		}
		mIsPlaying = false;
		if (mIsAutoReset && SystemBase<BattleCameraSystem>.Instance != null)
		{
			BattleCameraSystem cams = SystemBase<BattleCameraSystem>.Instance;
			cams.SelectCamera(cams.GetAutoBackCameraId());
		}
	}
}
