/*
 * Shows the main deck's leader card on the home screen and plays its model's flick and change
 * animations. InitViewReflesh (once) and later OnEnable start ViewReflesh, which waits for the
 * lobby and the deck and monster data, finds the main deck and passes its card ids to SetAllCard.
 * That stores the leader in the static charaList and in currentMonsterJoin under index 0.
 * setCharaList then fills in the card image, level, stats with equipment bonuses, attack type and
 * skills once the UI panel has refreshed. Clicking or long-pressing the card opens the leader's
 * unit details.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HomeCharacterController : UIControllBase
{
    /// <summary>
    /// Trigger and bool names indexed by eAnim, so their order must match the enum; NONE maps to
    /// null.
    /// </summary>
    private string[] anmName = new string[]
    {
        null,
        "flickL",
        "flickR",
        "changeL",
        "changeR",
    };

    public enum eAnim
    {
        NONE,
        FLICKL,
        FLICKR,
        CHANGEL,
        CHANGER,
    }
    public int charaLeaderIdx;
    private List<DeckData> listDeck;
    private int mainDeckIndex;
    private Dictionary<int, MonsterJoin> currentMonsterJoin = new Dictionary<int, MonsterJoin>();
    /// <summary>
    /// Static, so the leader data outlives this instance and is shared by every instance; keys are
    /// index strings such as "0".
    /// </summary>
    private static Dictionary<string, Dictionary<string, object>> charaList
       = new Dictionary<string, Dictionary<string, object>>();
    private bool isInitialize = false;
    private Animator mAnim = null;
    private eAnim mAnimState = eAnim.NONE;

    /// <summary>
    /// Setting a new value clears every animator bool and then fires the trigger for the new state;
    /// setting the current value does nothing, so a repeated request for the same animation is
    /// ignored.
    /// </summary>
    private eAnim AnimState
    {
        get
        {
            return mAnimState;
        }
        set
        {
            if (mAnimState == value)
            {
                return;
            }

            ClearAnimState();

            mAnimState = value;
            mAnim.SetTrigger(anmName[(int)value]);
        }
    }

    private void ClearAnimState()
    {
        mAnimState = eAnim.NONE;
        // The null entry for NONE is skipped.
        for (int i = 0; i < anmName.Length; i++)
        {
            if (anmName[i] == null)
            {
                continue;
            }

            mAnim.SetBool(anmName[i], false);
        }
    }




	//インスタンス読み込み
	static HomeCharacterController mInstance = null;
	public static HomeCharacterController getInstance(){
		return mInstance;
	}

	protected override void destroyControll(){
		mInstance = null;
	}

	protected override void awakeControll(){
		mInstance = this;

        // モデル
        Transform model = gameObject.transform.parent;
        // The Animator sits on the parent of this object; if it is missing, the end-state checks
        // return false.
        mAnim = model.GetComponent<Animator>();
	}

    public void ReqFlickLAnim()
    {
        PlayAnim(eAnim.FLICKL);
    }
    public void ReqChangeLAnim()
    {
        PlayAnim(eAnim.CHANGEL);
    }

    public void ReqFlickRAnim()
    {
        PlayAnim(eAnim.FLICKR);
    }
    public void ReqChangeRAnim()
    {
        PlayAnim(eAnim.CHANGER);
    }

    private void PlayAnim(eAnim Anim)
    {
        AnimState = Anim;
    }

    public bool IsFlickLEndState()
    {
        if (mAnim == null)
        {
            return false;
        }

        // Checks layer 0 only; the state name must match the Animator's state name exactly.
        return mAnim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.flickL01_END");
    }
    public bool IsFlickREndState()
    {
        if (mAnim == null)
        {
            return false;
        }

        return mAnim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.flickR01_end");
    }

    private void OnEnable()
    {
        // Before the first InitViewReflesh, enabling the object does not refresh.
        if (!isInitialize)
        {
            return;
        }

        DoViewReflesh();
    }

    public void InitViewReflesh()
    {
        Debug.Log("============================= InitViewReflesh");

        if (isInitialize)
        {
            return;
        }

        // Set before refreshing so that later calls skip this path and OnEnable starts refreshing.
        isInitialize = true;
        DoViewReflesh();

        // InitList on HomeControll runs once, right after the first refresh coroutine starts, not
        // after it finishes.
        SystemBase<HomeControll>.Instance.InitList();
    }

    private void DoViewReflesh()
    {
        // Stopping by name first keeps only one ViewReflesh running when refreshes overlap.
        StopCoroutine("ViewReflesh");
        StartCoroutine("ViewReflesh");
    }

    private IEnumerator ViewReflesh()
    {
        // ユーザープロフィールの読み込み待機
        while (LocationEntityBase<Lobby_Home>.getInstance() == null)
        {
            yield return true;
        }
        // Each wait first checks that the instance exists and then checks its ready flag; every
        // pass yields one frame.
        while (LocationEntityBase<Lobby_Home>.getInstance().isProgressFinish == false)
        {
            yield return true;
        }

        // ロビー表示状態は終了待機
        while (LLState_Lobby.isProgressFinishAll() == false)
        {
            yield return true;
        }

        //// ロード待機
        while (ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance() == null)
        {
            yield return true;
        }
        while (ILoadJsonUserNlib<JsonData_GetDeckDataAll, DeckData>.GetInstance().isLoaded() == false)
        {
            yield return true;
        }

        // モンスターのレンダリングデータのロード待機
        while (ILoadJsonUserNlib<JsonData_TrnMonster, TrnMonster>.GetInstance() == null)
        {
            yield return true;
        }
        while (ILoadJsonUserNlib<JsonData_TrnMonster, TrnMonster>.GetInstance().isLoaded() == false)
        {
            yield return true;
        }


        // メインデッキ取得
        UserProfile profile = ParameterUserProfile.OwnerProfile;
        var ret = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll();
        DeckData[] dic = ret.Values.ToArray();

        // ローカルのデッキ一覧
        listDeck = new List<DeckData>();
        listDeck.Clear();
        // The deck list comes from UtilityGame; if it is empty, an error is logged and the refresh
        // ends with nothing drawn.
        listDeck = UtilityGame.GetUseDeckList();
        if (listDeck.Count == 0)
        {
			Debug.LogError("listDeck.Count == 0");
            yield break;
        }

        // メインデッキ
        mainDeckIndex = listDeck.FindIndex((DeckData obj) => { return obj.deckId == profile.mainDeckId; });

        // リーダーだけとったらよい
        SetAllCard(listDeck[mainDeckIndex].deckDataList);

    }

    /// <summary>
    /// ids is the main deck's card list, and only ids[0], the leader's userInventoryId, is used.
    /// Owned monsters without trn data are filtered out before the search.
    /// </summary>
    private void SetAllCard(int[] ids)
    {
        var target = MonsterManager.JoinOfHaving().Where(c => { return c.trn != null; });
        var monsterArray = target.ToArray();

        // リーダーだけを表示する
        MonsterJoin joinLeder = System.Array.Find(monsterArray, (MonsterJoin obj) => { return obj.trn.userInventoryId == ids[0]; });

        // If no owned monster matches the leader id, an error is logged and the previous display
        // is left as it was.
        if (joinLeder == null)
        {
            // このレベルに達すると、画面に出せない（PushErrorCode(103233)）
            Debug.LogError("mj is null");
            return;
        }

        GameObject chara = this.gameObject;
        if (chara == null)
        {
            // このレベルに達すると、画面に出せない PushErrorCode(103232)
            Debug.LogError("chara is null");
            return;
        }

        Dictionary<string, object> charaData = new Dictionary<string, object>();
        // lv is stored as a string; inventoryId later becomes the string key for the MstMonster
        // lookup.
        charaData["lv"] = joinLeder.trn.level.ToString();
        charaData["leader"] = true;
        charaData["inventoryId"] = joinLeder.trn.inventoryId;
        // Always written under key "0" and index 0, so setCharaList draws only when charaLeaderIdx
        // is 0.
        charaList[0.ToString()] = charaData;
        currentMonsterJoin[0] = joinLeder;

        setCharaList(this.gameObject);
    }

    /// <summary>
    /// Lobby_Home側からさわられるロビー全体でつかうパブリック
    /// </summary>
    /// <param name="homeChara"></param>
    public void setCharaList(GameObject homeChara)
    {
        // charaLeaderIdx is read when the action runs, not when it is built.
        System.Action action = delegate ()
        {
            int charaIdx = charaLeaderIdx;
            if (!charaList.ContainsKey(charaIdx.ToString()) || charaList[charaIdx.ToString()] == null)
            {
                return;
            }
            // The card visuals live on a child named card; setCharaData also reaches that child's
            // parent for the name and stat labels.
            setCharaData(homeChara.transform.FindChild("card").gameObject, charaIdx);
        };

        //全体が最初に生成されているかを確認した後にDoする。
        LPDNGUI.refreshUIPanelStatic(LoadUri.getRootTransform(homeChara.transform).gameObject, action);
    }

    /// <summary>
    /// Builds the card and the stat panel for the entry under charaIdx. The MstMonster lookup uses
    /// the entry's inventoryId as a string key, and a missing or null record leaves the display
    /// unchanged. Stats and skills come from currentMonsterJoin[0], not from charaIdx.
    /// </summary>
    private void setCharaData(GameObject chara, int charaIdx, bool setName = true)
    {
        Dictionary<string, object> charaData = charaList[charaIdx.ToString()];
        Dictionary<string, MstMonster> ret = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
        string key = charaData["inventoryId"].ToString();
        if( !ret.ContainsKey(key) )
        {
                // このレベルに達すると、画面に出せない PushErrorCode(103234)
                return ;
        }
        MstMonster mstMonster = ret[key];
        if (mstMonster == null)
        {
            // このレベルに達すると、画面に出せない PushErrorCode(103235)
            return;
        }

        var tmp = MonsterManager.JoinOfHavingEquip().Where(c => { return c.trn != null; });
        List<EquipJoin> equipList = tmp.ToList();

        // 装備加算用
        EquipJoin equipJoinMainWeapon = equipList.Find(c => { return (c.trn.userEquipId == listDeck[mainDeckIndex].deckEquipDataList[0]); });
        EquipJoin equipJoinSubWeapon = equipList.Find(c => { return (c.trn.userEquipId == listDeck[mainDeckIndex].deckSubEquipDataList[0]); });

        //計算
        chara.transform.FindChild("Lv_num").gameObject.GetComponent<UILabel>().text = charaData["lv"].ToString();
        if (setName)
        {
            chara.transform.parent.FindChild("chara_name").gameObject.GetComponent<UILabel>().text = mstMonster.name;
        }


        TrnMonster trn = currentMonsterJoin[0].trn;
        MstMonster mst = currentMonsterJoin[0].mst;

        int val_hp = trn.hitPoint;
        int val_atk = trn.attack;
        int val_spd = trn.speed;

        // Equipment bonuses apply unless chara_race is 1. Example: hp 1000 with a main weapon of
        // 200 and a sub weapon of 50 shows 1250; with chara_race 1 it stays 1000.
        if (mst.chara_race != 1)
        {
            if (equipJoinMainWeapon != null)
            {
                val_hp += equipJoinMainWeapon.trn.hitPoint;
                val_atk += equipJoinMainWeapon.trn.attack;
                val_spd += equipJoinMainWeapon.trn.speed;
            }

            if (equipJoinSubWeapon != null)
            {
                val_hp += equipJoinSubWeapon.trn.hitPoint;
                val_atk += equipJoinSubWeapon.trn.attack;
                val_spd += equipJoinSubWeapon.trn.speed;
            }
        }


        //表示
        CardLoad(chara, mstMonster, trn);

        // The stat labels sit under the card's parent, and each one is optional: a missing child
        // is skipped.
        Transform parentTrans = chara.transform.parent;

        Transform transform;

        transform = parentTrans.FindChild("HP/number");
        if (transform != null)
        {
            transform.GetComponent<UILabel>().text = string.Format("{0}", val_hp);
        }
        transform = parentTrans.FindChild("atk/number");
        if (transform != null)
        {
            transform.GetComponent<UILabel>().text = string.Format("{0}", val_atk);
        }
        transform = parentTrans.FindChild("speed/number");
        if (transform != null)
        {
            transform.GetComponent<UILabel>().text = string.Format("{0}", val_spd);
        }

        // 攻撃タイプ＆武器
        transform = parentTrans.FindChild("atk_type/type");
        if (transform != null)
        {
            // An equipped main weapon overrides the monster's attack type; the sub weapon never
            // does.
            int atkType = mstMonster.atktype;
            if (equipJoinMainWeapon != null)
            {
                atkType = equipJoinMainWeapon.mst.atktype;
            }
            transform.GetComponent<UILabel>().text = string.Format("{0}", ChrDefine.GetAtkTypeName((ChrDefine.eAtkType)atkType));
        }

        // リーダースキル
        transform = parentTrans.FindChild("leader_skill");
        if (transform != null)
        {
            // The leader skill always comes from the monster; a null setting leaves the labels
            // unchanged.
            PassiveSkillSetting setting = UtilityGame.getSkillSetting(trn.leader_s_id);
            if (setting != null)
            {
                transform.FindChild("skill").GetComponent<UILabel>().text = setting.name;
                transform.FindChild("description").GetComponent<UILabel>().text = setting.explain_text;
            }
        }

        // ひっさつスキル
        transform = parentTrans.FindChild("deadly_skill");
        if (transform != null)
        {
            // As with the attack type, the deadly skill switches to the main weapon's active_s_id
            // when a main weapon is equipped.
            string skillId = trn.active_s_id;
            if (equipJoinMainWeapon != null)
            {
                skillId = equipJoinMainWeapon.trn.active_s_id;
            }
            Dictionary<string, MemberSkillSetting> retSkill = ISettingGetter<LitJson.JsonData, MemberSkillSetting>.GetAll();
            // An unknown id shows なし with an empty description; a known id whose setting is null
            // leaves the labels as they were.
            if (retSkill.ContainsKey(skillId))
            {
                MemberSkillSetting setting = retSkill[skillId];
                if (setting != null)
                {
                     transform.FindChild("skill").GetComponent<UILabel>().text = setting.name;
                    transform.FindChild("description").GetComponent<UILabel>().text = setting.explain_text;
                }
            } else {
                transform.FindChild("skill").GetComponent<UILabel>().text = "なし";
                transform.FindChild("description").GetComponent<UILabel>().text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Hides the card, starts the asynchronous bundle load for the card number parsed from
    /// mstMonster.index, and fills the card in the callback, which reactivates it, so the card
    /// stays hidden until the load completes.
    /// </summary>
    public void CardLoad(GameObject chara, MstMonster mstMonster, TrnMonster trn)
    {
        System.Action dgAfterLoad = new System.Action(delegate ()
        {
            string cardSprite;
            UIAtlas cardAtlas = SystemBase<CardResManager>.Instance.GetAtlas(int.Parse(mstMonster.index), out cardSprite);

            UISprite sprite = chara.GetComponent<UISprite>();
            sprite.atlas = cardAtlas;
            sprite.spriteName = cardSprite;

            UILabel no_num = chara.transform.Find("No_num").gameObject.GetComponent<UILabel>();
            GameObject N_R_SR_SSR_offset = chara.transform.Find("N_R_SR_SSR_offset").gameObject;
            GameObject UR_offset = chara.transform.Find("UR_offset").gameObject;
            // Rarity names come from the common definitions table indexed by chara_rare; UR cards
            // move the number label to the UR_offset anchor, and all others move it to
            // N_R_SR_SSR_offset.
            if (MstDefinesGetter.GetCommon().rare[mstMonster.chara_rare] == "UR")
            {
                no_num.transform.localPosition = UR_offset.transform.localPosition;
            }
            else
            {
                no_num.transform.localPosition = N_R_SR_SSR_offset.transform.localPosition;
            }
            // Four-digit book number: 42 becomes No.0042.
            no_num.text = string.Format("No.{0:0000}", mstMonster.chara_book_id);

            UISprite sprite_attribute = chara.transform.Find("icon_attribute").gameObject.GetComponent<UISprite>();
            sprite_attribute.atlas = cardAtlas;
            sprite_attribute.spriteName = UtilityGame.GetElementSprite(mstMonster.chara_element);
            // With no element sprite name, the element icon is hidden.
            if (sprite_attribute.spriteName == string.Empty)
            {
                sprite_attribute.gameObject.SetActive(false);
            }
            else
            {
                sprite_attribute.gameObject.SetActive(true);
            }

            GameObject icon_attribute_04 = sprite_attribute.transform.Find("icon_attribute_04").gameObject;
            if (mstMonster.isSpecialSkill)
            {
                icon_attribute_04.SetActive(true);
            }
            else
            {
                icon_attribute_04.SetActive(false);
            }

            UISprite R_card_fream = chara.transform.Find("R_card_fream").gameObject.GetComponent<UISprite>();
            UISprite SSR_card_fream = chara.transform.Find("SSR_card_fream").gameObject.GetComponent<UISprite>();

            // Only R and SSR have frames; other rarities show neither.
            if (MstDefinesGetter.GetCommon().rare[mstMonster.chara_rare] == "R")
            {
                R_card_fream.gameObject.SetActive(true);
                SSR_card_fream.gameObject.SetActive(false);
            }
            else if (MstDefinesGetter.GetCommon().rare[mstMonster.chara_rare] == "SSR")
            {
                R_card_fream.gameObject.SetActive(false);
                SSR_card_fream.gameObject.SetActive(true);
            }
            else
            {
                R_card_fream.gameObject.SetActive(false);
                SSR_card_fream.gameObject.SetActive(false);
            }

            UISprite[] rebith = new UISprite[4];
            rebith[0] = chara.transform.Find("rebith_1000").gameObject.GetComponent<UISprite>();
            rebith[1] = chara.transform.Find("rebith_0100").gameObject.GetComponent<UISprite>();
            rebith[2] = chara.transform.Find("rebith_0010").gameObject.GetComponent<UISprite>();
            rebith[3] = chara.transform.Find("rebith_0001").gameObject.GetComponent<UISprite>();

            // Each of the four limit-break icons gets its sprite from the index, the count and the
            // maximum; an empty name hides that icon.
            for (int i = 0; i < 4; i++)
            {
                string spriteName = string.Empty;
                UtilityGame.GetLimitBreakIconSprite(i, trn.limitbreakCount, trn.maxLimitbreakCount, out spriteName);
                if (spriteName == string.Empty)
                {
                    rebith[i].gameObject.SetActive(false);
                }
                else
                {
                    rebith[i].gameObject.SetActive(true);
                    rebith[i].atlas = cardAtlas;
                    rebith[i].spriteName = spriteName;
                }
            }

            Transform transform = chara.transform.Find("arousal/arousal_num");
            // The awakening label is optional; a missing node or label is skipped.
            if (transform)
            {
                UILabel label = transform.GetComponent<UILabel>();
                if (label)
                {
                    label.text = string.Format("{0}", trn.awkCount);
                }
            }
            chara.SetActive(true);
        });

        chara.SetActive(false);

        // カードイメージの取得非同期
        int idx = int.Parse(mstMonster.index);
        SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle( idx, dgAfterLoad);
    }

    public void OnCardClick()
    {
        if (SystemBase<HomeControll>.Instance == null)
        {
            return;
        }

        if (currentMonsterJoin == null)
        {
            return;
        }

        // Tap and long press behave alike: the accept sound plays, then unit details open for the
        // join under charaLeaderIdx. Nothing happens while HomeControll has no instance or no join
        // is stored under charaLeaderIdx.
        MonsterJoin join;
        if (!currentMonsterJoin.TryGetValue(this.charaLeaderIdx, out join))
        {
            return;
        }
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        SystemBase<HomeControll>.Instance.SelectUnitDetail(join);

    }

    public void OnCardLongPress()
    {
        if (SystemBase<HomeControll>.Instance == null)
        {
            return;
        }

        if (currentMonsterJoin == null)
        {
            return;
        }

        MonsterJoin join;
        if (!currentMonsterJoin.TryGetValue(this.charaLeaderIdx, out join))
        {
            return;
        }
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        SystemBase<HomeControll>.Instance.SelectUnitDetail(join);
    }
}
