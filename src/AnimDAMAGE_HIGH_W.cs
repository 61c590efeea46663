/*
 * Plays a single damage clip and then returns the owner to KAMAE. Init starts a trail effect for
 * this animation number. START plays the clip and refreshes an effect on the owner. LOOP waits for
 * the clip to end, and END waits for movement to stop outside hit-slow before removing that effect
 * and requesting KAMAE.
 */
using UnityEngine;

public class AnimDAMAGE_HIGH_W : AnimBase 
{
	public AnimDAMAGE_HIGH_W()
	{
	}

	public  override eANIMNO getAnimNo()
	{
		return eANIMNO.DAMAGE_HIGH_W;
	}

	public override void Init()
	{
		//--------------------
		// init
		//--------------------
	
		base.Init();
	
		Owner.HandL();
		
		// Only MOVE_CONT is set here; the DAMAGE bit used by the butt reactions is left out.
		Utility.setFLAG(ref Owner.mAnmF, ChrMotionState.MOVE_CONT );
		
		Utility.orFLAG(ref Owner.mPrgF, ChrMotionProgress.DELAY_REQUEST);

		//ダメージトレイル用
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
				if(animation != null)
				{
					string	actName = "damage_sonoba_high";
					
					CreateCommonMotionName(actName, out actName, eMotionNameFlag.ADD_KAGUNE);
					// A failed name or missing clip is only logged. START still creates the effect
					// and advances, and AnimEndTime is not assigned.
					if(actName == string.Empty)
					{
						Debug.LogError("Motion Failed.");
					}
					else if(animation[actName])
					{
						MotionPlay(actName, 0.0f, 1.0f);

						AnimEndTime = animation[actName].length;
						
						if(Owner.Weapon.isMotionOn()){
							CreateMotionName("damage_sonoba_high", out actName, eMotionNameFlag.ADD_KAGWEP);
							Owner.Weapon.MotionPlay(actName, 1.0f);
						}
					}
					else
					{
						Debug.LogError("Motion Failed. Name = [ {0} ]", actName);
					}

					SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00", 0);					//文字消去.
					SystemBase<EffectControlSystem>.Instance.CreateEft(Owner.gameObject, "eff_cm_6420_00", "Infinite");		//文字生成.
				}
			
				NextStep(AnimStep + 1);
				break;
				
			// loop
			case STEP.LOOP:
				if(AnimEndTime >= 0.0f && AnimTime >= AnimEndTime && AnimReqName.Length > 0){
					NextStep(AnimStep + 1);
				}
				break;
				
			// end
			case STEP.END:
				{
					// No clip-time check is made, so END hands off with DamageInterTime as soon as
					// movement stops and hit-slow is off.
					if(Owner.IsMoveStop() && !SystemBase<BattleSystem>.Instance.IsHitSlow())
					{
						SystemBase<EffectControlSystem>.Instance.RemoveEft(Owner.gameObject, "eff_cm_6420_00", 0);			//文字消去.
						Owner.animReq(eANIMNO.KAMAE, DamageInterTime, false);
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
	}
}
