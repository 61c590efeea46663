/// <summary>
/// Plays the victory "end" clip, taking its name from up to three sources. The common-motion name
/// is tried first. If that comes back unchanged, a name built with ADD_SEX and NOT_UNIQUE is used
/// instead, and a character-unique name wins whenever it differs. The weapon gets its own "end"
/// name, and the last step is idle.
/// </summary>
public class AnimWIN : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WIN;
	}

	public override void Init()
	{
		base.Init();
		Owner.HandL(1);
		Utility.setFLAG(ref Owner.mAnmF, 1u);
	}

	public override void Exec()
	{
		base.Exec();
		switch (AnimStep)
		{
		case 0:
			if (null != base.animation)
			{
				string name_ = "end";
				CreateCommonMotionName(name_, out name_, eMotionNameFlag.ADD_ALL, false);
				// An unchanged "end" means the common builder produced no variant.
				if (name_.Equals("end"))
				{
					CreateMotionName("end", out name_, eMotionNameFlag.ADD_SEX | eMotionNameFlag.NOT_UNIQUE);
				}
				if (name_ == string.Empty)
				{
					Debug.LogError("Motion Failed.");
				}
				else
				{
					string name_2 = string.Empty;
					CheckCharacterUniqueMotion("end", out name_2, eMotionNameFlag.ADD_ALL);
					if (name_2 != "end")
					{
						name_ = name_2;
					}
					if (base.animation[name_])
					{
						MotionPlay(name_, 0f, 1f);
						if (Owner.Weapon.isMotionOn())
						{
							CreateMotionName("end", out name_, eMotionNameFlag.ADD_SEX | eMotionNameFlag.ADD_KAGUNE | eMotionNameFlag.ADD_WEAPON);
							Owner.Weapon.MotionPlay(name_, 1f);
						}
					}
					else
					{
						// Unlike the wall animations, a missing clip here only logs and does not
						// request KAMAE.
						Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
						{
							name_
						});
					}
				}
			}
			// The step advances even when the animation component or clip is missing, so step 0
			// runs only once.
			NextStep(AnimStep + 1);
			break;
		case 1:
			break;
		}
	}
}
