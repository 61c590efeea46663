/*
 * Holds the current quest's session state and decides how the quest ends and which battle music
 * plays. The game mode and the map, part and quest ids come from mQuestCheckTelegram.
 * ReloadWinCondition reads the quest condition into mWinCondition, a turn limit and a target
 * character. isQuestWin, isQuestLose and isQuestOver evaluate these against BattleSystem on every
 * call. setQuestResultInfo builds the result telegram that QuestFinalize passes on, so it must run
 * first, while playQuestBgm picks a track by priority and remembers what it started.
 */
using System;
using System.Linq;
using UnityEngine;

public class QuestManager : SystemBase<QuestManager> {
    /// <summary>Game modes as the skills compare them with mGameMode.</summary>
    public static class eGameMode { public const Define.eGameMode StoryQuest = Define.eGameMode.Normal; }
    public string ContinueID = string.Empty;
    public Define.eBattleResult battleResult = Define.eBattleResult.INVALID;
    public Define.eBattleProgress battleProgress = Define.eBattleProgress.INVALID;
    public QuestCheckTelegram mQuestCheckTelegram;
    public bool isBreakQuest;
    private bool mIsPlayBattle;
    public int lastBossHitpoint;
    public int QuestInstanceID;
    public int stage_local_number;
    public int stage_sub_number;
    public int stage_number;
    public int categ_number;
    private string mTargetChrID = string.Empty;
    private QuestResultTelegram QuestResultTelegramObject;
    /// <summary>
    /// Set by ReloadWinCondition and read by the win, lose, continue and turn-limit checks.
    /// </summary>
    private Define.eWinCondition mWinCondition;
    /// <summary>
    /// Turn limit for the timed conditions; it is 0 when the condition has no limit or when
    /// win_value1 fails to parse.
    /// </summary>
    private int mTurnNum;
    private bool isContinue;
    /// <summary>
    /// Track started by playQuestBgm, compared so the same track is not replayed; stopQuestBgm
    /// clears it.
    /// </summary>
    private string nowPlayBgmName = string.Empty;
    /// <summary>
    /// Override track: when non-empty, playQuestBgm plays it ahead of every other choice until
    /// resetReserbBgm clears it.
    /// </summary>
    public string reserbBgmName = string.Empty;

    /// <summary>
    /// Every mode check reads from mQuestCheckTelegram, so it must be set before any of them is
    /// used.
    /// </summary>
    public Define.eGameMode mGameMode { get { return mQuestCheckTelegram.gamemode; } }
    /// <summary>
    /// Friend battles count as ghost mode here, which also keeps the boss track from playing in
    /// them.
    /// </summary>
    public bool isGhostMode {
        get {
            return mGameMode == Define.eGameMode.Pvp23Ghost
                || mGameMode == Define.eGameMode.Pvp24Ghost
                || mGameMode == Define.eGameMode.FriendBattle;
        }
    }
    public bool isPvpBoss {
        get {
            return mGameMode == Define.eGameMode.Pvp23Boss
                || mGameMode == Define.eGameMode.Pvp24Boss;
        }
    }
    public bool is23PvpMode
    {
        get
        {
            return mGameMode == Define.eGameMode.Pvp23Ghost || mGameMode == Define.eGameMode.Pvp23Boss;
        }
    }
    public bool is24PvpMode
    {
        get
        {
            return mGameMode == Define.eGameMode.Pvp24Ghost || mGameMode == Define.eGameMode.Pvp24Boss;
        }
    }
    public PvpEvaluationParameter PlayerEvalutionParam { get {
            return PlayersettingGetter.EvaluationParameter;
        } }
    public int PvpBattleCount { get; set; }
    public DisplayInfo pvpDisplayInfo { get; set;}
    public bool IsPlayBattle {
        get { return mIsPlayBattle; }
        set { mIsPlayBattle = value; }
    }
    public bool isContinueEnable { get { return isContinue; } }
    public Define.eWinCondition getWinCondition { get { return mWinCondition; } }
    public int getLimitTurnNum { get { return mTurnNum; } }

    /// <summary>
    /// True only for category 1, stage 99, sub stage 1.
    /// </summary>
    public bool IsFirstTutorialStage() {
        if(this.categ_number == 1 && this.stage_number == 99 && this.stage_sub_number == 1) {
            return true;
        }
        return false;
    }

    private void Start() {
    }
    private void Update() {
    }
    /// <summary>
    /// Returns entry "0" of the dummy end-result table for the current mode, and both Pvp24 modes
    /// share one table. A mode with no branch here, such as Normal, gives null.
    /// </summary>
    public QuestEndResult getQuestResult() {
        QuestEndResult rv = null;
        if(this.mGameMode == Define.eGameMode.QUEST) {
            var list = JsonData_QuestEndDummy.GetAll();
            rv = list["0"];
        } else if(this.mGameMode == Define.eGameMode.Pvp23Ghost) {
            var list = JsonData_PvpQuestEndDummy.GetAll();
            rv = list["0"];
        } else if(this.mGameMode == Define.eGameMode.Pvp23Boss) {
            var list = JsonData_PvpBossQuestEndDummy.GetAll();
            rv = list["0"];
        } else if(this.mGameMode == Define.eGameMode.FriendBattle) {
            var list = JsonData_FriendBattleEndDummy.GetAll();
            rv = list["0"];
        } else if(this.is24PvpMode) {
            var list = JsonData_Pvp24QuestEndDummy.GetAll();
            rv = list["0"];
        }
        return rv;
    }


    /// <summary>
    /// Copies the quest's ids, rewards and matching data into a fresh result telegram and records
    /// its instance id. The stage fields of this class are left unchanged, and the method returns
    /// true.
    /// </summary>
    public bool setQuestResultInfo(Quest questdata) {
        QuestInstanceID = questdata.QuestInstanceID;
        QuestResultTelegramObject = new QuestResultTelegram();
        QuestResultTelegramObject.stage_sub_number = questdata.stage_sub_number;
        QuestResultTelegramObject.stage_number = questdata.stage_number;
        QuestResultTelegramObject.categ_number = questdata.categ_number;
        QuestResultTelegramObject.treasureBoxList = questdata.treasureBoxList;
        QuestResultTelegramObject.ChallengeQuestData = questdata.ChallengeQuestData;
        QuestResultTelegramObject.matchingflg = questdata.matchingflg;
        QuestResultTelegramObject.vsid = questdata.vsid;
        QuestResultTelegramObject.host = questdata.host;
        QuestResultTelegramObject.roomid = questdata.roomid;
        QuestResultTelegramObject.MatchingId = questdata.MatchingId;
        QuestResultTelegramObject.wsClient = questdata.wsClient;
        QuestResultTelegramObject.gamemode = questdata.gameMode;


        return true;
    }

    
    public void QuestFinalize() {
        // Passes the telegram built by setQuestResultInfo to a quest-check state queued through
        // BackGroundFrame.additive_state; without that earlier call, the state receives null.
        ILLState nextState = new LLState_QuestCheck(QuestResultTelegramObject);
        BackGroundFrame.additive_state = nextState;
    }


    /// <summary>
    /// クエスト終了時のセーブ
    /// </summary>
    public void QuestEndSave() {
        // Saves a break record marked END with IsPlayBattle false, keyed by the telegram's map,
        // part and quest ids.
        BreakParamSaveData bs = new BreakParamSaveData();
        bs.version = QuestSaveUtil.current_version;
        bs.IsPlayBattle = false;
        bs.BattleProgress = (int) SaveDataUtil.eBattleProgressMode.END;
        bs.mapId = this.mQuestCheckTelegram.mapid;
        bs.partId = this.mQuestCheckTelegram.partid;
        bs.questId = mQuestCheckTelegram.questid;

        SaveGame game = LocationDefault<BackGroundFrame>.getSaveInstance();
        game.Store<BreakParamSaveData>(bs);

        // バトルチュートリアルのフラグセット
        if (mQuestCheckTelegram.mapid == Define.Tutorial_mapId && mQuestCheckTelegram.partid == Define.Tutorial_partId) {
            Account.instance.isTutorialQuestPlayed = true;
        }
    }

    /// <summary>
    /// クエスト勝利条件と引数の再読み込み
    /// </summary>
    public void ReloadWinCondition()
    {
        ConditionList cond = UtilityGame.getQuestCondition(string.Empty);
        // When no condition is returned, the win condition, turn limit, target and continue flag
        // keep their earlier values.
        if (cond != null)
        {
            if (Utility.TryParse(cond.win_condition_id, out mWinCondition) == true)
            {
                // win_value1 holds the turn count for ALL_KILL_INTIME and TIMEOVER but the target
                // id for TARGET_KILL; TARGET_KILL_INTIME uses value1 for turns and value2 for the
                // target. Example: TIMEOVER with win_value1 "10" gives mTurnNum 10, and an
                // unparsable value gives 0.
                switch (mWinCondition)
                {
                    default:
                        this.mTurnNum = 0;
                        this.mTargetChrID = string.Empty;
                        break;
                    case Define.eWinCondition.ALL_KILL_INTIME:
                    case Define.eWinCondition.TIMEOVER:
                        this.mTargetChrID = string.Empty;
                        int.TryParse(cond.win_value1, out this.mTurnNum);
                        break;
                    case Define.eWinCondition.TARGET_KILL:
                        this.mTargetChrID = cond.win_value1;
                        this.mTurnNum = 0;
                        break;
                    case Define.eWinCondition.TARGET_KILL_INTIME:
                        int.TryParse(cond.win_value1, out this.mTurnNum);
                        this.mTargetChrID = cond.win_value2;
                        break;
                }
            }

            this.isContinue = cond.isContinue;
        }

        // These modes never allow continue; this overrides the quest condition and applies even
        // when no condition was found.
        if(this.is24PvpMode || this.mGameMode == Define.eGameMode.FriendBattle) {
            this.isContinue = false;
        }
    }

    /// <summary>
    /// ウェーブコンティニュー処理
    /// </summary>
    public void ContinueWinCondition() {
        // For the two timed kill conditions, a continue restarts the turn count at 1 and counts
        // the continue, giving the full limit again; other conditions are left unchanged.
        switch(mWinCondition) {
            case Define.eWinCondition.ALL_KILL_INTIME:
            case Define.eWinCondition.TARGET_KILL_INTIME:
                SystemBase<BattleSystem>.Instance.WaveBattleCondTurn = 1;
                SystemBase<BattleSystem>.Instance.WaveContinueNum++;
                break;
        }
    }

    public bool isQuestWin() {
        switch(mWinCondition) {
            default:
            case Define.eWinCondition.ALL_KILL:
            case Define.eWinCondition.ALL_KILL_INTIME:
                break;
            case Define.eWinCondition.TARGET_KILL:
            case Define.eWinCondition.TARGET_KILL_INTIME:
                // The first enemy matching the target id decides: the quest is won when it is dead
                // and not yet won otherwise. With no match, the check falls through to all enemies
                // dead.
                foreach(AppCharacter chr in SystemBase<BattleSystem>.Instance.EmList) {
                    if(
                        UtilityGame.IsCheckChrMustIDFromParts(chr.mChrIndexID.ToString(), this.mTargetChrID)) {
                        return chr.isDead();
                    }
                }
                break;
            case Define.eWinCondition.TIMEOVER:
                {
                    // Surviving past the limit wins: with mTurnNum 10, turn 11 is a win.
                    if(SystemBase<BattleSystem>.Instance.WaveBattleCondTurn > this.mTurnNum) {
                        return true;
                    }
                }
                break;
        }

        // The default, all-kill and unmet time-over cases win when every enemy is dead.
        return SystemBase<BattleSystem>.Instance.IsAllEnemyDead();
    }
    public bool isQuestLose() {
        switch(mWinCondition) {
            default:
            case Define.eWinCondition.ALL_KILL:
            case Define.eWinCondition.TARGET_KILL:
            case Define.eWinCondition.TIMEOVER:
                break;
            case Define.eWinCondition.ALL_KILL_INTIME:
            case Define.eWinCondition.TARGET_KILL_INTIME:
                {
                    // For timed kill conditions, passing the turn limit loses: with mTurnNum 10,
                    // turn 11 is a loss.
                    if(SystemBase<BattleSystem>.Instance.WaveBattleCondTurn > this.mTurnNum) {
                        return true;
                    }
                }
                break;
        }

        // Every other case loses only when all players are dead.
        return SystemBase<BattleSystem>.Instance.IsAllPlayerDead();
    }

    public bool isQuestOver() {
        // Either outcome ends the quest, and this does not say which, so callers ask isQuestWin
        // and isQuestLose separately.
        if(isQuestWin()) {
            return true;
        }
        if(isQuestLose()) {
            return true;
        }
        return false;
    }
    public bool IsDispTurnLimit() {
        // True for the three conditions that carry a turn limit, so the limit is shown only when
        // mTurnNum applies.
        switch(SystemBase<QuestManager>.Instance.getWinCondition) {
            case Define.eWinCondition.ALL_KILL_INTIME:
            case Define.eWinCondition.TARGET_KILL_INTIME:
            case Define.eWinCondition.TIMEOVER:
                return true;
        }
        return false;
    }

    public void resetReserbBgm() {
        this.reserbBgmName = string.Empty;
    }
    public void stopQuestBgm( float fadetime = 0.0f ) {
        // Clearing the name lets the next playQuestBgm call start even the same track again.
        this.nowPlayBgmName = string.Empty;
        SystemBase<AudioManager2>.Instance.StopBGM(fadetime);
    }
    public void playQuestBgm() {
        Action<string> playBgmAction = (bgmname) => {
            // Skipping the track already playing keeps repeated calls from restarting the music.
            if(bgmname.Equals(this.nowPlayBgmName)) {
                return;
            }
            // ループ
            SystemBase<AudioManager2>.Instance.ReqBGM(string.Format("{0}_loop", bgmname), true, string.Format("{0}_into", bgmname), null);
            this.nowPlayBgmName = bgmname;
        };
        
        // 上書き再生依頼がある場合はそれを再生して抜ける
        if(!string.IsNullOrEmpty(this.reserbBgmName)) {
            playBgmAction(this.reserbBgmName);
            return;
        }

        // 再生する曲が決まってなければStageControllerから取得する
        if(StageController.Instance != null) {
            // A stage tag whose wave equals the current step index picks the track for that wave.
            var reqrv = StageController.Instance.mTagChangeBgmList.FirstOrDefault((tag) => {
                return tag.wave == StepLoaderController.instance.dataclass.current;
            });
            if(reqrv != null) {
                playBgmAction(reqrv.BgmName);
                return;
            }
        }
        
        // ボス出現したらボス用BGM
        if(BattleSystem.Instance.BossChr != null && !this.isGhostMode) {
            playBgmAction("bgm_Battle1_NEW");
        } else {
            // 対人戦
            if(this.mGameMode != Define.eGameMode.QUEST) {
                playBgmAction("bgm_Battle1_PVP");
            } else {		
                // --- 通常戦闘曲 ---
                playBgmAction("bgm_Battle_normal");
            }
        }
    }
}
