/*
 * Runs the battle's turn bookkeeping, the continue and revive flow, the end-of-quest kill-off and
 * the timed boss, enemy and rival entrance sequences. Turn-begin and turn-end resets walk both
 * sides, evaluating leader skills first and then each character's skills, buffs and per-turn
 * flags. BreakGameContinueFlow attaches a fresh continue loader and queues a wait until its data
 * is loaded. On success it sets or sends ALL_REVIVE and calls QuestContinueProcess. That call
 * revives the party, clears the turn-start enemy's extend state, restores the camera and saves.
 * The entrance coroutines use the mBA, mEA and mRA timing tables and the shared tap controller,
 * and each ends by setting OrderGameStep to WAVE_CUTIN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



// ーーーーゲーム挙動を管理するクラス
public partial class BattleSystem : SystemBase<BattleSystem> {
	//グローバル変数追加は極力減らして、ローカルでcreateしてstatic変数で制御する方針でお願いします。

	#region TURN

	// 死亡演出の開始と終了待ち
	private bool CheckDeadAnimEnd(bool player) {
		// Returns true once no active character on the chosen side is still playing its DEAD
		// animation, so the caller can poll it each frame. Characters flagged DEADORDER are
		// started dying via ExecDead. Unless a flagged main boss is on the enemy side, they are
		// also framed by the dead camera. Example: enemies A and B flagged, no boss, camera not
		// yet DEAD: A clears the target list and selects DEAD, then B is added and the DeadCamera
		// parameters are refreshed.
		List<AppCharacter> chrList = player ? PlList1 : mEmList;
		bool isBossDead = false;
		if (!player) {
			foreach (AppCharacter emChr in chrList) {
				if (!emChr.isActive()) continue;
				// In ghost mode a boss is never counted, so the dead camera still frames every
				// flagged enemy.
				if (SystemBase<QuestManager>.Instance.isGhostMode) continue;
				if (emChr.IsMainBoss && Utility.tstFLAG(emChr.mChrF, ChrDefine.CHRF.DEADORDER)) {
					isBossDead = true;
				}
			}
		}
		for (int chrIndex = 0; chrIndex < chrList.Count; chrIndex++) {
			AppCharacter chr = chrList[chrIndex];
			if (chr == null) continue;
			if (!chr.isActive()) continue;
			if (Utility.tstFLAG(chr.mChrF, ChrDefine.CHRF.DEADORDER)) {
				// A dying main boss suppresses the dead camera for the whole side, not just for
				// itself.
				if (!isBossDead) {
					BattleCameraSystem camSys = SystemBase<BattleCameraSystem>.Instance;
					if (camSys.GetCurrentCameraId() != BattleCameraSystem.eBCamera.DEAD) {
						camSys.clearTargetList();
						camSys.addTargetList(chr.gameObject);
						camSys.SelectCamera(BattleCameraSystem.eBCamera.DEAD);
					}
					else {
						camSys.addTargetList(chr.gameObject);
						DeadCamera deadCam = camSys.GetCurrentCameraObj().GetComponent<DeadCamera>();
						if (deadCam != null) {
							deadCam.paramUpdate();
						}
						else {
							Debug.LogError("Dead Camera NotFound!!");
						}
					}
				}
				chr.ExecDead();
			}
			// This runs for every active character on each poll, flagged or not.
			if (chr.collider.isTrigger) {
				chr.collider.isTrigger = false;
			}
		}
		for (int chrIndex = 0; chrIndex < chrList.Count; chrIndex++) {
			AppCharacter chr = chrList[chrIndex];
			if (chr == null) continue;
			if (!chr.isActive()) continue;
			// An empty list or a side with no dying characters returns true at once.
			if (chr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.DEAD) {
				return false;
			}
		}
		return true;
	}

	private void UpdateIsTurnStartHPMax() {
		Debug.Log("***************************************** BattleSystem UpdateIsTurnStartHPMax");
		foreach (AppCharacter chr in PlList1) {
			// Forwards the turn-start HP-max check to each player character.
			chr.UpdateIsTurnStartHPMax();
		}
	}

	private bool CheckPlayerOneMore() {
		Debug.Log("***** BattleSystem CheckPlayerOneMore *****");
		foreach (AppCharacter chr in PlList1) {
			// The test reads TurnStartChr rather than the loop variable. The result is true only
			// when PlList1 has at least one entry and the turn-start character carries ONEMORE.
			if (Utility.tstFLAG(TurnStartChr.mStateF, ChrDefine.STATEF.ONEMORE)) {
				return true;
			}
		}
		return false;
	}

	private void ResetParamPlTurn() {
		// Switches to the overhead camera before the full turn-begin reset.
		SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);
		ResetParamTurnOfBegin();
	}

	private void ResetParamEmTurn() {
		mIsPlayerAtk = false;
		// Retags treasure objects for the enemy side after marking that the player is no longer
		// attacking.
		ChangeTreasureTag("Enemys");
	}

	private void TurnUpdate() {
		// WaveBattleCondTurn is the counter that QuestContinueProcess compares with the quest's
		// turn limit.
		WaveBattleElapsedTurn++;
		WaveBattleCondTurn++;
	}

	// ターン開始時のパラメータリセット
	private void ResetParamTurnOfBegin() {
		mbFirstTouch = false;
		mbTouchEnemy = false;
		mIsFirstAttackEnd = false;
		ClearEnemyDamageCount();
		ClearSPSkillFirstTouch();
		// Combo totals reach the play log only after a player attack turn, and are copied before
		// they are zeroed below.
		if (IsPlayerAtk) {
			Quest.getInstance().playlog.MaxCombo = ComboCount;
			Quest.getInstance().playlog.MaxDamage = ComboDamage;
		}
		ComboCount = 0;
		ComboDamage = 0;
		IsGimmickAction = false;
		SystemBase<BattleCameraSystem>.Instance.clearTargetList();

		// Leader skills are evaluated before any character's own skills, so per-character checks
		// see the leader effects of this turn.
		CheckLeaderSkills();

		foreach (AppCharacter chr in mPlList1) {
			if (chr == null) continue;
			// Dead characters still get their turn-begin reset but skip bleed, skill and buff
			// processing.
			if (chr.isDead()) {
				chr.ResetParamOfTurnBegin();
				continue;
			}
			chr.CheckBleedStateOfTurnBegin();
			if (chr.mPassiveSkill != null) {
				chr.mPassiveSkill.checkSkillEffective();
			}
			// Only player characters have their special skill checked; enemies go straight to
			// added skills.
			if (chr.mSpecialSkill != null) {
				chr.mSpecialSkill.checkSkillEffective();
			}
			foreach (PassiveSkill skill in chr.mAddSkill) {
				skill.checkSkillEffective();
			}
			// Buffs are applied after all skill checks and before the per-character reset.
			chr.TurnBeginBuffEffective(false);
			chr.ResetParamOfTurnBegin();
		}
		foreach (AppCharacter chr in mEmList) {
			if (chr == null) continue;
			if (chr.isDead()) {
				chr.ResetParamOfTurnBegin();
				continue;
			}
			chr.CheckBleedStateOfTurnBegin();
			if (chr.mPassiveSkill != null) {
				chr.mPassiveSkill.checkSkillEffective();
			}
			foreach (PassiveSkill skill in chr.mAddSkill) {
				skill.checkSkillEffective();
			}
			chr.TurnBeginBuffEffective(false);
			chr.ResetParamOfTurnBegin();
		}
		// The character whose turn is starting gets its own extra update after both sides are
		// processed.
		TurnStartChr.UpdateParamOfMyTurnBegin();
	}

	// ターン終了時のパラメータリセット
	private void ResetParamTurnOfEnd() {
		foreach (AppCharacter chr in mPlList1) {
			if (chr == null) continue;
			ResetCharaParamOfTurnEnd(chr);
		}
		foreach (AppCharacter chr in mEmList) {
			if (chr == null) continue;
			ResetCharaParamOfTurnEnd(chr);
		}
		// Unlike the turn-begin reset, combo totals are logged here regardless of which side
		// attacked.
		Quest.getInstance().playlog.MaxCombo = ComboCount;
		Quest.getInstance().playlog.MaxDamage = ComboDamage;
		ComboCount = 0;
		ComboDamage = 0;
	}

	/// <summary>
	/// Re-arms both skill-used flags, applies turn-end buffs, advances the special-skill use count
	/// and clears every TURNENDCLEAR state bit. The named effect is then removed with a zero delay.
	/// </summary>
	private void ResetCharaParamOfTurnEnd(AppCharacter chr) {
		chr.ReloadEndSpSkill();
		chr.mIsSkillUsed = false;
		chr.mIsRCSkillUsed = false;
		chr.TurnEndBuffEffective();
		chr.UpdateSPSkillUseCount();
		Utility.clrFLAG(ref chr.mStateF, ChrDefine.STATEF.TURNENDCLEAR);
		SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, "eff_sk_6000_00", 0f);
	}

	/// <summary>
	/// Repeats the turn-begin skill evaluation mid-turn without bleed checks or parameter resets;
	/// dead characters are skipped entirely. With skillUseEndTime true, skill effectiveness is
	/// rechecked but turn-begin buffs are not reapplied.
	/// </summary>
	private void UpdatePassiveSkill(bool skillUseEndTime = false) {
		CheckLeaderSkills();

		foreach (AppCharacter chr in mPlList1) {
			if (chr == null) continue;
			if (chr.isDead()) continue;
			if (chr.mPassiveSkill != null) {
				chr.mPassiveSkill.checkSkillEffective();
			}
			if (chr.mSpecialSkill != null) {
				chr.mSpecialSkill.checkSkillEffective();
			}
			foreach (PassiveSkill skill in chr.mAddSkill) {
				skill.checkSkillEffective();
			}
			if (!skillUseEndTime) {
				chr.TurnBeginBuffEffective(false);
			}
		}
		foreach (AppCharacter chr in mEmList) {
			if (chr == null) continue;
			if (chr.isDead()) continue;
			if (chr.mPassiveSkill != null) {
				chr.mPassiveSkill.checkSkillEffective();
			}
			foreach (PassiveSkill skill in chr.mAddSkill) {
				skill.checkSkillEffective();
			}
			if (!skillUseEndTime) {
				chr.TurnBeginBuffEffective(false);
			}
		}
	}

	// リーダー・フレンド・ボスのリーダースキル判定
	private void CheckLeaderSkills() {
		// Each of leader, friend and boss is checked only when both the character and its leader
		// skill exist.
		if (mLeaderCharacter != null && mLeaderCharacter.mLeaderSkill != null) {
			mLeaderCharacter.mLeaderSkill.checkSkillEffective();
		}
		if (mFriendCharacter != null && mFriendCharacter.mLeaderSkill != null) {
			mFriendCharacter.mLeaderSkill.checkSkillEffective();
		}
		if (BossChr != null && BossChr.mLeaderSkill != null) {
			mBossChr.mLeaderSkill.checkSkillEffective();
		}
	}
	#endregion
	#region CONTINUE


	public void QuestContinueProcess() {
		// The continue sound plays immediately, while the voice line is handed to the queue
		// instead of playing now.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Continue");
		Action seContinue = () => {
				SystemBase<AudioManager2>.Instance.ReqVoice("Voice_Continue", (string)null);
		};
		QueboxCollection.Que.Add(new QueEntity_Default(seContinue), 0.5f, true);
		Debug.Log("game step: コンティニューして全員生き返る処理 開始");
		bool isBossStage = false;
		foreach (AppCharacter emchr in SystemBase<BattleSystem>.Instance.EmList) {
			if (emchr.IsMainBoss == true) {
				isBossStage = true;
				break;
			}
		}
		
		SystemBase<QuestManager>.Instance.playQuestBgm();
		bool isAllOut = false;
		bool isLimitOut = false;
		if (IsAllPlayerDead()) {
			isAllOut = true;
		}
		
		// A limit of 0 means no turn limit. Example: limit 10 and WaveBattleCondTurn 11 gives a
		// limit-out, so the win condition is continued.
		if (SystemBase<QuestManager>.Instance.getLimitTurnNum != 0
			&& WaveBattleCondTurn > SystemBase<QuestManager>.Instance.getLimitTurnNum) {
			isLimitOut = true;
		}
		
		if (isLimitOut) {
			// 次のウェーブ補正がかからなくなる
			SystemBase<QuestManager>.Instance.ContinueWinCondition();
			SystemBase<BattleSystem>.Instance.OrderGameStep = eGSTEP.TURN_UPDATE;
		}
		
		// The alive count is rebuilt from scratch: every non-null player is revived and counted
		// whatever its prior state. A four-member party always ends at 4.
		SystemBase<BattleSystem>.Instance.mAlivePlayerNum = 0;
		for (int chrIndex = 0; chrIndex < SystemBase<BattleSystem>.Instance.PlList1.Count; chrIndex++) {
			AppCharacter chr = SystemBase<BattleSystem>.Instance.PlList1[chrIndex];
			if (chr == null) continue;
			chr.ReviveCharaModel();
			chr.ReviveCharaParam();
			SystemBase<BattleSystem>.Instance.mAlivePlayerNum++;
		}
		foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList) {
			// Only the enemy whose turn was in progress is touched, and only if it holds ONEMORE
			// or ONEMORE_TURN. Its extend level, keep-turn count, aura, six extend buffs and both
			// flags are then cleared.
			if (chr != TurnStartChr) continue;
			if (Utility.tstFLAG(chr.mStateF, ChrDefine.STATEF.ONEMORE)
				|| Utility.tstFLAG(chr.mStateF, ChrDefine.STATEF.ONEMORE_TURN)) {
				chr.mExtendLevel = 0;
				chr.mExtendKeepTurn = 0;
				chr.ClearAulaEft();
				chr.clearBuff(Buff.mBuffNameList[Buff.BuffName.ExtendPowerLv3], true, true);
				chr.clearBuff(Buff.mBuffNameList[Buff.BuffName.ExtendSpeedLv3], true, true);
				chr.clearBuff(Buff.mBuffNameList[Buff.BuffName.ExtendRangeLv3], true, true);
				chr.clearBuff(Buff.mBuffNameList[Buff.BuffName.ExtendKnockUpLv3], true, true);
				chr.clearBuff(Buff.mBuffNameList[Buff.BuffName.ExendQuinqueBreak], true, true);
				chr.clearBuff(Buff.mBuffNameList[Buff.BuffName.GHOUL_EXTEND_RECOVERY], true, true);
				Utility.clrFLAG(ref chr.mStateF, ChrDefine.STATEF.ONEMORE);
				Utility.clrFLAG(ref chr.mStateF, ChrDefine.STATEF.ONEMORE_TURN);
			}
		}
		SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.ALL_REVIVE;
		// カメラをつける
		GameObject _upCamObj = SystemBase<BattleCameraSystem>.Instance.
				SelectCamera(BattleCameraSystem.eBCamera.UP);
		// The object returned for the UP camera must carry an UpCamera component, or the next call
		// throws.
		UpCamera _upCamScr = _upCamObj.GetComponent<UpCamera>();
		_upCamScr.QuarterCameraTargetCalc(true);

		// Failedフラグのクリア
		SystemBase<BattleSystem>.Instance.FailedFClr(0x00000001);
		// Play resumes and progress is set to INGAME before the save is stored, so the saved state
		// records an in-game battle.
		SystemBase<QuestManager>.Instance.IsPlayBattle = true;	// ゲーム開始動け!!!!!
		SystemBase<QuestManager>.Instance.battleProgress = Define.eBattleProgress.INGAME;
		APEvent_QuestMainMenu.Event_SaveGame_Store();

		Debug.Log("<color=teal> LocalSave : Progress[ {0} ]</color>", SystemBase<QuestManager>.Instance.battleProgress);
	}

	//コンティニュー用の設定をロードする
	public void BreakGameContinueFlow() {
		Debug.Log("------ BattleSystem_Proc : BreakGameContinueFlow ------");
		string name = "BreakGameContinueFlow Process";
		// Polled by the queue until the continue loader instance exists and reports loaded; only
		// then does queAction run.
		Func<bool> queFunc = () => {
			return (ILoadJsonUserNlib<JsonData_QuestContinue, QuestContinueSetting>.GetInstance() != null
				&& ILoadJsonUserNlib<JsonData_QuestContinue, QuestContinueSetting>.GetInstance().isLoaded());
		};
		Action queAction = () =>{
			LoadJsons_QuestContinue loadedQuestContinue = Quest.getInstance().GetComponent<LoadJsons_QuestContinue>();

			// Any positive status other than 160015 is a failure and moves to CONTINUE_WAIT with
			// no revive. A status of 0, a negative status or 160015 proceeds.
			if (loadedQuestContinue.mDataStatus > 0 && loadedQuestContinue.mDataStatus != 160015) {	// 160015 はロードできなかった
				Debug.Log("QuestContinue : Failed");
				SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.CONTINUE_WAIT;
				return;
			}
			else {


				// WSけんすう じぶんけんすう更新
				LoadJsons_OwnerProfile loadOwnerProfile = ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile;
				// Starts a polling reload of the owner profile alongside the continue.
				LoadStreamPolling.Create<LoadJsons_OwnerProfile> (loadOwnerProfile);


				// In a matched game the continue ID and target step go to the other players
				// instead of setting the local step here.
				if (Quest.getInstance().matchingflg) {
					// マルチの場合

					//他プレイヤーに送るコンティニューIDを書き込む
					SystemBase<WSCoopBattle>.Instance.sendContinue(Quest.getInstance().GetComponent<LoadJsons_QuestContinue>().mSendContinueID, BattleSystem.eGSTEP.ALL_REVIVE);
				} else {
					SystemBase<BattleSystem>.Instance.OrderGameStep = BattleSystem.eGSTEP.ALL_REVIVE;
				}
				// Both branches then revive locally; QuestContinueProcess itself sets ALL_REVIVE
				// again.
				SystemBase<BattleSystem>.Instance.QuestContinueProcess();

				return;
			}
		};

		// Any previous loader is destroyed so the new component starts with no leftover status or
		// ID.
		if (Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>()) {
			UnityEngine.Object.Destroy(Quest.getInstance().gameObject.GetComponent<LoadJsons_QuestContinue>());
		}
		LoadJsons_QuestContinue loadQuestContinue = Quest.getInstance().gameObject.AddComponent<LoadJsons_QuestContinue>();
		// The continue ID must be set before queuing, because queAction sends it from this
		// component.
		loadQuestContinue.mSendContinueID = SystemBase<QuestManager>.Instance.ContinueID;
		
		QueboxCollection.createQueboxAndAddQue(name, queFunc, queAction);
	}
	#endregion
	#region END GAME


	public bool QuestOver() {
		// Treasure enemies are left untouched; every other enemy still alive is sent into
		// ExecDead. The method always returns true.
		foreach (AppCharacter chr in EmList) {
			if (chr.IsTreasure()) {
			}
			else {
				if (chr.isDead()) continue;
				chr.ExecDead();
			}
		}
		return true;
	}
	#endregion



	private IEnumerator BossAppearSE(float waittime) {
		// Delays scale inversely with the boost rate. Example: a 2.0 second setting at boost rate
		// 2 waits 1 second.
		yield return new WaitForSeconds(waittime / SystemBase<BattleSystem>.Instance.PlayBoostRate);
		SystemBase<AudioManager2>.Instance.ReqSE("se_BossStage");
	}

	public void SceneBossAppearInitialize(AppCharacter boss) {
		// With no boss, or in ghost mode, the entrance is skipped and the game moves straight to
		// the wave cut-in.
		if (boss == null || SystemBase<QuestManager>.Instance.isGhostMode) {
			Debug.LogError("ボスが見つからないため演出をキャンセルします。");
			OrderGameStep = eGSTEP.WAVE_CUTIN;
			return;
		}
		// Stored for the coroutine, which frames the boss through sceneBoss.
		sceneBoss = boss;
		StartCoroutine(SceneBossAppear());
		// The entrance sequence and its sound effect run as independent coroutines.
		StartCoroutine(BossAppearSE(mBA.boss_se));
	}

	private IEnumerator SceneBossAppear() {
		float countTime = 0f;
		float beginSkipTime = 0f;
		float limitTime = 1f;

		yield return new WaitForSeconds(mBA.firstcamera_on / SystemBase<BattleSystem>.Instance.PlayBoostRate);
		SystemBase<AppearBossControl>.Instance.SetupBossAppear();
		float waitTime;
		// The waitTime outputs from these calls are not used; phase lengths come from the mBA
		// settings instead.
		SystemBase<SceneCameraControl>.Instance.PlaySceneCamera(DemoCamera.GetDemoCamName (DemoCamera.eBDemoID.Boss_01), out waitTime, sceneBoss.gameObject);

		SystemBase<AppearEnemyControl>.Instance.PlayBossTimeTelopAppear(out waitTime);

		AttackMenusetting_Getter ams = APEvent_QuestMainMenu.Event_AppearBossEnemy();
		countTime = 0f;
		// Each phase uses a window (x, y): frames accumulate DeltaTime, taps are ignored until x
		// is passed, a tap then ends the phase early, and y ends it regardless. Example: x 1, y 3:
		// a tap at 2 s ends it, no tap ends it just after 3 s.
		beginSkipTime = mBA.warning_on.x;
		limitTime = mBA.warning_on.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) break;
			}
		}
		// The tap flag and handler are cleared after every phase so one tap cannot end the next
		// phase too.
		SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();

		ams = APEvent_QuestMainMenu.Event_BossWarning();
		SystemBase<AudioManager2>.Instance.ReqSE("se_Warning");
		countTime = 0f;
		beginSkipTime = mBA.bosscamera_on.x;
		limitTime = mBA.bosscamera_on.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) {
					// Skipping this phase by tap also asks the warning display to play its exit
					// animation.
					SystemBase<AppearBossControl>.Instance.ReqOutAnimWarning();
					break;
				}
			}
		}
		SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();

		SystemBase<AppearBossControl>.Instance.PlayBossAppear(out waitTime, sceneBoss.gameObject);
		countTime = 0f;
		beginSkipTime = mBA.telop_on.x;
		limitTime = mBA.telop_on.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) {
					SystemBase<AppearBossControl>.Instance.ReqOutAnimWarning();
					break;
				}
			}
		}
        SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();
		SystemBase<SceneCameraControl>.Instance.PlaySceneCamera(DemoCamera.GetDemoCamName (DemoCamera.eBDemoID.Boss_03), out waitTime, sceneBoss.gameObject);

		ams = APEvent_QuestMainMenu.Event_AppearBoss();
		SystemBase<AudioManager2>.Instance.ReqVoice (AudioManager2.eSituation.appear_boss_voice, sceneBoss);
		
		countTime = 0f;
		beginSkipTime = mBA.condition_on.x;
		limitTime = mBA.condition_on.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) break;
			}
		}
		SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();

		// The clear-condition phase runs only when the quest has a clear condition to show; a tap
		// there stops that display.
		if (SystemBase<AppearBossControl>.Instance.checkQuestClearCondition()) {
			SystemBase<AppearBossControl>.Instance.EndBossAppear0();
			ams = APEvent_QuestMainMenu.Event_QuestClearCondition();
			countTime = 0f;
			beginSkipTime = mBA.camera_revert.x;
			limitTime = mBA.camera_revert.y;
			SystemBase<TapEventController>.Instance.setTapEvent(null);
			while (true) {
				yield return new WaitForEndOfFrame();
				countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
				if (countTime > beginSkipTime) {
					if (countTime > limitTime) break;
					if (SystemBase<TapEventController>.Instance.isTapOn) {
						SystemBase<AppearBossControl>.Instance.StopCondition();
						break;
					}
				}
			}
            SystemBase<TapEventController>.Instance.isTapOn = false;
			SystemBase<TapEventController>.Instance.clearTapEvent();
		}
		
		// The teardown steps run in order: the first end step, the overhead camera, a wait of
		// ui_revert, then the final end step.
		SystemBase<AppearBossControl>.Instance.EndBossAppear1();

		
		SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);
		yield return new WaitForSeconds(mBA.ui_revert / SystemBase<BattleSystem>.Instance.PlayBoostRate);
		
		SystemBase<AppearBossControl>.Instance.EndBossAppear2();

		CreateStageWallEft();

		// Handing control to the wave cut-in is the last step, so the game step changes only after
		// the whole entrance finishes.
		OrderGameStep = BattleSystem.eGSTEP.WAVE_CUTIN;
	}

	public void SceneEnemyAppearInitialize(out float time) {
		time = 0f;
		SystemBase<AppearEnemyControl>.Instance.SetupEnemyAppear();
		float waitTime;
		// EmList must be non-empty; its first entry is the enemy the entrance focuses on.
		SystemBase<AppearEnemyControl>.Instance.PlayEnemyAppear(out waitTime, SystemBase<BattleSystem>.Instance.EmList[0].gameObject);
		// Callers receive the total entrance length from mEA rather than from the played
		// animation.
		time = mEA.GetTotalTime;
		StartCoroutine(SceneEnemyAppear());
		// The boss-stage sound effect is reused, timed by enemy_se.
		StartCoroutine(BossAppearSE(mEA.enemy_se));
	}

	private IEnumerator SceneEnemyAppear() {
		float countTime = 0f;
		float beginSkipTime = 0f;
		float limitTime = 1f;

		yield return new WaitForSeconds(mEA.telop_on / SystemBase<BattleSystem>.Instance.PlayBoostRate);
		AttackMenusetting_Getter ams = APEvent_QuestMainMenu.Event_AppearEnemy();
		// The appearance voice is played for the first enemy in the list.
		SystemBase<AudioManager2>.Instance.ReqVoice (AudioManager2.eSituation.appear_voice, SystemBase<BattleSystem>.Instance.EmList[0]);
		countTime = 0f;
		beginSkipTime = mEA.nextcamera_set.x;
		limitTime = mEA.nextcamera_set.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) break;
			}
		}
		SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();

		SystemBase<AppearEnemyControl>.Instance.EndEnemyAppear0();
		SystemBase<AppearEnemyControl>.Instance.EndEnemyAppear1();
		
		float CameraTime;
		SystemBase<BattleCameraSystem>.Instance.PlayDemoCamera(DemoCamera.GetDemoCamName (DemoCamera.eBDemoID.Start_03),out CameraTime);
		
		// The demo camera starts first, and the VS info appears after a fixed wait of vs_info.
		yield return new WaitForSeconds(mEA.vs_info / SystemBase<BattleSystem>.Instance.PlayBoostRate);
		ams = APEvent_QuestMainMenu.Event_VSInfo();
		countTime = 0f;
		beginSkipTime = mEA.camera_revert.x;
		limitTime = mEA.camera_revert.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) break;
			}
		}
		SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();

		// The VS info object is hidden before the camera returns overhead and the last end step
		// runs.
		SystemBase<VSInfoControl>.Instance.gameObject.SetActive(false);
		SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);
		
		SystemBase<AppearEnemyControl>.Instance.EndEnemyAppear2();
		
		countTime = 0f;
		beginSkipTime = mEA.wave_cutin.x;
		limitTime = mEA.wave_cutin.y;
		SystemBase<TapEventController>.Instance.setTapEvent(null);
		while (true) {
			yield return new WaitForEndOfFrame();
			countTime += SystemBase<BattleSystem>.Instance.DeltaTime;
			if (countTime > beginSkipTime) {
				if (countTime > limitTime) break;
				if (SystemBase<TapEventController>.Instance.isTapOn) break;
			}
		}
		SystemBase<TapEventController>.Instance.isTapOn = false;
		SystemBase<TapEventController>.Instance.clearTapEvent();
		
		// Control passes to the wave cut-in only after the final wave_cutin window elapses or is
		// tapped.
		OrderGameStep = BattleSystem.eGSTEP.WAVE_CUTIN;
	}




	/// <summary>
	/// Sets up the normal enemy entrance plus the PvP setup, and registers the first enemy as the
	/// boss for AppearBossControl. Time comes from mEA, while the sound effect timing comes from
	/// mRA.
	/// </summary>
	public void SceneRivalAppearInitialize(out float time) {
		time = 0f;
		SystemBase<AppearEnemyControl>.Instance.SetupEnemyAppear();
		SystemBase<PvpVsController>.Instance.setupRivalAppear();
		float waitTime;
		SystemBase<AppearEnemyControl>.Instance.PlayEnemyAppear(out waitTime, SystemBase<BattleSystem>.Instance.EmList[0].gameObject);

		SystemBase<AppearBossControl>.Instance.SetBossChr(SystemBase<BattleSystem>.Instance.EmList[0]);
		time = mEA.GetTotalTime;

		StartCoroutine(SceneRivalAppear());
		StartCoroutine(BossAppearSE(mRA.enemy_se));
	}
}
