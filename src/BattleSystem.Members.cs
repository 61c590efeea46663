using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Members and nested types of BattleSystem that the other parts use and no part declares.
/// </summary>
public partial class BattleSystem
{
	/// <summary>Auto mode policy for skills.</summary>
	public enum eTactics
	{
		JustSkill,
		SafeSkill,
		FullAuto,
	}

	/// <summary>Slots of the shared weapon (kagune) textures, as loadCommonMaterial fills them: the player's main and
	/// sub, then the enemy's, each base (_00) followed by its higher-rarity variant (_10), which selectTexture takes
	/// by adding one to PLAYER_/ENEMY_ BASE or SUB.</summary>
	public enum eCmnTex
	{
		MAIN_L, SUB_L, MAIN_R, SUB_R,
		MAIN_L_BUF, SUB_L_BUF, MAIN_R_BUF, SUB_R_BUF,
		PLAYER_BASE = MAIN_L, PLAYER_SUB = MAIN_R, ENEMY_BASE = MAIN_L_BUF, ENEMY_SUB = MAIN_R_BUF,
	}

	/// <summary>Common actions queued by RequestCommonActironQue.</summary>
	public enum eCommonActType
	{
		ACTTYPE_WALL_HORMING_ATTACK,
		ACTTYPE_WALL_DASH,
		ACTTYPE_WALL_THROW,
		ACTTYPE_WALL_TURN,
		ACTTYPE_WALL_JUMP,
		ACTTYPE_GHOUL_ASSIST,
	}

	/// <summary>Steps of the move to the next block.</summary>
	public enum eNBSTEP
	{
		UNKNOWN = -1,
		INIT = 0, SETUP, FADEOUT, LOAD, SET, FADEIN, WAIT, TAP_WAIT, GET_WAIT, END,
	}

	/// <summary>Steps of the wait after items are got (revive, falling UI).</summary>
	public enum eGWSTEP
	{
		UNKNOWN = -1,
		REVIVE = 0, FALL_UI, END,
	}

	/// <summary>Tutorial steps of the account (Account.getTutorial.Step) the battle checks.</summary>
	public enum eTutorialType
	{
		BATTLE_TUT_BEGIN = 1,
		MESSAGE_ANDOU_OCCUR,
	}

	/// <summary>Steps of one enemy attack.</summary>
	public enum eEASTEP
	{
		UNKNOWN = -1,
		NONE = 0, CHECK, STANDBY, SKILL_USE, ATTACK_PRE, ATTACK, ATTACK_AFTER, WAIT, END,
	}

	/// <summary>Situations that hide the battle UI while they last (see SetUIEnable).</summary>
	public enum eSituation
	{
		eBossDrecting,
		SkillUse,
		SkillSelect,
		Retire,
		OneMoreDemo,
	}

	/// <summary>Where a shot goes: the ray hit, the object and character hit, and the move from start to target.</summary>
	public class TargetInfo
	{
		public RaycastHit mHitTarget;
		public Vector3 mMoveTargetPos;
		public Vector3 mStartPos;
		public AppCharacter mTargetChrCtrl;
		public GameObject mTargetObj;
	}

	/// <summary>A hit of one object on a target.</summary>
	public class HitInfo
	{
		public GameObject mSelf;
		public TargetInfo mTarget;
	}

	/// <summary>Rage gauge gain tuning of one attack type (filled by initRCGainParam).</summary>
	public struct RCGData
	{
		public int Gain;
		public int WallGain;
		public float SkillGainRate;
		public float ComboGainRateA;
		public float ComboGainRateB;
		public float ComboGainRateC;
		public int ComboGainNumA;
		public int ComboGainNumB;
		public int ComboGainNumC;
	}

	// Situations that have turned the battle UI off and not yet back on.
	private HashSet<eSituation> mUIDisabled = new HashSet<eSituation>();

	/// <summary>
	/// enable false hides the battle UI (UILayer/Panel/BattleUI of the quest menu) for the
	/// situation, true ends it; the UI shows while no situation hides it, and then draws the
	/// icon slots of the team's members only (AddBattleUIControl.SetDraw).
	/// </summary>
	public void SetUIEnable(eSituation situation, bool enable)
	{
		if (enable)
		{
			mUIDisabled.Remove(situation);
		}
		else
		{
			mUIDisabled.Add(situation);
		}
		GameObject ui = getBattleUI();
		if (ui != null)
		{
			ui.SetActive(mUIDisabled.Count == 0);
		}
		if (AddBattleUIControl.getInstance() != null)
		{
			AddBattleUIControl.getInstance().SetDraw(mUIDisabled.Count == 0);
		}
	}

	/// <summary>Turns the buttons of the battle UI (menu, auto, tactics, icons) on or off.</summary>
	public void setBattleButtonActive(bool active)
	{
		GameObject ui = getBattleUI();
		if (ui == null)
		{
			return;
		}
		foreach (UIButton button in ui.GetComponentsInChildren<UIButton>(true))
		{
			button.isEnabled = active;
		}
	}

	GameObject getBattleUI()
	{
		GameObject menu = getQuestMainMenu;
		Transform ui = menu != null ? menu.transform.Find("UILayer/Panel/BattleUI") : null;
		return ui != null ? ui.gameObject : null;
	}

	/// <summary>Skill target select mode of the skill dialog; leaving it clears the selection.</summary>
	public void setSkillSelectUIModeEnable(bool enable)
	{
		if (!enable)
		{
			mSelectUICharacter = null;
		}
	}

	/// <summary>Selects the player of the given slot as the skill target.</summary>
	public void setSkillSelectUIselectChr(int index)
	{
		if (index < 0 || index >= mPlList1.Count)
		{
			return;
		}
		mSelectUICharacter = mPlList1[index];
	}

	/// <summary>A hit slow with no attacker or victim named (rate 0 stops the battle for the time).</summary>
	public void setHitSlow(float fDelay, float fFrame, float fRate = 0f)
	{
		setHitSlow(fDelay, fFrame, fRate, null, null);
	}

	/// <summary>Applies the passives again (after a change of quinque mode, not at a wave start).</summary>
	public void ReflectionPassiveSkill()
	{
		ReflectionPassiveSkill(false);
	}

	/// <summary>The finishing blow's slow with no attacker or victim named.</summary>
	public void setFinishSlow(float fDelay, float fFrame, float fRate)
	{
		setFinishSlow(fDelay, fFrame, fRate, null, null);
	}

	/// <summary>Selects the first living player as the skill target.</summary>
	public void findSkillSelectUICharacter()
	{
		mSelectUICharacter = mAlivePlList1.Count > 0 ? mAlivePlList1[0] : null;
	}
}
