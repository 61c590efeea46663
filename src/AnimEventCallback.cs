/*
 * Receives animation events on a character's GameObject and turns them into effects, sounds, hit
 * checks and battle bookkeeping. Most handlers fetch the AppCharacter on the same GameObject, read
 * its flag words (mStateF, mAnmF, mEt2F) and call back into it to create hit areas. BattleSystem,
 * EffectControlSystem, AudioManager2 and BattleCameraSystem are reached through SystemBase
 * singletons. Effect handlers look up a named joint first and stop with an error log if it is
 * missing. Treasure handling is split: CreateDeadEft adds coin money, while SetItemGetEffect
 * counts the material tiers.
 */
using UnityEngine;
using System;

//---------------------------------------------------------------------------------------
//  アニメーションイベントコールバッククラス
//	Animationにイベントを送信できるようにする
//---------------------------------------------------------------------------------------
public class AnimEventCallback :MonoBehaviour
{		

	//=========================================================================
	// Unity events
	//=========================================================================
	void Start()
	{
	}
	
	void Update()
    {
    }

	
	/*****************************************************************************/
	/// 足エフェクト生成
	//*****************************************************************************
	public void	CreateFootSandEft( string	str )
	{
	}	

	/*****************************************************************************/
	/// 死亡エフェクト生成
	//*****************************************************************************
	public void	CreateDeadEft()
	{
		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
		// The death effect follows breast_j2, so without that joint nothing else in this method
		// runs: no sound, no effect and no coin tally.
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}

		//SE:Dead1を鳴らすための処理
		AppCharacter	pAppChr	= gameObject.GetComponent<AppCharacter>();
		// The sound is chosen by role. Bosses get se_Dead1 whatever their tag, anything tagged
		// Enemys also gets se_Dead1, Players get se_Down, and any other tag plays nothing.
		if( pAppChr != null ){
			if(pAppChr.IsBoss)
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Dead1",null);
			}
			else if (gameObject.tag == "Enemys")
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Dead1",null);
			}
			else if (gameObject.tag == "Players")
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Down",null);
			}
		}

		//倒れるときのエフェクトを生成する
		string eftName;
		// Players get one fall effect and every other tag gets the other. Both follow the breast
		// joint with the Follow2 mode string.
		if (pAppChr.tag == "Players")
		{
			eftName = "eff_cm_0500_00";
		}
		else
		{
			eftName = "eff_cm_0510_00";
		}
		SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject,
							joint.gameObject,
							eftName,
							"Follow2"																		);


		//おいしいエフェクトの表示
		if (LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp23Ghost ||
			LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp24Ghost) {
			// PvP23と24の周回の時は表示しない
			return;
		}

		// Friend battles, like the PvP ghost modes just above, stop here after the fall effect, so
		// no treasure effect is shown and no coin is added.
		if (LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle)
		{
			return;
		}

		// The first tutorial stage also skips all treasure handling.
		if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
		{
			return;
		}

		// Only enemies carry treasure. mTreasureKind must already be set on the character, and it
		// picks the branch.
		if (pAppChr.tag == "Enemys")
		{
			switch( pAppChr.mTreasureKind )
			{
			// Material tiers do nothing here because SetItemGetEffect does their counting and
			// effects.
			case(ChrDefine.eTreasure.SUPER_RARE):
			case(ChrDefine.eTreasure.RARE):
			case(ChrDefine.eTreasure.NORMAL):
				//素材のおいしいエフェクトは別処理
				break;

			// Coins play a follow effect now and add mTreasureMoney to AddTresureCoin, which
			// accumulates over kills. For example, two kills worth 50 and 30 add 80.
			case(ChrDefine.eTreasure.COIN):
				// Coinは後でまとめて出す
				// 倒し方のよければおいしいエフェクト
				SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject,
													joint.gameObject,
													"eff_cm_7100_00",
													"Follow2" );
				SystemBase<BattleSystem>.Instance.AddTresureCoin += pAppChr.mTreasureMoney;
				break;
			// Unknown treasure kinds only log an error.
			default:
				Debug.LogError("ReqTreasureGoldAnim : NotAnim -----------------");
				break;
			}
		}
		return;
	}
	
	/*****************************************************************************/
	//	ダウン時の煙エフェクト生成
	//*****************************************************************************
	public void	CreateDownSandEft( )
	{
		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
		// Down smoke is attached to Y_null with the Joint mode string, where the death effect uses
		// breast_j2 with Follow2.
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject,
							joint.gameObject,
							"eff_cm_0600_00",
							"Joint" );
		return;
	}
	
	/*****************************************************************************/
	//	 破首攻撃衝撃エフェクト生成
	//*****************************************************************************
	public void	CreateBreakImpactFlash()
	{
		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= SystemBase<BattleSystem>.Instance.PlChr1_Ctrl.gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
		// The joint is looked up on player 1's character through BattleSystem.PlChr1_Ctrl, not on
		// this GameObject.
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
	}
	
	/*****************************************************************************/
	//	攻撃エフェクト生成00
	//*****************************************************************************
	public void	CreateAttackEft0()
	{
		AppCharacter	appChr	= gameObject.GetComponent<AppCharacter>();
		// The checks run in priority order. A pending skill effect wins over the ghoul-assist
		// effect, and only when neither flag is set does normal track 0 play.
		if( Utility.tstFLAG( appChr.mAnmF,AppCharacter.ANMF_CREATE_SKILL_EFF ) ){
			appChr.CreateSkillEffectTrack();
		}
		else if( Utility.tstFLAG( appChr.mStateF,AppCharacter.ST_GHOUL_ASSISTED ) ){
			appChr.CreateGhoulAssistEffectTrack();
		}
		else{
			appChr.CreateEffectTrack( 0 );
		}
	}

	
	/*****************************************************************************/
	//	攻撃エフェクト生成01
	//*****************************************************************************
	public void	CreateAttackEft1()
	{
		AppCharacter	appChr	= gameObject.GetComponent<AppCharacter>();
		// Track 1 always plays the normal effect. The third argument passes whether
		// ST_COUNTER_ATACK is set.
		appChr.CreateEffectTrack( 1, false, Utility.tstFLAG( appChr.mStateF, AppCharacter.ST_COUNTER_ATACK ) );
	}
	

	// Set Follow Effect
	public void CreateFollowEft()
	{
	}
	
	/*****************************************************************************/
	/// 壁に叩きつけられた時のエフェクト生成
	//*****************************************************************************
	public void	CreateWallThrowedHitEft0()
	{

		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
		// The wall-hit effect is attached at breast_j2 with the Joint mode string.
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		BattleEffect	eft	=
		SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject,
							joint.gameObject,
							"eff_cm_0401_00",
							"Joint" );
		// This is turned off for this effect, as in the CallEft_* helpers. The other CreateEft
		// calls here leave the returned effect as it is.
		eft.EnableHitSlow	= false;
	}
	



	/*****************************************************************************/
	/// 壁に叩きつけられた時のエフェクト生成終了
	//*****************************************************************************
	public void	CreateWallThrowedAnimEnd()
	{
		AppCharacter	appChr	= gameObject.GetComponent<AppCharacter>();
		// At the end of the wall-throw animation the character switches to the high back-damage
		// animation with blend time 0 and true as the third argument. The blood overlay is shown
		// only if its UI instance exists.
		appChr.animReq( AnimBase.eANIMNO.BACK_DAMAGE_HIGH_BUTT, 0.0f, true );
		if( BloodEffectUIControl.Instance != null ) {
			BloodEffectUIControl.Instance.SetActive( true );
		}
	}
	

    /*****************************************************************************/
    //	攻撃ヒットコールバック 翼
    //*****************************************************************************
    public void SetAttackHit_WingNormal()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // A raw bit in mStateF is set for the length of this hit and cleared at the end, so
            // the hit code called in between can see it. The wide and sharp shot handlers use
            // their own bits in the same way.
            Utility.orFLAG(ref appChr.mStateF, 16777216u);

			// WSK_01専用の処理
			if (Utility.tstFLAG(appChr.mStateF,AppCharacter.ST_FISH_WALL_ATTACK)) {
                // During a wall attack, the damage-rate bonus comes from WallWing_01_DamageRate
                // and the wall knockback is used. mAddAffinityRate is reset to 0 after the hit, so
                // the bonus applies only to this call.
                appChr.mAddAffinityRate		= SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallWing_01_DamageRate");

				appChr.hitCreateCrossRange( appChr.mLatestHitTarget,
                    SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat( "WallWing_01_KnockBack" ) ,ChrDefine.eEftHitType.Eft_CmnHitBrow );
            }
            else {
				appChr.hitCreateCrossRange( appChr.mLatestHitTarget,
                    SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat( "Wing_01_KnockBack" ),ChrDefine.eEftHitType.Eft_CmnHitBrow);
			}

			SystemBase<BattleSystem>.Instance.setHitSlow( BattleSystem.eHitSlowList.Wing_Attack01 );
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = 0;
            }
            // The attack is marked finished once the hit has been created and the slow requested.
            appChr.IsAtkEnd = true;
            Utility.clrFLAG(ref appChr.mStateF, 16777216u);
        }
    }

    /*****************************************************************************/
    //	 攻撃ヒットコールバック 翼2
    //*****************************************************************************
    public void SetAttackHit_WingWideShot()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            Utility.orFLAG(ref appChr.mStateF, 33554432u);
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt( "WallWing_02_DamageRate" );
                // The wide shot passes half of ShotTypeOutDeg together with the plain Range. For
                // example, a setting of 90 passes 45.
                appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeOutDeg / 2.0f,
                    appChr.Range, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_02_KnockBack"));
            }
            else
            {
                appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeOutDeg / 2.0f,
                    appChr.Range, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Wing_02_KnockBack"));
            }
			// Of the three wing shots, only the wide shot also shakes the camera, at normal
			// strength.
			SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera( CameraShake.eShakeType.NORMAL_HIT, 0f );
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Wing_Attack02);
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = 0;
            }
            Utility.clrFLAG(ref appChr.mStateF, 33554432u);
        }
    }

    /*****************************************************************************/
    //	攻撃ヒットコールバック 翼3
    //*****************************************************************************
    public void SetAttackHit_WingSharpShot()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            Utility.orFLAG(ref appChr.mStateF, 67108864u);
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallWing_03_DamageRate");
                // The sharp shot passes half of the inner angle ShotTypeInDeg and reaches 1.5
                // times Range. For example, a Range of 4 gives 6.
                appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeInDeg / 2.0f,
                    appChr.Range * 1.5f, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_03_KnockBack"));
            }
            else
            {
                appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeInDeg / 2.0f,
                    appChr.Range * 1.5f, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Wing_03_KnockBack"));
            }
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Wing_Attack03);
            // mAttackPosition is zeroed after the hit, the same reset the jump shot does.
            appChr.mAttackPosition = Vector3.zero;
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = 0;
            }
            // The sharp-shot extra flag in mAnmF is consumed here, so it lasts only until this
            // hit.
            Utility.clrFLAG(ref appChr.mAnmF, AppCharacter.ANMF_WING_ATTACK_SHARP_EX);
            Utility.clrFLAG(ref appChr.mStateF, 67108864u);
        }
    }

    /*****************************************************************************/
    //	 攻撃ヒットコールバック 翼2-拡張Shot
    //*****************************************************************************
    public void SetAttackHit_WingWideShot_Extend()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // The extended wide shot repeats only the wall version of the wide shot, and only
            // during a wall attack. Outside a wall attack the event does nothing. It sets no hit
            // slow, camera shake or temporary bit.
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallWing_02_DamageRate");
                appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeOutDeg / 2.0f,
                    appChr.Range, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_02_KnockBack"));
                appChr.mAddAffinityRate = 0;
            }
        }
    }

    /*****************************************************************************/
    //	攻撃ヒットコールバック 翼3-拡張Shot
    //*****************************************************************************
    public void SetAttackHit_WingSharpShot_Extend()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // This follows the same pattern as the wide extension, using the sharp-shot angle and
            // 1.5 times Range, and does nothing outside a wall attack.
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
            {
                appChr.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallWing_03_DamageRate");
                appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeInDeg / 2.0f,
                    appChr.Range * 1.5f, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_03_KnockBack"));
                appChr.mAddAffinityRate = 0;
            }
        }
    }

    /*****************************************************************************/
    //	壁攻撃時 ヒットコールバック 翼ジャンプショット
    //*****************************************************************************
    public void SetAttackHit_WingJumpShot()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // The attack origin is the midpoint of mWallDash.slideDir and endPoint. For example,
            // (0,0,0) and (4,0,2) give (2,0,1). It is set before hitCreateShot and zeroed after,
            // so the hit code reads it only for this call.
            appChr.mAttackPosition = Vector3.Lerp(appChr.mWallDash.slideDir, appChr.mWallDash.endPoint, 0.5f);
            appChr.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallWing_Jump_DamageRate");
            appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeJumpDeg / 2.0f, appChr.JumpWallRange,
                SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallWing_Jump_KnockBack"));
            appChr.mAddAffinityRate = 0;
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Wing_JumpAttack);
            appChr.mAttackPosition = Vector3.zero;
        }
    }

    /*****************************************************************************/
    //	アシストスキル ヒットコールバック 翼
    //*****************************************************************************
    public void SetAttackHit_WingAssistShot()
    {
        //ヒットコールバック
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // The assist shot uses the wide-shot angle but AssistRange instead of Range, and
            // touches neither the damage rate nor the state flags.
            appChr.hitCreateShot(SystemBase<BattleSystem>.Instance.ShotTypeOutDeg / 2.0f, 
                appChr.AssistRange, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Wing_Assist_KnockBack"));
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Wing_Assist);
        }
    }

    /*****************************************************************************/
    //	攻撃ヒットコールバック 甲殻
    //*****************************************************************************
    public void SetAttackHit_ShellNormal()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // Shell hits use a plain range around the character, followed by the strong camera
            // shake.
            appChr.hitCreateRange(appChr.Range,
                    SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Shell_01_KnockBack"));
            SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera(CameraShake.eShakeType.STRONG_HIT, 0f);

			// ガウル援護のときはスローはかけない
			if( !Utility.tstFLAG( appChr.mEt2F, AppCharacter.ESF_GHOUL_ASSIST ) ){
				SystemBase<BattleSystem>.Instance.setHitSlow( BattleSystem.eHitSlowList.Range_Attack );	
			}

			// The blood overlay appears only when the current animation is the wall attack, and
			// SetTimer receives 2.0.
			if (appChr.CurrentAnimNo == AnimBase.eANIMNO.WALLATK)
			{
				if( BloodEffectUIControl.Instance != null ) {
					BloodEffectUIControl.Instance.SetActive( true );
					BloodEffectUIControl.Instance.SetTimer( 2.0f );
				}
			}

            appChr.IsAtkEnd = true;
        }
    }

    /*****************************************************************************/
    //	アシストスキル ヒットコールバック 甲殻
    //*****************************************************************************
    public void SetAttackHit_ShellAssist()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // The assist version uses AssistRange and the assist knockback, with no camera shake.
            appChr.hitCreateRange(appChr.AssistRange, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Shell_Assist_KnockBack"));
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Range_Assist);
        }
    }

    /*****************************************************************************/
    //	アシストスキル ヒットコールバック 鱗殻
    //*****************************************************************************
    public void SetAttackHit_ScalesAssist()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // This is an area hit with AssistRange and ChrDefine.AreaAssistWideRange as the third
            // argument, and its hit slow is the Pierce_Assist entry.
            appChr.hitCreateArea(appChr.AssistRange,
                    SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Scales_Assist_KnockBack"), ChrDefine.AreaAssistWideRange);
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Pierce_Assist);
        }
    }

    /*****************************************************************************/
    //	攻撃ヒットコールバック 尻尾
    //*****************************************************************************
    public void SetAttackHit_TaleNormal()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // Tail hits use the cross range toward mLatestHitTarget with the slash hit-effect
            // type.
            appChr.hitCreateCrossRange(appChr.mLatestHitTarget, SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Tale_01_KnockBack"), ChrDefine.eEftHitType.Eft_CmnHitSlash);

            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Reflect_Attack);
        }
    }

    /*****************************************************************************/
    //	アシストスキル ヒットコールバック 尻尾
    //*****************************************************************************
    public void SetAttackHit_TaleAssist()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // This has the same area form as the scales assist, but with the tail knockback and
            // the Reflect_Assist slow.
            appChr.hitCreateArea(appChr.AssistRange,
                    SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Tale_Assist_KnockBack"), ChrDefine.AreaAssistWideRange);
            SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Reflect_Assist);
        }
    }
    /*****************************************************************************/
    //	攻撃ヒットコールバック 空舌
    //*****************************************************************************
    public void SetAttackHit_EmptyNormal()
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if (appChr != null)
        {
            // There are three exclusive cases. A ghoul-assisted character applies the assist to
            // its latest target and consumes the flag, a ghoul assist does an area hit, and
            // otherwise the normal bite hit runs. IsAtkEnd is set in every case.
            if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_GHOUL_ASSISTED))
            {
                appChr.AssistGhoulEffective(appChr.mLatestHitTarget);
                Utility.clrFLAG(ref appChr.mStateF, AppCharacter.ST_GHOUL_ASSISTED);
            }
			else if( Utility.tstFLAG( appChr.mEt2F, AppCharacter.ESF_GHOUL_ASSIST ) )
			{
				appChr.hitCreateArea( appChr.AssistRange,
							SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Empty_Assist_KnockBack"), ChrDefine.AreaAssistWideRange);
				SystemBase<BattleSystem>.Instance.setHitSlow( BattleSystem.eHitSlowList.Knock_Assist );	

			}
            else
            {
                float kbValue = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Empty_01_KnockBack");
                // The defaults are the bite effect and the normal knockback. A wall attack swaps
                // in the wall knockback and a temporary damage rate, which is reset after the hit.
                ChrDefine.eEftHitType eftType = ChrDefine.eEftHitType.Eft_CmnHitBite;

                if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
                {
                    kbValue = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("WallEmpty_KnockBack");
                    appChr.mAddAffinityRate = SystemBase<BattleSystem>.Instance.getBattleSystemParamInt("WallEmpty_DamageRate");
                }

                //人間が装備しているか、WSK_01はエフェクトの色が異なるので、leftEffectを出す
                if (appChr.isEquipable || appChr.mWeaponTypeMain.Contains("kagune_0001"))
                {
                    // Equipable characters, and those whose mWeaponTypeMain contains kagune_0001,
                    // get the brow effect type instead of bite.
                    eftType = ChrDefine.eEftHitType.Eft_CmnHitBrow;
                }

                appChr.hitCreateCrossRange(appChr.mLatestHitTarget, kbValue,eftType);

                SystemBase<BattleSystem>.Instance.setHitSlow(BattleSystem.eHitSlowList.Knock_Attack);
                if (Utility.tstFLAG(appChr.mStateF, AppCharacter.ST_FISH_WALL_ATTACK))
                {
                    appChr.mAddAffinityRate = 0;
                }
            }
            appChr.IsAtkEnd = true;
        }
    }

    /*****************************************************************************/
    //	アシストスキル ヒットコールバック 空舌
    //*****************************************************************************
    public void SetAttackHit_EmptyAssist()
    {
        // アシストスキルのイベント自体が消えたため
    }

    public void CreateFootstepSE()
    {
    }

    // スキルの効果を与える
    public void SetSkillEffective()
    {
        // ヒットコールバック
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        // Both the character and an active skill are required. mIsSkillApply records that useSkill
        // ran.
        if( appChr != null && appChr.mActiveSkill != null  ){
			appChr.mActiveSkill.useSkill();
			appChr.mIsSkillApply = true;
        }
    }

    /// <summary>
    /// A hit stop of fFrame is requested only if at least one target from getTargetList lies inside
    /// the active skill's area, measured from the character's position and GetDir(). With no active
    /// skill, or an area type not listed below, bHit stays false unless EST_ONLY_MAIN_TARGET forces
    /// it true.
    /// </summary>
    public void SetHitStop( float fFrame )
    {
        AppCharacter appChr = gameObject.GetComponent<AppCharacter>();
        if( appChr )	{
			bool bHit	= false;
			if( appChr.mActiveSkill != null )			{
				switch( appChr.mActiveSkill.mSkillArea )
				{
				case ActiveSkill.eSkillAreaType.CIRCLE:	// 円形範囲
					{
						// The circle radius comes from ChrDefine.GetRange with the attack type and
						// mAreaValue1.
						float range = ChrDefine.GetRange(appChr.AttackType, appChr.mActiveSkill.mAreaValue1);
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isRangeTargetHit( target, appChr.transform.position, range ))                            
							    bHit	= true;						
					}
					break;
				case ActiveSkill.eSkillAreaType.LINE:	// 直線範囲
					{
						// rangeX comes from mAreaValue1 and rangeZ from mAreaValue2, and
						// isAreaTargetHit receives them in the order rangeZ, rangeX.
						float rangeX = ChrDefine.GetRange(appChr.AttackType, appChr.mActiveSkill.mAreaValue1);
						float rangeZ = ChrDefine.GetRange(appChr.AttackType, appChr.mActiveSkill.mAreaValue2);
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isAreaTargetHit(target,
								    appChr.transform.position,
								    appChr.GetDir(),
								    rangeZ, rangeX ))
                                bHit = true;
					}
					break;
				// The three fan cases differ only in the ChrDefine hit-angle constant, and their
				// range still comes from mAreaValue1.
				case ActiveSkill.eSkillAreaType.FAN_90:	// 扇範囲
					{
						float range = ChrDefine.GetRange(appChr.AttackType, appChr.mActiveSkill.mAreaValue1);
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isFanTargetHit(target, appChr.transform.position, appChr.GetDir(),
								ChrDefine.FAN_90_HIT_DEG, range ))
                                bHit = true;
					}					
					break;
				case ActiveSkill.eSkillAreaType.FAN_135://扇範囲
					{
						float range = ChrDefine.GetRange(appChr.AttackType, appChr.mActiveSkill.mAreaValue1);
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isFanTargetHit(target, appChr.transform.position, appChr.GetDir(),
								ChrDefine.FAN_135_HIT_DEG, range ))
                                bHit = true;
					}
					break;
				case ActiveSkill.eSkillAreaType.FAN_180:// 扇範囲
					{
						float range = ChrDefine.GetRange(appChr.AttackType, appChr.mActiveSkill.mAreaValue1);
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isFanTargetHit(target, appChr.transform.position, appChr.GetDir(),
								ChrDefine.FAN_180_HIT_DEG, range ))
                                bHit = true;
					}
					break;
				// The torus cases take their angle and their short and long distances from
				// ChrDefine constants, not from the skill's area values.
				case ActiveSkill.eSkillAreaType.TORUS_120:	// トーラス範囲
					{
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isTorusTargetHit(target, appChr.transform.position, appChr.GetDir(),
								ChrDefine.TORUS_120_HIT_DEG,ChrDefine.TORUS_120_SHORT_DIST,ChrDefine.TORUS_120_LONG_DIST ))
                                bHit = true;
					}
					break;
				case ActiveSkill.eSkillAreaType.TORUS_180:	// トーラス範囲
					{
                        var targetObager = appChr.getTargetList();
                        foreach (var target in targetObager)
	                        if (appChr.isTorusTargetHit(target, appChr.transform.position, appChr.GetDir(),
								ChrDefine.TORUS_180_HIT_DEG,ChrDefine.TORUS_180_SHORT_DIST,ChrDefine.TORUS_180_LONG_DIST ))
                                bHit = true;
					}
					break;
				}
			}
			// With EST_ONLY_MAIN_TARGET set, the area-test result is overridden and the hit stop
			// is always requested.
			if( Utility.tstFLAG( appChr.mEt2F, AppCharacter.EST_ONLY_MAIN_TARGET ) ){
				// 範囲スキルの場合メイン以外は判定しない
				bHit	= true;
			}
			if( bHit ){
				// Only the second argument carries the duration, and the other arguments are 0 or
				// null.
				SystemBase<BattleSystem>.Instance.setHitSlow( 0f, fFrame, 0f, null, null );
			}
        }
    }
    /// <summary>
    /// Nothing happens while BattleSystem.IsFinishSlow is true. Level 0 is normal, 1 strong and 2
    /// weak, and any other value falls back to normal.
    /// </summary>
    public void SetCameraShakeNormal(int shakelevel)
	{
		if( !SystemBase<BattleSystem>.Instance.IsFinishSlow ){
			CameraShake.eShakeType	effectLevel	= CameraShake.eShakeType.NORMAL_HIT;
			switch( shakelevel )
			{
			case 0: effectLevel	= CameraShake.eShakeType.NORMAL_HIT;	break;
			case 1: effectLevel	= CameraShake.eShakeType.STRONG_HIT;	break;
			case 2: effectLevel	= CameraShake.eShakeType.WEAK_HIT;	break;
				
			default:											break;
			}
			SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera( effectLevel );
		}
	}

    /*****************************************************************************/
    /// アイテム獲得エフェクト出力
    //*****************************************************************************
    public void SetItemGetEffect()
	{
		// These are the same mode and tutorial exclusions as in the treasure part of
		// CreateDeadEft.
		if (LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp23Ghost ||
			LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.Pvp24Ghost) {
			// PvP23と24の周回の時は表示しない
			return;
		}

		if (LocationEntityBase<Quest>.getInstance().gameMode == Define.eGameMode.FriendBattle)
		{
			return;
		}

		if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
		{
			return;
		}

		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}

		AppCharacter	pAppChr	= gameObject.GetComponent<AppCharacter>();
		if (pAppChr.tag == "Enemys")
		{
			// For enemies the position comes from Y_null instead. The breast_j2 lookup above still
			// has to succeed before this point is reached.
			joint = gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
			// 倒し方のよければおいしいエフェクト
			switch( pAppChr.mTreasureKind )
			{
			// Each material tier adds one to its own BattleSystem counter and plays its stage
			// effect at the joint's world position and rotation. Coins only play an effect,
			// because CreateDeadEft already added their money.
			case(ChrDefine.eTreasure.SUPER_RARE):
				SystemBase<BattleSystem>.Instance.AddTreasureGold++;
				SystemBase<EffectControlSystem>.Instance.CreateStageEft(	"eff_cm_7000_00",
												"Joint2", joint.transform.position,
												joint.transform.rotation.eulerAngles );					
				break;
			case(ChrDefine.eTreasure.RARE):
				SystemBase<BattleSystem>.Instance.AddTreasureSilver++;
				SystemBase<EffectControlSystem>.Instance.CreateStageEft(	"eff_cm_7001_00",
												"Joint2", joint.transform.position,
												joint.transform.rotation.eulerAngles  );
				break;
			case(ChrDefine.eTreasure.NORMAL):
				SystemBase<BattleSystem>.Instance.AddTreasureBronze++;
				SystemBase<EffectControlSystem>.Instance.CreateStageEft(	"eff_cm_7002_00",
												"Joint2", joint.transform.position,
												joint.transform.rotation.eulerAngles  );
				break;
			case(ChrDefine.eTreasure.COIN):
				SystemBase<EffectControlSystem>.Instance.CreateStageEft(	"eff_cm_7101_00",
												"Joint2", joint.transform.position,
												joint.transform.rotation.eulerAngles );
				// Coinはまとめて出す
				break;
			default:
				Debug.LogError("ReqTreasureGoldAnim : NotAnim -----------------");
				break;
			}

		}
	}

	public void CallAttackSe( int seID )
	{
		// The sound name is built from the id. For example, 3 gives se_Attack3.
		SystemBase<AudioManager2>.Instance.ReqSE( String.Format( "se_Attack{0}" , seID ) );
	}
	public void CallSe(string seName)
	{
		// Null or empty names are ignored.
		if (!String.IsNullOrEmpty(seName))
		{
			SystemBase<AudioManager2>.Instance.ReqSE(seName);
		}
	}

	/// <summary>
	/// The three CallEft helpers differ only in the joint they use: Y_null, breast_j2 or w_j150.
	/// Each one ignores empty names, logs when the joint is missing, and turns off EnableHitSlow on
	/// the created effect.
	/// </summary>
	public void CallEft_Ynull( string eftName )
	{
		if( String.IsNullOrEmpty( eftName ) ){
			return;
		}
		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("Y_null"));
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}

        BattleEffect eft = // こちらはJointに付ける
		SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject, joint.gameObject, eftName, "Joint" );
		eft.EnableHitSlow	= false;
	}

	public void CallEft_Breast( string eftName )
	{
		if( String.IsNullOrEmpty( eftName ) ){
			return;
		}
		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("breast_j2"));
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		
		BattleEffect eft = // こちらはJointに付ける
		SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject, joint.gameObject, eftName, "Joint" );
		eft.EnableHitSlow	= false;
	}
	
	public void CallEft_Wj150( string eftName )
	{
		if( String.IsNullOrEmpty( eftName ) ){
			return;
		}
		// エフェクトの生成をJoint付になっているので、Jointが取れてる時のみ生成する
		Transform	joint	= gameObject.transform.Find(ChrDefine.GetJointPath("w_j150"));
		if( joint == null ){
			Debug.LogError("Error : Joint not found ------------------------------");
			return;
		}
		
		BattleEffect eft = // こちらはJointに付ける
		SystemBase<EffectControlSystem>.Instance.CreateEft(	gameObject, joint.gameObject, eftName, "Joint" );
		eft.EnableHitSlow	= false;
	}
}
