/*
 * Runs the per-frame handlers for the battle's main steps: the extra-turn demo wait, the end of
 * the player's attack (including tutorial lesson checks), collecting item rewards, the enemy
 * attack sub-step machine, turn-end sync in co-op, the tutorial message coroutines, hit-slow
 * timing and the input-wait phase. Each handler advances by writing the next step into
 * OrderMainStep or mMainStepOrder, or the enemy sub-step into mEnemyAtkStepOrder, and then
 * returns. Several handlers only poll a condition and do nothing until it holds, so they rely on
 * being called every frame. The hit-slow fields form a small delay-then-slow timer that
 * UpdateHitSlow advances and the setHitSlow overloads arm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public partial class BattleSystem : SystemBase<BattleSystem> {

	/// <summary>
	/// Two sub-steps keyed on mMainStepSub. Sub-step 0 starts the demo and switches the UI once.
	/// Sub-step 1 polls OneMoreDemoMain every frame until it returns 1, then restores the UI and
	/// picks the next main step from the acting character's tag. After that mMainStepSub is 2,
	/// which no case matches, so later calls do nothing until the step changes.
	/// </summary>
	void MstepOneMoreDemoWait() {
		switch ( mMainStepSub ) {
		case 0:
			TurnStartChr.OneMoreDemo();
			SystemBase<BattleSystem>.Instance.SetUIEnable( eSituation.OneMoreDemo, false ); // eSituation.OneMoreDemo の表示に切り替え
			mMainStepSub++;
			break;
			
		case 1:
			if ( TurnStartChr.OneMoreDemoMain() == 1 ) {
				// OneMoreDemoの再生が終わったら
				SystemBase<BattleSystem>.Instance.SetUIEnable( eSituation.OneMoreDemo, true ); // eSituation.OneMoreDemo の表示を終了
				SystemBase<BattleCameraSystem>.Instance.SelectCamera( BattleCameraSystem.eBCamera.UP );

				// The tag comparison is an exact string match, so the spelling must match the tag
				// set on enemy objects.
				if ( TurnStartChr.tag == "Enemys" ) 
				{
					mMainStepOrder = eMSTEP.EM_ATTACK_PRE;
					// Queues the enemy attack sub-step for MstepEmAttack to latch on its first
					// frame.
					mEnemyAtkStepOrder = eEASTEP.STANDBY;
				} else {
					mMainStepOrder = eMSTEP.PL_TURN;
				}
				// Moving past sub-step 1 stops the demo end from being handled again on the next
				// frame.
				mMainStepSub++;
			}
			break;
		}

	}

	void MstepTutorialRestart() {
	}

	/// <summary>
	/// Waits until every character's turn and every death animation have finished. In co-op it then
	/// waits for step sync, applies the first-tutorial lesson checks, and finally orders
	/// PL_ATTACK_END and clears per-attack UI state.
	/// </summary>
	void MstepPlAttack() {
		if ( IsAllChrTurnEnd() && CheckDeadAnimEnd(false) == true ) {
			if (LocationEntityBase<Quest>.getInstance().matchingflg) {
				// This sits before the sync check, so while waiting the step is re-sent on every
				// frame until syncCheckStep succeeds.
				SystemBase<WSCoopBattle>.Instance.sendMainStep(eMSTEP.PL_ATTACK, true, SystemBase<WSCoopBattle>.Instance.mIsMyTurn);
				if (!SystemBase<WSCoopBattle>.Instance.syncCheckStep(WSCoopBattle.SyncStepType.MAIN_STEP, 10)) {
					return;
				}
			}
			
			// Lessons below category 6 can fail. A failure orders TUTORIAL_RESTART and returns
			// before PL_ATTACK_END, so the attack end never runs for a failed lesson.
			if (LocationEntityBase<Quest> .getInstance().IsFirstTutorialStage())
			{
				if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep < 6 )
				{
					// The part step is advanced before the success checks, so it also advances on
					// attempts that then restart.
					SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;

					if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3 )			// 4本目
					{
						// In lesson 3 the turn must reach full extend. Unless every enemy died,
						// the chain flag ONEMORE must also still be set. When all enemies die, the
						// chain and its buffs and extend counters are cleared so the next wave
						// starts fresh.
						if ( TurnStartChr.isExtendMax == true )
						{
							if ( IsAllEnemyDead() == false )
							{
								// 連撃状態中か調べます
								if ( Utility.tstFLAG(TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE) == true )
								{
									// 戦闘状況ログ送信
									if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
									{
										// The log id comes from index 3, the same index as the
										// lesson category checked here.
										int id = SystemBase<TutorialWindowController>.Instance.playlog_success[3];
										LoadJsons_SetPlaylog temp = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
										if (temp != null)
										{
											// Destroy takes effect at the end of the frame, so for
											// the rest of this frame the old component and the
											// newly added one both exist. Only the new one
											// receives the log data.
											GameObject.Destroy(temp);
										}
										temp = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>();
										// Both out parameters write straight into the new
										// component's fields.
										PlayLog.getTutorialProgress(id, out temp.playlog_keys, out temp.playlog_values);
									}
								} else
								{
									// Lesson 3 fails if the extend gauge is full and enemies
									// remain but the chain flag has been lost.
									OrderMainStep = eMSTEP.TUTORIAL_RESTART;
									return;
								}
							} else {
								// 全員死んだら、連撃が途切れます
								Utility.clrFLAG( ref TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE );

								TurnStartChr.CleanBuff(true,true,-1);
								TurnStartChr.mExtendLevel = 0;
								TurnStartChr.mExtendKeepTurn = 0;
							}
						} else {
							OrderMainStep = eMSTEP.TUTORIAL_RESTART;
							return;
						}
					} else {
						// Every other lesson below category 6 requires all enemies to be dead by
						// the end of the attack.
						if (IsAllEnemyDead() == false)
						{
							OrderMainStep = eMSTEP.TUTORIAL_RESTART;
							return;
						}
					}
					// チュートリアル
					if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 3 )
					{
						if ( Utility.tstFLAG(TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE) == false )
						{
							SystemBase<TutorialWindowController>.Instance.StepInTutorialCategory();
						}
					} else {
						SystemBase<TutorialWindowController>.Instance.StepInTutorialCategory();
					}

					// This is read after StepInTutorialCategory, so it sees the category that call
					// leaves behind.
					if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 2 )
					{
						StartCoroutine(WaveClear1stTutorialMessages());
					}
				} else
				{
					// Category 6 has no failure path. The clear messages start only when every
					// enemy is dead.
					if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 6 )
					{
						if ( IsAllEnemyDead() == true )
						{
							StartCoroutine(BossClearTutorialMessages());
						}
					}
				}
			}


			// Every path that did not return above reaches here.
			OrderMainStep = eMSTEP.PL_ATTACK_END;

			SystemBase<BattleInfoManager>.Instance.InfoListAllOut();
			SystemBase<BattleSystem>.Instance.ChangeStageNormal();
			SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;
			AllCharClearTrailEft();

			SystemBase<EnemyGaugeListController>.Instance.ReqOutAnim();
		}
	}


	void MstepPlAttackEnd() {
	}

	/// <summary>
	/// Each pending reward amount (mAdd*) moves into its total only after that kind's treasure
	/// animation has ended, and each kind is handled independently. For example, a pending gold
	/// amount of 2 stays pending while the SUPER_RARE animation plays; on the frame it ends,
	/// mGetTreasureGold rises by 2 and the pending value drops to 0.
	/// </summary>
	void MstepGetItem() {
		if ( mAddGetTreasureGold > 0 && ScoreControl.getInstance().IsTreasureAnimEnd( ChrDefine.eTreasure.SUPER_RARE ) == true )
		{
			mGetTreasureGold += mAddGetTreasureGold;
			mAddGetTreasureGold = 0;
		}
		if ( mAddGetTreasureSilver > 0 && ScoreControl.getInstance().IsTreasureAnimEnd( ChrDefine.eTreasure.RARE ) == true )
		{
			mGetTreasureSilver += mAddGetTreasureSilver;
			mAddGetTreasureSilver = 0;
		}
		if ( mAddGetTreasureBronze > 0 && ScoreControl.getInstance().IsTreasureAnimEnd( ChrDefine.eTreasure.NORMAL ) == true )
		{	
			mGetTreasureBronze += mAddGetTreasureBronze;
			mAddGetTreasureBronze = 0;
		}
		if ( mAddGetMoney > 0 && ScoreControl.getInstance().IsTreasureAnimEnd( ChrDefine.eTreasure.COIN ) == true )
		{
			// Coins go through AddGetMoney instead of being added to a field here.
			SystemBase<BattleSystem>.Instance.AddGetMoney(mAddGetMoney);
			mAddGetMoney = 0;
		}
		// End-of-turn processing runs only once all four pending amounts are zero. That includes a
		// frame with nothing pending.
		if ( mAddGetTreasureGold == 0 && mAddGetTreasureSilver == 0 && mAddGetTreasureBronze == 0 && mAddGetMoney == 0 )
		{
			TurnStartChr.LateParamUpdate();
			ResetParamTurnOfEnd();
			AddBattleUIControl.getInstance().setActionEnd();

			TurnUpdate();
			// An extra action for the player ends the turn and counts one GhoulExtend in the play
			// log. Otherwise the enemy phase starts, unless the quest is already over.
			if ( CheckPlayerOneMore() )
			{
				OrderMainStep = eMSTEP.TURN_END;
				LocationEntityBase<Quest>.getInstance().playlog.GhoulExtend++;
			} else
			{
				if (SystemBase<QuestManager>.Instance.isQuestOver())
				{
					OrderMainStep = eMSTEP.TURN_END;
				} else
				{
					OrderMainStep = eMSTEP.EM_ATTACK_PRE;
				}
			}
		}
	}


	void MstepPreEmAttack() {
	}

	/// <summary>
	/// Enemy attack sub-step machine using an order/current pair. A pending order at or above NONE
	/// becomes the current step, the order is reset to UNKNOWN, the step timer is zeroed and that
	/// step's init runs once. Then the current step's handler runs. UNKNOWN is written back as "no
	/// order", so the latch only skips it if UNKNOWN sorts below NONE.
	/// </summary>
	void MstepEmAttack() {
		if ( mEnemyAtkStepOrder >= eEASTEP.NONE ) {
			mEnemyAtkStep = mEnemyAtkStepOrder;
			mEnemyAtkStepOrder = eEASTEP.UNKNOWN;
			mEnemyAtkStepTime = 0.0f;
			InitEnemyAtkStep ();
		}
		switch (mEnemyAtkStep) {
			// NONE does no work; it only queues CHECK, so CHECK's init and handler start on the
			// next frame.
			case eEASTEP.NONE:					mEnemyAtkStepOrder = eEASTEP.CHECK; break;
			case eEASTEP.CHECK:					EnemyAttackCheck(); break;
			case eEASTEP.STANDBY:				EnemyAttackStandBy(); break;
			case eEASTEP.ATTACK_PRE:			EnemyAttackPre(); break;
			case eEASTEP.SKILL_USE:				EnemySkillUse(); break;
			case eEASTEP.ATTACK:				EnemyAttack(); break;
			case eEASTEP.ATTACK_AFTER:			EnemyAttackAfter(); break;
			case eEASTEP.WAIT:					EnemyAttackWait(); break;
			case eEASTEP.END:					EnemyAttackEnd(); break;
			default:
			Debug.LogError("MoveEnemyAtkStep : Unknown Step {0}", mEnemyAtkStep);
			break;
		}
		
		// The timer measures time spent in the current sub-step. It is capped at a fixed ceiling
		// so it stays finite however long a step lasts.
		if ( mEnemyAtkStep != eEASTEP.UNKNOWN ) {
			mEnemyAtkStepTime += Time.deltaTime;
			if (mEnemyAtkStepTime > 3.4028235e+37f ) {
				mEnemyAtkStepTime = 3.4028235e+37f;
			}
		}
	}

	/// <summary>
	/// Runs once per latched sub-step. NONE and END have no init.
	/// </summary>
	private void InitEnemyAtkStep() {
		switch (mEnemyAtkStep) {
		case eEASTEP.CHECK:					EnemyAttackCheck_Init(); break;
		case eEASTEP.STANDBY:				EnemyAttackStandBy_Init(); break;
		case eEASTEP.ATTACK_PRE:			EnemyAttackPre_Init(); break;
		case eEASTEP.SKILL_USE:				EnemyAttackSkill_Init(); break;
		case eEASTEP.ATTACK:				EnemyAttack_Init(); break;
		case eEASTEP.ATTACK_AFTER:			EnemyAttackAfter_Init(); break;
		case eEASTEP.WAIT:					EnemyAttackWait_Init(); break;
		}
	}

	/// <summary>
	/// In solo play this step does nothing. In co-op it waits until the turn-end sync succeeds,
	/// then orders SYNC.
	/// </summary>
	void MstepTurnEnd() {
		if ( LocationEntityBase<Quest>.getInstance().matchingflg) {
			if(SystemBase<WSCoopBattle>.Instance.syncCheckStep(WSCoopBattle.SyncStepType.MAIN_STEP, 15)) {
				OrderMainStep = eMSTEP.SYNC;
			}
		}
	}


	#region tutorial

	/// <summary>
	/// Each message shows part TutorialPartStep+1 with a callback that sets nextFlag, increments
	/// the part step, then waits frame by frame until the callback fires and resets the flag. The
	/// last message is not waited for. Starting at part 0, this shows parts 1, 2 and 3 and leaves
	/// the part step at 3.
	/// </summary>
	IEnumerator FirstGameTutorialMessages() {

		bool nextFlag = false;
		Action next = () => nextFlag = true;

		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;

		yield break;
	}

	/// <summary>
	/// Two messages. The second is not waited for, and the category is stepped while that window is
	/// still showing. The part step is incremented only once.
	/// </summary>
	IEnumerator WaveClear1stTutorialMessages() {

		bool nextFlag = false;
		Action next = () => nextFlag = true;
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.StepInTutorialCategory();

		yield break;
	}

	/// <summary>
	/// Four waited messages, then the attack order list and the view and lock buttons are revealed
	/// before a final message. That message uses the overload without a callback, so nothing waits
	/// for it.
	/// </summary>
	IEnumerator BossTutorialMessages() {
		
		bool nextFlag = false;
		Action next = () => nextFlag = true;
		

		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 

		SystemBase<AttackOrderListController>.Instance.gameObject.SetActive(true);
		SystemBase<AttackOrderListController>.Instance.ReqInAnim();
		
		// Looked up by object name and hierarchy path, so both strings must match the scene
		// exactly.
		GameObject QuestMainMenu = GameObject.Find("QuestMainMenu");
		Transform trans = QuestMainMenu.transform.Find("UILayer/Panel/BattleUI");
		if (trans != null)
		{
			GameObject viewBtn=trans.gameObject.transform.Find("view_button").gameObject;
			GameObject lockBtn=trans.gameObject.transform.Find("lock_button").gameObject;
			if (viewBtn)
			{
				viewBtn.SetActive(true);
			}
			if (lockBtn)
			{
				lockBtn.SetActive(true);
			}
		}
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;

		yield break;
	}

	/// <summary>
	/// The part step is incremented once before the first message, so the shown parts skip one
	/// number. Starting at part 4, this shows parts 6, 7, 8 and 9, then steps the category.
	/// </summary>
	IEnumerator BossClearTutorialMessages() {
		bool nextFlag = false;
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		Action next = () => nextFlag = true;
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.TutorialPartStep++;
		
		while (!nextFlag)
		{
			yield return new WaitForEndOfFrame();
		}
		nextFlag = false; 
		
		SystemBase<TutorialWindowController>.Instance.SetActive( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep, SystemBase<TutorialWindowController>.Instance.TutorialPartStep+1, next, 0 );
		SystemBase<TutorialWindowController>.Instance.StepInTutorialCategory();

		yield break;
	}


	#endregion

	#region hitslow

	/// <summary>
	/// Set by setFinishSlow and cleared by endHitSlow.
	/// </summary>
	public bool IsFinishSlow { get; set; }
	/// <summary>
	/// The current speed multiplier. It stays at 1.0 when no slow is active and takes the ordered
	/// rate only once the delay has elapsed.
	/// </summary>
	public float HitSlow { get { return mHitSlow; } }

	/// <summary>
	/// ヒットスロー中をチェック
	/// </summary>
	public bool IsHitSlow() {
		// 0.0001 serves throughout as the float tolerance for zero.
		return mHitSlowTime > 0.0001f;
	}

	/// <summary>
	/// A delay above -0.0001 means one is pending, and -1 marks none. The delay counts down by the
	/// battle DeltaTime; when it ends, the ordered rate is applied and the slow timer starts on
	/// that same frame. Example: setHitSlow(0.1, 0.5, 0.3) with a DeltaTime of 0.05 applies 0.3 on
	/// the second frame, leaving 0.45 of slow. About nine frames later endHitSlow restores 1.0.
	/// </summary>
	private void UpdateHitSlow () {
		if ( mHitSlowDelay > -0.0001f ) {
			// ディレイ中なら、Delayを進める
			mHitSlowDelay -= SystemBase<BattleSystem>.Instance.DeltaTime;
			if ( mHitSlowDelay < 0.0001f ) {
				// ディレイ終了でスローを掛け始める
				mHitSlowDelay = -1.0f;
				mHitSlow = mHitSlowOrder;
			}
		}
		// While a delay is still pending, the slow duration does not count down.
		if ( mHitSlowDelay < 0.0001f ) {
			if ( mHitSlowTime > 0.0001f ) {
				mHitSlowTime -= SystemBase<BattleSystem>.Instance.DeltaTime;
				if ( mHitSlowTime < 0.0001f ) {
					endHitSlow();
				}
			}
		}
	}

	
	/// <summary>
	/// ヒットスローのセット
	/// </summary>
	/// <param name="fDelay">スローするまでの時間</param>
	/// <param name="fFrame">スローする時間</param>
	/// <param name="fRate">スローの速度(0～1)</param>
	/// <param name="Dmg">被害者</param>
	public void setFinishSlow (float fDelay, float fFrame, float fRate, AppCharacter Atk, AppCharacter Dmg ) {
		// The flag is raised even when setHitSlow keeps an existing, longer slow.
		IsFinishSlow = true;
		setHitSlow( fDelay, fFrame, fRate, Atk, Dmg );
	}

	
	/// <summary>
	/// ヒットスローのセット
	/// </summary>
	/// <param name="fDelay">スローするまでの時間</param>
	/// <param name="fFrame">スローする時間</param>
	/// <param name="fRate">スローの速度(0～1)</param>
	/// <param name="Dmg">被害者</param>
	public void setHitSlow ( float fDelay, float fFrame, float fRate, AppCharacter Atk, AppCharacter Dmg ) {
		// A request replaces the current slow only if its duration exceeds the time left, so the
		// longest remaining slow wins. The new rate is not applied here; UpdateHitSlow applies it
		// after the delay.
		if ( mHitSlowTime < fFrame ) {
			mHitSlowDelay = fDelay;
			mHitSlowTime = fFrame;
			mHitSlowOrder = fRate;
			// A zero or negative delay becomes 0. That value is still above -0.0001, so the rate
			// is applied on the next UpdateHitSlow call.
			if ( mHitSlowDelay < 0.0001f ) {
				// ディレイなしなら今すぐスロー掛ける
				mHitSlowDelay = 0.0f;
			}
		}
	}


	public void setHitSlow( eHitSlowList hitslow_id ) {
		HitSlowData hitslow = mHitSlowList[hitslow_id];
		// Same replacement rule as above, using the preset stored for the id.
		if ( mHitSlowTime < hitslow.Frame ) {
			mHitSlowDelay = hitslow.Delay;
			mHitSlowTime = hitslow.Frame;
			mHitSlowOrder = hitslow.Rate;
			if ( mHitSlowDelay < 0.0001f ) {
				// ディレイなしなら今すぐスロー掛ける
				mHitSlowDelay = 0.0f;
			}
		}
	}

	/// <summary>
	/// ヒットスローの解除
	/// </summary>
	private void endHitSlow () {
		// Returns every field to the idle state: no pending delay and a multiplier of 1.0.
		mHitSlowTime = 0.0f;
		mHitSlowDelay = -1.0f;	// 非動作
		mHitSlowOrder = 1.0f;
		mHitSlow = 1.0f;

		IsFinishSlow = false;
	}

	/// <summary>
	/// Returns HitSlow scaled from 1.0, for example 0.3 during a 0.3 slow.
	/// </summary>
	public float getHitSlowRate () {
		float rate = 1.0f;
		rate *= HitSlow;

		return rate;
	}

	#endregion


	/// <summary>
	/// 入力受付中フェーズ
	/// </summary>
	private void MstepInputWait_Update() {
		// Input-wait phase, run every frame. The early exits come first: skill dialog, icon
		// button, win, and enemies still in damage or death animations. Then input is read into
		// MouseButtonInfo (4 double press, 1 press, 2 hold, 3 release, 0 none) and turned into an
		// aim direction. A press either grabs the player for aiming or starts a camera drag, and
		// releasing while aiming either cancels or prepares the shot.
		if (mPlChr1_Ctrl == null) {
			Debug.Log("MstepInputWait_Update: mPlChr1 が見つかりません");
			return;
		}

		// スキルダイアログ表示中は入力受付オフ
		if (mIsSkillDialogActive) {
			// Clearing the touch flag here means an aim in progress when the dialog opens is
			// dropped.
			mIsTouchStart = false;
			if (mPlChr1_Ctrl.mCurrentAnim.getAnimNo() != AnimBase.eANIMNO.KAMAE) {
				mPlChr1_Ctrl.animReq( AnimBase.eANIMNO.KAMAE, 0.0f, false);
			}
			NaviLineSetActive(false); // 選択ナビを非表示
			AutoModeSkillProc();
			if( mbAutoMode )
				return;
			if (SkillDialogController.getInstance().IsActive)
				UpdateSkillNaviLines(m3DivClickDir);
			return;
		}

		if (IsPushChrIconButton()) return;

		ChangeTreasureTag("Players");

		bool bWin = MstepInputWait_WinCheck();
		if (bWin) {
			return;
		}

		bool bRegene = MstepInputWait_SkillDamageCheck();
		if (bRegene) {
			return;
		}

		if(!LocationEntityBase<Quest>.getInstance().matchingflg) {
			DragDir = SystemBase<PlInputSystem>.Instance.DragDir;
			
			// Double press is tested first, so a double tap reports 4 rather than 1.
			if (SystemBase<PlInputSystem>.Instance.GetMouseButtonDoubleDown())
			{
				MouseButtonInfo = 4;
			} else if (SystemBase<PlInputSystem>.Instance.GetMouseButtonDown())
		    {
			    MouseButtonInfo = 1;
		    }
		    else if (SystemBase<PlInputSystem>.Instance.GetMouseButton())
		    {
			    MouseButtonInfo = 2;
		    }
		    else if(SystemBase<PlInputSystem>.Instance.GetMouseButtonUp())
			{
				MouseButtonInfo = 3;
			}
			else
		    {
			    MouseButtonInfo = 0;
		    }
		}
		else if(SystemBase<WSCoopBattle>.Instance.mIsMyTurn) {
		    DragDir = SystemBase<PlInputSystem>.Instance.DragDir;
		    if (SystemBase<PlInputSystem>.Instance.GetMouseButtonDoubleDown())
		    {
			    MouseButtonInfo = 4;
		    } else if (SystemBase<PlInputSystem>.Instance.GetMouseButtonDown())
			{
				MouseButtonInfo = 1;
			}
		    else if (SystemBase<PlInputSystem>.Instance.GetMouseButton())
		    {
			    MouseButtonInfo = 2;
		    }
		    else if(SystemBase<PlInputSystem>.Instance.GetMouseButtonUp())
			{
				MouseButtonInfo = 3;
			}
			else
		    {
			    MouseButtonInfo = 0;
		    }
		}
		AutoModeProc();
		if( mbAutoMode )
			return;

		// A touch starts only on a held frame (2), not on the press frame itself.
		if ( ! mIsTouchStart ) {
			if ( MouseButtonInfo == 2 ) {
				mIsTouchStart = true;
			}
		}

		GameObject Cam = SystemBase<BattleCameraSystem>.Instance.GetCameraObject(BattleCameraSystem.eBCamera.UP);
		Camera camera = SystemBase<BattleCameraSystem>.Instance.GetCamera( BattleCameraSystem.eBCamera.UP );
		UpCamera Up = Cam.GetComponent<UpCamera>();
		if ( MouseButtonInfo != 0 ) {
			if ( CameraLockMode ) {
				// Camera-lock aim: the angle comes from the negated drag, floored to whole degrees
				// and rounded. It rotates the ground direction pointing screen-up from the player.
				// For example, dragging straight down (0,-1) gives 0°, so the aim is screen-up;
				// dragging left (-1,0) gives 90°.
				float angle = Mathf.Atan2( -DragDir.x, -DragDir.y );
				angle = Mathf.Floor( angle * Mathf.Rad2Deg );
				Vector3 screenPos = camera.WorldToScreenPoint( mPlChr1_Ctrl.transform.position );

				Plane gplane = new Plane();
				gplane.SetNormalAndPosition( Vector3.up, Vector3.zero );

				// Adding one pixel in screen y and projecting onto the y=0 plane gives the ground
				// direction that looks like "up" on screen.
				Ray ray = camera.ScreenPointToRay(screenPos + Vector3.up);
				float dist = 0.0001f;
				gplane.Raycast( ray, out dist);
				Vector3 inputPos = ray.GetPoint(dist);

				Vector3 d = inputPos - mPlChr1_Ctrl.transform.position;
				d.Normalize();

				angle = Utility.Round( angle );
				m3DivClickDir = Quaternion.AngleAxis(angle, Vector3.up ) * d;
			} else {
				Vector3 screenPos = camera.WorldToScreenPoint( mPlChr1_Ctrl.transform.position );
				Vector3 tapPos = Input.mousePosition;
				//tap area
				float rate = (Up.mPitch + Mathf.Abs(UpCamera.MinPitch)) / (Mathf.Abs(UpCamera.MinPitch) + Mathf.Abs(UpCamera.MaxPitch));
				float y_lim = Mathf.Lerp(0.8f, 1.0f, rate);

				if(tapPos.y > Screen.height * y_lim)
					tapPos.y = Screen.height * y_lim;

				Ray ray = camera.ScreenPointToRay(tapPos);
				float dist = 0.0001f;

				Plane gplane = new Plane();
				gplane.SetNormalAndPosition( Vector3.up, Vector3.zero );
				gplane.Raycast( ray, out dist);
				Vector3 inputPos = ray.GetPoint(dist);

				// The aim runs from the tap point toward the player, away from the tap. Unlike the
				// lock branch, it is not normalized.
				m3DivClickDir = mPlChr1.transform.position - inputPos;
			}

			// Keeps at most the last 9 aim directions; the oldest is dropped first.
			mInputQueueList.Add(m3DivClickDir);
			if ( mInputQueueList.Count > 9 ) {
				mInputQueueList.RemoveAt( 0 );
			}
		}

		if ( MouseButtonInfo == 1 || MouseButtonInfo == 4 ) {

			Vector3 toPos = mPlChr1_Ctrl.transform.position;
			toPos += new Vector3 ( 0.0f, 1.5f, 0.0f );
			Vector3 a = camera.WorldToScreenPoint( toPos );
			a.z = 0.0f;
			Vector3 b = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
			
			if (CameraLockMode)
				CancelCircleControl.getInstance().CallCancelCircle ( camera );
			
			// Pressing on the cancel circle, or any press in lock mode, grabs the player for
			// aiming. Any other press starts a camera drag.
			if ( IsCancelCircle() || CameraLockMode ) {
				// キャンセルマーク上で良い
				mbPlayerTouch = true;
				mPlChr1_Ctrl.animReq( AnimBase.eANIMNO.READY, 0.0f, false );
				SystemBase<AudioManager2>.Instance.ReqSE("se_Flick");
			} else {
				// Saving the current pitch and round makes the drag offsets relative. The 2-frame
				// delay, together with the reset flag, holds the camera still right after the
				// press.
				Up.mPitchOrigin = Up.mPitch;
				Up.mRoundOrigin = Up.mRound;
				mbPlayerTouch = false;
				mbDragResetCheck = false;
				mCameraDelay = 2; // 数フレームたったあとにドラッグリセットチェックONにする
			}
		}
		if (MouseButtonInfo == 0) {
			if (CameraLockMode)
				CancelCircleControl.getInstance().clearCancelCircle();
		}

		if ( mIsTouchStart ) {
			ClearSelectNavi();
			Vector3 p = camera.WorldToScreenPoint( mPlChr1_Ctrl.transform.position );
			
			if ( mbPlayerTouch || CameraLockMode) {
				if ( MouseButtonInfo == 2 || MouseButtonInfo == 3 ) {
					// 移動
					Vector3 dir = m3DivClickDir;
					
					CalcInputBufferDir( ref dir );
					UpdateNaviLines(dir);
					
					// While over the cancel circle the facing is not updated, so the character
					// keeps its last heading.
					if ( ! IsCancelCircle() ) {
						mPlChr1_Ctrl.SetFront( dir );
						mPlChr1_Ctrl.SetDir( dir );
					}
					
					if( MouseButtonInfo == 3 ) {
						if ( IsCancelCircle() ) {
							mPlChr1_Ctrl.animReq( AnimBase.eANIMNO.KAMAE, 0.0f, false );
							mbPlayerTouch = false;
						} else {
							UpdateNaviLines( dir );
							// The body direction is the negated drag in the ground plane, separate
							// from the aim direction.
							Vector3 dirBody = new Vector3( -DragDir.x, 0.0f, -DragDir.y );
							SetShootParam( dir, dirBody ); // 発射アニメ再生の準備
							mbPlayerTouch = false;
						}
						mIsTouchStart = false; // カメラをもどる
					}
				}
			} else {
				// カメラ移動
				ClearSelectNavi();
				if ( mCameraDelay == 0 ) {
					if ( MouseButtonInfo == 2 ) {
						// Camera tracking starts only after a frame reports zero drag. After that,
						// each drag unit turns the camera by 0.3; for example, a DragDir.x of 100
						// sets mRound to the origin plus 30.
						if ( DragDir == Vector3.zero ) {
							mbDragResetCheck = true;
						}
						if ( mbDragResetCheck ) {
							// 右下はX, 左下はY
							Up.mRound = ( DragDir.x * 0.3f ) + Up.mRoundOrigin;
							Up.mPitch = ( -DragDir.y * 0.3f ) + Up.mPitchOrigin;
						}
					}
				} else {
					--mCameraDelay;
				}

				if( MouseButtonInfo == 3 ) {
					mIsTouchStart = false; // カメラをもどる
				}
			}
		}

		// Every alive player character re-checks its SP skill use on every frame of the input
		// phase.
		for (int i = 0; i < mAlivePlList1.Count; i++) {
			AppCharacter plChr = mAlivePlList1[i];
			if (plChr == null) continue;

			plChr.UseSPSkillCheck();
		}

		if ( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() ) {
			// In the boss lesson, from part 4 on, only a press hides the window. In other lessons,
			// aiming by holding hides it and removes the guide effect; otherwise it shows
			// everywhere except during PL_ATTACK.
			if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep == 6 ) {
				// ボスチュートリアルはチュートリアルウインドウが消えないように
				if ( SystemBase<TutorialWindowController>.Instance.TutorialPartStep >= 4 ) {
					if ( MouseButtonInfo == 1 ) {
						SystemBase<TutorialWindowController>.Instance.SetActive(false);
					}
				}
			} else {
				if( mbPlayerTouch && MouseButtonInfo == 2 ) {
					SystemBase<TutorialWindowController>.Instance.SetActive(false);

		            if ( LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() )
		            {
		            	if ( SystemBase<TutorialWindowController>.Instance.TutorialCategoryStep != 6 )
		            	{
					    	SystemBase<EffectControlSystem>.Instance.RemoveEft( mPlChr1, "eff_cm_6502_00", 0.0f );
					    }
				    }
				} else {
		            if ( OrderMainStep != eMSTEP.PL_ATTACK ) {
					    SystemBase<TutorialWindowController>.Instance.SetActive(true);
		        	} else {
				    	SystemBase<TutorialWindowController>.Instance.SetActive(false);
				    }
				}
			}
		}
	}

	private void MstepInputWait_RegeneCheck() {

	}

	private bool MstepInputWait_WinCheck() {
		// The non-short-circuit | means both win conditions are always evaluated.
		bool bWin = IsAllEnemyDead() | SystemBase<QuestManager>.Instance.isQuestWin();

		if (bWin) {
			// A win still returns true while any active enemy plays a damage or death animation,
			// which blocks input. The check repeats on later frames until those animations end and
			// GET_ITEM is ordered.
			bool isDeadAnmEnd = true;
			for (int i = 0; i < mEmList.Count; i++) {
				AppCharacter emChr = mEmList[i];
				if (emChr == null) continue;
				if (emChr.isActive() == false) continue;

				if ( (emChr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DAMAGE_HIGH_BUTT ) ||
					 (emChr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DEAD) ) {
					isDeadAnmEnd = false;
					break;
				}
			}

			if (isDeadAnmEnd) {
				Debug.Log("isDeadAnmEnd -----------------------------------------------------------");
				OrderMainStep = eMSTEP.GET_ITEM;
				if(LocationEntityBase<Quest>.getInstance().matchingflg) {
					SystemBase<WSCoopBattle>.Instance.forceInputEnd();
				}
				SystemBase<EnemyGaugeListController>.Instance.ReqOutAnim();

			}
	    }
		
		return bWin;
	}

	/// <summary>
	/// Returns true while any active enemy is in a damage or death animation. The input phase
	/// returns early on those frames, so player input waits for them.
	/// </summary>
	private bool MstepInputWait_SkillDamageCheck() {
		// いずれかの敵が被弾終了待ち、クリティカル死亡演出中だったら、被弾終了、ターンエンド終了するまで次の敵は行動できない
		bool isSkillDamageWait = false;
		for (int i = 0; i < mEmList.Count; i++) {
			AppCharacter emChr = mEmList[i];
			if (emChr == null) continue;
			if (emChr.isActive() == false) continue;
			
			if ( (emChr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DAMAGE_HIGH_BUTT ) ||
			    (emChr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DEAD) ) {
				isSkillDamageWait = true;
				break;
			}
		}
		
		return isSkillDamageWait;
	}

}
