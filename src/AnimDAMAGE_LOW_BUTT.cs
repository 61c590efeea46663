/*
 * Mirrors AnimDAMAGE_HIGH_BUTT step for step but plays the _low clips. START plays a start clip,
 * and LOOP switches to the loop clip once that ends. END waits for the owner's speed to fall below
 * TakeDownSpeed before playing the end clip and recreating an effect on the owner. FIN removes
 * that effect and hands off to STUN or the pending request. AnimEndTime tracks the clip most
 * recently played, and it drives the LOOP and FIN waits.
 */
using UnityEngine;

public class AnimDAMAGE_LOW_BUTT : AnimBase 
{
	public AnimDAMAGE_LOW_BUTT()
	{
	}

	public  override eANIMNO getAnimNo()
	{
		return eANIMNO.DAMAGE_LOW_BUTT;
	}

	/// <summary>
	/// Sets MOVE_CONT and DAMAGE on mAnmF and ORs DELAY_REQUEST into mPrgF; no trail effect is
	/// created, unlike the _W reactions.
	/// </summary>
	public override void Init()
	{
		//--------------------
		// init
		//--------------------
	
		base.Init();
		
		Owner.HandL();
	
		Utility.setFLAG(ref Owner.mAnmF, ChrMotionState.MOVE_CONT | ChrMotionState.DAMAGE);
		
		Utility.orFLAG(ref Owner.mPrgF, ChrMotionProgress.DELAY_REQUEST);
	}

	public override void Exec()
	{
		base.Exec();
	
		//--------------------
		// exec
		//--------------------
		switch((STEP)AnimStep)
		{
			// start
			case STEP.START:
				if(animation != null)
				{
					string	actName = "damage_butto_start_low";
					
					CreateCommonMotionName(actName, out actName, eMotionNameFlag.ADD_KAGUNE);
					// On an empty name the owner is sent back to AnimReqName with zero delay, yet
					// NextStep below still runs.
					if(actName == string.Empty)
					{
						Debug.LogError("Motion Failed.");
						Owner.animReq(AnimReqName, 0.0f, false);
					}
					else if(animation[actName])
					{
						MotionPlay(actName, 0.0f, 1.0f);

						// For example, a 0.8-second start clip sets AnimEndTime to 0.8, and LOOP
						// then waits until AnimTime reaches 0.8.
						AnimEndTime = animation[actName].length;
						
						if(Owner.Weapon.isMotionOn()){
							CreateMotionName("damage_butto_start_low", out actName, eMotionNameFlag.ADD_KAGWEP);
							Owner.Weapon.MotionPlay(actName, 1.0f);
						}
					}
					else
					{
						Debug.LogError("Motion Failed. Name = [ {0} ]", actName);
						Owner.animReq(AnimReqName, 0.0f, false);
					}
				}
			
				NextStep(AnimStep + 1);
				break;
				
			// loop
			case STEP.LOOP:
				// LOOP fires once, and only after the start clip has finished and AnimReqName is
				// non-empty.
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0){
					string	namLoopUd = "damage_butto_loop_low";
					string	namLoopWP = "damage_butto_loop_low";
					
					CreateCommonMotionName(namLoopUd, out namLoopUd, eMotionNameFlag.ADD_KAGUNE);
					// If both weapon flags are set, the tail name wins because its test comes
					// first. namLoopWP still holds the base name for the weapon clip.
					if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.TELE_WING_SCTAIL)) {
						namLoopUd = "damage_butto_loop_low_43_s_tale";
					} else if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.NAKI_WINGS)) {
						namLoopUd = "damage_butto_loop_low_17_s_wing";
					}

					if(namLoopUd == string.Empty)
					{
						Debug.LogError("Motion Failed.");
						Owner.animReq(AnimReqName, 0.0f, false);
					}
					else if(animation[namLoopUd])
					{
						MotionPlay(namLoopUd, 0.0f, 1.0f);

						AnimEndTime = animation[namLoopUd].length;
						
						if(Owner.Weapon.isMotionOn()){
							CreateMotionName(namLoopWP, out namLoopWP, eMotionNameFlag.ADD_KAGWEP);
							Owner.Weapon.MotionPlay(namLoopWP, 1.0f);
						}
					}
					else
					{
						Debug.LogError("Motion Failed. Name = [ {0} ]", namLoopUd);
						Owner.animReq(AnimReqName, 0.0f, false);
					}
				
					NextStep(AnimStep + 1);
				}
				break;
				
			// end
			case STEP.END:
				// Speed rather than clip time gates this step, so the loop clip repeats until the
				// owner slows down.
				if(Owner.GetSpeed() < TakeDownSpeed)
				{
					SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00", 0);					//文字消去.
					SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_6420_00", "Infinite");		//文字生成.

					string	namEnd = "damage_butto_end_low";

					CreateCommonMotionName(namEnd, out namEnd, eMotionNameFlag.ADD_KAGUNE);
					if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.TELE_WING_SCTAIL)) {
						namEnd = "damage_butto_end_low_43_s_tale";
					} else if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.NAKI_WINGS)) {
						namEnd = "damage_butto_end_low_17_s_wing";
					}

					if(namEnd == string.Empty)
					{
						Debug.LogError("Motion Failed.");
						Owner.animReq(AnimReqName, 0.0f, false);
					}
					else if(animation[namEnd])
					{
						MotionPlay(namEnd, 0.0f, 1.0f);

						AnimEndTime = animation[namEnd].length;
						
						if(Owner.Weapon.isMotionOn()){
							CreateMotionName("damage_butto_end_low", out namEnd, eMotionNameFlag.ADD_KAGWEP);
							Owner.Weapon.MotionPlay(namEnd, 1.0f);
						}
					}
					else
					{
						Debug.LogError("Motion Failed. Name = [ {0} ]", namEnd);
						Owner.animReq(AnimReqName, 0.0f, false);
					}
				
					NextStep(AnimStep + 1);
				}
				break;
			
			// finish
			case STEP.FIN:
				// FIN measures against the end clip's length that END stored in AnimEndTime.
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && 
					AnimReqName.Length > 0 && Owner.IsMoveStop() && !SystemBase<BattleSystem>.Instance.IsHitSlow())
				{
					{
						SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00", 0);				//文字消去.
					}

					// With WHIP set, STUN replaces the pending request; both use DamageInterTime.
					if(Utility.tstFLAG(Owner.mChrF, ChrCommonFlag.WHIP))
					{
						Owner.animReq(eANIMNO.STUN, DamageInterTime, false);
					}
					else
					{
					Owner.animReq(AnimReqName, DamageInterTime, false);
					}
				}
				break;
		}
	}
	enum STEP
	{
		START = 0
	,	LOOP
	,	END
	,	FIN
	}
}
