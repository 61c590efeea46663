/*
 * Drives the monster library grid. A per-frame step machine waits for the card prefab, finds the
 * viewport, measures a card and builds the grid. A coroutine then creates one card object per
 * library entry and yields after each row. Later sort and filter requests do not rebuild cards:
 * they re-query MonsterManager.JoinOfLibrary with the current flags and sort key, activate only as
 * many existing items as there are results, and reassign each item's monster data in result order.
 * The opened and total counts feed the CollectionButton label, and tapping an opened card hands it
 * to the detail view and hides this list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 図鑑表示の制御クラス
/// </summary>
public class LibraryControll : ListGridControll
{
    private string errorcode = string.Empty;                          ///< エラーコード
    public LibraryStep step = LibraryStep.PrefabLoad;                 ///< 遷移ステップ

    public string viewportName = "viewport";                          ///< ビューポートの名前

    private UnityEngine.Object prefabCard = null;                     ///< カードプレハブ
    private UnityEngine.Object prefabSkillWin = null;                 ///< スキル参照用ウィンドウ
    private CollectionButton collectionButton = null;                 ///< 図鑑ボタン（カード所持数カウント用）
    private MonsterZukanDetail _libraryDetail = null;                 ///< 図鑑詳細オブジェクト

    private SortType mSortType = SortType.CardNo;                     ///< 図鑑併せ替え番号
    private List<bool> mFilterFlag = null;                            ///< 図鑑絞込みフラグ

    /// <summary>
    /// Unfiltered entry count, set in InitLibraryObject and used as the label's total.
    /// </summary>
    private int mMonsterLibraryMaxSize;                               ///< 図鑑の総数
    /// <summary>
    /// Counted only while loadMonsterLibrary builds the cards; sort and filter passes leave it
    /// unchanged.
    /// </summary>
    private int mMonsterLibraryOpenCount;                             ///< 図鑑の開放数
    /// <summary>
    /// Result count of the latest filtered query; items at or past this index are deactivated.
    /// </summary>
    private int mMonsterLibraryNowSize;                               ///< 現在の表示数
    /// <summary>
    /// Cleared and refilled in query order by both coroutines.
    /// </summary>
    private List<MonsterJoin> monsterJoins;                           ///< 表示中のモンスター情報

    /// <summary>
    /// 図鑑併せ替えの段階
    /// </summary>
    public enum SortType
    {
        CardNo,         ///< 図鑑番号順
        Rare,           ///< レア度昇順
        RareRev,        ///< レア度降順
        CategoryOld,    ///< 作品の古い順
        CategoryNew,    ///< 作品の新しい順
    }

    /// <summary>
    /// 図鑑絞込みフラグの種類
    /// </summary>
    public enum FilterFlag
    {
        AttributeFire,  ///< 火属性
        AttributeWind,  ///< 風属性
        AttributeSoil,  ///< 土属性
        AttributeWater, ///< 水属性
        AttributeLight, ///< 光属性
        AttributeDark,  ///< 闇属性
        AttributeNaught,///< 無属性
        Rare01,         ///< レア01
        Rare02,         ///< レア02
        Rare03,         ///< レア03
        Rare04,         ///< レア04
        Rare05,         ///< レア05
        Rare06,         ///< レア06
        Rare07,         ///< レア07
        Rare08,         ///< レア08
        Rare09,         ///< レア09
        Rare10,         ///< レア10
    }

    /// <summary>
    /// レイアウト調整用パラメータ：並び順ボタンテキスト配列
    /// </summary>
    public static string[] SortButtonText =
    {
        "番号順",
        "レア昇順",
        "レア降順",
        "作品の古い順",
        "作品の新しい順",
    };

    /// <summary>
    /// Holds 17 captions, as many as FilterFlag has members.
    /// </summary>
    public static string[] FilterToggleText =
    {
        "火",
        "水",
        "土",
        "風",
        "光",
        "闇",
        "無",
        "レア1",
        "レア2",
        "レア3",
        "レア4",
        "レア5",
        "レア6",
        "レア7",
        "レア8",
        "レア9",
        "レア10",
    
    };

    public int LibraryMax
    {
        get { return mMonsterLibraryMaxSize; }
    }

    public int LibraryOpenCount
    {
        get { return mMonsterLibraryOpenCount; }
    }

    /// <summary>
    /// 図鑑ステップ
    /// </summary>
    public LibraryStep Step
    {
        get { return step; }
    }

    /// <summary>
    /// 現在の併せ替え情報
    /// </summary>
    public SortType NowSortType
    {
        get { return mSortType; }
    }

    /// <summary>
    /// 現在の図鑑絞込み情報
    /// </summary>
    public bool[] FilterFlags
    {
        // Returns a copy, so the flags change only through ListFilter; the filter lambdas read a
        // fresh copy for each monster checked.
        get { return mFilterFlag.ToArray(); }
    }

    /// <summary>
    /// 図鑑ステップ
    /// </summary>
    public enum LibraryStep
    {
        PrefabLoad, ///< プレハブ読み込み
        LibraryDataLoad,    ///< 図鑑データ読み込み
        PreInit,    ///< GameObject検索
        Init,       ///< 初期化
        Sorting,    ///< ソート
        Running,    ///< 実行中
    }

    /// <summary>
    /// 図鑑詳細オブジェクト
    /// </summary>
    public MonsterZukanDetail libraryDetail
    {
        get
        {
            return _libraryDetail;
        }
        set
        {
            // The detail view receives whatever prefabSkillWin holds at this moment, which is null
            // if Attach_SkillWinPrefab has not run yet.
            _libraryDetail = value;
            if (_libraryDetail != null)
            {
                _libraryDetail.SetPrefabSkillWin(prefabSkillWin);
            }
        }
    }

    /// <summary>
    /// 図鑑併せ替えリクエスト
    /// </summary>
    /// <param name="sortType"></param>
    public void ListSort(int sortType)
    {
        // The int is the SortType index; for example, 2 selects RareRev, which the query orders by
        // rarity, descending.
        mSortType = (SortType)sortType;
        FindMonsterLibraryInfo();
    }

    /// <summary>
    /// 図鑑絞り込みリクエスト
    /// </summary>
    /// <param name="flags"></param>
    public void ListFilter(bool[] flags)
    {
        // A flags array shorter than the 17 held flags is ignored entirely, and values past the
        // 17th are dropped. A successful copy re-runs the query.
        if (mFilterFlag.Count <= flags.Length)
        {
            for (int i = 0; i < mFilterFlag.Count; ++i)
            {
                mFilterFlag[i] = flags[i];
            }
            ListUpdate();
        }
    }

    /// <summary>
    /// 図鑑情報更新リクエスト
    /// </summary>
    public void ListUpdate()
    {
        FindMonsterLibraryInfo();
    }

    /// <summary>
    /// 図鑑リストの表示・非表示
    /// </summary>
    /// <param name="view"></param>
    public void SetView(bool view)
    {
        // OnCardDetail calls this with false when the detail view opens.
        if (collectionButton != null)
        {
            //所持数ラベル部分を非表示
            NGUITools.SetActive(collectionButton.gameObject, view);
        }

        //GridとScrollBarを一緒に非表示
        if (uiGrid != null)
        {
            NGUITools.SetActive(uiGrid.gameObject, view);
        }
        if (scrollBarCtrl != null)
        {
            scrollBarCtrl.SetActive(view);
        }
    }

    //プレハブ初期化
    void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
    {
        // updateControll stays in PrefabLoad until this field is set.
        prefabCard = arg.gameObject;
    }

    void Attach_SkillWinPrefab(VALVORIASendMessageTelegram arg)
    {
        prefabSkillWin = arg.gameObject;
    }

    /// <summary>
    /// Measures one throwaway card instance to get ItemFrameSize, which AddItemBase gives to every
    /// item. It then wires the grid and takes the unfiltered entry count. It does nothing when no
    /// card prefab is attached.
    /// </summary>
    void InitLibraryObject()
    {
        if (prefabCard)
        {
            GameObject demo = (GameObject)Instantiate(prefabCard);
            if (demo)
            {
                Bounds bds = NGUIMath.CalculateAbsoluteWidgetBounds(demo.transform);
                ItemFrameSize = bds.size;
                Destroy(demo);
            }

            InitGridObject();

            // Null filter and sort give the full library; its count is both the total and the
            // initial displayed size.
            var ret = MonsterManager.JoinOfLibrary(null, null, false);
            if (ret != null)
            {
                mMonsterLibraryMaxSize = ret.Count();
                mMonsterLibraryNowSize = mMonsterLibraryMaxSize;
            }
            else
            {
                mMonsterLibraryNowSize = mMonsterLibraryMaxSize = 0;
            }
            // Reset here and recounted as loadMonsterLibrary walks the entries.
            mMonsterLibraryOpenCount = 0;
        }
    }

    void LoadMonsterLibraryInfo()
    {
        // With an empty library no coroutine starts, and step stays at LibraryDataLoad.
        monsterJoins.Clear();

        //読み込むデータが無ければ終了
        if (0 < mMonsterLibraryMaxSize)
        {
            StartCoroutine(loadMonsterLibrary());
        }
    }

    IEnumerator loadMonsterLibrary()
    {
        int count = 0;
        // GridMaxPerLine is 0 without a UIGrid, so rows fall back to 10 cards.
        int maxPerLine = GridMaxPerLine;
        if (maxPerLine <= 0) maxPerLine = 10;
        int lastLine = mMonsterLibraryMaxSize - maxPerLine;
        if (lastLine < 0) lastLine = 0;
        foreach (var mj in MonsterManager.JoinOfLibrary(null, null, false))
        {
            monsterJoins.Add(mj);

            CardObjBase cardbase = null;
            // Returns null when the draggable camera's bounds root has no children. The entry is
            // still recorded and counted but gets no card object.
            cardbase = AddItemBase<CardObjBase>(count);
            if (cardbase != null)
            {
                cardbase.monsterJoin = mj;

                // Each item gets its own card instance, wired to OnCardDetail.
                UICardControll ucc = CreateCard();
                if (ucc)
                {
                    cardbase.uiCardControll = ucc;
                }
                // Puts the item and all its children on this object's layer.
                cardbase.gameObject.layer = gameObject.layer;
                NGUITools.SetChildLayer(cardbase.transform, gameObject.layer);

            }
            // Entries with lib set count as opened, and OnCardDetail opens only these.
            if (mj.lib != null)
            {
                mMonsterLibraryOpenCount++;
            }

            //1ラインずつ生成したら一度返す
            count++;
            // After each full row the label is updated, the grid is asked to reposition, and the
            // coroutine waits one frame.
            if (count % maxPerLine == 0)
            {
                UpdateTotalNumberLabel();
                ReqGridReposition();
                // The coroutine runs up to its first yield before StartCoroutine returns, while
                // step is still Init. The switch to Sorting therefore happens at the second row's
                // yield or later.
                if (step == LibraryStep.LibraryDataLoad)
                {
                    step = LibraryStep.Sorting;
                }
                yield return mj;
            }
        }

        // Worked example: with 50 entries and 5 per row, lastLine is 45, so items 0–4 and 46–49
        // are marked baseVisible and items 5–45 are not.
        itemBases.ForEach(obj => 
        {
            if (obj.IndexNo < maxPerLine || lastLine < obj.IndexNo)
            {
                obj.baseVisible = true;
            }
            else
            {
                obj.baseVisible = false;
            }
        });


        UpdateTotalNumberLabel();
        ReqGridReposition();
        // Reached after the last partial row as well.
        step = LibraryStep.Running;
        yield break;
    }

    /// <summary>
    /// Re-queries with the current filter and sort only to count the results, then reuses the
    /// existing items instead of creating any. Items below the count are activated and the rest
    /// deactivated; findMonsterLibrary then fills in their monster data.
    /// </summary>
    void FindMonsterLibraryInfo()
    {
        var ret = MonsterManager.JoinOfLibrary(mst => { return CheckFilterParam(mst, FilterFlags); },
                                               mst => { return GetMstSortParam(mst, mSortType); },
                                               IsDescending(mSortType));
        // The count stays 0 when the query returns null, which deactivates every item.
        mMonsterLibraryNowSize = 0;
        if (ret != null)
        {
            mMonsterLibraryNowSize = ret.Count();
        }
        int maxPerLine = GridMaxPerLine;
        if (maxPerLine <= 0) maxPerLine = 10;
        // Same first-row and last-row rule as loadMonsterLibrary, but against the filtered count:
        // 12 results with 5 per row give lastLine 7, so items 0–4 and 8–11 are marked.
        int lastLine = mMonsterLibraryNowSize - maxPerLine;
        if (lastLine < 0) lastLine = 0;
        itemBases.ForEach(obj =>
        {
            if (obj.IndexNo < maxPerLine || lastLine < obj.IndexNo)
            {
                obj.baseVisible = true;
            }
            else
            {
                obj.baseVisible = false;
            }
            if (obj.IndexNo < mMonsterLibraryNowSize)
            {
                obj.gameObject.SetActive(true);
            }
            else
            {
                obj.gameObject.SetActive(false);
            }
        });

        monsterJoins.Clear();

        // The scroll bar is recalculated for the new count before any data is reassigned.
        Recalculation();

        //読み込むデータが無ければ終了
        if (0 < mMonsterLibraryNowSize)
        {
            StartCoroutine(findMonsterLibrary());
        }
    }

    /// <summary>
    /// Runs the same query again and gives the n-th result to item n. Items keep their grid
    /// positions while their content follows the new order.
    /// </summary>
    IEnumerator findMonsterLibrary()
    {
        int count = 0;
        int maxPerLine = GridMaxPerLine;
        if (maxPerLine <= 0) maxPerLine = 10;
        foreach (var mj in MonsterManager.JoinOfLibrary(mst => { return CheckFilterParam(mst, FilterFlags);},
                                                        mst => { return GetMstSortParam(mst, mSortType);},
                                                        IsDescending(mSortType)))
        {
            monsterJoins.Add(mj);

            // Results beyond the items built at load are still recorded in monsterJoins but are
            // shown nowhere.
            if (count < itemBases.Count)
            {
                CardObjBase cardBase = itemBases[count] as CardObjBase;
                cardBase.monsterJoin = mj;
            }

            //1ラインずつ生成したら一度返す
            count++;
            // Recalculates the scroll bar and waits one frame after each full row.
            if (count % maxPerLine == 0)
            {
                Recalculation();
                yield return mj;
            }
        }

        Recalculation();
        yield break;
    }

    /// <summary>
    /// Instantiates a card named after the prefab and adds UICardControll in library view mode,
    /// with both button handlers routed to OnCardDetail. It also points the card's UIDragCamera at
    /// the grid's draggable camera, so dragging a card scrolls the list.
    /// </summary>
    UICardControll CreateCard()
    {
        GameObject demo = (GameObject)Instantiate(prefabCard);
        demo.name = prefabCard.name;

        UICardControll uic = demo.AddComponent<UICardControll>();
        uic.SetViewMode(UICardControll.ViewMode.Library);
        uic.SetButtonMethod(gameObject, "OnCardDetail", "OnCardDetail");

        UIDragCamera udc = demo.GetComponentInChildren<UIDragCamera>();
        udc.draggableCamera = draggableCamera;

        return uic;
    }

    /// <summary>
    /// Searches the scene for a CollectionButton only while none is cached, then shows opened over
    /// total, e.g. 12 of 50.
    /// </summary>
    void UpdateTotalNumberLabel()
    {
        if (!collectionButton)
        {
            collectionButton = FindObjectOfType<CollectionButton>();
        }

        if (collectionButton)
        {
            collectionButton.SetNumLabel(mMonsterLibraryOpenCount, mMonsterLibraryMaxSize);
        }
    }

    /// <summary>
    /// Only opened entries (lib set) open the detail view; the view gets the monster master data
    /// and this list is hidden.
    /// </summary>
    void OnCardDetail(UICardControll cardCtrl)
    {
        if (libraryDetail && cardCtrl)
        {
            var join = cardCtrl.monsterJoin;
            if (join.lib != null)
            {
                libraryDetail.mstMonster = join.mst;
                libraryDetail.SetView(true);
                this.SetView(false);
            }
        }
    }

    /// <summary>
    /// CardNo and the default case parse the index string, so a non-numeric index throws
    /// FormatException. Both rarity orders use chara_rare and rely on IsDescending for direction.
    /// Any other type, both category orders included, uses the parsed index.
    /// </summary>
    static int GetMstSortParam(MstMonster mm, SortType type)
    {
        int ret = 0;

        switch (type)
        {
        case SortType.CardNo:
            ret = int.Parse(mm.index);
            break;
        case SortType.Rare:
            ret = mm.chara_rare;
            break;
        case SortType.RareRev:
            ret = mm.chara_rare;
            break;
        default:
            ret = int.Parse(mm.index);
            break;
        }

        return ret;
    }

    /// <summary>
    /// Only RareRev and CategoryNew sort descending; every other value sorts ascending.
    /// </summary>
    static bool IsDescending(SortType type)
    {
        bool flag = false;

        switch (type)
        {
        case SortType.CardNo:
        case SortType.Rare:
        case SortType.CategoryOld:
            flag = false;
            break;
        case SortType.RareRev:
        case SortType.CategoryNew:
            flag = true;
            break;
        default:
            break;
        }

        return flag;
    }

    /// <summary>
    /// Worked example: element 3 gives attr 2 and checks flags[2], and rarity 4 gives 7 + 4 - 1 =
    /// 10, which is Rare04. Element 0 gives -1 and skips the attribute check. A card must pass both
    /// checks.
    /// </summary>
    static bool CheckFilterParam(MstMonster mm, bool[] flags)
    {
        bool flag = true;
        // The card's element (from 1) picks an attribute flag and its rarity (from 1) a rarity flag; a value
        // past the flags passes.
        int attr = mm.chara_element - 1, rare = (int)FilterFlag.Rare01 + mm.chara_rare - 1;
        if (0 <= attr && attr < (int)FilterFlag.Rare01 && !flags[attr]) flag = false;
        if ((int)FilterFlag.Rare01 <= rare && rare < flags.Length && !flags[rare]) flag = false;

        return flag;
    }

    //----- ----- -----

    protected override void awakeControll()
    {
        base.awakeControll();

        monsterJoins = new List<MonsterJoin>();

        // One true flag per FilterFlag member (17), so nothing is filtered out at first.
        mFilterFlag = new List<bool>();
        foreach (var it in Enum.GetValues(typeof(FilterFlag)))
        {
            mFilterFlag.Add(true);
        }

        mSortType = SortType.CardNo;
    }

    protected override void startControll()
    {
        base.startControll();

        // gridGobj is this object; parentObject is searched in PreInit for the viewport.
        parentObject = transform.parent.gameObject;
        gridGobj = gameObject;

        step = LibraryStep.PrefabLoad;
    }

    /// <summary>
    /// PrefabLoad waits for the card prefab. PreInit waits until a viewport object is known,
    /// searching the parent's descendants for one named viewportName each frame. Init builds the
    /// grid and starts loading in a single frame. Later steps are advanced by the load coroutine.
    /// </summary>
    protected override void updateControll()
    {
        switch (step)
        {
        case LibraryStep.PrefabLoad:
            if (prefabCard)
            {
                step = LibraryStep.PreInit;
            }
            break;
        case LibraryStep.PreInit:
            if (viewportGobj && gridGobj)
            {
                step = LibraryStep.Init;
            }
            else if (gridGobj && parentObject)
            {
                Transform[] trans = parentObject.GetComponentsInChildren<Transform>();
                if (0 < trans.Length)
                {
                    Transform tmp = System.Array.Find(trans, tf => { return tf.name == viewportName; });
                    if (tmp)
                    {
                        viewportGobj = tmp.gameObject;
                    }
                }
            }
            break;
        case LibraryStep.Init:
            InitLibraryObject();
            LoadMonsterLibraryInfo();
            step = LibraryStep.LibraryDataLoad;
            break;
        case LibraryStep.LibraryDataLoad:
            break;
        case LibraryStep.Running:
            break;
        default:
            break;
        }

        // The base call updates the scroll bar every frame, whatever the step.
        base.updateControll();
    }

    protected override void destroyControll()
    {
        base.destroyControll();
    }
}
