/*
 * Plays one damage clip and returns the owner to KAMAE. Init adds a trail effect. START plays the
 * clip and refreshes an effect on the owner, and LOOP waits for the clip to end. END removes the
 * effect and requests KAMAE once the owner has stopped and hit-slow is off.
 */
using UnityEngine;

public class AnimDAMAGE_LOW_W : AnimBase 
{
	public AnimDAMAGE_LOW_W()
	{
	}

	public  override eANIMNO getAnimNo()
	{
		return eANIMNO.DAMAGE_LOW_W;
	}

	public override void Init()
	{
		//--------------------
		// init
		//--------------------
		base.Init();

		Owner.HandL();
		
		// Only MOVE_CONT goes into mAnmF, so DAMAGE is not set for this reaction.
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
					string	actName = "damage_sonoba_low";
					
					CreateCommonMotionName(actName, out actName, eMotionNameFlag.ADD_KAGUNE);
					// Failures are only logged here, with no animReq. The effect below is still
					// created, and the step still advances.
					if(actName == string.Empty)
					{
						Debug.LogError("Motion Failed.");
						}
					else if(animation[actName])
					{
						MotionPlay(actName, 0.0f, 1.0f);

						AnimEndTime = animation[actName].length;
						
						if(Owner.Weapon.isMotionOn()){
							CreateMotionName("damage_sonoba_low", out actName, eMotionNameFlag.ADD_KAGWEP);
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
					// END does not wait on clip time; a stop outside hit-slow is enough for the
					// KAMAE request with DamageInterTime.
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
