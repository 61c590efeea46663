/*
 * Drives a wall dash as a three-step state machine advanced once per Exec call. Step 0 picks the
 * right- or left-hand body clip from the dash direction and starts it with a matching weapon clip.
 * It also sets the owner's speed so the remaining distance to the dash end point is covered within
 * the clip's length. Step 1 waits for the clip to end, and step 2 is the final waiting step. A
 * missing clip logs an error and requests KAMAE instead.
 */
using UnityEngine;
public class AnimWALLDASH : AnimBase
{
	public enum STEP
	{
		START = 0,
		END,
		FIN
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WALLDASH;
	}

	public override void Init()
	{
		base.Init();
		// Init sets flag 8 on the owner's animation flags, as every wall animation here does.
		Utility.setFLAG(ref this.Owner.mAnmF, 8u);
	}

	public override void Exec()
	{
		base.Exec();
		switch (this.AnimStep)
		{
		case 0:
		{
			string str = string.Empty;
			if (this.Owner.mWallDash.rightdir)
			{
				str = "wall_dash_r";
			}
			else
			{
				str = "wall_dash_l";
			}
			if (str == string.Empty)
			{
				Debug.LogError("Motion Failed.");
			}
			else
			{
				string text = string.Empty;
				// The character-unique lookup may return a different name; that name replaces the
				// base one only when it differs.
				CheckCharacterUniqueMotion(str, out text, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				if (text != str)
				{
					str = text;
				}
				if (base.animation[str])
				{
					MotionPlay(str, 0f, 1f);
					base.AnimEndTime = base.animation[str].length;
					// The weapon clip is chosen by dash direction first. Race is tested next
					// (ghoul, or hybrid on a ghoul base), then weapon flags 4, 32 and 2048 in that
					// order. If none matches, the weapon plays the body clip's name.
					if (this.Owner.Weapon.isMotionOn())
					{
						if (this.Owner.mWallDash.rightdir)
						{
							if (this.Owner.RaceType == ChrDefine.eRace.GHOUL || (this.Owner.RaceType == ChrDefine.eRace.HYBRID && this.Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE))
							{
								str = "wall_dash_r_g_wing_w";
							}
							else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 4u))
							{
								str = "wall_dash_r_11_s_wing_w";
							}
							else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 32u))
							{
								str = "wall_dash_r_13_s_wing_w";
							}
							else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 2048u))
							{
								str = "wall_dash_r_15_s_wing_w";
							}
						}
						else if (this.Owner.RaceType == ChrDefine.eRace.GHOUL || (this.Owner.RaceType == ChrDefine.eRace.HYBRID && this.Owner.mQsBase == ChrDefine.eQsBase.GHOUL_BASE))
						{
							str = "wall_dash_l_g_wing_w";
						}
						else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 4u))
						{
							str = "wall_dash_l_11_s_wing_w";
						}
						else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 32u))
						{
							str = "wall_dash_l_13_s_wing_w";
						}
						else if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 2048u))
						{
							str = "wall_dash_l_15_s_wing_w";
						}
						this.Owner.Weapon.MotionPlay(str, 1f);
					}
				}
				else
				{
					Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
					{
						str
					});
					// Returns without advancing the step, leaving the KAMAE request to take over.
					this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
					return;
				}
				AppCharacter.WallDash mWallDash = this.Owner.mWallDash;
				float num = 0f;
				// Distance is measured along the wall: if the wall normal points more along x than
				// z, the dash runs along z, otherwise along x.
				if (Mathf.Abs(mWallDash.wallNormal.z) < Mathf.Abs(mWallDash.wallNormal.x))
				{
					num = Mathf.Abs(this.Owner.transform.position.z - mWallDash.endPoint.z);
				}
				else
				{
					num = Mathf.Abs(this.Owner.transform.position.x - mWallDash.endPoint.x);
				}
				// Speed is distance over clip length, so the dash reaches the end point as the
				// clip ends; e.g. 6 units over a 1.5 s clip gives 4 units per second.
				this.Owner.SetSpeed(num / base.AnimEndTime, false, true);
			}
			this.NextStep(this.AnimStep + 1);
			break;
		}
		case 1:
			// Advances only once the clip time reaches its stored length and a pending animation
			// request name is non-empty.
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 2:
			if (this.Owner.IsMoveStop())
			{
			}
			break;
		}
	}
}
