/*
 * Extends the character component with model tinting, weapon attachment, and turn-bound state such
 * as extend level, bleeding, confusion, hybrid mode and the RC gauge. Turn handling runs in
 * stages: ResetParamOfTurnBegin clears per-turn fields, CheckBleedStateOfTurnBegin rolls whether
 * bleeding stops, and LateParamUpdate settles extend level, confusion and aura at the end. Extend
 * level runs from 0 to 3; upExtend raises it, downExtend lowers it and UpdateExtendKeepCount lets
 * it expire, with effects, Lv3 buffs and the isExtendLevel3 bit kept in step. Most state is bit
 * flags in mStateF, set, tested and cleared through Utility helpers. updateAddParam rebuilds stat
 * bonuses from BuffList, and changeQuinqusMode depends on it after swapping the hybrid base.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;



public partial class AppCharacter : MonoBehaviour, Buff.BuffTarget
{

	/// <summary>
	/// Tints every renderer under the "model" child. A property block is filled per renderer from
	/// its materials, and the shader is chosen by alpha. Materials whose names match none of the
	/// three patterns are left untouched. If there is no "model" child, nothing changes.
	/// </summary>
	public void SetModelColor( Color set_col, Color set_edgecol ) {
		Transform model = this.gameObject.transform.FindChild( "model" );
		if( model != null ){
			var renderers = model.GetComponentsInChildren< Renderer >();
			foreach( var renderer in renderers ){
				// A new block per renderer, so values gathered for one renderer are not carried
				// into the next.
				var mpb = new MaterialPropertyBlock();
				foreach( var material in renderer.materials ) {
					if( material.name.Contains( "body00" ) ) {
						// Alpha below 1 selects the transparent shader. For example, alpha 0.5
						// gives mTransShader and alpha 1.0 gives mBaseShader. The shader is set on
						// the renderer's material instances from renderer.materials.
						var shader = (set_col.a < 1.0f) ? mTransShader : mBaseShader;
						mpb.AddColor( "_BodyColor", set_col );
						mpb.AddColor( "_EdgeColor", set_edgecol );
						material.shader = shader;
					}
					else if( material.name.Contains( "body_tex00" ) || material.name.Contains( "weapon_tex00" ) ) {
						var shader = (set_col.a < 1.0f) ? mTransShader : mBaseShader;
						// Textured body and weapon parts keep their own colours and take only the
						// requested alpha values, so fading does not overwrite their tint.
						Color color = material.GetColor( "_BodyColor" );
						Color edgeCol = material.GetColor( "_EdgeColor" );
						color.a = set_col.a;
						edgeCol.a = set_edgecol.a;
						mpb.AddColor( "_BodyColor", color );
						mpb.AddColor( "_EdgeColor", edgeCol );
						material.shader = shader;
					}
					else if( material.name.Contains( "weapon00" ) )
					{
						// Plain weapon parts use white with the requested alpha and the sub shader
						// pair.
						Color color = Color.white;
						color.a = set_col.a;
						var shader = (color.a < 1.0f) ? mSubTransShader : mSubBaseShader;
						mpb.AddColor( "_Color", color );
						BattleSystem.eCmnTex prevAttrTex = BattleSystem.eCmnTex.ENEMY_BASE;
						BattleSystem.eCmnTex nextAttrTex = BattleSystem.eCmnTex.ENEMY_SUB;
						Dictionary<string, MstMonster> dicMstMonster = ISettingGetter<JsonData, MstMonster>.GetAll();
						// The monster table is keyed by mChrIndexID as a string. The indexer
						// throws if that key is absent.
						MstMonster mstMonster = dicMstMonster[ mChrIndexID.ToString() ];
						// The ENEMY_BASE/ENEMY_SUB defaults are passed by ref and may be replaced
						// according to this character and its rarity.
						UtilityGame.selectTexture( this, mstMonster.chara_rare, ref prevAttrTex, ref nextAttrTex );		// 属性によって召喚石のテクスチャを変える
						Texture mainTex = SystemBase<BattleSystem>.Instance.getKaguneTexture( prevAttrTex );
						Texture subTex = SystemBase<BattleSystem>.Instance.getKaguneTexture( nextAttrTex );
						// Textures are added only when the lookup returned a non-null texture.
						if( mainTex ) { mpb.AddTexture( "_MainTex", mainTex ); }
						if( subTex ) { mpb.AddTexture( "_SubTex", subTex ); }
						material.shader = shader;
					}
				}
				// The block is applied only after all materials of this renderer have written into
				// it.
				renderer.SetPropertyBlock( mpb );
				// The scroll component is looked up on the whole character, so each renderer's
				// block is pushed to the same component, and the last renderer's block is the one
				// it keeps.
				var scroll = this.gameObject.GetComponentInChildren<CharacterUVScroll>();
				if(scroll != null)
				{
					scroll.SetPropertyBlock(mpb);
				}
				
			}
		}
	}

	/// <summary>
	/// Creates weapon objects under the "w_j150" joint. Hybrids get a main and a sub weapon; every
	/// other race gets one. The joint must exist, because the result of Find is dereferenced
	/// without a check.
	/// </summary>
	public void loadWeapon()
	{
		if( RaceType == ChrDefine.eRace.HYBRID )
		{
			Transform bindPose = this.gameObject.transform.Find( ChrDefine.GetJointPath("w_j150") );
			// The object name is built from the character name, race and attack type, with a
			// prefix that tells main from sub.
			mWeaponObject = FactoryPrefab.Initialize( new GameObject(), bindPose.gameObject, bindPose.parent, "MainWeapon_" + name + "_" + mRace + "_" + mAttackType, true);
			// After reparenting, the local transform is reset so the weapon sits exactly on the
			// joint with unit scale.
			mWeaponObject.transform.parent = bindPose.transform;
			mWeaponObject.transform.localPosition = Vector3.zero;
			mWeaponObject.transform.localScale = Vector3.one;
			mWeaponObject.transform.localRotation = Quaternion.identity;
			mWeaponObject.AddComponent<CharacterWeapon>();
			// Each weapon keeps a back-reference to this character through mParent.
			mWeapon = mWeaponObject.GetComponent<CharacterWeapon>();
			mWeapon.mParent = this;

			GameObject subWepObj = FactoryPrefab.Initialize( new GameObject(), bindPose.gameObject, bindPose.parent, "SubWeapon_" + name + "_" + mRace + "_" + mAttackType, true);
			subWepObj.transform.parent = bindPose.transform;
			subWepObj.transform.localPosition = Vector3.zero;
			subWepObj.transform.localScale = Vector3.one;
			subWepObj.transform.localRotation = Quaternion.identity;
			subWepObj.AddComponent<CharacterWeapon>();
			mSubWeapon = subWepObj.GetComponent<CharacterWeapon>();
			mSubWeapon.mParent = this;
			// This flag is the only difference between the sub weapon and the main one.
			mSubWeapon.mbSubWeapon = true;
		}
		else
		{
			Transform bindPose = this.gameObject.transform.Find( ChrDefine.GetJointPath("w_j150") );
			// Non-hybrids use a "Weapon_" prefix instead of "MainWeapon_", but are otherwise set
			// up like the hybrid main weapon.
			mWeaponObject = FactoryPrefab.Initialize( new GameObject(), bindPose.gameObject, bindPose.parent, "Weapon_" + name + "_" + mRace + "_" + mAttackType, true );
			mWeaponObject.transform.parent = bindPose.transform;
			mWeaponObject.transform.localPosition = Vector3.zero;
			mWeaponObject.transform.localScale = Vector3.one;
			mWeaponObject.transform.localRotation = Quaternion.identity;
			mWeaponObject.AddComponent<CharacterWeapon>();
			mWeapon = mWeaponObject.GetComponent<CharacterWeapon>();
			mWeapon.mParent = this;
		}
	}
	
	

	/// <summary>
	/// Sets mGhoulUniqueMotionID from the model name for ghouls and ghoul-based hybrids. For
	/// example, "ghoul_5123" becomes "5123", which starts with "5", so the ID is "12".
	/// </summary>
	public void checkUniqueMotion()
	{
		// && binds tighter than ||, so this reads as GHOUL, or HYBRID with GHOUL_BASE.
		if( RaceType == ChrDefine.eRace.GHOUL || RaceType == ChrDefine.eRace.HYBRID && mQsBase == ChrDefine.eQsBase.GHOUL_BASE )
		{
			string model = mModelType.Replace("ghoul_",string.Empty);
			
			// The stripped name must not be empty for this check. When it starts with "5", it
			// needs at least three characters for the next Substring.
			if( model.Substring( 0, 1 ) == "5" )
			{
				mGhoulUniqueMotionID = model.Substring( 1, 2 );
			}
		}
	}


	// 仮面
	public bool loadKamen( KamenSetting setting )
	{
		// A mask can be loaded only once; a second call returns false and keeps the first one.
		if( mKamen != null )
		{
			return false;
		}
		// The mask's stat bonuses are copied straight from the setting.
		mKamen = gameObject.AddComponent<CharacterKamen>();
		mKamen.mParent = this;
		mKamen.AddAttack = setting.attack;
		mKamen.AddSpeed = setting.speed;
		mKamen.AddLife = setting.hitPoint;
		mKamen.AddAttackRange = setting.attackRange;
		mKamen.AddAssistRange = setting.assistRange;
		mKamen.AddPushPower = setting.pushPower;
		Dictionary<string, WeaponData> dicWeaponData = ISettingGetter<JsonData, WeaponData>.GetAll();
		// The sub element is set only when setting.type names a known weapon entry.
		if( dicWeaponData.ContainsKey( setting.type ) ) {
			mKamen.initSubElement( dicWeaponData[ setting.type ].attribute );
		}
		// スキルの有効性チェック
		Dictionary<string, PassiveSkillSetting> dicSkillData = ILoadJsonUserDefault<PassiveSkillSetting>.GetInstance().GetAll();
		// The skill ID is stored only if it names a known passive skill; otherwise mKamenSkillID
		// is left as it is.
		if( dicSkillData.ContainsKey( setting.kamenSkill ) )
		{
			mKamen.mKamenSkillID = setting.kamenSkill;
		}
		return true;
	}
	
	// 拡張モード
	public bool upExtend( AppCharacter chr, bool eatchk  )
	{
		// The inner if has no braces, so this returns false only when both conditions hold: the
		// first tutorial stage and tutorial step 1.
		if( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() )
				if(SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 1)
			return false;
		
		// Only ghouls and ghoul-based hybrids can extend.
		if( RaceType == ChrDefine.eRace.GHOUL || (RaceType == ChrDefine.eRace.HYBRID && mQsBase == ChrDefine.eQsBase.GHOUL_BASE) )
		{
			// An extend break blocks any raise until LateParamUpdate clears it.
			if( Utility.tstFLAG( mStateF, (uint)PlayerStat.isExtendBreak ) )
			{
				return false;
			}

			// Proceeds when chr has not yet been eaten from, or when eatchk is false and the eaten
			// check is skipped.
			if( Utility.tstFLAG( chr.mStateF, (uint)PlayerStat.isExtendEated ) == false || eatchk == false ) {
				// While isExtendDown is set, the level does not rise, but the call still returns
				// true and can mark chr as eaten.
				if( !Utility.tstFLAG( mStateF, (uint)PlayerStat.isExtendDown ) ) {
					mExtendLevel++;
					// The level is raised first and then clamped. At level 3 a further call goes
					// to 4, is set back to 3 and returns false without marking chr.
					if( mExtendLevel > 3 ) {		// 拡張最大レベル
						mExtendLevel = 3;
						return false;
					}
					// Going from level 2 to 3 sets the Lv3 bit that downExtend and LateParamUpdate
					// check.
					if( mExtendLevel == 3 ) {	// 拡張最大レベルを表すフラグ
						Utility.orFLAG(ref mStateF, (uint)PlayerStat.isExtendLevel3);
					}
					// Each successful raise restarts the keep countdown at ExtendTurnMax.
					mExtendKeepTurn = ExtendTurnMax;		// 拡張持続ターン設定
				}
				if( eatchk ) {
					// Marks chr, so later calls with eatchk true against the same chr are refused.
					Utility.orFLAG(ref chr.mStateF, (uint)PlayerStat.isExtendEated);		// フラグ設定
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Lowers a ghoul's extend level. downParam -1 means an ordinary knockback drop; 0 to 3 request
	/// that many levels, clamped to the current level.
	/// </summary>
	public bool downExtend( AppCharacter AtkChr, int downParam = -1 )
	{
		if( downParam == -1 )
		{
			// ノックバック無視消しからノックバック対象なら拡張レベル1下がる
			if( AtkChr.isEquipable == false )
			{
				return false;
			}
			// The default case below sets this bit, so while it stays set, further ordinary drops
			// are refused.
			if( Utility.tstFLAG( mStateF, (uint)PlayerStat.isExtendKnockBack ) )
			{
				return false;
			}
		}
		
		// This bit blocks every kind of drop, including explicit downParam values.
		if( Utility.tstFLAG( mStateF, (uint)PlayerStat.isExtendDownInvalid ) )
		{
			return false;
		}
		
		// Unlike upExtend, only pure ghouls are handled here; hybrids return false.
		if( RaceType == ChrDefine.eRace.GHOUL )
		{
			if( mExtendLevel <= 0 ) {
				return false;
			}
			// Example: at level 2 with downParam 3, nowLevel is clamped to 2 and case 2 drops two
			// levels. With downParam -1, nowLevel stays -1 and falls into the default case.
			int nowLevel = downParam;
			if( downParam != -1 ) {
				if ( downParam > mExtendLevel ) {
					nowLevel = mExtendLevel;
				}
				else {
					nowLevel = downParam;
				}
			}
			switch( nowLevel )
			{
				// Values -1 and 0 drop one level and also set the knockback bit. Case 1 drops one
				// level without setting it.
				case 0:
				default:
					mExtendLevel--;		// 絶崩ではレベルダウン
					SystemBase<EffectTextController>.Instance.createTextEffect( this, EffectTextController.eEftText.EXTEND_0, 0.0f, 2.5f );
					Utility.orFLAG(ref mStateF, (uint)PlayerStat.isExtendKnockBack);
					break;
					
				case 1:	// 特殊技 ブレイブブルーム などエクステンド行動時にダウンしたときの演出用
					mExtendLevel--;		// エクステンドダウンモードが作られた時ここにくな
					SystemBase<EffectTextController>.Instance.createTextEffect( this, EffectTextController.eEftText.EXTEND_0, 0.0f, 2.5f );
					break;
					
				case 2:	//特殊技 ブレイブフルムーン などの演出用
					mExtendLevel -= 2;		//レベルダウン
					SystemBase<EffectTextController>.Instance.createTextEffect( this, EffectTextController.eEftText.EXTEND_M2, 0.0f, 2.5f );
					break;
					
				case 3:	//特殊技 ブレイブブラッド などの演出用
					mExtendLevel -= 3;//レベルダウン
					SystemBase<EffectTextController>.Instance.createTextEffect( this, EffectTextController.eEftText.EXTEND_M3, 0.0f, 2.5f );
					break;
			}

			// Large drops can go below zero, so the level is clamped to 0 and the keep countdown
			// cleared.
			if( mExtendLevel <= 0 )
			{
				mExtendLevel = 0;
				mExtendKeepTurn = 0;
			}
			Transform breast_j2 = gameObject.transform.Find ( ChrDefine.GetJointPath("breast_j2") );		// 喰種肩
			// Any drop leaves the level below 3, so every branch below clears the Lv3 buffs and
			// the Lv3 bit through this action.
			System.Action downAction = (()=>
			{
				clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendPowerLv3], true, true );		// Lv3 powerUpバフ消す
				clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendSpeedLv3], true, true );		// Lv3 speedUpバフ消す
				clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendRangeLv3], true, true );		// Lv3 rangeUp消す
				clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendKnockUpLv3], true, true );		// Lv3 ノックバック系消す
				clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExendQuinqueBreak], true, true );		// Lv3 耐性無視3ターン消す
				
				Utility.clrFLAG(ref mStateF, (uint)PlayerStat.isExtendLevel3);
			});
			// Shoulder effects are swapped to match the new level. The default case handles level
			// 0, removing all three effects and the extend recovery buff.
			switch( mExtendLevel ) {
				case 1:
					// 喰種肩エフェクト消す
					SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_5011_00" );
					SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_5012_00" );
					// 喰種肩エフェクト出す ステップ1は爪抜け
					SystemBase<EffectControlSystem>.Instance.CreateEft( gameObject, breast_j2.gameObject, "eff_cm_5010_00", "Infinite" );
					downAction();
					break;
					
				case 2:
					// 喰種肩エフェクト消す ステップ2から追加ないので1個消すだけ
					SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_5012_00" );
					// 喰種肩エフェクト出す ステップ2は目赤い
					SystemBase<EffectControlSystem>.Instance.CreateEft( gameObject, breast_j2.gameObject, "eff_cm_5011_00", "Infinite" );
					downAction();
					break;
					
				default:
					// 喰種肩エフェクト消す
					SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_5010_00" );
					SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_5011_00" );
					SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_5012_00" );
					clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.GHOUL_EXTEND_RECOVERY ], true, true );

					downAction();
					break;
			}
			return true;
		}
		return false;
	}
	
	// 拡張キープ
	private void UpdateExtendKeepCount()
	{
		// Counts down keep turns for ghouls only. For example, with one turn left the count
		// reaches 0, the level resets to 0 and the aura is cleared.
		if( RaceType == ChrDefine.eRace.GHOUL && mExtendKeepTurn > 0 )
		{
			mExtendKeepTurn--;
			if( mExtendKeepTurn == 0 )
			{
				mExtendLevel = 0;
				ClearAulaEft();
			}
		}
	}

	// 喰種再生
	public void setupGhoulRegene()
	{
		// Adds the regeneration buff only for ghouls that have regeneration enabled.
		if(RaceType == ChrDefine.eRace.GHOUL  && isGhoulRegene)
		{
			Buff buff = Buff.CreateBuff_GhoulRecovery( this, mGhoulRegene);
			// Plain assignment replaces any flags the factory set, leaving only the no-countdown
			// flag. changeQuinqusMode checks this flag when clearing buffs.
			buff.mParamFlag = (uint)Buff.BuffAddParamFlag.IS_NOT_PASSIVE_COUNTDOWN;
			addBuff( buff, true);
		}
	}

	/// <summary>
	/// Called at the start of a turn to clear per-turn combat state such as fatigue, hit targets,
	/// voice flags, counters and the counter-attack bit.
	/// </summary>
	public void ResetParamOfTurnBegin()
	{
		mFatigue = 0;
		mbDeceleration = false;
		mIsWallHitOld = false;
		mLatestHitTarget = null;
		
		IsAtkEnd = false;
		IsDamage = false;
		mAttackPosition = Vector3.zero;
		mFinalTakeDamegeChr = null;
		mIsDamageVoiceFirst = false;
		mIsAttackVoiceFirst = false;
		
		// Re-applies the active skill only when the buff-derived level changed since the last
		// turn, and then records the new level.
		if (mOldAddActiveSkillLevel != mAddActiveSkillLevel) { // 攻撃アップになった
			setActiveSkill(mAddActiveSkillLevel, false);
		}
		mOldAddActiveSkillLevel = mAddActiveSkillLevel;
		
		Utility.clrFLAG(ref mStateF, (uint)PlayerStat.isLegCounter);		// 反撃フラグ消す
		mCombinationInTurn = 0;		// 合体攻撃カウント
		UpdateIsTurnStartHPMax();	// HPMAXフラグ格納
		mPushChrOverCount = 0;	//ターン開始で吹っ飛ばしカウント消す
	}
	
	/// <summary>
	/// At turn start, a bleeding character rolls to stop bleeding. Success removes both bleed
	/// buffs, the flag and the effect. Failure adds a turn, so the next roll uses the next table
	/// key.
	/// </summary>
	public void CheckBleedStateOfTurnBegin()
	{
		if (Utility.tstFLAG(mStateF, (uint)PlayerStat.isBleed))
		{
			if (CheckBleedStop())
			{
				// リストからバフを削除
				for (int i = BuffList.Count - 1; i >= 0; i--) {
					Buff buff = BuffList[i];
					if (buff.mName.Contains(Buff.mBuffNameList[(int)Buff.BuffName.BleedState_Damage])) {
						BuffList.Remove(buff);     //毒バフ削除
					}
					if (buff.mName.Contains(Buff.mBuffNameList[(int)Buff.BuffName.BleedState_SpeedDown])) {
						BuffList.Remove(buff);     //毒バフ削除
					}
				}

				Utility.clrFLAG(ref mStateF, (uint)PlayerStat.isBleed);
				mBleedTurn = 0;
				SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_0720_00" );		// 出血エフェクト消す
			}
			else
			{
				mBleedTurn += 1;
				// The unbraced if covers only the sound call: the bleeding sound plays only for
				// objects tagged "Players".
				if(tag == "Players")
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Bleeding", null );
			}
		}
	}
	
	public void UpdateParamOfMyTurnBegin()
	{
	}

	public void LateParamUpdate()
	{
		// 暴走牙の拡張charBuffer対応不足分
		if (mExtendLevel == 3 && !Utility.tstFLAG( mStateF, (uint)PlayerStat.isExtendLevel3 ) || Utility.tstFLAG( mStateF, (uint)PlayerStat.isExtendBreak ) )
		{
			mExtendLevel = 0;
			mExtendKeepTurn = 0;
			ClearAulaEft();
			clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendPowerLv3], true, true );
			clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendSpeedLv3], true, true );
			clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendRangeLv3], true, true );
			clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExtendKnockUpLv3], true, true );
			clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.ExendQuinqueBreak], true, true );
			clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.GHOUL_EXTEND_RECOVERY], true, true );
			
			Utility.clrFLAG(ref mStateF, (uint)PlayerStat.isExtendLevel3);
			Utility.clrFLAG(ref mStateF, (uint)PlayerStat.isExtendBreak);
		}
		
		// Runs after the reset above, so a level zeroed there is not counted down further.
		UpdateExtendKeepCount();		// 拡張持続判定
		
		// 混乱チェック
		if (Utility.tstFLAG(mStateF, (uint)PlayerStat.isConfuse))
		{
			Utility.clrFLAG(ref mStateF, (uint)PlayerStat.isConfuse);
			SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_0710_00" );		// 混乱エフェクト消す
			SystemBase<BattleSystem>.Instance.ClearConfuseEft();
		}
		
		WallActionAuraEnd();
		
		// Ends extend mode after every other end-of-turn step.
		endExtendMode();
	}

	public bool CheckBleedStop()
	{
		// Rolls against a table rate keyed by the next bleed turn. For example, mBleedTurn 0 gives
		// "BleedStop_1_BOSS" for bosses, or "BleedStop_1_" plus the rarity name taken from the
		// common defines.
		string key = string.Empty;

		// 数値取得
		if( IsBoss == true ) {
			key = string.Format( "BleedStop_{0}_BOSS", mBleedTurn + 1 );
		} else {
			Dictionary<string, MstMonster> dicMstMonster = ISettingGetter<JsonData, MstMonster>.GetAll();
			MstMonster mstMonster = dicMstMonster[ mChrIndexID.ToString() ];
			// The rarity name is indexed by the monster's chara_rare, and the monster lookup
			// throws if mChrIndexID is absent.
			key = string.Format( "BleedStop_{0}_{1}", mBleedTurn + 1, MstDefinesGetter.GetCommon().rare[ mstMonster.chara_rare ] );
		}
		Dictionary<string, BattleSystemParam> dicBattleSystemParam = ISettingGetter<JsonData, BattleSystemParam>.GetAll();
		if( dicBattleSystemParam.ContainsKey( key ) ) {
			// 抜く
			var rate = dicBattleSystemParam[key].valuefloat;
			float dice = UnityEngine.Random.value;
			// Unity's Random.value lies in [0,1], so a rate of 0.3 succeeds about 30% of the time
			// and a rate of 0 never does.
			if (dice < rate) {
				Debug.Log(string.Format("<color=lime>Check Bleed Stop Success! {0} : {1} / {2}</color>", name, dice, rate));
				return true;
			}
			else {
				Debug.Log( string.Format ( "<color=lightblue>Check Bleed Stop Failed. {0} : {1} / {2}</color>", name, dice, rate ) );
			}
		}
		else {
			// A missing key logs an error and returns false, so bleeding continues.
			Debug.LogError( "CheckBleedStop Error! : not found [ {0} ]", key );
		}
		return false;
	}
	
	/// <summary>
	/// Caches the "eye_light00" particle under head_j4 for ghouls and chooses which eye stays
	/// visible. It stays unset if either node is missing, and eyeLightStart then uses a spawned
	/// effect instead.
	/// </summary>
	private void initEyeLight()
	{
		if ( mRace != ChrDefine.eRace.GHOUL )
		{
			return;
		}
		Transform head_j4 = transform.Find( ChrDefine.GetJointPath("head_j4") );
		if( head_j4 != null )
		{
			Transform tfEyeLight = head_j4.transform.Find( "eye_light00" ); ///< ボーン付属
			if( tfEyeLight != null )
			{
				eyeLight = tfEyeLight.GetComponent<ParticleSystem>();
				eyeLight.gameObject.SetActive(true);
				// Characters 4 to 8 of mCardID select the case, so the ID must have at least nine
				// characters. IDs not listed keep both eye lights.
				string cid = mCardID.Substring(4,5);
				
				switch(cid)
				{
					case "KANEK":
					case "KURON":
					{
						//金木・九門は左目
						Transform tfEyeLightR = tfEyeLight.transform.Find( "eye_light00" + "_R" ); ///< ボーン付属
						if( tfEyeLightR != null )
						{
							tfEyeLightR.gameObject.SetActive(false);
						}
						break;
					}
					case "ETO--":
					case "SHIRO":
					{
						//エト・シロは右目
						Transform tfEyeLightL = tfEyeLight.transform.Find( "eye_light00" + "_L" ); ///< ボーン付属
						if( tfEyeLightL != null )
						{
							tfEyeLightL.gameObject.SetActive(false);
						}
						break;
					}
				}
				
				// The light starts disabled and is shown only when eyeLightStart runs.
				eyeLight.gameObject.SetActive(false);
			}
		}
	}
	
	public void eyeLightStart()
	{
		// Without a cached particle, a red-eye effect is spawned on the head joint with mEyeOffset
		// and hit slow turned off. eyeLightEnd removes the same named effect.
		if (eyeLight == null)
		{
			Transform head_j4 = gameObject.transform.Find( ChrDefine.GetJointPath("head_j4") );
			SystemBase<EffectControlSystem>.Instance.CreateEft( gameObject, head_j4.gameObject, RedEyesEffectName, "Infinite", mEyeOffset, Vector3.zero).EnableHitSlow = false;
			return;
		}

		eyeLight.gameObject.SetActive ( true );
		eyeLight.Play();
	}

	public void eyeLightEnd()
	{
		if (eyeLight == null)
		{
			SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, RedEyesEffectName, 0.0f );
			return;
		}
		
		eyeLight.Stop();
		eyeLight.gameObject.SetActive ( false );
	}
	
	public void setConfuse()
	{
		// The effect is removed before it is created again, so repeated confusion keeps a single
		// effect.
		Utility.orFLAG(ref mStateF, (uint)PlayerStat.isConfuse);
		SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_0710_00" );		// 混乱エフェクト消す
		Transform head_j4 = gameObject.transform.Find ( ChrDefine.GetJointPath("head_j4") );		// 頭
		SystemBase<EffectControlSystem>.Instance.CreateEft( gameObject, head_j4.gameObject, "eff_cm_0710_00", "Infinite" ).EnableHitSlow = false;
	}
	
	public void setBleed(AppCharacter atkChr)
	{
		// Each call adds a new damage buff and a new speed-down buff.
		addBuff(Buff.CreateBuff_BleedDamage(atkChr, this));
		addBuff(Buff.CreateBuff_BleedSpeedDown(atkChr));
		SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_0720_00" );		// 血エフェクト消す
		Transform waist = gameObject.transform.Find ( ChrDefine.GetJointPath("breast_j2") );		// 喰種肩
		SystemBase<EffectControlSystem>.Instance.CreateEft( gameObject, waist.gameObject, "eff_cm_0720_00", "Infinite" ).EnableHitSlow = false;
		
		// The bleeding sound plays only when bleeding starts, not when an existing bleed is
		// refreshed.
		if (!Utility.tstFLAG (mStateF, (uint)PlayerStat.isBleed)) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Bleeding", null);
		}
		Utility.orFLAG(ref mStateF, (uint)PlayerStat.isBleed);
		// Resets the roll counter, so a refreshed bleed starts again from the turn-1 keys.
		mBleedTurn = 0;
	}
	
	public void changeQuinqusMode()
	{
        // Passive buffs from the leader, the friend, this character and its added skills are
        // cleared so ReflectionPassiveSkill can reapply them for the new mode. mLeaderCharacter
        // must be set; only its skill is null-checked.
        if( SystemBase<BattleSystem>.Instance.mLeaderCharacter.mLeaderSkill != null ) {
            SystemBase<BattleSystem>.Instance.mLeaderCharacter.mLeaderSkill.clearPassiveBuff();
				}
        if( SystemBase<BattleSystem>.Instance.mFriendCharacter != null && SystemBase<BattleSystem>.Instance.mFriendCharacter.mLeaderSkill != null ) {
            SystemBase<BattleSystem>.Instance.mFriendCharacter.mLeaderSkill.clearPassiveBuff();
				}
        if( mPassiveSkill != null ) {
            mPassiveSkill.clearPassiveBuff();
				}
        foreach( PassiveSkill addSkill in mAddSkill ) {
            addSkill.clearPassiveBuff();
				}

		foreach( var buff in BuffList )
		{
			// 敵の場合は、CountTiming==CHRS_DEATH が何ターンでも切れない問題に対処
			if( Utility.tstFLAG(buff.mParamFlag, (uint)Buff.BuffAddParamFlag.IS_NOT_PASSIVE_COUNTDOWN) )
			{
				if( buff.mCountTiming == Buff.eCountTiming.CHRS_DEATH || buff.IsCheckNotPassiveCountDown == true )
				{
					clearBuff( buff, true, true );
					continue;
				}
			}
			
			// Mode-bound buffs without a mode are assigned the base that is active before the
			// switch, so they stay with the old mode.
			if( buff.isQuinxCheckBuff )
			{
				if( buff.mQsMode == ChrDefine.eQsBase.INVALID )
				{
					buff.mQsMode = mQsBase;
				}
			}
		}
		
		// Toggles between the ghoul and human bases. Any other value is left unchanged.
		if( mQsBase == ChrDefine.eQsBase.GHOUL_BASE )
		{
			mQsBase = ChrDefine.eQsBase.HUMAN_BASE;
		}
		else if( mQsBase == ChrDefine.eQsBase.HUMAN_BASE )
		{
			mQsBase = ChrDefine.eQsBase.GHOUL_BASE;
		}
		
		// Order matters: setupQuinqus reads the new base, then passives are reapplied, then buff
		// add params and the life bonus are recalculated from the result.
		setupQuinqus();
		SystemBase<BattleSystem>.Instance.ReflectionPassiveSkill();		// クインクス切り替え時のパッシブスキル再処理
		SystemBase<BattleSystem>.Instance.updateBuffAddParam();		// バフ加算値更新
		mAddLife = UpdateAddLifeParam();
		mStatus.UpdateAddLife( mAddLife );
	}
	
	public void setupQuinqus()
	{
		// Frame buffs depend on mQsBase, so they are rebuilt first. The attack type and property
		// are then taken from the current Weapon.
		updateFrameReleaseBuff();
		mAttackType = Weapon.mAtkType;
		mAttackProperty = Weapon.mAttackProperty;		// 武器特性更新
		setActiveSkill(0, false);
		ChrIconControl icon = SystemBase<BattleSystem>.Instance.getIconControl(name);
		if(icon)
		{
			icon.UpdateQsModeSprite();	//クインクスアイコン更新
		}
		// Plays the stance animation to show the switch.
		animReq( AnimBase.eANIMNO.KAMAE, 0f, true);
	}

	public void updateFrameReleaseBuff()
	{
		// All three frame buffs are cleared first, so repeated calls never stack them.
		clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.FrameReleasePower], true, true );
		clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.FrameReleaseSpeed], true, true );
		clearBuff( Buff.mBuffNameList[ (int)Buff.BuffName.FrameReleaseQuinqueBreak], true, true );
		
		// New frame buffs are added only when the frame level is strictly between Lv0 and MAX and
		// the base is not human.
		if( NowFrameLevel <= ChrDefine.eFrameLevel.Lv0 )
		{
			return;
		}
		if( NowFrameLevel >= ChrDefine.eFrameLevel.MAX )
		{
			return;
		}
		if( mQsBase == ChrDefine.eQsBase.HUMAN_BASE )
		{
			return;
		}
		
		addBuff(Buff.CreateBuff_FrameReleaseAttackUp(this));
		addBuff(Buff.CreateBuff_FrameReleaseSpeedUp(this));
		addBuff(Buff.CreateBuff_FrameReleaseBreakWeapon(this));
	}
	
	public void chargeRCGauge( bool isFinish )
	{
		// Only hybrids gain RC. The base gain depends on the attack type, and WallGain is used
		// during wall battles.
		if( RaceType != ChrDefine.eRace.HYBRID ) {
			return;
		}

		int gain = 0;
		float rate = 1.0f;
		//タイプ判定
		BattleSystem.RCGData param = BattleSystem.RCGParam( AttackType );
		
		if ( Utility.tstFLAG(mStateF, (uint)PlayerStat.isWall) )
		{
			gain = param.WallGain;	//壁バトルの場合は伴食取得
		}
		else
		{
			gain = param.Gain;	//伴食取得
		}
		Debug.Log( "<color=magenta>RC GainSeed [{0}] : {1}</color>", name, gain );
		
		// Only one combo tier applies: the first of C, B, A whose threshold is above the combo
		// count. For example, with C=5, B=10 and combo 7, B's rate is used.
		if( param.ComboGainNumC > SystemBase<BattleSystem>.Instance.ComboCount )
		{
			rate *= param.ComboGainRateC;	//コンボ数で獲得倍率アップ
			Debug.Log( "<color=magenta>RC GainComboRate [{0}] : {1}</color>", name, param.ComboGainRateC );
		}
		else if( param.ComboGainNumB > SystemBase<BattleSystem>.Instance.ComboCount )
		{
			rate *= param.ComboGainRateB;	//コンボ数で獲得倍率アップ
			Debug.Log( "<color=magenta>RC GainComboRate [{0}] : {1}</color>", name, param.ComboGainRateB );
		}
		else if( param.ComboGainNumA > SystemBase<BattleSystem>.Instance.ComboCount )
		{
			rate *= param.ComboGainRateA;	//コンボ数で獲得倍率アップ
			Debug.Log( "<color=magenta>RC GainComboRate [{0}] : {1}</color>", name, param.ComboGainRateA );
		}
		
		if( Utility.tstFLAG( mEt2F, (uint)PlayerEt2.isSkillUp ) )
		{
			rate *= param.SkillGainRate;	//クインクススキル使用で獲得倍率ップ
		}
		
		if( mQsBase == ChrDefine.eQsBase.GHOUL_BASE )
		{
			rate *= SystemBase<BattleSystem>.Instance.GhlGainRate;	//喰種なら獲得倍率アップ
			Debug.Log( "<color=magenta>RC GainRaceRate [{0}] : {1}</color>", name, SystemBase<BattleSystem>.Instance.GhlGainRate );
		}
		else if( mQsBase == ChrDefine.eQsBase.HUMAN_BASE )
		{
			rate *= SystemBase<BattleSystem>.Instance.InvGainRate;	//人間なら獲得倍率アップ
			Debug.Log( "<color=magenta>RC GainRaceRate [{0}] : {1}</color>", name, SystemBase<BattleSystem>.Instance.InvGainRate );
		}
		
		if( isFinish == true )
		{
			rate *= SystemBase<BattleSystem>.Instance.FinishGainRate;	//絶命なら獲得倍率アップ
			Debug.Log( "<color=magenta>RC GainFinishRate [{0}] : {1}</color>", name, SystemBase<BattleSystem>.Instance.FinishGainRate );
		}
		
		// The product of the rates is truncated. For example, a gain of 100 with rate 1.2 × 1.5 =
		// 1.8 gives 180, and a rate of 0.99 gives 99.
		gain = (int)(gain * rate);	//獲得倍率適応
		
		Debug.Log( "<color=magenta>RC Gain {0} : {1}</color>", name, gain );
		
		RCPower += gain; // ゲージ増加
	}
	
	public void skillUseRCGauge()
	{
		// Subtracts one frame level's worth per skill use. For example, a value of 100 with a
		// count of 2 removes 200.
		RCPower -= ( SystemBase<BattleSystem>.Instance.FrameOneLevelValue * (int)getQsSkillUseCount );
	}
	
	// 指定パラメータ分をバフから参照して現在の値に反映
	public void updateAddParam()
	{
		// Every total is zeroed first, so each call rebuilds them from the current buffs instead
		// of adding onto earlier results.
		mAddAttack = 0.0f;
		mAddSpeed = 0.0f;
		mAddPushPower = 0.0f;
		mDownKnockBack = 0.0f;
		mAddLife = 0.0f;
		mAddRange = 0;
		mAddWallRange = 0.0f;
		mAddWallRangeRate = 0.0f;
		mAddSkillRange = 0;

		mChangeAttackType = ChrDefine.eAtkType.INVALID;
		mAddActiveSkillLevel = 0;
		
		foreach( var wkBuff in BuffList ) {
			// Buffs that are cleared, not counted at attack-calculation timing, or failing their
			// condition against this character add nothing.
			if ( wkBuff.isClear == true ) {
				continue;
			}
			if( wkBuff.IsCheckAttackCalcTiming == false ) {
				continue;
			}
			
			if( !wkBuff.checkCondition( this, this, false ) ) {
				continue;
			}
			
			// The buff value is scaled by its boost rate for this character, in integer
			// arithmetic.
			int wkParam = wkBuff.mParam * wkBuff.getBoostConditionRate(this);
			switch( wkBuff.mType )
			{
				case Buff.eEffectiveType.ATK_UP:	// 攻撃上昇
					// Attack changes are computed from base attack plus weapon attack, as either a
					// rate or a flat value depending on mRate.
					mAddAttack += AddTypeCalc( wkBuff.mRate, wkParam, mAttack + Weapon.AddAttack );
					break;
					
				case Buff.eEffectiveType.ATK_DOWN:	// 攻撃下降
					mAddAttack -= AddTypeCalc( wkBuff.mRate, wkParam, mAttack + Weapon.AddAttack );
					break;
					
				case Buff.eEffectiveType.SPD_UP:	// 移動上昇
					// Speed and push power are recalculated by their helpers, once for each
					// matching buff.
					AddSpeedCalc();
					break;
					
				case Buff.eEffectiveType.SPD_DOWN:	// 移動下降
					AddSpeedCalc();
					break;
					
				case Buff.eEffectiveType.KNOCK_UP:	// 吹き飛ばし上昇
					AddPushPowerCalc();
					break;
					
				case Buff.eEffectiveType.KNOCK_DOWN_2:	// 吹き飛ばし下降
					AddPushPowerCalc();
					break;
					
				case Buff.eEffectiveType.KNOCK_DOWN:	// ノックバック軽減
					mDownKnockBack += wkParam;
					break;
					
				case Buff.eEffectiveType.LIFE_UP:	// 体力上昇
					mAddLife += AddTypeCalc( wkBuff.mRate, wkParam, Status.HitPointBase );
					break;
					
				case Buff.eEffectiveType.LIFE_DOWN:	// 体力下降
					mAddLife -= AddTypeCalc( wkBuff.mRate, wkParam, Status.HitPointBase );
					break;
					
				case Buff.eEffectiveType.AREA_UP:	// 攻撃範囲上昇
					mAddRange += wkParam;
					break;
					
				case Buff.eEffectiveType.AREA_DOWN:	// 攻撃範囲下降
					mAddRange -= wkParam;
					break;
					
				case Buff.eEffectiveType.WALLATK_RNGUP:	// 壁攻撃範囲上昇
					// Rate and flat wall-range changes go into separate totals.
					if ( wkBuff.mRate == Buff.eParamAddType.RATE ) {		// 倍率の場合
						mAddWallRangeRate += Utility.ToRatingCast( wkParam );
					} else {
						mAddWallRange += Utility.ToRatingCast( wkParam );
					}
					break;
					
				case Buff.eEffectiveType.WALLATK_RNGDOWN:	// 攻撃範囲下降
					if ( wkBuff.mRate == Buff.eParamAddType.RATE ) {		// 倍率の場合
						mAddWallRangeRate -= Utility.ToRatingCast( wkParam );
					} else {
						mAddWallRange -= Utility.ToRatingCast( wkParam );
					}
					break;
					
				case Buff.eEffectiveType.ATTACK_CHANGE:	// 通常攻撃変更
					// Hybrids apply this change only from buffs bound to their current base. The
					// raw mParam, not the boosted value, is cast to the attack type, and the last
					// matching buff wins.
					if( RaceType != ChrDefine.eRace.HYBRID || (RaceType == ChrDefine.eRace.HYBRID && wkBuff.mQsMode == mQsBase) )
					{
						mChangeAttackType = (ChrDefine.eAtkType)System.Enum.ToObject( typeof( ChrDefine.eAtkType ), wkBuff.mParam );
					}
					break;
				case Buff.eEffectiveType.ACT_SKL_LVUP: // アクティブスキルレベルアップ
					if( RaceType != ChrDefine.eRace.HYBRID || (RaceType == ChrDefine.eRace.HYBRID && wkBuff.mQsMode == mQsBase) )
					{
						mAddActiveSkillLevel += wkParam;
						// setActiveSkill receives the running total after each matching buff, so
						// the last call carries the full sum.
						setActiveSkill(mAddActiveSkillLevel, false);
					}
					break;
				case Buff.eEffectiveType.SKILL_AREACNG: // 特殊技範囲補正
					mAddSkillRange += wkParam;
					break;
			}
		}
	}

	/// <summary>
	/// 攻撃演出経過時間.
	/// </summary>
	public float AtkTime
	{
		get {
			return mAtkTime;
		}

		set {
			mAtkTime = value;
		}
	}

	/// <summary>
	/// 攻撃開始位置.
	/// </summary>
	public Vector3 AtkStartPos
	{
		get {
			return mAtkStartPos;
		}
		
		set {
			mAtkStartPos = value;
		}
	}

	/// <summary>
	/// 攻撃演出終了判定.
	/// </summary>
	public bool IsAtkEnd
	{
		get {
			return mIsAtkEnd;
		}
		
		// ResetParamOfTurnBegin sets this to false each turn through this setter.
		set {
			mIsAtkEnd = value;
		}
	}

	/// <summary>
	/// ダメージ判定済みか.
	/// </summary>
	public bool IsDamage
	{
		get {
			return mIsDamage;
		}
		
		set {
			mIsDamage = value;
		}
	}
	
	
	private void HitEntry()
	{
		// Hands the current target info to the post-process system and then drops the reference,
		// so a later call passes null unless new info is set.
		SystemBase<ChrPostProcessSystem>.Instance.AddHitInfo( gameObject, mCurrentTargetInfo );
		mCurrentTargetInfo = null;
	}
	
	private void HitInit( GameObject obj )
	{
		mLastHitTarget = obj;
	}
	
}
