/*
 * Subclasses of VALVORIADefault that each override its hooks (SetTransform, AddComponentList,
 * preAction, PostAction) to add work after a prefab has been loaded as newpref under
 * parent_transform. Most of them call the base hook first and then attach components, register
 * newpref in a shared lookup, or change loading state. The list builders use newpref as a
 * template: they clone it with FactoryPrefab.Create once per data row, fill each clone's label and
 * button, and then hide the template and reposition the UIGrid. Some defer that building into a
 * callback passed to LPDNGUI.refreshUIPanelStatic. Static fields on Labeling and
 * VALVORIAOtherAdvSubList carry state between these classes and the rest of the program.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class VALVORIAEffects : VALVORIADefault
{
    public VALVORIAEffects() { }

    protected override void SetTransform()
    {
        base.SetTransform();
    }

    protected override void AddComponentList()
    {
        // Calls AddComponentFixList in place of base.AddComponentList, so the base hook's
        // component list is not added for effect prefabs.
        AddComponentFixList();
    }

    public override void preAction()
    {
        base.preAction();
    }

    public override void PostAction()
    {
        base.PostAction();
        // After the base hook, the effect gets an ACIFader configured through a chained call: a
        // load-waiter delegate wrapping newpref, the shared screen filter step time, and then
        // toActionOfReset.
        newpref.AddComponent<ACIFader>()
               .setDelegater(new ADCLoadWaiter(newpref))
               .setStepTime(LoaderSetting.screenfilter_time)
               .toActionOfReset();
        // Registers the effect under its object name in the background frame's screenfiler
        // collection, so later lookups use newpref.name as the key.
        LocationEntityBase<BackGroundFrame>.getInstance().screenfiler.Add(newpref.name, newpref);
    }
}

public class VALVORIALabeling : VALVORIADefault
{
    public VALVORIALabeling() { }

    protected override void AddComponentList()
    {
        base.AddComponentList();

        // コンポーネント追加取得
        Labeling.effect_layerObject = this.parent_transform.gameObject;
        // Stores the layer parent and the first UILabel found under newpref in static fields on
        // Labeling; this requires the prefab to contain a UILabel.
        Labeling.effect_labelObject = newpref.GetComponentInChildren<UILabel>().gameObject;
    }
}

public class VALVORIALibraryControll : VALVORIADefault
{
    public VALVORIALibraryControll() { }
}


public class VALVORIALoginBonus : VALVORIADefault
{
    public VALVORIALoginBonus() { }

    public override void PostAction()
    {
        base.PostAction();
        callGetLoginBonus(this.newpref);
    }

    /// <summary>
    /// Builds the stamp card from newpref as a template by running the action immediately, then
    /// hides the template so that only the clones show.
    /// </summary>
    void callGetLoginBonus(GameObject obj)
    {
        Action action = () =>
        {
            // Looks up the four fixed grid children by name and hides them before any stamp clones
            // are added.
            GameObject no_prizeObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item01").gameObject;
            GameObject kakuchoObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item02").gameObject;
            GameObject coinObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item03").gameObject;
            GameObject empty_whiteObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item04").gameObject;

            if (no_prizeObj != null) { no_prizeObj.SetActive(false); }
            if (kakuchoObj != null) { kakuchoObj.SetActive(false); }
            if (coinObj != null) { coinObj.SetActive(false); }
            if (empty_whiteObj != null) { empty_whiteObj.SetActive(false); }


            // Returns early when there is no LoginBonus instance or no sheet; in that case the
            // fixed items stay hidden and no clones are made.
            if (LocationEntityBase<LoginBonus>.getInstance() == null) { return; }
            LoginBonusSeet seet = LocationEntityBase<LoginBonus>.getInstance().GetSeet();
            if (seet == null) { return; }

            int data_max = seet.bonus_prize_list.Length;
            int now_stamp = seet.now_stamp_number;
            int next_stamp = seet.next_stamp_number;

            int now = -1;
            // Makes one clone per run of equal stamp values. Only adjacent duplicates are skipped,
            // so the list is expected to be grouped by stamp. Example: stamps [1,1,2,3] with now 2
            // and next 3 gives bonus_1 with its first child shown, bonus_2 as the now target, and
            // bonus_3 as the next target.
            for (int i = 0; i < data_max; i++)
            {
                if (now == seet.bonus_prize_list[i].stamp) { continue; }
                now = seet.bonus_prize_list[i].stamp;

                GameObject _obj = FactoryPrefab.Create(newpref, "bonus_" + now.ToString());
                UISprite sprite = _obj.transform.GetComponent<UISprite>();
                // Categories 1 and 2 share one icon. Any category not listed keeps the template's
                // sprite.
                switch (seet.bonus_prize_list[i].category)
                {
                    case 1:
                    case 2: sprite.spriteName = "loginbonus_icon_gekitotsuball"; break;
                    case 5: sprite.spriteName = "loginbonus_icon_friendP"; break;
                    case 3: sprite.spriteName = "loginbonus_icon_coin"; break;
                }

                if (now == now_stamp)
                {
                    // Passes i so that the scan for prizes starts at the first entry of this
                    // stamp.
                    SetBonusData(seet.bonus_prize_list, _obj, now_stamp, i);
                    APEvent_LoginBonus.SetNowTarget(_obj, now);
                }
                else if (now == next_stamp)
                {
                    SetBonusData(seet.bonus_prize_list, _obj, next_stamp, i);
                    APEvent_LoginBonus.SetNextTarget(_obj);
                }
                else if (now < now_stamp)
                {
                    // For a stamp already passed, this activates the clone's first child. Stamps
                    // above now that are not the next stamp get no extra setup.
                    _obj.transform.GetChild(0).gameObject.SetActive(true);
                }
            }

            parent_transform.GetComponentInChildren<UIGrid>().Reposition();
        };

        action();
        obj.SetActive(false);
    }

    /// <summary>
    /// Adds a BonusData component to obj and fills it with every entry from count onward whose
    /// stamp equals stamp_number, including matches that are not adjacent.
    /// </summary>
    private void SetBonusData(StampData[] stamp_data, GameObject obj, int stamp_number, int count = 0)
    {
        BonusData bonus = obj.AddComponent<BonusData>();
        for (int i = count; i < stamp_data.Length; i++)
        {
            if (stamp_data[i].stamp != stamp_number) { continue; }
            bonus.Add(stamp_data[i]);
        }
    }
}


public class VALVORIALoginEventBonus : VALVORIADefault
{
    public VALVORIALoginEventBonus() { }

    public override void PostAction()
    {
        base.PostAction();
        callGetLoginBonus(this.newpref);
    }

    void callGetLoginBonus(GameObject obj)
    {
        // Same stamp-card build as the regular login bonus, but without per-category icons and
        // without a null check on the LoginEventBonus instance.
        Action repositionAction = () =>
        {
            GameObject no_prizeObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item01").gameObject;
            GameObject kakuchoObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item02").gameObject;
            GameObject coinObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item03").gameObject;
            GameObject empty_whiteObj = parent_transform.GetComponentInChildren<UIGrid>().transform.Find("item04").gameObject;

            if (no_prizeObj != null) { no_prizeObj.SetActive(false); }
            if (kakuchoObj != null) { kakuchoObj.SetActive(false); }
            if (coinObj != null) { coinObj.SetActive(false); }
            if (empty_whiteObj != null) { empty_whiteObj.SetActive(false); }


            LoginBonusSeet seet = LocationEntityBase<LoginEventBonus>.getInstance().GetSeet();
            if (seet == null) { return; }

            int data_max = seet.bonus_prize_list.Length;
            int now_stamp = seet.now_stamp_number;
            int next_stamp = seet.next_stamp_number;

            int now = -1;
            for (int i = 0; i < data_max; i++)
            {
                if (now == seet.bonus_prize_list[i].stamp) { continue; }
                now = seet.bonus_prize_list[i].stamp;

                GameObject _obj = FactoryPrefab.Create(newpref, "bonus_" + now.ToString());

                if (now == now_stamp)
                {
                    SetBonusData(seet.bonus_prize_list, _obj, now_stamp, i);
                    APEvent_LoginEventBonus.SetNowTarget(_obj, now);
                }
                else if (now == next_stamp)
                {
                    SetBonusData(seet.bonus_prize_list, _obj, next_stamp, i);
                    APEvent_LoginEventBonus.SetNextTarget(_obj);
                }
                else if (now < now_stamp)
                {
                    _obj.transform.GetChild(0).gameObject.SetActive(true);
                }
            }

            parent_transform.GetComponentInChildren<UIGrid>().Reposition();
        };

        // Runs the build as a callback of the panel refresh on the root of parent_transform. The
        // template is hidden right after the call is made.
        LPDNGUI.refreshUIPanelStatic(LoadUri.getRootTransform(parent_transform).gameObject, () => { repositionAction(); });
        obj.SetActive(false);
    }

    private void SetBonusData(StampData[] stamp_data, GameObject obj, int stamp_number, int count = 0)
    {
        BonusData bonus = obj.AddComponent<BonusData>();
        for (int i = count; i < stamp_data.Length; i++)
        {
            if (stamp_data[i].stamp != stamp_number) { continue; }
            bonus.Add(stamp_data[i]);
        }
    }
}

public class VALVORIAScreenFit : VALVORIADefault
{
    public VALVORIAScreenFit() { }

    public override void PostAction()
    {
        base.PostAction();
        this.newpref.AddComponent<NGUIUtil_FitScreen>();
    }
}

public class VALVORIAStopNowLoading : VALVORIADefault
{
    public VALVORIAStopNowLoading() { }

    public override void PostAction()
    {
        base.PostAction();
        // Turns the loading flag off for the element's key, or for "MainGame" when the element has
        // no key.
        LoadBase.isLoading(false, element.VALVORIAStopNowLoadingKey != null ? element.VALVORIAStopNowLoadingKey : "MainGame");
        // The loaded prefab is destroyed at once; only its side effect on the loading state is
        // used.
        UnityEngine.Object.Destroy(this.newpref);
    }
}

public class VALVORIATelop : VALVORIADefault
{
    public VALVORIATelop() { }

    public override void preAction()
    {
        base.preAction();
    }

    public override void PostAction()
    {
        // Registers the telop by object name before the base hook runs, which is the reverse of
        // the order used by the other subclasses.
        ActionTelopDefault.Add(newpref.name, newpref);
        base.PostAction();
    }
}

public class VALVORIAGachaResultEffect : VALVORIADefault
{
    public VALVORIAGachaResultEffect() { }

    public override void preAction()
    {
        base.preAction();
    }

    public override void PostAction()
    {
        base.PostAction();
        newpref.AddComponent<EffectControlSystem>();
    }
}

/// <summary>
/// [読込定義クラス]HOMEキャラ変更専用
/// </summary>
public class VALVORIAHomeCharacterSelecter : VALVORIADefault
{
    public VALVORIAHomeCharacterSelecter() { }

    /// <summary>
    /// Left empty so that base.preAction does not run for this loader.
    /// </summary>
    public override void preAction()
    {
        // no user event.
    }

    public override void PostAction()
    {
        // Unloads the element's own asset bundle, passing false, before the base hook runs.
        AssetBundleDLFromXML.Unload(new string[] { element.assetbundle }, false);
        base.PostAction();
    }
}

public class VALVORIAMonster : VALVORIADefault
{
    public VALVORIAMonster() { }

    public override void PostAction()
    {
        base.PostAction();

        // Hides the template and turns off the UIScrollView on newpref's grandparent, so the
        // prefab must sit exactly two levels below that view.
        newpref.SetActive(false);
        newpref.transform.parent.parent.GetComponent<UIScrollView>().enabled = false;

        IEnumerator<KeyValuePair<string, LobbyMonster>> e = ILoadJsonUserDefault<LobbyMonster>.GetInstance().GetAll().GetEnumerator();
        // Makes one clone per LobbyMonster entry that has a name. Each clone hides its text_NEW
        // child, shows the entry's label and gets the entry's button message, url and trigger.
        while (e.MoveNext())
        {
            if (e.Current.Value.name == null) { continue; }
            GameObject _objPrefab = FactoryPrefab.Create(newpref, e.Current.Value.name);
            _objPrefab.transform.Find("text_NEW").gameObject.SetActive(false);
            _objPrefab.GetComponentInChildren<UILabel>().text = e.Current.Value.label;
            //ボタンの登録
            Attach_UIButtonMessage(_objPrefab, e.Current.Value.button_message, e.Current.Value.url, e.Current.Value.trigger);
        }
    }
}


public class VALVORIAOtherAdvList : VALVORIADefault
{
    public VALVORIAOtherAdvList() { }
    
    public override void PostAction()
    {
        base.PostAction();

        var enumerator = ILoadJsonUserDefault<QuestList_001>.GetInstance().GetAll().GetEnumerator();
        // Counts only entries that produced a clone, because the increment comes after both
        // continue checks.
        int advNo = 1;
        while (enumerator.MoveNext())
        {
            QuestList_001 currentData = enumerator.Current.Value;
            if (string.IsNullOrEmpty(currentData.name)) { continue; }

            GameObject _objPrefab = FactoryPrefab.Create(newpref, currentData.name);
            if (null == _objPrefab) { continue; }

            UILabel labelComponent = _objPrefab.GetComponentInChildren<UILabel>();
            // Key for the list position, for example advNo 3 gives "0103001", which parses to
            // 103001.
            string subQuestListAdvKey = "01" + advNo.ToString().PadLeft(2, '0') + "001";
            bool btnEnable;
            // Entries for which CheckAdvList returns true are shown locked, with the button
            // disabled, the text "???" and an empty message. The first created entry is never
            // locked.
            if (APEvent_Lobby_OtherAdvList.CheckAdvList(int.Parse(subQuestListAdvKey)) && advNo != 1)
            {
                _objPrefab.GetComponent<UIButton>().isEnabled = false;
                labelComponent.text = "???";
                Attach_UIButtonMessage(_objPrefab, String.Empty , null , "OnClick");
                btnEnable = false;
            }
            else
            {
                labelComponent.text = currentData.name;
                Attach_UIButtonMessage(_objPrefab, "Event_Select_AdvSubList", null, "OnClick");
                btnEnable = true;
            }
			
			// The template must already carry an APEvent_Lobby_OtherAdvList component, which
			// receives the row's index, name and enabled state.
			APEvent_Lobby_OtherAdvList ev = _objPrefab.GetComponent<APEvent_Lobby_OtherAdvList>();
            ev.index = currentData.index;
            ev.name = currentData.name;
            ev.btnEnable = btnEnable;
			advNo++;
        }
        // The template is hidden only after all clones have been made, and then the grid and the
        // scroll position are reset.
        newpref.SetActive(false);

        UIGrid uig = parent_transform.GetComponentInChildren<UIGrid>();
        uig.Reposition();
        UIScrollView scrollView = parent_transform.GetComponentInChildren<UIScrollView>();
        scrollView.ResetPosition();
    }
}

public class VALVORIAOtherAdvSubList : VALVORIADefault
{
	public VALVORIAOtherAdvSubList() { }


	/// <summary>
	/// Static, so this value is shared by all instances and is read when the refresh callback runs.
	/// It selects the quest rows by partId.
	/// </summary>
	public static string index = string.Empty;
	public static string name = string.Empty;
    string tutorial_battle = "喰種と捜査官と";
    string tutorial_battle_win = "共通の敵";
    string epilogue = "エピローグ";
    public override void PostAction()
    {
        base.PostAction();

        Action repositionAction = () => {
            string _questid = String.Empty;

            // For part "1", two fixed entries are added first, both with index "99" and quest ids
            // "001" and "101".
            if (index == "1") //キメラアリーマのときは個別で作成
            {
                string battleName = tutorial_battle;
                GameObject _objPrefab = FactoryPrefab.Create(newpref, battleName);
                UILabel labelComponent = _objPrefab.GetComponentInChildren<UILabel>();
                labelComponent.text = battleName;

                Attach_UIButtonMessage(_objPrefab, "Event_Select_AdvScene", null, "OnClick");
                APEvent_Lobby_OtherAdvSubList ev = _objPrefab.GetComponent<APEvent_Lobby_OtherAdvSubList>();
                ev.index = "99";
                ev.questid = "001"; //BTLの場合、AdvSceneの先頭に002がつく。
                ev.btnEnable = true;

                battleName = tutorial_battle_win;
                _objPrefab = FactoryPrefab.Create(newpref, battleName);
                labelComponent = _objPrefab.GetComponentInChildren<UILabel>();
                labelComponent.text = battleName;

                Attach_UIButtonMessage(_objPrefab, "Event_Select_AdvScene", null, "OnClick");
                ev = _objPrefab.GetComponent<APEvent_Lobby_OtherAdvSubList>();
                ev.index = "99";
                ev.questid = "101"; //BTLの場合、AdvSceneの先頭に002がつく。
                ev.btnEnable = true;
            }

            var enumerator = ILoadJsonUserDefault<QuestListSub_001>.GetInstance().GetAll().GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Only rows whose partId equals index are used. _questid is updated before the
                // adv_part check, so it ends as the quest id of the last matching named row, even
                // when adv_part is 0 and no clone is made.
                if (enumerator.Current.Value.partId == index)
                {
                    QuestListSub_001 currentData = enumerator.Current.Value;
                    if (string.IsNullOrEmpty(currentData.name)) { continue; }

                    _questid = currentData.questId;
                    if (currentData.adv_part == 0) { continue; }
                    // Example: index "2" and questId "5" give "0102005", which parses to 102005.
                    string questKey = "01" + index.ToString().PadLeft(2, '0') + currentData.questId.ToString().PadLeft(3, '0');

                    GameObject _objPrefab = FactoryPrefab.Create(newpref, currentData.name);
                    if (null == _objPrefab) { continue; }

                    UILabel labelComponent = _objPrefab.GetComponentInChildren<UILabel>();
                    bool btnEnable;
                    // A row is locked when CheckAdvSubList returns true for its key; locked rows
                    // are handled as in the parent list.
                    if (APEvent_Lobby_OtherAdvSubList.CheckAdvSubList(int.Parse(questKey)))
                    {
                        _objPrefab.GetComponent<UIButton>().isEnabled = false;
                        labelComponent.text = "???";
                        Attach_UIButtonMessage(_objPrefab, String.Empty, null, "OnClick");
                        btnEnable = false;
                    }
                    else
                    {
                        labelComponent.text = currentData.name;
                        Attach_UIButtonMessage(_objPrefab, "Event_Select_AdvScene", null, "OnClick");
                        btnEnable = true;
                    }

                    APEvent_Lobby_OtherAdvSubList ev = _objPrefab.GetComponent<APEvent_Lobby_OtherAdvSubList>();
                    ev.index = index;
                    ev.questid = currentData.questId;
                    ev.btnEnable = btnEnable;
                }
            }

            // The epilogue entry is always added. Its key ends in "10" plus the raw last quest id,
            // for example index "2" and questId "12" give "01021012". With no matching rows,
            // _questid is empty and the key is "010210".
            string epiString = epilogue;
            GameObject _objPrefab2 = FactoryPrefab.Create(newpref, epiString);
            UILabel labelComponent2 = _objPrefab2.GetComponentInChildren<UILabel>();
            string epilogueKey = "01" + index.ToString().PadLeft(2, '0') + "10" + _questid;
            bool btnEnable2;
            if (APEvent_Lobby_OtherAdvSubList.CheckAdvSubList(int.Parse(epilogueKey)))
            {
                _objPrefab2.GetComponent<UIButton>().isEnabled = false;
                labelComponent2.text = "???";
                Attach_UIButtonMessage(_objPrefab2, String.Empty, null, "OnClick");
                btnEnable2 = false;
            }
            else
            {
                labelComponent2.text = epiString;
                Attach_UIButtonMessage(_objPrefab2, "Event_Select_AdvScene", null, "OnClick");
                btnEnable2 = true;
            }

            APEvent_Lobby_OtherAdvSubList ev2 = _objPrefab2.GetComponent<APEvent_Lobby_OtherAdvSubList>();
            ev2.index = index;
            // The quest id stored for the epilogue is "10" joined to the last quest id, matching
            // the end of the key checked above.
            ev2.questid = "10" + _questid;
            ev2.btnEnable = btnEnable2;

            parent_transform.GetComponentInChildren<UIGrid>().Reposition();
            UIScrollView scrollView = parent_transform.GetComponentInChildren<UIScrollView>();
            scrollView.ResetPosition();
        };

        // The build is deferred into the panel refresh callback. The template is hidden right
        // after the call is made.
        LPDNGUI.refreshUIPanelStatic(LoadUri.getRootTransform(parent_transform).gameObject, () => { repositionAction(); });
        newpref.SetActive(false);
    }
}


/// <summary>
/// クエストカテゴリー生成クラス
/// </summary>
public class VALVORIAQuestCategList : VALVORIADefault
{
    public VALVORIAQuestCategList() { }

    public override void PostAction()
    {
        base.PostAction();

        Action _action = () =>
        {
            // Clones the template once per merged category entry that has a name, naming each
            // clone "<template name>.<index>". Each clone gets a new APEvent_QuestCategList
            // component holding its entry.
            IEnumerator<KeyValuePair<string, QuestCategList>> e = QuestCategTrn.mergeMaster().GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.name == null) { continue; }
                GameObject _objPrefab = FactoryPrefab.Create(newpref, string.Format("{0}.{1}", newpref.name, e.Current.Value.index));

                APEvent_QuestCategList _event = _objPrefab.AddComponent<APEvent_QuestCategList>();
                _event.currentdata = e.Current.Value;
            }
        };
        // The refresh runs on newpref itself, not on the root, and the template is not hidden
        // here.
        LPDNGUI.refreshUIPanelStatic(newpref, _action);
    }
}
