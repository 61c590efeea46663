/*
 * Drives the boss-entrance telop. Once four loads are counted, it caches and hides four child
 * panels, and outside callers then run it as a sequence. SetBossChr must come first, because
 * OnEnable, PlayBossAppear and checkQuestClearCondition read the stored character. SetupBossAppear
 * freezes the battle scene, PlayBossAppear fills the name, speech and cut-in art and starts the
 * demo camera, and checkQuestClearCondition fills the condition panel. EndBossAppear0, 1 and 2
 * then undo the freeze step by step. Play, PlayCondition and PlayWarning each show their panels
 * for a timed span through one shared coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppearBossControl : SystemBase<AppearBossControl>
{

    /// <summary>
    /// Boss set by SetBossChr; while it is null, OnEnable returns before filling any label.
    /// </summary>
    AppCharacter mChr = null;

    public GameObject mChildBack;
    public GameObject mChildNear;
    public GameObject mChildCond;
    public GameObject mChildWarning;


    /// <summary>
    /// Set once the setup in Update has run; after that, Update returns at once on every frame.
    /// </summary>
    bool isLoadOk = false;
    /// <summary>
    /// Raised by loadCount; Update does nothing until it reaches 4.
    /// </summary>
    int loadcounter = 0;

    /// <summary>
    /// Background tint for the clear-condition panel: white for most win conditions, and red only
    /// when the condition parses to ALL_KILL.
    /// </summary>
    public readonly Color32 ConditionColorNormal = new Color32(255,255,255,255);
    public readonly Color32 ConditionColorSpecial = new Color32(255,0,0,255);

    void Awake()
    {

    }

    public void Update()
    {
        // Setup waits for four loadCount calls, so every panel it looks up is expected to exist by
        // then.
        if (loadcounter < 4)
        {
            return;
        }

        if (isLoadOk)
            return;
        // Panels already assigned in the inspector are kept; only missing ones are looked up by
        // child name.
        if (mChildBack == null)
        {
            mChildBack = transform.FindChild("boss_back").gameObject;
            if (mChildBack == null)
                return;
        }
        if (mChildNear == null)
        {
            mChildNear = transform.FindChild("boss_near").gameObject;
            if (mChildNear == null)
                return;
        }
        if (mChildCond == null)
        {
            mChildCond = transform.FindChild("Boss_clear_condition").gameObject;
            if (mChildCond == null)
                return;
        }
        if (mChildWarning == null)
        {
            mChildWarning = transform.FindChild("Boss_warning").gameObject;
            if (mChildWarning == null)
                return;
        }
        // Binds the near panel's anchor to the front orthographic camera; if no anchor is found,
        // this step is skipped.
        UIAnchor anchor = this.mChildNear.GetComponentInChildren<UIAnchor>();

        if (anchor != null)
        {
            anchor.uiCamera = SystemBase<SceneCameraControl>.Instance.mOrthoCameraFront;
        }

        // All four panels start hidden; the Play methods show them later.
        mChildBack.SetActive(false);
        mChildNear.SetActive(false);
        mChildCond.SetActive(false);
        mChildWarning.SetActive(false);
        isLoadOk = true;
    }

    public void Setup()
    {


    }
    public void loadCount()
    {
        loadcounter++;
    }
    void OnEnable()
    {

        if (mChr == null)
            return;

        // Monster master data is keyed by the character's index ID as a string.
        Dictionary<string, MstMonster> MonsterList = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
        MstMonster MonsterData = MonsterList[mChr.mChrIndexID.ToString()];

        UILabel labelName = gameObject.transform.Find("Label_name").gameObject.GetComponent<UILabel>();
        labelName.text = string.Format("{0}", MonsterData.name);
        UILabel labelClub = gameObject.transform.Find("Label_club").gameObject.GetComponent<UILabel>();
        labelClub.text = string.Format("{0}", MonsterData.group);

        gameObject.SetActive(true);
    }



    public void SetBossChr(AppCharacter Chr)
    {
        mChr = Chr;
    }
    /// <summary>
    /// Freezes the field for the entrance: the scene camera goes off, the boss UI situation is
    /// disabled, gimmicks go off, player characters are hidden and every enemy is put in the demo
    /// stance. EndBossAppear1 and EndBossAppear2 reverse these steps.
    /// </summary>
    public void SetupBossAppear()
    {
        
        SceneCameraControl _sceneCameraControl = SystemBase<SceneCameraControl>.Instance;
        _sceneCameraControl.setCameraActive(false);

        BattleSystem battlesystem = SystemBase<BattleSystem>.Instance;
        battlesystem.SetUIEnable(BattleSystem.eSituation.eBossDrecting, false);
        battlesystem.setAllGimmickActive(false);

        foreach (AppCharacter chr in battlesystem.PlList1)
        {
            chr.gameObject.SetActive(false);
        }
        foreach (AppCharacter emchr in battlesystem.EmList)
        {
            emchr.animReq(AnimBase.eANIMNO.DEMO_KAMAE, 0.0f, false);
        }
    }
    /// <summary>
    /// Turns the scene camera on, fills the near panel from the boss's master data and starts the
    /// Boss_02 demo camera on obj. waitTime is whatever PlaySceneCamera returns, and the method
    /// itself always returns true. If the boss is missing from the master data, an error is logged
    /// and the labels and art keep their previous content, but the camera still plays.
    /// </summary>
    public bool PlayBossAppear(out float waitTime,GameObject obj)
    {
        SceneCameraControl _sceneCameraControl = SystemBase<SceneCameraControl>.Instance;
        _sceneCameraControl.setCameraActive(true);

        //名前
        Dictionary<string, MstMonster> MonsterList = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
        if (MonsterList.ContainsKey(mChr.mChrIndexID.ToString()))
        {
            MstMonster MonsterData = MonsterList[mChr.mChrIndexID.ToString()];

            UILabel labelName = mChildNear.transform.Find("name/Label_name").gameObject.GetComponent<UILabel>();
            labelName.text = string.Format("{0}", MonsterData.name);
            UILabel labelBelong = mChildNear.transform.Find("name/Label_belong").gameObject.GetComponent<UILabel>();
            labelBelong.text = mChr.mChrTitle;
            UILabel labelMessage = mChildNear.transform.Find("Label_speech/Label_speech1").gameObject.GetComponent<UILabel>();
            //set Boss Message
            if (labelMessage)
            {
                // Speech ID priority: first the character's own mBossAppearId, then the
                // BossMessage of the current wave's option data, then this default. For example,
                // with an empty mBossAppearId and no wave option data, the default key is used.
                string bmIndex = "Boss_msg_0000";

                if (!string.IsNullOrEmpty(mChr.mBossAppearId))
                {
                    bmIndex = mChr.mBossAppearId;
                }
                else
                {
                    //waveoption取得
                    WaveOptionData data;
                    QuestConfigParams qcnf = QuestConfigParams.getQuestConfig();
                    // The wave is looked up by the step loader's current index. A missing config,
                    // missing wave data or an empty message each keep the default choice.
                    if (qcnf && qcnf.getWaveOptionData(StepLoaderController.instance.dataclass.current, out data) && !string.IsNullOrEmpty(data.BossMessage))
                    {
                        bmIndex = data.BossMessage;
                    }
                }

                Dictionary<string, AppearBoss> AppearBossList = ILoadJsonUserDefault<AppearBoss>.GetInstance().GetAll();
                AppearBoss abossdata = AppearBossList[bmIndex];
                if (abossdata != null)
                {
                    labelMessage.text = abossdata.message;
                }
            }

            //アイコン設定
            var sprite0 = mChildBack.transform.Find("chara").gameObject.GetComponent<UISprite>();

            //cardidからcutinidに切り替え
            string atlasResouceFolder = MonsterData.card_id;
            // The folder first taken from card_id is replaced here. Both the folder and the atlas
            // name come from the monster index, which must parse as an integer.
            atlasResouceFolder = UtilityGame.GetCutinAsset(int.Parse(MonsterData.index));
            string atlasResouceName = UtilityGame.GetCutinAtlasResourceName(int.Parse(MonsterData.index));
            GameObject objAtlas = BattleResManager.Instance.GetLoadResource(atlasResouceFolder,atlasResouceName);
            if (objAtlas != null)
            {
                sprite0.atlas = objAtlas.GetComponent<UIAtlas>();
                // The cut-in atlas is expected to hold a sprite named skill_chara.
                sprite0.spriteName = "skill_chara";
            }
            else
            {
                Debug.LogError("GetLoadResource Error! not found {0} / {1} ", atlasResouceFolder, atlasResouceName); 

            }
        }
        else
        {
            Debug.LogError("PlayBossAppear ボスデータが存在しません！ idx={0}", mChr.mChrIndexID);
        }
        // The Boss_02 camera demo runs whether or not the boss data was found; its duration comes
        // back in waitTime.
        SceneCameraControl.DemoCamInfo demoinfo = SystemBase<SceneCameraControl>.Instance.PlaySceneCamera(DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Boss_02), out waitTime, obj, true,true);
        return true;
    }

    /// <summary>
    /// Fills the clear-condition panel from the boss's condition ID, then the boss skill line and
    /// its title, and plays the skill start sound; it always returns true. If the win condition ID
    /// does not parse, the background colour is left unchanged but the condition text is still set.
    /// </summary>
    public bool checkQuestClearCondition()
    {
        UILabel labelClear = mChildCond.transform.Find("clear_bg/Label").gameObject.GetComponent<UILabel>();
        if (labelClear)
        {
            ConditionList questCond = UtilityGame.getQuestCondition(mChr.mBossConditionId);
            if (questCond != null)
            {
                Define.eWinCondition id = Define.eWinCondition.INVALID;
                if(Utility.TryParse<Define.eWinCondition>(questCond.win_condition_id,out id))
                {
                    UISprite clearBg = mChildCond.transform.Find("clear_bg").gameObject.GetComponent<UISprite>();

                    if(id != Define.eWinCondition.ALL_KILL)
                    {
                        clearBg.color = ConditionColorNormal;
                    }
                    else
                    {
                        clearBg.color = ConditionColorSpecial;
                    }
                }

                labelClear.text = questCond.condition_text;
            }
        }


        UILabel labelBossSkill = mChildCond.transform.Find("clear_bg/boss_skill_bg/skill").gameObject.transform.GetComponent<UILabel>();
        if (labelBossSkill)
        {
            if (mChr != null)
            {
                // A boss with no leader skill shows the common boss_skill_none text.
                if( mChr.mLeaderSkill != null)
                {
                    labelBossSkill.text = mChr.mLeaderSkillText;
                }
                else
                {
                    labelBossSkill.text = MstDefinesGetter.GetCommon().param_name["boss_skill_none"];
                }
            }
            else
            {
                Debug.LogError("PlayBossAppear ボスデータが存在しません！");
            }
        }

        UILabel labelBossSkillTitle = mChildCond.transform.Find("clear_bg/boss_skill_bg/boss_condition").gameObject.transform.GetComponent<UILabel>();
        if (labelBossSkillTitle)
        {
            // In ghost mode, the title uses the rival wording instead of the boss wording.
            if (SystemBase<QuestManager>.Instance.isGhostMode)
            {
                labelBossSkillTitle.text = MstDefinesGetter.GetCommon().param_name["rival_skill_title"];
            }
            else
            {
                labelBossSkillTitle.text = MstDefinesGetter.GetCommon().param_name["boss_skill_title"];
            }
        }
        SystemBase<AudioManager2>.Instance.ReqSE("se_SkillStart", null);

        return true;
    }

    //1シーン終了
    public void EndBossAppear0()
    {
        // Ends the first scene by hiding only the near panel; the back panel is left to its own
        // timed hide.
        mChildNear.SetActive(false);
    }
    //2シーン終了
    public void EndBossAppear1()
    {
        // Second scene end: enemies go from the demo stance back to the normal stance, players
        // reappear in stance, gimmicks return and the scene camera is turned off. Together these
        // undo SetupBossAppear and the camera switch in PlayBossAppear.
        foreach (AppCharacter emchr in SystemBase<BattleSystem>.Instance.EmList)
        {
            emchr.animReq(AnimBase.eANIMNO.KAMAE,0.0f,false);
        }

        foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlList1)
        {
            chr.gameObject.SetActive(true);    // キャラ表示
            chr.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, true);    // 構えさせる
        }

        SystemBase<BattleSystem>.Instance.setAllGimmickActive(true);

        SceneCameraControl _sceneCameraControl = SystemBase<SceneCameraControl>.Instance;
        _sceneCameraControl.setCameraActive(false);
    }
    //全シーン終了
    public void EndBossAppear2()
    {
        BattleSystem battlesystem = SystemBase<BattleSystem>.Instance;
        // Last step: the boss UI situation is enabled again, but the battle buttons stay inactive.
        battlesystem.SetUIEnable(BattleSystem.eSituation.eBossDrecting, true);
        battlesystem.setBattleButtonActive(false);
    }

    //------------------------------
    public void Play()
    {
        // The back and near panels run the same timing, read from the Telop_AppearBoss setting.
        StartCoroutine(CommonAnimation(mChildBack, new AttackMenusetting_Getter(string.Format("Telop_AppearBoss"))));
        StartCoroutine(CommonAnimation(mChildNear, new AttackMenusetting_Getter(string.Format("Telop_AppearBoss"))));
    }

    public void Stop()
    {
        // Hiding a panel during its coroutine's first wait makes that coroutine end at its next
        // active check without firing the out trigger.
        mChildBack.SetActive(false);
        mChildNear.SetActive(false);
    }
    //------------------------------
    public void PlayCondition()
    {
        StartCoroutine(CommonAnimation(mChildCond, new AttackMenusetting_Getter(string.Format("Telop_ClearCondition"))));
    }

    public void StopCondition()
    {
        mChildCond.SetActive(false);
    }
    //------------------------------

    public void PlayWarning()
    {
        StartCoroutine(CommonAnimation(mChildWarning, new AttackMenusetting_Getter(string.Format("Telop_BossWarning"))));

    }

    public void ReqOutAnimWarning()
    {
        // Hides the warning at once, without an out animation.
        if (mChildWarning.activeSelf)
        {
            mChildWarning.SetActive(false);
        }
    }

    //------------------------------

    private IEnumerator CommonAnimation(GameObject t, AttackMenusetting_Getter setting, string info = null)
    {
        // Shows t for tween_movetime seconds, fires the Animator's out trigger and queues a
        // deactivation with a 0.1 delay value, then forces t hidden after tween_start_waittime
        // more. For example, a movetime of 1.0 and a start_waittime of 0.5 fire out at about 1.0 s
        // and hide t by about 1.5 s. If the panel is destroyed or hidden during the first wait,
        // the coroutine ends with no trigger.
        if (t == null) { yield break; }
        t.SetActive(true);

        yield return new WaitForSeconds(setting.tween_movetime);
        if (t == null) { yield break; }
        if (!t.activeSelf) { yield break; }

        Animator anim = t.GetComponent<Animator>();
        if (anim)
        {
            anim.SetTrigger("out");

            // The queued lambda checks t again, since the panel may be destroyed before the queue
            // runs it.
            Action f = () => { if (t) { t.SetActive(false); } };
            //引数付きのやり方がわからんので、ラムダでダミーのディレイ付いててやっつける
            QueboxCollection.Que.Add(new QueEntity_Default(f), 0.1f, true);
        }
        yield return new WaitForSeconds(setting.tween_start_waittime);
        if (t == null) { yield break; }
        // Hides t even when it has no Animator or the queued hide has not run yet.
        t.SetActive(false);
    }

}
