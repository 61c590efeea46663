/*
 * Runs a wall dash in three clips, start, loop and end, each chosen by dash direction and mirrored
 * on the weapon by a name built with ADD_KAGWEP. The start clip sets the travel speed. The loop
 * clip plays until the WALL_DASH_ANIM_EVENT event fires, and the end clip then plays to its
 * length. Once movement stops, KAMAE is requested. Any missing clip logs an error and falls back
 * to KAMAE without advancing.
 */
using UnityEngine;
public class AnimWALLDASH_NEW : AnimBase
{
	public enum STEP
	{
		START = 0,
		START_WAIT,
		LOOP,
		LOOP_WAIT,
		END,
		FIN
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WALLDASH_NEW;
	}

	public override void Init()
	{
		base.Init();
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
				str = "wall_dash_start_r_new";
			}
			else
			{
				str = "wall_dash_start_l_new";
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
					// The body name is overwritten with the weapon name here, so the body clip
					// must already have been started above.
					CreateMotionName(str, out str, AnimBase.eMotionNameFlag.ADD_KAGWEP);
					this.Owner.Weapon.MotionPlay(str, 1f);
				}
				AppCharacter.WallDash mWallDash = this.Owner.mWallDash;
				float num = 0f;
				if (Mathf.Abs(mWallDash.wallNormal.z) < Mathf.Abs(mWallDash.wallNormal.x))
				{
					num = Mathf.Abs(this.Owner.transform.position.z - mWallDash.endPoint.z);
				}
				else
				{
					num = Mathf.Abs(this.Owner.transform.position.x - mWallDash.endPoint.x);
				}
				// Unlike AnimWALLDASH, only half the distance is spread over the start clip; e.g.
				// 8 units over a 2 s clip gives 8 / 2 / 2 = 2 units per second.
				this.Owner.SetSpeed(num / 2f / base.AnimEndTime, false, true);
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
			this.NextStep(this.AnimStep + 1);
			break;
		}
		case 1:
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 2:
		{
			string str = string.Empty;
			if (this.Owner.mWallDash.rightdir)
			{
				str = "wall_dash_loop_r_new";
			}
			else
			{
				str = "wall_dash_loop_l_new";
			}
			if (str == string.Empty)
			{
				Debug.LogError("Motion Failed.");
			}
			else if (base.animation[str])
			{
				MotionPlay(str, 0f, 1f);
				// The loop does not update AnimEndTime, so it still holds the start clip's length.
				if (this.Owner.Weapon.isMotionOn())
				{
					CreateMotionName(str, out str, AnimBase.eMotionNameFlag.ADD_KAGWEP);
					this.Owner.Weapon.MotionPlay(str, 1f);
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
			this.NextStep(this.AnimStep + 1);
			break;
		}
		case 3:
			// Leaving the loop depends on the animation event, not on clip time; without that
			// event the dash stays in this step.
			if (isEventCheck(AnimBase.eAnimEvent.WALL_DASH_ANIM_EVENT))
			{
				string str = string.Empty;
				if (this.Owner.mWallDash.rightdir)
				{
					str = "wall_dash_end_r_new";
				}
				else
				{
					str = "wall_dash_end_l_new";
				}
				if (str == string.Empty)
				{
					Debug.LogError("Motion Failed.");
				}
				else if (base.animation[str])
				{
					MotionPlay(str, 0f, 1f);
					// Storing the end clip's length here is what lets step 4 wait for this clip
					// rather than the start clip.
					base.AnimEndTime = base.animation[str].length;
					if (this.Owner.Weapon.isMotionOn())
					{
						CreateMotionName(str, out str, AnimBase.eMotionNameFlag.ADD_KAGWEP);
						this.Owner.Weapon.MotionPlay(str, 1f);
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
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 4:
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		// As in AnimWALLDASH_END, KAMAE is requested only once the owner's movement has stopped.
		case 5:
			if (this.Owner.IsMoveStop())
			{
				this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
			}
			break;
		}
	}
}
