/*
 * Runs a dash as start, loop and end clips, dropping to KAMAE whenever the owner stops moving.
 * Equipable owners get clip names from createDashAnimName and drive the weapon through
 * WhipWeaponMotionCast then CommonWeaponMotionCall. Other owners use CreateCommonMotionName, with
 * fixed _g_none names for the KNOCK attack type. START plays at once, LOOP switches clips when the
 * start clip ends, END plays the end clip once braking begins, and FIN waits for a full stop.
 */
using UnityEngine;

public class AnimDASH : AnimBase 
{
	public AnimDASH()
	{
	}

	public override eANIMNO getAnimNo()
	{
		return eANIMNO.DASH;
	}

	public override void Init()
	{
		//--------------------
		// init
		//--------------------
	
		base.Init();
	
		Owner.HandL();
		
		// Only ATTACK is set on mAnmF; a trail effect for DASH is created as well.
		Utility.setFLAG(ref Owner.mAnmF, ChrMotionState.ATTACK );

		Owner.CreateTrailEft(getAnimNo());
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
				string	namLoopStart = "dash_start";

				if(Owner.isEquipable){
					namLoopStart = createDashAnimName(namLoopStart);
				}
				else{
					CreateCommonMotionName(namLoopStart, out namLoopStart, eMotionNameFlag.ADD_KAGUNE);
					// For KNOCK the built name is discarded in favour of the fixed _g_none clip.
					if(Owner.AttackType == ChrDefine.eAtkType.KNOCK) {
						namLoopStart = "dash_start_g_none";
					}
				}
				
				if(animation[namLoopStart]){
					MotionPlay(namLoopStart, 0.0f, 1.0f);

					// Only START assigns AnimEndTime; LOOP and END leave it at the start clip's
					// length.
					AnimEndTime = animation[namLoopStart].length;
					
					if(Owner.Weapon.isMotionOn())
					{
						if(Owner.isEquipable) {
							WhipWeaponMotionCast(ref namLoopStart);
							CommonWeaponMotionCall(namLoopStart);
						}
						else{
							// The weapon name is built from the already resolved body name, not
							// from the base string.
							CreateMotionName(namLoopStart, out namLoopStart, eMotionNameFlag.ADD_KAGWEP);
							Owner.Weapon.MotionPlay(namLoopStart, 1.0f);
						}
					}
				}else{
					Debug.LogError("Motion Failed. Name = [ {0} ]", namLoopStart);
				}
			
				NextStep(AnimStep + 1);
				break;
				
			// loop
			case STEP.LOOP:
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0){
					string	namLoopLp = "dash_loop";

					if(Owner.isEquipable){
						namLoopLp = createDashAnimName(namLoopLp);
					}
					else{
						CreateCommonMotionName(namLoopLp, out namLoopLp, eMotionNameFlag.ADD_KAGUNE);
						if(Owner.AttackType == ChrDefine.eAtkType.KNOCK) {
							namLoopLp = "dash_loop_g_none";
						}
					}
							
					if(animation[namLoopLp]){
						MotionPlay(namLoopLp, 0.0f, 1.0f);

						if(Owner.Weapon.isMotionOn())
						{
							if(Owner.isEquipable) {
								WhipWeaponMotionCast(ref namLoopLp);
								CommonWeaponMotionCall(namLoopLp);
							}
							else{
								CreateMotionName(namLoopLp, out namLoopLp, eMotionNameFlag.ADD_KAGWEP);
								Owner.Weapon.MotionPlay(namLoopLp, 1.0f);
							}
						}
					}else{
						Debug.LogError("Motion Failed. Name = [ {0} ]", namLoopLp);
					}
				
					NextStep(AnimStep + 1);
				}
				// This check runs on every LOOP call, including the one that just advanced. A
				// stopped owner without IMPULSE in mPrgF goes to KAMAE with zero delay.
				if(Owner.IsMoveStop() && !Utility.tstFLAG(Owner.mPrgF, ChrMotionProgress.IMPULSE)){
					Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
				}
				break;
				
			// end
			case STEP.END:
				// END waits for IsMoveBreaking, so the loop clip keeps playing until braking
				// starts.
				if(Owner.IsMoveBreaking())
				{
					string	namLoopEnd = "dash_end";

					if(Owner.isEquipable){
						namLoopEnd = createDashAnimName(namLoopEnd);
					}
					else{
						CreateCommonMotionName(namLoopEnd, out namLoopEnd, eMotionNameFlag.ADD_KAGUNE);
						if(Owner.AttackType == ChrDefine.eAtkType.KNOCK) {
							namLoopEnd = "dash_end_g_none";
						}
					}
							
					if(animation[namLoopEnd]){
						MotionPlay(namLoopEnd, 0.0f, 1.0f);

						if(Owner.Weapon.isMotionOn())
						{
							if(Owner.isEquipable) {
								WhipWeaponMotionCast(ref namLoopEnd);
								CommonWeaponMotionCall(namLoopEnd);
							}
							else{
								CreateMotionName(namLoopEnd, out namLoopEnd, eMotionNameFlag.ADD_KAGWEP);
								Owner.Weapon.MotionPlay(namLoopEnd, 1.0f);
							}
						}
					}else{
						Debug.LogError("Motion Failed. Name = [ {0} ]", namLoopEnd);
					}
				
					NextStep(AnimStep + 1);
				}
				// This is the same stop check as in LOOP, so END can also bail out to KAMAE before
				// braking is detected.
				if(Owner.IsMoveStop() && !Utility.tstFLAG(Owner.mPrgF, ChrMotionProgress.IMPULSE)){
					Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
				}
				break;
			
			// finish
			case STEP.FIN:
				// FIN ignores IMPULSE and waits only for the owner to stop.
				if(Owner.IsMoveStop()){
					Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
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
