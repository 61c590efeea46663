/*
 * Plays a two-part wall jump: a start clip while the character moves, then an end clip with the
 * character stopped. Both parts choose the clip name through the same ordered tests. Ghoul or
 * ghoul-based hybrid comes first, with attack type SHOOT building the name with ADD_KAGUNE. Attack
 * type KNOCK is next, then weapon flags 4, 32, 512, 2048, 1024 and 256, with the "10" variant as
 * the default. After the end clip finishes, the last step does nothing.
 */
using UnityEngine;
public class AnimWALLJUMP : AnimBase
{
	public enum STEP
	{
		START = 0,
		LOOP,
		END,
		NEXT_STEP_WAIT
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WALLJUMP;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 8u);
		// Besides flag 8 on the animation flags, Init ORs 2048 into the owner's state flags, which
		// no other animation here touches.
		Utility.orFLAG(ref this.Owner.mStateF, 2048u);
	}

	public override void Exec()
	{
		base.Exec();
		switch (this.AnimStep)
		{
		case 0:
		{
			string str = string.Empty;
			if (this.Owner.RaceType == ChrDefine.eRace.GHOUL || (this.Owner.RaceType == ChrDefine.eRace.HYBRID && this.Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE))
			{
				if (this.Owner.AttackType == ChrDefine.eAtkType.SHOOT)
				{
					str = "wall_jump_start";
					CreateMotionName(str, out str, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				}
				else
				{
					str = "wall_jump_start_g_none";
				}
			}
			else if (this.Owner.AttackType == ChrDefine.eAtkType.KNOCK)
			{
				str = "wall_jump_start_s_none";
			}
			else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 4u))
			{
				str = "wall_jump_start_11_s_wing";
			}
			else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 32u))
			{
				str = "wall_jump_start_13_s_wing";
			}
			else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 512u))
			{
				str = "wall_jump_start_14_s_wing";
			}
			else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 2048u))
			{
				str = "wall_jump_start_15_s_wing";
			}
			else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 1024u))
			{
				str = "wall_jump_start_16_s_wing";
			}
			else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 256u))
			{
				str = "wall_jump_start_17_s_wing";
			}
			else
			{
				str = "wall_jump_start_10_s_wing";
			}
			if (str == string.Empty)
			{
				Debug.LogError("Motion Failed.");
			}
			else if (base.animation[str])
			{
				MotionPlay(str, 0f, 1f);
				base.AnimEndTime = base.animation[str].length;
				if (this.Owner.Weapon.isMotionOn())
				{
					// The weapon clip follows the chosen body clip name through the shared helper.
					CommonWeaponMotionCall(str);
				}
			}
			else
			{
				Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
				{
					str
				});
				this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
				return;
			}
			AppCharacter.WallDash mWallDash = this.Owner.mWallDash;
			float num = 0f;
			// The distance axis follows dash direction: z for a right dash, x for a left one,
			// taken between slideDir and endPoint.
			if (mWallDash.rightdir)
			{
				num = Mathf.Abs(mWallDash.slideDir.z - mWallDash.endPoint.z);
			}
			else
			{
				num = Mathf.Abs(mWallDash.slideDir.x - mWallDash.endPoint.x);
			}
			// Half a second is taken off the clip length so the move ends before the clip; e.g. 3
			// units over a 2 s clip gives 3 / 1.5 = 2 units per second. A clip no longer than 0.5
			// s leaves a zero or negative divisor.
			this.Owner.SetSpeed(num / (base.AnimEndTime - 0.5f), false, true);
			this.NextStep(this.AnimStep + 1);
			break;
		}
		case 1:
			// The end clip is chosen only after the start clip has run its full length and an
			// animation request name is pending.
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				string str = string.Empty;
				if (this.Owner.RaceType == ChrDefine.eRace.GHOUL || (this.Owner.RaceType == ChrDefine.eRace.HYBRID && this.Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE))
				{
					if (this.Owner.AttackType == ChrDefine.eAtkType.SHOOT)
					{
						str = "wall_jump_end";
						CreateMotionName(str, out str, AnimBase.eMotionNameFlag.ADD_KAGUNE);
					}
					else
					{
						str = "wall_jump_end_g_none";
					}
				}
				else if (this.Owner.AttackType == ChrDefine.eAtkType.KNOCK)
				{
					str = "wall_jump_end_s_none";
				}
				else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 4u))
				{
					str = "wall_jump_end_11_s_wing";
				}
				else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 32u))
				{
					str = "wall_jump_end_13_s_wing";
				}
				else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 512u))
				{
					str = "wall_jump_end_14_s_wing";
				}
				else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 2048u))
				{
					str = "wall_jump_end_15_s_wing";
				}
				else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 1024u))
				{
					str = "wall_jump_end_16_s_wing";
				}
				else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 256u))
				{
					str = "wall_jump_end_17_s_wing";
				}
				else
				{
					str = "wall_jump_end_10_s_wing";
				}
				if (str == string.Empty)
				{
					Debug.LogError("Motion Failed.");
				}
				else if (base.animation[str])
				{
					MotionPlay(str, 0f, 1f);
					base.AnimEndTime = base.animation[str].length;
					if (this.Owner.Weapon.isMotionOn())
					{
						CommonWeaponMotionCall(str);
					}
				}
				else
				{
					Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
					{
						str
					});
					this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
					return;
				}
				// Speed drops to zero as the end clip starts, so the end clip plays in place.
				this.Owner.SetSpeed(0f, false, true);
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 2:
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		// Nothing in this final step leaves the animation; that is left to code outside this
		// class.
		case 3:
			break;
		}
	}
}
