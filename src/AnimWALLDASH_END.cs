/// <summary>
/// Plays the closing clip of a wall dash and returns the character to KAMAE once movement stops.
/// Step 0 picks the clip by weapon flag 4 and dash direction, step 1 waits out the clip, and step 2
/// waits for the owner to stop moving.
/// </summary>
public class AnimWALLDASH_END : AnimBase
{
	public enum STEP
	{
		START = 0,
		LOOP,
		END
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WALLDASH_END;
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
			// Weapon flag 4 selects the "11" variants; every other weapon uses the "g" variants
			// for the dash direction.
			if (Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 4u))
			{
				if (this.Owner.mWallDash.rightdir)
				{
					str = "wall_dash_end_r_11_s_wing";
				}
				else
				{
					str = "wall_dash_end_l_11_s_wing";
				}
			}
			else if (this.Owner.mWallDash.rightdir)
			{
				str = "wall_dash_end_r_g_wing";
			}
			else
			{
				str = "wall_dash_end_l_g_wing";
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
					// The weapon clip is derived from the body clip name through the shared
					// helper.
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
			if (this.Owner.IsMoveStop())
			{
				// KAMAE is requested only after movement has stopped, so the character is not left
				// sliding into idle.
				this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
			}
			break;
		}
	}
}
