/*
 * Plays a dash attack for the PIERCE attack type, sending the owner to KAMAE for any other type or
 * when a needed clip is missing. START plays a start clip. LOOP plays the loop clip once the start
 * clip ends and attaches a step-in effect to the Y_null joint. END plays the end clip and removes
 * that effect when the owner stops or brakes. FIN requests KAMAE after the end clip finishes.
 * Non-equipable owners get names from CreateMotionName, while equipable ones use fixed _34 or _30
 * names chosen by SKY_SPRNTER_SCALES.
 */
using UnityEngine;

public class AnimDASHATK : AnimBase 
{
	/// <summary>
	/// NextStep(AnimStep + 1) advances through these members in declared order.
	/// </summary>
	public enum STEP
	{
		START = 0
	,	LOOP
	,	END
	,	FIN
	}

	public AnimDASHATK()
	{
	}

	public override eANIMNO getAnimNo()
	{
		return eANIMNO.DASHATK;
	}

	public override void Init()
	{
		//--------------------
		// init
		//--------------------	
		base.Init();
	
		Owner.HandL();
		// ATTACK, HIT and ACCUM are set together on mAnmF for the whole attack.
		Utility.setFLAG(ref Owner.mAnmF, ChrMotionState.ATTACK | ChrMotionState.HIT | ChrMotionState.ACCUM );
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
				// Any other attack type requests KAMAE and breaks before NextStep, so AnimStep
				// stays at START.
				if(Owner.AttackType != ChrDefine.eAtkType.PIERCE) {
					Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
					break;
				}

				string	actNameStart = string.Empty;

				if(!Owner.isEquipable){
					actNameStart = "attack_start";
					CreateMotionName(actNameStart, out actNameStart, eMotionNameFlag.ADD_KAGUNE);
				}
				else if(Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.SKY_SPRNTER_SCALES)){
					actNameStart = "attack_start_34_s_scales";
				}
				else{
					// An equipable owner without SKY_SPRNTER_SCALES always gets the _30 name; no
					// other weapon is distinguished.
					actNameStart = "attack_start_30_s_scales";
				}
				
				if(actNameStart == string.Empty)
				{
					Debug.LogError("Motion Failed.");
				}
				else if(animation[actNameStart]){
					MotionPlay(actNameStart, 0.0f, 1.0f);

					AnimEndTime = animation[actNameStart].length;
					
					if(Owner.Weapon.isMotionOn()){
						CommonWeaponMotionCall(actNameStart);
					}
				}else{
					// A missing clip aborts to KAMAE without advancing. An empty name, by
					// contrast, is only logged and still advances.
					Debug.LogError("Motion Failed. Name = [ {0} ]", actNameStart);
					Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
					break;
				}
				
				NextStep(AnimStep + 1);
				break;
				
			// loop
			case STEP.LOOP:
				// AnimEndTime still holds the start clip's length here, because LOOP does not
				// reassign it.
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0){
					// トレイルエフェクト(左腕)
					Transform	left_arm = Owner.transform.Find(ChrDefine.GetJointPath("Y_null"));
					string		eftTrailName = string.Empty;

					//踏み込み演出
					Owner.CreateEffectTrackName(out eftTrailName, 9, Utility.tstFLAG(Owner.mStateF, ChrStateFlag.ATTACK_UP));
					// The name depends on ATTACK_UP at this moment. The effect hangs on the Y_null
					// joint and is created with EnableHitSlow turned off.
					SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, left_arm.gameObject, eftTrailName, "Infinite").EnableHitSlow = false;

					string	actNameLoop = string.Empty;

					if(!Owner.isEquipable){
						actNameLoop = "attack_loop";
						CreateMotionName(actNameLoop, out actNameLoop, eMotionNameFlag.ADD_KAGUNE);
					}
					else if(Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.SKY_SPRNTER_SCALES)){
						actNameLoop = "attack_loop_34_s_scales";
					}
					else{
						actNameLoop = "attack_loop_30_s_scales";
					}

					if(actNameLoop == string.Empty)
					{
						Debug.LogError("Motion Failed.");
					}
					else if(animation[actNameLoop]){
						MotionPlay(actNameLoop, 0.0f, 1.0f);
						
						if(Owner.Weapon.isMotionOn()){
							CommonWeaponMotionCall(actNameLoop);
						}
					}else{
						Debug.LogError("Motion Failed. Name = [ {0} ]", actNameLoop);
						Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
						break;
					}
					
					NextStep(AnimStep + 1);
				}
				break;
				
			// end
			case STEP.END:
				// Unlike AnimDASH, a full stop also triggers the end clip here, not only braking.
				if(Owner.IsMoveStop() || Owner.IsMoveBreaking()){
					// トレイルエフェクト(左腕)
					string		eftTrailName = string.Empty;

					//踏み込み演出エフェクトを消す
					Owner.CreateEffectTrackName(out eftTrailName, 9, true);
					// ATTACK_UP may differ from its value when LOOP created the effect, so the
					// true and false variants are both removed.
					SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, eftTrailName, 0);

					Owner.CreateEffectTrackName(out eftTrailName, 9, false);
					SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, eftTrailName, 0);

					string	actNameEnd = string.Empty;

					if(!Owner.isEquipable){
						actNameEnd = "attack_end";
						CreateMotionName(actNameEnd, out actNameEnd, eMotionNameFlag.ADD_KAGUNE);
					}
					else if(Utility.tstFLAG(Owner.Weapon.mWeaponFlag, ChrWeaponFlag.SKY_SPRNTER_SCALES)){
						actNameEnd = "attack_end_34_s_scales";
					}
					else{
						actNameEnd = "attack_end_30_s_scales";
					}

					if(actNameEnd == string.Empty)
					{
						Debug.LogError("Motion Failed.");
					}
					else if(animation[actNameEnd]){
						MotionPlay(actNameEnd, 0.0f, 1.0f);

						AnimEndTime = animation[actNameEnd].length;
						
						if(Owner.Weapon.isMotionOn()){
							CommonWeaponMotionCall(actNameEnd);
						}
					}else{
						Debug.LogError("Motion Failed. Name = [ {0} ]", actNameEnd);
						Owner.animReq(eANIMNO.KAMAE, 0.0f, false);
						break;
					}
				
					NextStep(AnimStep + 1);
				}
				break;
			
			// finish
			case STEP.FIN:
				// Hands off with DamageInterTime only after the owner has stopped and the end clip
				// stored in AnimEndTime has run.
				if(Owner.IsMoveStop() && AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0){
					Owner.animReq(eANIMNO.KAMAE, DamageInterTime, false);
				}
				break;
		}
	}
}
