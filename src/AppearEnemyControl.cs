/*
 * Drives the enemy-entrance telop. After two loads are counted, it caches two panels and six entry
 * slots, then shows the boss's name and cut-in plus an icon slot for each other enemy.
 * SetupEnemyAppear hides the players, freezes the field and records each enemy's position and
 * rotation. PlayEnemyAppear moves enemies to staged poses from scene parameters and starts the
 * Start_02 demo camera. EndEnemyAppear1 puts the enemies back by name, and EndEnemyAppear2
 * restores the UI. PlayBossTimeTelopAppear refills the slots without moving anyone or starting a
 * camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class AppearEnemyControl : SystemBase<AppearEnemyControl>
{
    public GameObject mChildBack;
    public GameObject mChildNear;

    bool isLoadOk = false;
    /// <summary>
    /// Raised by the two attach handlers and by loadCount; Update starts its setup at 2.
    /// </summary>
    int loadcounter = 0;

    /// <summary>
    /// Pose of one enemy, saved before staging and matched back to it by GameObject name.
    /// </summary>
    private class locationInfo
    {
        public string name;
        public Vector3 position;
        public Vector3 rotation;
    }

    /// <summary>
    /// Six icon slots for non-boss enemies, filled in Update from the grid children entyr_base_01
    /// to entyr_base_06.
    /// </summary>
    private UISprite[] mEntryBase = new UISprite[6];

    /// <summary>
    /// Filled by SetupEnemyAppear and read by EndEnemyAppear1.
    /// </summary>
    private List<locationInfo> mCharacterList = new List<locationInfo>();

    void Awake()
    {

    }

    public void Update()
    {
        // Setup needs two counted loads, for example one from each prefab attach message.
        if (loadcounter < 2)
        {
            return;
        }

        if (isLoadOk)
            return;
        if (mChildBack == null)
        {
            mChildBack = transform.FindChild("enemy_back").gameObject;
            if (mChildBack == null)
                return;
        }

        if (mChildNear == null)
        {
            mChildNear = transform.FindChild("enemy_near").gameObject;
            if (mChildNear == null)
                return;
        }
        UIGrid uigrid = this.mChildNear.GetComponentInChildren<UIGrid>();
        // Slot names use two digits: i = 0 gives entyr_base_01 and i = 5 gives entyr_base_06. Each
        // slot starts hidden.
        for (int i = 0; i < 6; i++)
        {
            mEntryBase[i] = uigrid.transform.FindChild(string.Format("entyr_base_{0:00}", i + 1)).GetComponent<UISprite>();
            mEntryBase[i].gameObject.SetActive(false);
        }


        UIAnchor anchor = this.mChildNear.GetComponentInChildren<UIAnchor>();

        if (anchor != null)
        {
            anchor.uiCamera = SystemBase<SceneCameraControl>.Instance.mOrthoCameraFront;
        }
        mChildBack.SetActive(false);
        mChildNear.SetActive(false);
        isLoadOk = true;
    }

    /// <summary>
    /// Each attach message adds one to the load count.
    /// </summary>
    private void Attach_BackPrefab(VALVORIASendMessageTelegram arg)
    {
        loadcounter++;

    }
    private void Attach_FrontPrefab(VALVORIASendMessageTelegram arg)
    {
        loadcounter++;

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
        
        gameObject.SetActive(true);
    }



    /// <summary>
    /// Freezes the field as the boss entrance does, and saves every enemy's world position and
    /// Euler angles before setting the demo stance. This lets EndEnemyAppear1 undo the staging done
    /// by PlayEnemyAppear. The list is cleared first, so entries from an earlier call are dropped.
    /// </summary>
    public void SetupEnemyAppear()
    {
        SceneCameraControl _sceneCameraControl = SystemBase<SceneCameraControl>.Instance;
        _sceneCameraControl.setCameraActive(false);

        BattleSystem battlesystem = SystemBase<BattleSystem>.Instance;
        battlesystem.SetUIEnable(BattleSystem.eSituation.eBossDrecting, false);
        battlesystem.setAllGimmickActive(false);

        //キャラクターの位置を保管しておく
        mCharacterList.Clear();
        foreach (AppCharacter chr in battlesystem.PlList1)
        {
            chr.gameObject.SetActive(false);
        }
        foreach (AppCharacter emchr in battlesystem.EmList)
        {
            locationInfo _location = new locationInfo();
            _location.name = emchr.name;
            _location.position = emchr.gameObject.transform.position;
            _location.rotation = emchr.gameObject.transform.eulerAngles;
            mCharacterList.Add(_location);
            emchr.animReq(AnimBase.eANIMNO.DEMO_KAMAE, 0.0f, false);
        }
    }

    /// <summary>
    /// Walks six enemy positions. Position 0 is treated as the boss and fills the near panel's name
    /// plate and the back panel's cut-in; positions 1 to 5 fill entry slots. Each present enemy is
    /// moved to the pose in scene parameter AppearEnemy_01 to AppearEnemy_06. waitTime is always 0
    /// on return, whatever the camera reports, and the method always returns true.
    /// </summary>
    public bool PlayEnemyAppear(out float waitTime,GameObject obj)
    {
        SceneCameraControl _sceneCameraControl = SystemBase<SceneCameraControl>.Instance;
        _sceneCameraControl.setCameraActive(true);

        //名前
        Dictionary<string, SceneParameter> Sceneparamlist = ISettingGetter<LitJson.JsonData, SceneParameter>.GetAll();
        List<AppCharacter> lst = SystemBase<BattleSystem>.Instance.EmList;
        // j is the next entry slot. It advances for every non-boss position, present or empty, but
        // not for the boss. For example, with three enemies: the boss is at 0, enemies 1 and 2
        // fill slots 0 and 1, positions 3 to 5 hide slots 2 to 4, and slot 5 keeps the state
        // Update left.
        int j = 0;
        for (int i = 0; i < 6; i++)
        {
            if (i < lst.Count && lst[i] != null)    // 敵がいる
            {
                if (i == 0)
                {   //ボス
                    GameObject bossNameObj = null;
                    //両方nameではじめっているので、これで分ける
                    foreach (UISprite child in mChildNear.GetComponentsInChildren<UISprite>(true))
                    {
                        // The first sprite under the near panel, inactive ones included, whose
                        // name contains "name" is taken as the boss name plate.
                        if (child.name.Contains("name"))
                        {
                            bossNameObj = child.gameObject;
                            break;
                        }
                    }
                    // Without a name plate, the loop ends here, so no other enemy is shown or
                    // moved.
                    if (bossNameObj == null) break;
                    bossNameObj.SetActive(true);

                    //cardidからcutinidに切り替え２
                    string atlasResouceFolder = UtilityGame.GetCutinAsset(lst[i].mChrIndexID);
                    // The cut-in folder and atlas name come from the character index; the sprite
                    // inside is named ADV.
                    string atlasResouceName = UtilityGame.GetCutinAtlasResourceName(lst[i].mChrIndexID);

                    GameObject objAtlas = BattleResManager.Instance.GetLoadResource(atlasResouceFolder,atlasResouceName);
                    UISprite sprite0 = mChildBack.transform.Find("chara").gameObject.GetComponent<UISprite>();

                    if (objAtlas != null)
                    {
                        sprite0.atlas = objAtlas.GetComponent<UIAtlas>();
                        sprite0.spriteName = "ADV";
                    }
                    else
                    {
                        Debug.LogError("GetLoadResource Error! not found {0} / {1} ", atlasResouceFolder, atlasResouceName);
                    }

                    UILabel[] mlabel = bossNameObj.transform.GetComponentsInChildren<UILabel>(true);
                    // The plate's first label, inactive ones included, takes the boss name.
                    UILabel labelName = mlabel[0];
                    labelName.text = lst[i].mChrName;
                }
                else
                {   //雑魚
                    mEntryBase[j].gameObject.SetActive(true);
                    // Ghoul enemies get the ghoul frame; every other race gets the investigator
                    // frame.
                    if (lst[i].RaceType == ChrDefine.eRace.GHOUL)
                    {
                        mEntryBase[j].spriteName = "entry_ghoul";
                    }
                    else
                    {
                        mEntryBase[j].spriteName = "entry_investigator";
                    }
                    UISprite sprite = mEntryBase[j].transform.Find("chara").gameObject.GetComponent<UISprite>();
                    UILabel label = mEntryBase[j].transform.Find("chara_Label").gameObject.GetComponent<UILabel>();

                    // The icon type names both the atlas inside the small battle icon asset and
                    // the sprite in it.
                    string icon_type = lst[i].mIconType;
                    GameObject objSprite = BattleResManager.Instance.GetLoadResource(LoaderSetting.battleicon_small_asset, icon_type);
                    if (objSprite != null)
                    {
                        sprite.atlas = objSprite.GetComponent<UIAtlas>();
                        sprite.spriteName = icon_type;
                    }
                    else
                    {
                        Debug.LogError("GetLoadResource Error! not found {0} / {1} ", LoaderSetting.battleicon_small_asset, icon_type);
                    }
                    label.text = lst[i].mChrShortName;
                    j++;
                }

                //位置調整
                string posid = string.Format("AppearEnemy_0{0}", i + 1);
                // The pose key uses i + 1, so position 0 reads AppearEnemy_01.
                SceneParameter paramdata = Sceneparamlist[posid];
                if (paramdata != null)
                {
                    Vector3 position = new Vector3(paramdata.positionX, paramdata.positionY, paramdata.positionZ);
                    Vector3 rotation = new Vector3(paramdata.rotationX, paramdata.rotationY, paramdata.rotationZ);
                    lst[i].transform.position = position;
                    lst[i].transform.eulerAngles = rotation;
                }
            }
            else
            {
                // An empty position hides its slot and still advances j. When position 0 holds the
                // boss, non-boss position i therefore always maps to slot i - 1.
                mEntryBase[j].gameObject.SetActive(false);
                j++;
            }
        }
        SceneCameraControl.DemoCamInfo demoinfo = SystemBase<SceneCameraControl>.Instance.
                    PlaySceneCamera(DemoCamera.GetDemoCamName(DemoCamera.eBDemoID.Start_02), out waitTime, obj, false, true);
        // Overwrites the camera's duration, so the caller always waits 0.
        waitTime = 0.0f;
        return true;
    }

    /// <summary>
    /// Refills the entry slots for a mid-battle telop. Here the boss is whichever enemy is flagged
    /// IsMainBoss, at any position, and only outside ghost mode; its name plate is hidden rather
    /// than filled. In ghost mode, the main boss gets an entry slot like any other enemy. Nothing
    /// is moved and no camera starts; waitTime is 0 and the result is always true.
    /// </summary>
    public bool PlayBossTimeTelopAppear(out float waitTime)
    {
        List<AppCharacter> lst = SystemBase<BattleSystem>.Instance.EmList;
        int j = 0;
        for (int i = 0; i < 6; i++)
        {
            if (i < lst.Count && lst[i] != null)    // 敵がいる
            {
                if (lst[i].IsMainBoss
                    && (!Quest.getInstance().isGhostMode)
                   ) 
                {   //ボスかつ通常クエストで
                    GameObject bossNameObj = null;
                    //両方nameではじめっているので、これで分ける
                    foreach (UISprite child in mChildNear.GetComponentsInChildren<UISprite>(true))
                    {
                        if (child.name.Contains("name"))
                        {
                            bossNameObj = child.gameObject;
                            break;
                        }
                    }
                    // A missing name plate ends the loop, leaving later slots unchanged.
                    if (bossNameObj == null) break;
                    bossNameObj.SetActive(false);
                }
                else
                {   //雑魚
                    // Every non-boss enemy takes the next slot in list order; empty positions also
                    // hide a slot and advance j.
                    mEntryBase[j].gameObject.SetActive(true);
                    if (lst[i].RaceType == ChrDefine.eRace.GHOUL)
                    {
                        mEntryBase[j].spriteName = "entry_ghoul";
                    }
                    else
                    {
                        mEntryBase[j].spriteName = "entry_investigator";
                    }
                    UISprite sprite = mEntryBase[j].transform.Find("chara").gameObject.GetComponent<UISprite>();
                    UILabel label = mEntryBase[j].transform.Find("chara_Label").gameObject.GetComponent<UILabel>();

                    string icon_type = lst[i].mIconType;
                    GameObject objSprite = BattleResManager.Instance.GetLoadResource(LoaderSetting.battleicon_small_asset, icon_type);
                    if (objSprite != null)
                    {
                        sprite.atlas = objSprite.GetComponent<UIAtlas>();
                        sprite.spriteName = icon_type;
                    }
                    else
                    {
                        Debug.LogError("GetLoadResource Error! not found {0} / {1} ", LoaderSetting.battleicon_small_asset, icon_type);
                    }
                    label.text = lst[i].mChrShortName;
                    j++;
                }
            }
            else
            {
                mEntryBase[j].gameObject.SetActive(false);
                j++;
            }
        }
        waitTime = 0.0f;
        return true;
    }

    //1シーン終了(ボスの表示)
    public void EndEnemyAppear0()
    {
        // Hides the near panel once the boss scene ends.
        mChildNear.SetActive(false);
    }
    //2シーン終了(雑魚の表示)
    public void EndEnemyAppear1()
    {
        // Each enemy gets back the pose saved in SetupEnemyAppear. If names repeat, the first
        // saved entry is used for all of them, and an enemy with no saved entry stays where
        // staging put it.
        foreach (AppCharacter emchr in SystemBase<BattleSystem>.Instance.EmList)
        {
            foreach (var predata in mCharacterList)
            {
                if (emchr.name == predata.name)
                {
                    emchr.gameObject.transform.position = predata.position;
                    emchr.gameObject.transform.eulerAngles = predata.rotation;
                    break;
                }
            }
            emchr.animReq(AnimBase.eANIMNO.KAMAE, 0.0f, false);
        }

        // Players hidden in SetupEnemyAppear reappear in stance, and gimmicks and the scene camera
        // go back to their battle states.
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
    public void EndEnemyAppear2()
    {
        // The final step re-enables the UI situation disabled in SetupEnemyAppear, while leaving
        // battle buttons off.
        SystemBase<BattleSystem>.Instance.SetUIEnable(BattleSystem.eSituation.eBossDrecting, true);
        SystemBase<BattleSystem>.Instance.setBattleButtonActive(false);
    }
    //------------------------------

    public void Play()
    {
        // Both panels share the Telop_AppearEnemy timing.
        StartCoroutine(CommonAnimation(mChildBack, new AttackMenusetting_Getter(string.Format("Telop_AppearEnemy"))));
        StartCoroutine(CommonAnimation(mChildNear, new AttackMenusetting_Getter(string.Format("Telop_AppearEnemy"))));
    }
    //------------------------------
    public void PlayNear()
    {
        // Replays only the near panel with the same timing; the back cut-in is left as it is.
        StartCoroutine(CommonAnimation(mChildNear, new AttackMenusetting_Getter(string.Format("Telop_AppearEnemy"))));
    }
    //------------------------------

    private IEnumerator CommonAnimation(GameObject t, AttackMenusetting_Getter setting, string info = null)
    {
        // Runs the same timed show-and-hide as the boss telop: show, wait tween_movetime, fire out
        // and queue a hide, wait tween_start_waittime, then hide. It stops early if t is destroyed
        // or hidden during the first wait.
        if (t == null) { yield break; }
        t.SetActive(true);

        yield return new WaitForSeconds(setting.tween_movetime);
        if (t == null) { yield break; }
        if (!t.activeSelf) { yield break; }

        Animator anim = t.GetComponent<Animator>();
        if (anim)
        {
            anim.SetTrigger("out");

            Action f = () => { if (t) { t.SetActive(false); } };
            //引数付きのやり方がわからんので、ラムダでダミーのディレイ付いててやっつける
            QueboxCollection.Que.Add(new QueEntity_Default(f), 0.1f, true);
        }
        yield return new WaitForSeconds(setting.tween_start_waittime);
        if (t == null) { yield break; }
        t.SetActive(false);
    }


}
