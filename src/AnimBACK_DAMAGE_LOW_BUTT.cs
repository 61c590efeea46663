/*
 * Plays a three-clip back-damage reaction as a per-frame step machine on AnimStep. START plays the
 * start clip and moves on at once. LOOP waits for that clip's length to pass, then plays the loop
 * clip. END waits for the owner's speed to fall below TakeDownSpeed, attaches an effect and plays
 * the end clip. FIN waits for the clip time, for the owner to stop moving and for
 * BattleSystem.IsHitSlow() to be false, then removes the effect and hands over. Each clip name
 * comes from CreateCommonMotionName with weapon-flag overrides, and a matching weapon clip plays
 * alongside when the weapon has motion on.
 */
using UnityEngine;


public class AnimBACK_DAMAGE_LOW_BUTT : AnimBase
{
	enum STEP
	{
		START,
		LOOP,
		END,
		FIN,
	}

	public AnimBACK_DAMAGE_LOW_BUTT()
	{
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.BACK_DAMAGE_LOW_BUTT;
	}

	public override void Init()
	{
		base.Init();
		Owner.HandL(1);
		Utility.setFLAG(ref Owner.mAnmF, 655361U);
	}

	public override void Exec()
	{
		base.Exec();

		switch( (AnimBACK_DAMAGE_LOW_BUTT.STEP)AnimStep ) {
		case AnimBACK_DAMAGE_LOW_BUTT.STEP.START:
			if (animation != null) {
				string motname = "backdamage_butto_start_low";
				// With ADD_KAGUNE and no ghoul ID or flagged weapon, the name comes back
				// unchanged; an empty result means a suffix could not be resolved.
				CreateCommonMotionName(motname, out motname, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				if (motname == string.Empty) {
					Debug.LogError("Motion Failed.");
					Owner.animReq(AnimReqName);
				} else if (animation[motname]) {
					MotionPlay(motname);
					AnimEndTime = animation[motname].length;

					if (Owner.Weapon.isMotionOn()) {
						CreateMotionName("backdamage_butto_start_low", out motname, eMotionNameFlag.ADD_KAGWEP);
						Owner.Weapon.MotionPlay(motname);
					}
				} else {
					Debug.LogError("Motion Failed. Name = [ {0} ]", motname);
					Owner.animReq(AnimReqName);
				}
			}
			// Advances even when no clip played; AnimEndTime then keeps its earlier value, and
			// while it is -1 the LOOP check never passes.
			NextStep(AnimStep + 1);
			break;
		case AnimBACK_DAMAGE_LOW_BUTT.STEP.LOOP:
			if ((AnimEndTime >= 0) && (AnimTime >= AnimEndTime) && (AnimReqName.Length > 0)) {
				string motname = "backdamage_butto_loop_low";
				CreateCommonMotionName(motname, out motname, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				// Weapon flag 16 is tested before 256, so a weapon with both gets the tale clip;
				// these fixed names replace whatever CreateCommonMotionName built.
				if ((Owner.isEquipable) && (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 16U))) {
					motname = "backdamage_butto_loop_low_43_s_tale";
				} else if ((Owner.isEquipable) && (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 256U))) {
					motname = "backdamage_butto_loop_17_s_wing";
				}
				if (motname == string.Empty) {
					Debug.LogError("Motion Failed.");
					Owner.animReq(AnimReqName);
				} else if (animation[motname]) {
					MotionPlay(motname);
					AnimEndTime = animation[motname].length;

					if (Owner.Weapon.isMotionOn()) {
						CreateMotionName("backdamage_butto_loop_low", out motname, eMotionNameFlag.ADD_KAGWEP);
						Owner.Weapon.MotionPlay(motname);
					}
				} else {
					Debug.LogError("Motion Failed. Name = [ {0} ]", motname);
					Owner.animReq(AnimReqName);
				}
				NextStep(AnimStep + 1);
			}
			break;
		case AnimBACK_DAMAGE_LOW_BUTT.STEP.END:
			// This step waits on speed rather than clip time and stays here until Owner.GetSpeed()
			// is below 1.0; the effect created here with "Infinite" is removed by the same id in
			// FIN.
			if (Owner.GetSpeed() < TakeDownSpeed) {
				SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00");
				SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_6420_00", "Infinite");

				string motname = "backdamage_butto_end_low";
				CreateCommonMotionName(motname, out motname, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				if ((Owner.isEquipable) && (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 16U))) {
					motname = "backdamage_butto_end_low_43_s_tale";
				} else if ((Owner.isEquipable) && (Utility.tstFLAG(Owner.Weapon.mWeaponFlag, 256U))) {
					motname = "backdamage_butto_end_17_s_wing";
				}
				if (motname == string.Empty) {
					Debug.LogError("Motion Failed.");
					Owner.animReq(AnimReqName);
				} else if (animation[motname]) {
					MotionPlay(motname);
					AnimEndTime = animation[motname].length;

					if (Owner.Weapon.isMotionOn()) {
						CreateMotionName("backdamage_butto_end_low", out motname, eMotionNameFlag.ADD_KAGWEP);
						Owner.Weapon.MotionPlay(motname);
					}
				} else {
					Debug.LogError("Motion Failed. Name = [ {0} ]", motname);
					Owner.animReq(AnimReqName);
				}
				NextStep(AnimStep + 1);
			}
			break;
		case AnimBACK_DAMAGE_LOW_BUTT.STEP.FIN:
			// NextStep does not reset AnimTime, so this compares time accumulated since Awake with
			// the length of the end clip set in END.
			if ((AnimEndTime >= 0) && (AnimTime >= AnimEndTime) && (AnimReqName.Length > 0) && (Owner.IsMoveStop()) && (!SystemBase<BattleSystem>.Instance.IsHitSlow())) {
				SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00");

				// The WHIP flag on the character routes to STUN instead of the requested follow-up
				// animation.
				if(Utility.tstFLAG(Owner.mChrF, ChrCommonFlag.WHIP))
				{
					Owner.animReq(AnimBase.eANIMNO.STUN, DamageInterTime);
				}
				else
				{
					Owner.animReq(AnimReqName, DamageInterTime);
				}
			}
			break;
		}
	}
}
