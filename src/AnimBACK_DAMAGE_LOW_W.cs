/*
 * Plays one back-damage clip and holds the character until it is done: START plays the clip,
 * attaches an effect and advances at once; LOOP waits for the clip length to pass; END waits until
 * the owner stops moving and hit-slow is off, then removes the effect and requests KAMAE.
 */
using UnityEngine;


public class AnimBACK_DAMAGE_LOW_W : AnimBase
{
	enum STEP
	{
		START,
		LOOP,
		END,
	}

	public AnimBACK_DAMAGE_LOW_W()
	{
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.BACK_DAMAGE_LOW_W;
	}

	public override void Init()
	{
		base.Init();
		Owner.HandL(1);
		Utility.setFLAG(ref Owner.mAnmF, 131073U);
		Owner.CreateTrailEft (getAnimNo ());
	}

	public override void Exec()
	{
		base.Exec();

		switch( (AnimBACK_DAMAGE_LOW_W.STEP)AnimStep ) {
		case AnimBACK_DAMAGE_LOW_W.STEP.START:
			if (animation != null) {
				string motname = "backdamage_sonoba_low";
				CreateCommonMotionName(motname, out motname, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				// Failures here only log and request nothing, so the steps still continue and LOOP
				// depends on AnimEndTime having been set.
				if (motname == string.Empty) {
					Debug.LogError("Motion Failed.");
				} else if (animation[motname]) {
					MotionPlay(motname);
					AnimEndTime = animation[motname].length;

					if (Owner.Weapon.isMotionOn()) {
						CreateMotionName("backdamage_sonoba_low", out motname, eMotionNameFlag.ADD_KAGWEP);
						Owner.Weapon.MotionPlay(motname);
					}
				} else {
					Debug.LogError("Motion Failed. Name = [ {0} ]", motname);
				}

				SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00");
				SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_6420_00", "Infinite");
			}
			NextStep(AnimStep + 1);
			break;
		case AnimBACK_DAMAGE_LOW_W.STEP.LOOP:
			if ((AnimEndTime >= 0) && (AnimTime >= AnimEndTime) && (AnimReqName.Length > 0)) {
				NextStep(AnimStep + 1);
			}
			break;
		case AnimBACK_DAMAGE_LOW_W.STEP.END:
			if ((Owner.IsMoveStop()) && (!SystemBase<BattleSystem>.Instance.IsHitSlow())) {
				SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00");

				// Always requests KAMAE; AnimReqName serves only as a non-empty gate in LOOP.
				Owner.animReq(AnimBase.eANIMNO.KAMAE, DamageInterTime);
			}
			break;
		}
	}
}
