/// <summary>
/// Plays the reaction clip for being thrown against a wall and mirrors it on the weapon. Once the
/// clip has run its length and a request is pending, it idles in the last step.
/// </summary>
public class AnimWALLTHROWED : AnimBase
{
	public enum STEP
	{
		START,
		LOOP,
		END
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WALLTHROWED;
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
			str = "wall_throw_yarare";
			// The body clip name comes from the common-motion builder, while the weapon clip is
			// built separately from the same base name with ADD_KAGWEP.
			CreateCommonMotionName(str, out str, AnimBase.eMotionNameFlag.ADD_KAGUNE, false);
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
					CreateMotionName("wall_throw_yarare", out str, AnimBase.eMotionNameFlag.ADD_KAGWEP);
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
		case 1:
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		// Nothing in this final step leaves the animation.
		case 2:
			break;
		}
	}
}
