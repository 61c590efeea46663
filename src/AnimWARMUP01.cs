/// <summary>
/// Plays the "Warm_up_01" clip before battle and requests KAMAE once the battle system's game step
/// reaches MAIN; Init calls HandL(1) and sets flag 1.
/// </summary>
public class AnimWARMUP01 : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WARMUP01;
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
				MotionPlay("Warm_up_01", 0f, 1f);
			}
			NextStep(AnimStep + 1);
			break;
		case 1:
			if (SystemBase<BattleSystem>.Instance.GameStep == BattleSystem.eGSTEP.MAIN)
			{
				Owner.animReq(eANIMNO.KAMAE, 0f, false);
			}
			break;
		}
	}
}
