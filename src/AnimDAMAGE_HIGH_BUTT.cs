/*
 * Plays a four-clip knockdown reaction: a start clip, then a loop clip once the start clip has
 * run, then an end clip once the owner slows below TakeDownSpeed, and finally a hand-off to the
 * next animation. Each Exec call runs only the current STEP case. AnimEndTime is reset to the
 * length of each newly played clip, so the next timed wait measures that clip. Body clip names
 * come from CreateCommonMotionName, and two weapon flags swap the loop and end names for fixed
 * variants. The weapon plays a clip built from the plain base name. An effect created on the owner
 * at the end step is removed at the hand-off.
 */
using UnityEngine;

public class AnimDAMAGE_HIGH_BUTT : AnimBase 
{
	public AnimDAMAGE_HIGH_BUTT()
	{
	}

	public  override eANIMNO getAnimNo()
	{
		return eANIMNO.DAMAGE_HIGH_BUTT;
	}

	/// <summary>
	/// Sets MOVE_CONT and DAMAGE through setFLAG on mAnmF, and ORs DELAY_REQUEST into mPrgF, before
	/// the first Exec call.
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
					string	actName = "damage_butto_start_high";
					
					CreateCommonMotionName(actName, out actName, eMotionNameFlag.ADD_KAGUNE);
					// An empty name is logged and sends the owner to AnimReqName with zero delay,
					// but the step still advances below.
					if(actName == string.Empty)
					{
						Debug.LogError("Motion Failed.");
						Owner.animReq(AnimReqName, 0.0f, false);
					}
					else if(animation[actName])
					{
						MotionPlay(actName, 0.0f, 1.0f);

						// Later waits compare AnimTime with this length: a 1.2-second start clip
						// keeps LOOP idle until AnimTime reaches 1.2.
						AnimEndTime = animation[actName].length;
						
						if(Owner.Weapon.isMotionOn()){
							CreateMotionName("damage_butto_start_high", out actName, eMotionNameFlag.ADD_KAGWEP);
							Owner.Weapon.MotionPlay(actName, 1.0f);
						}
					}
					else
					{
						Debug.LogError("Motion Failed. Name = [ {0} ]", actName);
						Owner.animReq(AnimReqName, 0.0f, false);
					}
				}
			
				// This runs even when animation is null or the clip was missing, so START always
				// lasts exactly one Exec call.
				NextStep(AnimStep + 1);
				break;
				
			// loop
			case STEP.LOOP:
				// LOOP does nothing until the start clip has run its length and a request name is
				// pending.
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0){
					string	namLoopUd = "damage_butto_loop_high";
					string	namLoopWP = "damage_butto_loop_high";

					CreateCommonMotionName(namLoopUd, out namLoopUd, eMotionNameFlag.ADD_KAGUNE);
					// TELE_WING_SCTAIL is tested first, so with both flags set the tail variant
					// wins. The weapon clip still uses namLoopWP, which keeps the unmodified base
					// name.
					if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.TELE_WING_SCTAIL)) {
						namLoopUd = "damage_butto_loop_high_43_s_tale";
					} else if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.NAKI_WINGS)) {
						namLoopUd = "damage_butto_loop_high_17_s_wing";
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
				// No clip time is checked here; the loop clip keeps playing until the owner's
				// speed drops below TakeDownSpeed.
				if(Owner.GetSpeed() < TakeDownSpeed)
				{
					SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00", 0);					//文字消去.
					SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_6420_00", "Infinite");		//文字生成.

					string	namEnd = "damage_butto_end_high";

					CreateCommonMotionName(namEnd, out namEnd, eMotionNameFlag.ADD_KAGUNE);
					if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.TELE_WING_SCTAIL)) {
						namEnd = "damage_butto_end_high_43_s_tale";
					} else if(Owner.isEquipable && Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.NAKI_WINGS)) {
						namEnd = "damage_butto_end_high_17_s_wing";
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
							CreateMotionName("damage_butto_end_high", out namEnd, eMotionNameFlag.ADD_KAGWEP);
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
				// Every condition must hold at once; if any one fails, FIN simply waits for a
				// later call.
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime &&
					AnimReqName.Length > 0 && Owner.IsMoveStop() && !SystemBase<BattleSystem>.Instance.IsHitSlow())
				{
					{
						SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00", 0);				//文字消去.
					}

					// When the WHIP flag is set, STUN is requested instead of the pending
					// AnimReqName.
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
	/// <summary>
	/// NextStep(AnimStep + 1) walks these members in declaration order, so reordering them changes
	/// the flow.
	/// </summary>
	enum STEP
	{
		START = 0
	,	LOOP
	,	END
	,	FIN
	}
}
