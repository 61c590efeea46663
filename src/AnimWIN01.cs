/// <summary>
/// Plays the "Win_00" clip once if an animation component exists, then stays in its idle second
/// step; Init calls HandL(1) and sets flag 1 like the warm-up animations.
/// </summary>
public class AnimWIN01 : AnimBase
{
	private enum STEP
	{
		START,
		LOOP
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WIN01;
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
			if (base.animation != null)
			{
				MotionPlay("Win_00", 0f, 1f);
			}
			NextStep(AnimStep + 1);
			break;
		case 1:
			break;
		}
	}
}
