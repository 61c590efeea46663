/*
 * Drives the late phases of a battle as step machines and holds helpers shared across the battle.
 * The next-block steps wait for battle resources and the scene change. They then choose between
 * the boss-appearance and ready game steps. The get-wait steps, advanced by MoveGetWaitStep with
 * Time.deltaTime on each call, revive dead players and wait for them to settle. The end step then
 * either orders the next block's fade-out or loads play-log data and routes to the tutorial, title
 * or result states. The other methods walk the player list mPlList1 and the enemy list mEmList to
 * reset or reapply passive skills, buffs, navigation markers and effects, build an attack order of
 * at most six slots, and toggle pause and stage objects.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public partial class BattleSystem : SystemBase<BattleSystem>
{
	/// <summary>
	/// Only writes the requested next step. Nothing happens until the battle resource manager
	/// reports that loading has finished, so this is meant to be polled repeatedly until SETUP is
	/// ordered.
	/// </summary>
	private void NBstepLoad()
	{
		if (SystemBase<BattleResManager>.Instance.IsFinishLoading) {
			mNextBlockStepOrder = eNBSTEP.SETUP;
		}
	}
	
	private void NBstepSetup()
	{

	}
	
	private void NBstepWait()
	{

	}
	
	private void NBstepFadeIn()
	{
		// Returns early while the scene change is still running, so END is ordered only once the
		// change has completed.
		if (SystemBase<SceneChangeController>.Instance.IsChangeEnd() == false) {
			return;
		}

		mNextBlockStepOrder = eNBSTEP.END;
	}
	
	private void NBstepEnd()
	{
		// Scans enemies for the first non-null main boss. The break means only that one boss is
		// handed to the boss-appearance controller, and mBossChr is not set here, unlike in
		// SetUpBossChr.
		bool isBoss = false;
		for (int index = 0; index < mEmList.Count; index++) {
			AppCharacter chr = mEmList[index];
			if(chr == null){
				continue;
			}
			if(chr.IsMainBoss == false){
				continue;
			}
			isBoss = true;
			SystemBase<AppearBossControl>.Instance.SetBossChr(chr);
			break;
		}
		// A boss found by the scan sends the game to APPEAR_BOSS. With no boss, or an empty enemy
		// list, it goes straight to READY.
		if(isBoss == true){
			OrderGameStep = eGSTEP.APPEAR_BOSS;
		}
		else{
			OrderGameStep = eGSTEP.READY;
		}
        // In matching battles the matching UI is re-enabled by clearing its off flag, and the
        // co-op chat UI is switched.
        if (LocationEntityBase<Quest>.getInstance().matchingflg)
        {
            SystemBase<WSMatchingBattleUI>.Instance.UI_OFF_FLG = false;
            SystemBase<WSCoopBattle>.Instance.switchChatUI();
        }
	}
	

	
	public eGWSTEP GetWaitStep { get { return mGetWaitStep; } }
	public eGWSTEP OrderGetWaitStep { get { return mGetWaitStepOrder; } set { mGetWaitStepOrder = value; } }
	
	/// <summary>
	/// Seconds spent in the current get-wait step. The timer is reset to zero whenever
	/// MoveGetWaitStep applies a new step.
	/// </summary>
	public float NextGetWaitTime { get { return mGetWaitStepTime; } }
	
	/// <summary>
	/// A pending ordered step is applied first, then the current step runs, then the timer
	/// advances. Because the order is consumed before the switch, a step that orders another step,
	/// as GWstepRevive does, only takes effect on the next call. InitGetWaitStep therefore runs
	/// once per transition.
	/// </summary>
	private void MoveGetWaitStep()
	{
		// UNKNOWN in the order field means no request. Resetting it after copying stops
		// InitGetWaitStep from running again on the following calls.
		if (mGetWaitStepOrder != eGWSTEP.UNKNOWN) {
			mGetWaitStep = mGetWaitStepOrder;
			mGetWaitStepOrder = eGWSTEP.UNKNOWN;
			
			mGetWaitStepTime = 0.0f;
			
			InitGetWaitStep();
		}
		
		switch (mGetWaitStep) {
		case eGWSTEP.REVIVE:		GWstepRevive();		break;
		case eGWSTEP.FALL_UI:		GWstepFallUI();		break;
		case eGWSTEP.END:			GWstepEnd();		break;
		// UNKNOWN also falls through to here, so calling this before any step has been ordered
		// logs an error on every call.
		default:
			Debug.LogError("MoveGetWaitStep : Unknown Step {0}", mGetWaitStep);
			break;
		}
		
		// The timer is clamped to a fixed ceiling, so the float stops growing there instead of
		// heading toward infinity during very long waits.
		if (mGetWaitStep != eGWSTEP.UNKNOWN) {
			mGetWaitStepTime += Time.deltaTime;
			if (mGetWaitStepTime > 3.4028235e+37f)
				mGetWaitStepTime = 3.4028235e+37f;
		}
	}
	
	private void InitGetWaitStep()
	{
		// One-time entry work for the step just applied by MoveGetWaitStep. FALL_UI has no entry
		// work.
		switch (mGetWaitStep) {
		case eGWSTEP.REVIVE:
		{
			Debug.Log("GetWait step: プレイヤー復活 開始");

			if (StepLoaderController.instance.dataclass.current == StepLoaderController.instance.dataclass.max) {
				Camera cctrl = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
			}

			// Every non-null dead player has its model revived. GWstepRevive then waits until
			// those characters reach an idle or win animation.
			for (int index = 0; index < mPlList1.Count; index++) {
				AppCharacter chr = mPlList1[index];
				if(chr == null){
					continue;
				}
				if(chr.isDead() == false){
					continue;
				}

				chr.ReviveCharaModel();
			}

			break;
		}
		case eGWSTEP.FALL_UI:
			break;
		case eGWSTEP.END:
		{
			Debug.Log("GetWait step: 終了(次のステップへ) 開始");

			// ClearFTst tests bit 0, the same bit that ExecEndQuest and testExecEndQuest pass to
			// ClearFOr. When the bit is unset the battle does not finish here: the next block's
			// FADEOUT is ordered and the rest of the end step is skipped.
			if (ClearFTst(0x1 << 0) == false) {
                OrderNextBlockStep = eNBSTEP.FADEOUT;
				break;
			}

            // This path runs only on the first tutorial stage while the tutorial step is below 3.
            // It shows the background and stops the quest BGM and sound effects before the play
            // log is written.
            if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() //チュートリアル1-1
                && Account.getTutorial.Step < 3 //バトルセット未取得
            ) {
                SystemBase<BackGroundManager>.Instance.setActive(true);
                SystemBase<QuestManager>.Instance.stopQuestBgm();
                SystemBase<AudioManager2>.Instance.StopSE();
                
                // Runs after the play-log component reports loaded. It marks the tutorial finished
                // and advances the tutorial step only if that step still equals BATTLE_TUT_BEGIN.
                // It then clears the tutorial UI and sets an LLState_VSequence with a no-op
                // callback, followed by LLState_LoginCheck, as the next state.
                Action tutorialFinish = new Action(() =>
                    {
                        Account.FinishTutorial();
                        if (Account.getTutorial.Step == (int)eTutorialType.BATTLE_TUT_BEGIN) Account.AddTutorialStep();
                        LocationEntityBase<TutorialBattleUI>.ClearLocation();
                        {
                            Action fnc0 = new Action(() => { });
                            BackGroundFrame.next_state = new LLState_VSequence("0199101", fnc0, new LLState_LoginCheck());
                        }
                    });

                // Any existing LoadJsons_SetPlaylog on the background frame is destroyed and a
                // fresh one is added. This way the tutorial progress keys and values are written
                // into a new instance.
                LoadJsons_SetPlaylog ret  = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.GetComponent<LoadJsons_SetPlaylog>();
			    if (ret != null) UnityEngine.Object.Destroy(ret);
			    ret  = LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<LoadJsons_SetPlaylog>(); 
                PlayLog.getTutorialProgress((int)eTutorialType.MESSAGE_ANDOU_OCCUR, out ret.playlog_keys, out ret.playlog_values); //message
                // The queue entry polls ret.isLoaded() and invokes tutorialFinish only after that
                // returns true. The lambda captures ret, the component added just above.
                QueboxCollection.createQueboxAndAddQue("TutorialPlayLogSet", new Func<bool>(() => ret.isLoaded()), tutorialFinish);
            }
            else if (LoaderSetting.instance.Use_Offline_Quest)
            {
                // Offline quests skip result loading entirely and return to the title.
                OrderGameStep = eGSTEP.RETURN_TITLE;
            }
            else
            {
                SystemBase<BackGroundManager>.Instance.setActive(true);
                SystemBase<QuestManager>.Instance.stopQuestBgm();
                SystemBase<AudioManager2>.Instance.StopSE();
            
                // Becomes the play-log component's onFinish callback. It records a win and the
                // boss hit points, or -1 when BossChr is null. It stores the quest result info and
                // starts an owner-profile load before choosing the result state.
                Action __onFinish = new Action(() => { //リザルトjsonがロードできた時
                    SystemBase<QuestManager>.Instance.battleResult = Define.eBattleResult.WIN;
                    SystemBase<QuestManager>.Instance.lastBossHitpoint = (this.BossChr != null) ? this.BossChr.Status.HitPoint : -1;
                    SystemBase<QuestManager>.Instance.setQuestResultInfo(LocationEntityBase<Quest>.getInstance());
                    LoadStreamPolling.Create<LoadJsons_OwnerProfile>(ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>.GetInstance() as LoadJsons_OwnerProfile, 0f);
                    // The two Pvp23 modes share one result state and the two Pvp24 modes share
                    // another. Every other game mode goes to the ordinary quest result.
                    switch (LocationEntityBase<Quest>.getInstance().gameMode)
                    {
                        case Define.eGameMode.Pvp23Ghost: //WSPvp
                        case Define.eGameMode.Pvp23Boss:  //WSPvp
                            BackGroundFrame.next_state = new LLState_PvpResult();
                            break;
                        case Define.eGameMode.Pvp24Ghost: //WSPvp 2.4
                        case Define.eGameMode.Pvp24Boss:  //WSPvp 2.4
                            BackGroundFrame.next_state = new LLState_Pvp24Result();
                            break;
                        default:
                            BackGroundFrame.next_state = new LLState_QuestResult();
                            break;
                    }
                });

                // Uses the same replace-then-add pattern as the tutorial path, but on the
                // QuestManager object. The game step is ordered to END right away, while the
                // result routing waits for onFinish.
                LoadJsons_SetPlaylog ret = SystemBase<QuestManager>.Instance.gameObject.GetComponent<LoadJsons_SetPlaylog>();
                if (ret != null) UnityEngine.Object.Destroy(ret);

                ret = SystemBase<QuestManager>.Instance.gameObject.AddComponent<LoadJsons_SetPlaylog>();
                ret.onFinish = __onFinish;
                OrderGameStep = eGSTEP.END;
            }

			break;
		}
		}
	}
	
	private void GWstepRevive()
	{
		// The wait ends only when every non-null player is in IDLE or WIN. The first player in any
		// other animation stops the scan and keeps this step running. An empty player list ends
		// the wait at once.
		bool isWaitEnd = true;
		for (int index = 0; index < mPlList1.Count; index++) {
			AppCharacter chr = mPlList1[index];
			if(chr == null){
				continue;
			}
			if(chr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.IDLE ||
			   chr.CurrentAnim.getAnimNo() == AnimBase.eANIMNO.WIN){

			}
			else{
				isWaitEnd = false;
				break;
			}
		}
		
		if(isWaitEnd == true){
			OrderGetWaitStep = eGWSTEP.FALL_UI;
		}
	}
	
	private void GWstepFallUI()
	{

		// Passes straight through: END is ordered on the first run and applied on the next
		// MoveGetWaitStep call.
		OrderGetWaitStep = eGWSTEP.END;
	}
	
	private void GWstepEnd()
	{

	}
	
	public void AddKillEmData(AppCharacter chr)
	{
		// Records the defeated enemy's name, treasure money and kind, and the current wave from
		// the step loader's data.
		KillEnemyData killEm = new KillEnemyData ();
		killEm.Name = chr.name;
		killEm.Money = chr.mTreasureMoney;
		killEm.TreasureKind = chr.mTreasureKind;
		killEm.DeadWave = StepLoaderController.instance.dataclass.current;
		mKillEmDataList.Add(killEm);

		// Only the GHOUL, HUMAN and HYBRID races add to a race counter. Other races add nothing
		// there.
		if (chr.RaceType == ChrDefine.eRace.GHOUL) { 
			LocationEntityBase<Quest>.getInstance().playlog.GhoulKillCount++;
		}else if (chr.RaceType == ChrDefine.eRace.HUMAN) { 
			LocationEntityBase<Quest>.getInstance().playlog.InvestigatorKillCount++;
		}else if (chr.RaceType == ChrDefine.eRace.HYBRID) { 
			LocationEntityBase<Quest>.getInstance().playlog.QuinxKillCount++;
		}
        // In ghost mode the ghost count is incremented on top of any race count, so one kill can
        // raise two counters.
        if (LocationEntityBase<Quest>.getInstance().isGhostMode)
        { 
			LocationEntityBase<Quest>.getInstance().playlog.GhostKillCount++;
		}
	}
	
	private void AddKillEmData(string name, int money, int treasureKind, int deadWave)
	{
		// Overload for values prepared elsewhere. It only appends the record, with no play-log
		// counting, and casts the int treasure kind to eTreasure.
		KillEnemyData killEm = new KillEnemyData ();
		killEm.Name = name;
		killEm.Money = money;
		killEm.TreasureKind = (ChrDefine.eTreasure)treasureKind;
		killEm.DeadWave = deadWave;
		mKillEmDataList.Add(killEm);
	}
	
	private void ChangeTreasureTag(string tag)
	{
	}
    
    /// <summary>
    /// プレイヤーキャラ選択肢矢印をOFFにする。
    /// </summary>
    public void ClearSelectNavi()
    {
        // The same reset is applied to every non-null player and enemy. It clears the selection,
        // first-enemy, back-attack and element-attack navigation markers.
        Action<AppCharacter> fnc = new Action<AppCharacter>((chr) =>
        {
            chr.IsSelectNavi = false;
            chr.IsFirstSelectEnemyNavi = false;
            chr.IsBackAttackNavi = false;
            chr.IsElementAttackNavi = AppCharacter.eElementAtkInfo.NONE;
        });
        for (int index = 0; index < mPlList1.Count; index++)
        {
            AppCharacter chr = mPlList1[index];
            if (chr == null)
            {
                continue;
            }
            fnc.Invoke(chr);
        }
        for (int index = 0; index < mEmList.Count; index++)
        {
            AppCharacter chr = mEmList[index];
            if (chr == null)
            {
                continue;
            }
            fnc.Invoke(chr);
        }
    }
    public int GetAliveEnemyNum()
    {
        int aliveNum = 0;
        for (int index = 0; index < mEmList.Count; index++) {
            AppCharacter chr = mEmList[index];
            if(chr == null){
                continue;
            }
            // Enemies carrying CHRF.DEADORDER are not counted as alive even though they are not
            // dead.
            if (chr.isDead() == false
                && Utility.tstFLAG(chr.mChrF, ChrDefine.CHRF.DEADORDER) == false
                )
            {
                aliveNum++;
            }
        }
        return aliveNum;
    }
    
    public void SetStageActive(bool isActive)
    {
        // The stage is looked up by scene path on each call. If Bgbox or its Stage child is
        // missing, nothing changes.
        GameObject stageBgs = GameObject.Find("Quest/Fieldbox/Bgbox");
        if (stageBgs == null)
        {
            return;
        }
        Transform stage = stageBgs.transform.Find("Stage");
        if (stage && stage.gameObject)
        {
            
            {
                stage.gameObject.SetActive(isActive);
            }
            
        }
        
    }

    public void SetLeaderAndFriend()
    {
        foreach (var player in mPlList1)
        {
            // Players are matched by name against the configured leader and friend names. When
            // several players match, the last one wins. When none match, the field keeps its
            // previous value.
            if (player.name == PlayersettingGetter.leaderName)
            {
                mLeaderCharacter = player;
            }
            // The friend is taken only when the quest check telegram holds a friend entry whose
            // type is 2.
            if (player.name == PlayersettingGetter.friendName
                 && SystemBase<QuestManager>.Instance.mQuestCheckTelegram.friend != null
                 && SystemBase<QuestManager>.Instance.mQuestCheckTelegram.friend.type == 2
               )
            {
                mFriendCharacter = player;
            }
        }
    }
    public void SetRivalLeader()
    {
        foreach (var enemy in mEmList)
        {
            // The first enemy carrying the rival leader's name becomes mBossChr. The passive-skill
            // methods then treat it as the boss for leader skills.
            if (enemy.name == RivalSettingGetter.leaderName)
            {
                mBossChr = enemy;
                break;
            }
        }
    }
    
    /// <summary>
    /// 全パッシブスキルの補正解除
    /// </summary>
    public void DeleteAllPassiveSkill()
    {
        //リーダースキル解除
        if (mLeaderCharacter != null && mLeaderCharacter.mLeaderSkill != null)
        {
            // The leader skills of the leader, friend and boss are cleared first. Then each
            // player's and each enemy's main passive and every added passive are cleared.
            mLeaderCharacter.mLeaderSkill.clearPassiveBuff();
        }
        if (mFriendCharacter != null && mFriendCharacter.mLeaderSkill != null)
        {
            mFriendCharacter.mLeaderSkill.clearPassiveBuff();
        }
        if (BossChr != null && BossChr.mLeaderSkill != null)
        {
            mBossChr.mLeaderSkill.clearPassiveBuff();
        }
        //パッシブスキル解除
        foreach (AppCharacter pl in PlList1)
        {
            if(pl.mPassiveSkill != null)
            {
                pl.mPassiveSkill.clearPassiveBuff();
            }
            //追加パッシブ
            foreach (PassiveSkill pasSkill in pl.mAddSkill)
            {
                pasSkill.clearPassiveBuff();
            }
        }
        foreach (AppCharacter em in EmList)
        {
            if(em.mPassiveSkill != null)
            {
                em.mPassiveSkill.clearPassiveBuff();
            }
                
            //追加パッシブ
            foreach (PassiveSkill pasSkill in em.mAddSkill)
            {
                pasSkill.clearPassiveBuff();
            }
        }
    }
    
    /// <summary>
    /// 条件更新パッシブスキルの補正反映
    /// </summary>
    public void ReflectionPassiveSkill(bool waveStart)
    {

        //リーダースキル
        if (mLeaderCharacter != null && mLeaderCharacter.mLeaderSkill != null)
        {
            // waveStart is passed unchanged to every StartApply call. Leader skills are applied
            // before the characters' own skills.
            mLeaderCharacter.mLeaderSkill.StartApply(waveStart);
        }
        if (mFriendCharacter != null && mFriendCharacter.mLeaderSkill != null)
        {
            mFriendCharacter.mLeaderSkill.StartApply(waveStart);
        }
        if (BossChr != null && BossChr.mLeaderSkill != null)
        {
            mBossChr.mLeaderSkill.StartApply(waveStart);
        }
        //パッシブスキル
        foreach (AppCharacter pl in PlList1)
        {
            //パッシブ
            if(pl.mPassiveSkill != null)
            {
                pl.mPassiveSkill.StartApply(waveStart);
            }
            //スペシャルパッシブ
            if(pl.mSpecialSkill != null)
            {
                pl.mSpecialSkill.StartApply(waveStart);
            }

            //追加パッシブ
            foreach (PassiveSkill pasSkill in pl.mAddSkill)
            {
                // Added passives whose CheckAddSkillUpdate is true are skipped for HYBRID
                // characters on a GHOUL_BASE. All other added passives are applied.
                if(pasSkill.CheckAddSkillUpdate() && pl.RaceType == ChrDefine.eRace.HYBRID && pl.mQsBase == ChrDefine.eQsBase.GHOUL_BASE){
                    continue;
                }
                pasSkill.StartApply(waveStart);
            }
            // Runs after every StartApply for this character, so the character's passive
            // reflection and regeneration setup see the skills just applied.
            pl.ReflectionPassiveSkill();
            pl.setupGhoulRegene();
        }
        foreach (AppCharacter em in EmList)
        {
            //パッシブ
            if(em.mPassiveSkill != null)
            {
                em.mPassiveSkill.StartApply(waveStart);
            }
            //スペシャルパッシブ
            if(em.mSpecialSkill != null)
            {
                em.mSpecialSkill.StartApply(waveStart);
            }
            //追加パッシブ
            foreach (PassiveSkill pasSkill in em.mAddSkill)
            {
                // Same skip rule as for players: an updating added passive is not applied to a
                // hybrid enemy on a ghoul base.
                if(pasSkill.CheckAddSkillUpdate() && em.RaceType == ChrDefine.eRace.HYBRID && em.mQsBase == ChrDefine.eQsBase.GHOUL_BASE){
                    continue;
                }
                pasSkill.StartApply(waveStart);
            }
            em.ReflectionPassiveSkill();
            em.setupGhoulRegene();
        }
    }
    
    /// <summary>
    /// WAVE開始時のパッシブスキル更新
    /// </summary>
    public void WaveBeginUpdatePassiveSkill()
    {

        foreach (AppCharacter pl in PlList1)
        {
            //パッシブ
            if(pl.mPassiveSkill != null)
            {
                // After the main passive's wave-begin update, the current AP is copied into OrgAP
                // through the BaseStatus cast. This copy happens only for characters that have a
                // main passive.
                pl.mPassiveSkill.WaveBeginUpdate();
                ((BaseStatus) pl.Status).OrgAP = pl.Status.AP;
            }
            //スペシャルパッシブ
            if(pl.mSpecialSkill != null)
            {
                pl.mSpecialSkill.WaveBeginUpdate();
            }
            //追加パッシブ
            foreach (PassiveSkill pasSkill in pl.mAddSkill)
            {
                pasSkill.WaveBeginUpdate();
            }
            pl.ReflectionPassiveSkill();
            pl.setupGhoulRegene();
        }
        foreach (AppCharacter em in EmList)
        {
            //パッシブ
            if(em.mPassiveSkill != null)
            {
                // Same as for players: OrgAP is refreshed from AP only when the enemy has a main
                // passive.
                em.mPassiveSkill.WaveBeginUpdate();
                ((BaseStatus) em.Status).OrgAP = em.Status.AP;
            }
            //スペシャルパッシブ
            if(em.mSpecialSkill != null)
            {
                em.mSpecialSkill.WaveBeginUpdate();
            }
            //追加パッシブ
            foreach (PassiveSkill pasSkill in em.mAddSkill)
            {
                pasSkill.WaveBeginUpdate();
            }
            em.ReflectionPassiveSkill();
            em.setupGhoulRegene();
        }
    }
    
    /// <summary>
    /// 状態異常補正の更新
    /// </summary>
    public void RefreshBuff()
    {
        foreach (AppCharacter pl in PlList1)
        {
            pl.refreshBuff();
        }
        foreach (AppCharacter em in EmList)
        {
            em.refreshBuff();
        }
    }

    public void updateBuffAddParam()
    {
        foreach (AppCharacter pl in PlList1)
        {
            pl.updateAddParam();
        }
        foreach (AppCharacter em in EmList)
        {
            em.updateAddParam();
        }
    }

    /// <summary>
    /// ボスキャラクターをセットアップする
    /// </summary>
    public bool SetUpBossChr()
    {
        // Ghost mode returns false before scanning, so no boss is set. Otherwise the first
        // non-null main boss becomes mBossChr and is registered for its appearance, returning
        // true. The method returns false when no enemy qualifies.
        if (SystemBase<QuestManager>.Instance.isGhostMode)
        {
            //ゴーストモードはボスなしで進行
            return false;
        }

        for (int index = 0; index < mEmList.Count; index++) {
            AppCharacter chr = mEmList[index];
            if(chr == null){
                continue;
            }
            if(chr.IsMainBoss == false){
                continue;
            }
            
            mBossChr = chr;
            SystemBase<AppearBossControl>.Instance.SetBossChr(chr);
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// ナビゲーション線のアクティブ管理
    /// </summary>
    /// <param name="b"></param>
    public void NaviLineSetActive(bool b)
    {
        // Character navigation markers are cleared first. Then each non-null navi line, and the
        // break line if present, is toggled by b.
        ClearSelectNavi();
        for (int index = 0; index < NaviLineNum; index++) {
            if (mNaviLine[index] == null) {
                continue;
            }
            mNaviLine[index].SetActive(b);
        }
        if (mBreakNaviLine != null) {
            mBreakNaviLine.SetActive(b);
        }
    }

    /// <summary>
    /// ナビゲーション線の丸を除いたオブジェクトのアクティブ管理
    /// </summary>
    /// <param name="b"></param>
    public void NaviLineObjectsSetActive(bool b)
    {
        ClearSelectNavi();
        if (mNaviLine[0] != null) {
            NaviLine nl = mNaviLine[0].GetComponent<NaviLine>();
            if (nl != null)
                nl.setObjectsActive(false);
        }
        for (int index = 0; index < NaviLineNum; index++) {
            if (mNaviLine[index] == null) {
                continue;
            }
            mNaviLine[index].SetActive(b);
        }
    }
    
    /// <summary>
    /// ナビゲーションラインの更新
    /// </summary>
    /// <param name="dir"></param>
    public void UpdateNaviLines(Vector3 dir)
    {
        // The direction is normalized and passed through Utility.RealisticVector before use. The
        // raw dir magnitude is still what reaches UpdateNaviLine as the length.
        Vector3 navidir = dir;
        navidir.Normalize();
        navidir = Utility.RealisticVector(navidir);
        if (mNaviLine[0] != null) {
            NaviLine nl = mNaviLine[0].GetComponent<NaviLine>();
            if (nl != null)
            {
                nl.Dir = navidir;
                nl.Pos = mPlChr1_Ctrl.transform.position;
            }

            CalcNaviTarget(nl, mPlChr1_Ctrl, navidir);

            if (IsCancelCircle() == false) {
                nl.UpdateNaviLine(mPlChr1_Ctrl, navidir, dir.magnitude, (int)NaviLine.VNLType.NORMAL);
                mNaviLine[0].SetActive(true);
                mPlMarker.Speed = 1.5f;
            }
            else
            {
                mNaviLine[0].SetActive(false);
                mPlMarker.Speed = 1.0f;
            }
        }
    }
    
    /// <summary>
    /// スキルナビゲーションラインの更新
    /// </summary>
    /// <param name="dir"></param>
    public void UpdateSkillNaviLines(Vector3 dir)
    {
        // Runs only when the current skill character's active skill has an area type other than
        // NULL.
        if (mCurrentSkillChr.mActiveSkill != null && mCurrentSkillChr.mActiveSkill.mSkillArea != ActiveSkill.eSkillAreaType.NULL) {
            if (mNaviLine[0] != null) {
                NaviLine nl = mNaviLine[0].GetComponent<NaviLine>();
                if (nl != null) {
                    nl.Dir = dir;
                    nl.Pos = mCurrentSkillChr.transform.position;
                }
                
                Vector3 testRotation = mCurrentSkillChr.transform.rotation.eulerAngles;
                 
                nl.UpdateNaviSkill(mCurrentSkillChr, testRotation, (int)NaviLine.VNLType.NORMAL);
                
                if (mCurrentSkillChr.mActiveSkill.mSkillArea != ActiveSkill.eSkillAreaType.ALL)
                {
                    mNaviLine[0].SetActive(true);
                }
                mPlMarker.Speed = 1.5f;
            }
        }
    }

    public List<AppCharacter> CheckSPSkillEffectiveChr(AppCharacter UseChr)
    {
        return new List<AppCharacter>();
    }




    /// <summary>
    /// Upper bound on the number of entries CreateAttackOrderList aims to place in
    /// mAttackOrderList.
    /// </summary>
    const int OrderMaxCount = 6;
    //######################################################
    /// <summary>
    /// 攻撃順リストの更新
    /// </summary>
    public void UpdateAttackOrderList()
    {
        // Snapshots the living players and enemies. Enemy entries take their attack counters from
        // status, so CreateAttackOrderList decrements the entries rather than the characters.
        List<ALIVE_PL_LIST> PlList = new List<ALIVE_PL_LIST>();
        foreach (var pl in mPlList1)
        {
            if (pl.isDead() == false)
            {
                ALIVE_PL_LIST data = new ALIVE_PL_LIST();
                data.Chr = pl;
                data.AtkIndex = 0;
                PlList.Add(data);
            }
        }

        List<ALIVE_EM_LIST> EmList = new List<ALIVE_EM_LIST>();
        foreach (var em in mEmList)
        {
            if (em.isDead() == false)
            {
                ALIVE_EM_LIST data = new ALIVE_EM_LIST();
                data.Chr = em;
                data.AtkCount = em.Status.AtkCount;
                data.AtkCountMax = em.Status.AtkCountMax;
                EmList.Add(data);
            }
        }

        // The order starts from the controlled player's slot among the living players. It falls
        // back to slot 0 when that player is dead or absent.
        int CurrentIndex = 0;
        for(int i = 0; i < PlList.Count; i++)
        {
            if (PlList[i].Chr == null){
                continue;
            }
            if (mPlChr1_Ctrl == PlList[i].Chr)
            {
                CurrentIndex = i;
                break;
            }
        }

        CreateAttackOrderList(PlList, EmList, CurrentIndex);

    }
    
    public void ChangeHitSE()
    {
        string se = "se_Attack1";
        // mEnemyDamageCount picks the hit sound: 0 uses se_Attack1 and 1 to 9 use combo 02 to 10.
        // Any higher or negative value uses combo 10.
        switch (mEnemyDamageCount)
        {
            case 0:
                se = "se_Attack1";
                break;
            case 1:
                se = "se_Attack_combo_02";
                break;
            case 2:
                se = "se_Attack_combo_03";
                break;
            case 3:
                se = "se_Attack_combo_04";
                break;
            case 4:
                se = "se_Attack_combo_05";
                break;
            case 5:
                se = "se_Attack_combo_06";
                break;
            case 6:
                se = "se_Attack_combo_07";
                break;
            case 7:
                se = "se_Attack_combo_08";
                break;
            case 8:
                se = "se_Attack_combo_09";
                break;
            case 9:
                se = "se_Attack_combo_10";
                break;
            default:
                se = "se_Attack_combo_10";
                break;
        }

        SystemBase<AudioManager2>.Instance.ReqSE(se);
    }
    
    //######################################################
    /// <summary>
    /// 攻撃順リストの作成
    /// </summary>
    private void CreateAttackOrderList(List<ALIVE_PL_LIST> PlList, List<ALIVE_EM_LIST> EmList, int CurrentIndex)
    {
        // Each round walks the enemies. An enemy whose counter is 0 is added and reset to its max,
        // and every enemy visited then loses one. One player is added after the enemies, cycling
        // from CurrentIndex. Example with one enemy at count 1, max 2, and two players from slot
        // 0: the list becomes P0, then E P1, then P0, then E P1, and the next round stops at six
        // entries.
        mAttackOrderList.Clear();
        for (int count = 0; count < OrderMaxCount; count++)
        {
            if (mAttackOrderList.Count >= OrderMaxCount)
                break;
            
            for (int i = 0; i < EmList.Count; i++)
            {
                if (EmList[i].AtkCount == 0)
                {
                    mAttackOrderList.Add(EmList[i].Chr);
                    EmList[i].AtkCount = EmList[i].AtkCountMax;
                    if (mAttackOrderList.Count >= OrderMaxCount)
                        break;
                }
                EmList[i].AtkCount -= 1;
            }

            if (PlList.Count > 0)
            {
                // The modulo wraps player slots. With three living players and CurrentIndex 2,
                // rounds 0, 1 and 2 pick slots 2, 0 and 1.
                int index = (CurrentIndex + count) % PlList.Count;
                mAttackOrderList.Add(PlList[index].Chr);
            }
        }
    }

    //######################################################
    /// <summary>
    /// ポーズの制御
    /// </summary>
    private void UpdatePause()
    {
        // Pause requests are one-shot flags consumed here. If both are set in the same call, off
        // wins because it is applied second.
        if (ReqPauseOn)
        {
            mPause = true;
            ReqPauseOn = false;
        }

        if (ReqPauseOff)
        {
            mPause = false;
            ReqPauseOff = false;
        }

        if (mPause)
        {
            // timeScale is rewritten from mPause on every call. A zero scale makes Time.deltaTime
            // zero, which freezes timers such as the get-wait step timer.
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// プレイヤーの矢印を消す
    /// </summary>
    public void AllCharMiniStatusArrowOff()
    {
        for (int index = 0; index < mPlList1.Count; index++)
        {
            AppCharacter chr = mPlList1[index];
            if (chr == null)
            {
                continue;
            }
            chr.SetMiniStatusArrowActive(false);
        }
        for (int index = 0; index < mEmList.Count; index++)
        {
            AppCharacter chr = mEmList[index];
            if (chr == null)
            {
                continue;
            }
            chr.SetMiniStatusArrowActive(false);
        }

    }

    /// <summary>
    /// ある条件を満たすとエフェクトを消す
    /// </summary>
    public void RemoveFinishEffect(GameObject[] objList, float time = 0.0f)
    {
        // These are the buff and debuff effects stripped from characters. Characters whose
        // GameObject name matches an object in objList keep theirs.
        string[] eftNames =	{"eff_cm_0300_00", "eff_cm_0301_00",	//ダメージ＋と－
						"eff_cm_0310_00", "eff_cm_0311_00",	//クリティカルダメージ＋と－
						"eff_cm_0320_00", "eff_cm_0321_00",	//会心ダメージ＋と－
						"eff_cm_0330_00", "eff_cm_0331_00",	//属性ダメージ＋と－
						"eff_cm_0340_00", "eff_cm_0341_00",	//防御力＋と－
						"eff_cm_0350_00", "eff_cm_0351_00",	//精神力＋と－
						"eff_cm_0360_00", "eff_cm_0361_00",	//命中率＋と－
						"eff_cm_0370_00", "eff_cm_0371_00"};//回避率＋と－
	    
        foreach (var pl in mPlList1)
        {
            bool passFlag = false;
            //消去したくないキャラ
            foreach(GameObject removeGo in objList)
            {
                // Matching is by GameObject name, so any other character sharing an excluded name
                // is skipped as well.
                if(pl.gameObject.name == removeGo.name)
                {
                    passFlag = true;
                    break;
                }
            }
            if (passFlag)
                continue;
            
            //削除
            foreach(string eft in eftNames){
                SystemBase<EffectControlSystem>.Instance.RemoveEft(pl.gameObject, eft, time);
            }
        }
        foreach (var em in mEmList)
        {
            bool passFlag = false;
            //消去したくないキャラ
            foreach(GameObject removeGo in objList)
            {
                if(em.gameObject.name == removeGo.name)
                {
                    passFlag = true;
                    break;
                }
            }
            if (passFlag)
                continue;
            
            //削除
            foreach(string eft in eftNames){
                SystemBase<EffectControlSystem>.Instance.RemoveEft(em.gameObject, eft, time);
            }
        }
    }
    
    public void ChangeStageNormal()
    {
    }
    
    public void ChangeStageDark()
    {
    }

    public void CreateStageWallEft()
    {
        GameObject stageBgs = GameObject.Find("Quest/Fieldbox/Bgbox");
        if (stageBgs == null)
        {
            return;
        }
        Transform stage = stageBgs.transform.Find("Stage");
        if (stage != null)
        {
            // Attaches eff_cm_8000_00 to the stage with the Infinite setting and turns off hit
            // slow on it. ClearStageWallEft removes the same effect by name.
            AppParticleController eft = SystemBase<EffectControlSystem>.Instance.CreateEft(stage.gameObject, "eff_cm_8000_00", "Infinite");
            if (eft != null)
            {
                eft.EnableHitSlow = false;
            }
        }
    }
    public void ClearStageWallEft()
    {
        GameObject stageBgs = GameObject.Find("Quest/Fieldbox/Bgbox");
        if (stageBgs == null)
        {
            return;
        }
        Transform stage = stageBgs.transform.Find("Stage");
        if (stage != null)
        {
            SystemBase<EffectControlSystem>.Instance.RemoveEft(
                                                                    stage.gameObject, "eff_cm_8000_00");
        }

    }

    public void setWallColorAnim()
    {
        // Runs only when the object at StageObjPath exists.
        GameObject posGo = GameObject.Find(StageObjPath);
        if (posGo != null) {
            GameObject[] List = GameObject.FindGameObjectsWithTag("Gimmick");
            foreach (GameObject Obj in List) {
                if (Obj.renderer != null) {
                    Obj.AddComponent<WallColorAnim>();
                }
            }
            List = GameObject.FindGameObjectsWithTag("Wall");
            foreach (GameObject Obj in List) {
                // Wall-tagged objects need a renderer and a name containing neither obj nor dmg.
                // Each call adds another WallColorAnim to every object that qualifies.
                if (Obj.renderer != null && Obj.name.Contains("obj")==false && Obj.name.Contains("dmg")==false) {
                    Obj.AddComponent<WallColorAnim>();
                }
            }
        }
    }

    public void ClearCharacterEftAll()
    {
        foreach (AppCharacter plChr1 in PlList1) {
            plChr1.ClearInfinityEftAll();
        }
        foreach (AppCharacter plChr2 in EmList) {
            plChr2.ClearInfinityEftAll();
        }
    }
    
    public void setCharacterEftApply()
    {
        //life ghoulのみのプレイヤーで、ボス戦開始時にリジェネが起動する場合にエフェクトが出ない（ケアレス）
        //起動タイミングを見直すと3Dウインドウが出るのでエフェクト表示対談策
        foreach (AppCharacter plChr1 in PlList1) {
			// Only living characters get SetEffectApply. Dead ones are passed over.
			if(plChr1.isDead()){
			}
			else{
	            plChr1.SetEffectApply();
			}
        }
        foreach (AppCharacter plChr2 in EmList) {
			if(plChr2.isDead()){
			}
			else{
	            plChr2.SetEffectApply();
			}
        }
    }
    
    public void setEffectOff()
    {
        foreach (AppCharacter plChr1 in PlList1) {
            plChr1.EffectOffSet();
        }
        foreach (AppCharacter plChr2 in EmList) {
            plChr2.EffectOffSet();
        }
    }
    
    public void CreateConfuseEft()
    {
    }
    
    public void ClearConfuseEft()
    {
    }


    public void ExecEndQuest()
    {

        // Sets bit 0, which the END get-wait step checks through ClearFTst to choose results over
        // the next block, then orders the CLEAR game step.
        ClearFOr(0x1 << 0);

        OrderGameStep = eGSTEP.CLEAR;
    }
    public void testExecEndQuest()
    {
        // Sets the same bit, but instead of ordering CLEAR it puts a quest result state in
        // BackGroundFrame.additive_state.
        ClearFOr(0x1 << 0);
        BackGroundFrame.additive_state = new LLState_QuestResult();
    }
    
    //######################################################
    /// <summary>
    /// キャラクタパラメータ同期
    /// </summary>
    private void SyncCurrentCharParam()
    {
        foreach (var pl in PlList1)
        {
            // Every player other than the controlled one is moved to the controlled player's
            // position and turned to its forward direction.
            if (pl == mPlChr1_Ctrl)
                continue;

            pl.transform.position = mPlChr1_Ctrl.transform.position;
            pl.SetFront(mPlChr1_Ctrl.transform.rotation * Vector3.forward);
        }
    }

    /// <summary>
    /// プレイヤーキャラの影表示のOn・Off
    /// </summary>
    /// <param name="isActive"></param>
    public void SetPlayerShadowActive(bool isActive)
    {
        for (int index = 0; index < mPlList1.Count; index++) {
            AppCharacter chr = mPlList1[index];
            if(chr == null){
                continue;
            }
            // Expects every non-null player to have a child named ShadowSample.
            chr.gameObject.transform.Find("ShadowSample").gameObject.SetActive(isActive);
        }
    }

    public void AllCharClearTrailEft()
    {
        for (int index = 0; index < mPlList1.Count; index++) {
            AppCharacter chr = mPlList1[index];
            if(chr == null){
                continue;
            }
            chr.ClearTrailEft();
        }
        for (int index = 0; index < mEmList.Count; index++) {
            AppCharacter chr = mEmList[index];
            if(chr == null){
                continue;
            }
            chr.ClearTrailEft();
        }
    }

    private void ClearRegeneFlag()
    {
        mIsRegene = false;
    }

}
