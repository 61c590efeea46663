/*
 * Puts the owner into a still demo stance: Init stops it and sets its direction to its current
 * facing. The first Exec plays the "taiki" clip, with the sex suffix and "_none" appended, for
 * non-human races, then moves to LOOP, where nothing more happens.
 */
using System.Text;
using UnityEngine;

public class AnimDEMO_KAMAE : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.DEMO_KAMAE;
	}

	public override void Init()
	{
		base.Init();
		this.Owner.HandL(1);
		Utility.setFLAG(ref this.Owner.mAnmF, 1u);
		this.Owner.MoveStop();
		this.Owner.SetDir(this.Owner.gameObject.transform.rotation * Vector3.forward);
	}

	public override void Exec()
	{
		base.Exec();
		int animStep = this.AnimStep;
		if (animStep != 0)
		{
			return;
		}
		// Humans return before NextStep, so they stay in step 0 and repeat this check every frame.
		if (this.Owner.mRace == eRace.HUMAN)
		{
			return;
		}
		if (this.animation != null)
		{
			string text = string.Empty;
			this.CreateMotionName("taiki", out text, AnimBase.eMotionNameFlag.ADD_SEX | AnimBase.eMotionNameFlag.NOT_UNIQUE);
			// An empty name from CreateMotionName logs an error, yet the step still advances to
			// LOOP.
			if (!(text == string.Empty))
			{
				StringBuilder stringBuilder = new StringBuilder(128);
				stringBuilder.Append(text);
				stringBuilder.Append("_none");
				text = stringBuilder.ToString();
				if (this.animation[text])
				{
					this.MotionPlay(text, AnimBase.DamageInterTime, 1f);
				}
				else
				{
					Debug.LogError("Motion Load Failed!! [ {0} ].", new object[]
					{
						text
					});
				}
			}
			else
			{
				Debug.LogError("Motion Failed.");
			}
		}
		this.NextStep(this.AnimStep + 1);
	}
}
