/*
 * Plays "Damage" and then "Damage_End", moving on each time the step time passes that clip's
 * length. At step 2 Exec does nothing more.
 */
using UnityEngine;

public class AnimDEAD_PLAYER : AnimBase
{
	private enum STEP
	{
		START,
		DOWN,
		END
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.DEAD_PLAYER;
	}

	public override void Init()
	{
		base.Init();
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 131073u);
	}

	public override void Exec()
	{
		base.Exec();
		switch (this.AnimStep)
		{
		case 0:
			if (this.animation != null)
			{
				this.MotionPlay("Damage", 0f, 1f);
				// MotionPlay is called on every frame of the step, and the step advances only once
				// AnimStepTime exceeds the clip length.
				if (this.animation["Damage"].length < this.AnimStepTime)
				{
					this.NextStep(this.AnimStep + 1);
				}
			}
			break;
		case 1:
			this.MotionPlay("Damage_End", 0f, 1f);
			if (this.animation["Damage_End"].length < this.AnimStepTime)
			{
				this.NextStep(this.AnimStep + 1);
			}
			break;
		}
	}
}
