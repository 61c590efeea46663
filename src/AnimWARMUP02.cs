/// <summary>
/// Plays the "Warm_up_02" clip before battle and requests KAMAE once the battle system's game step
/// reaches MAIN; Init calls HandL(1) and sets flag 1.
/// </summary>
public class AnimWARMUP02 : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WARMUP02;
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
			// Without an animation component the step still advances, so only the MAIN check
			// remains.
			if (base.animation != null)
			{
				MotionPlay("Warm_up_02", 0f, 1f);
			}
			NextStep(AnimStep + 1);
			break;
		case 1:
			if (SystemBase<BattleSystem>.Instance.GameStep == BattleSystem.eGSTEP.MAIN)
			{
				Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
			}
			break;
		}
	}
}
