/*
 * Drives the home screen's banner strip. On Awake it collects up to ten child objects named
 * banner_01 to banner_10 and attaches a HomeBannerSprite to each. After that, Update watches the
 * Lobby_Home state's resetBanner flag. When the flag is set, SettingBanner waits for the banner
 * JSON, hides every slot, then fills slots in ascending bannerId order, starting one coroutine per
 * slot that loads the atlas from an asset bundle and hands it, with the banner record, to that
 * slot's HomeBannerSprite. The static instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HomeBannerController : MonoBehaviour
{
    /// <summary>
    /// Index of the centred banner in the scroll view; moveRight cycles it through 0 to bannerCount
    /// - 1.
    /// </summary>
    int bannerIdx;
    int bannerCount;
    public float fadeTime = 0.15f;
    float moveDeltaTime;
    bool initBanner;
    bool fadeOut;
    bool fadeIn;
    float fadeDeltaTime;

    List<Transform> bannerList;
    BRINENEX_AutoScrollView mAutoScrollView;

    static HomeBannerController mInstance;
    public static HomeBannerController getInstance()
    {
        return mInstance;
    }

    public virtual void OnDestroy()
    {
        mInstance = null;
    }

    void Awake()
    {
        mInstance = this;
        mAutoScrollView = this.gameObject.GetComponentInChildren<BRINENEX_AutoScrollView>();
        InitBanner();
    }

    void Update()
    {
        if (this.initBanner)
        {
            // Polled every frame once InitBanner has run; the flag is cleared only after
            // SettingBanner has queued its work, so one request queues one load.
            var state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Home>();
            if (state.resetBanner)
            {
                SettingBanner();
                state.resetBanner = false;
            }
        }
    }

    public void moveLeft()
    {
    }
    public void moveRight()
    {
        // With bannerCount 3, bannerIdx steps 0, 1, 2 and then wraps back to 0.
        bannerCount = 3;
        Debug.Log("bannerCount={0}", bannerCount);
        {
           if( bannerIdx == (bannerCount - 1) )
           {
              bannerIdx = 0;

              fadeOut = true;

           }
           else
           {
              bannerIdx++;

              fadeOut = true;
           }

           // The scroll view is recentred on the new index and then wrapped.
           mAutoScrollView.SetCenterId(bannerIdx);
           mAutoScrollView.WrapContent();

           moveDeltaTime = 0f;
        }
    }

    public List<BannerList> getBanner()
    {
        Dictionary<string, BannerList> bannerData = ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
        var sortedList = bannerData.Values.ToList();
        sortedList.Sort((x, y) =>
        {
            // Ascending by bannerId: records with ids 5, 2, 9 come out as 2, 5, 9.
            return x.bannerId - y.bannerId;
        });
        return sortedList;
    }

    private void InitBanner()
    {
        // The component that receives banner clicks lives on this same object and is added if
        // absent, so every slot gets a click target.
        APEvent_Lobby_Home defaultMenu = this.gameObject.GetComponent<APEvent_Lobby_Home>();
        if (defaultMenu == null)
        {
            defaultMenu = this.gameObject.AddComponent<APEvent_Lobby_Home>();
        }

        bannerList = new List<Transform>();
        // Passing true includes inactive children, so slots hidden at startup are still found.
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>(true);
        for (int index = 1; index <= 10; ++index)
        {
            // Two-digit names: index 3 gives banner_03. Missing names are skipped, so bannerList
            // may hold fewer than ten slots, kept in name order.
            string name = string.Format("banner_{0:00}", index);
            var target = System.Array.Find(trans, (Transform obj) => { return obj.name == name; });
            if (target != null)
            {
                bannerList.Add(target);
                HomeBannerSprite sprite = target.gameObject.AddComponent<HomeBannerSprite>();
                {
                    sprite.SetButtonTarget(defaultMenu.gameObject);
                }
            }
        }

        initBanner = true;
    }

    private void SettingBanner()
    {
        var hundle = LocationEntityBase<Lobby>.getInstance();
        // Keyed by this instance's hash code; the first delegate is the readiness check (the
        // banner loader exists and has loaded), and the second does the layout.
        string key = this.GetHashCode().ToString();
        QueboxCollection.createQueboxAndAddQue(key, () =>
        {
            return ILoadJsonUserNlib<JsonData_BannerList, BannerList>.GetInstance() != null && ILoadJsonUserNlib<JsonData_BannerList, BannerList>.GetInstance().isLoaded();

        }, () =>
        {
            // 配置物を一旦非表示にしておく
            bannerList.ForEach(c => { NGUITools.SetActive(c.gameObject, false); });
            Debug.Log("============================= start ...post load of banner");
            int idx = 0;
            foreach (var e in getBanner())
            {
                // A record with a null State is skipped without using up a slot; records beyond
                // the number of slots are not shown.
                if (e.State == null)
                {
                    continue;
                }

                if (idx < bannerList.Count)
                {
                    NGUITools.SetActive(bannerList[idx].gameObject, true);
                    hundle.StartCoroutine(getBanner(e, bannerList[idx].gameObject));
                }

                ++idx;
            }
            
            // Lobby_Home is repositioned after the slots' active flags have changed.
            LocationEntityBase<Lobby_Home>.getInstance().repositionNow();
        });
    }

    public IEnumerator getBanner(BannerList banner, GameObject gobjBanner)
    {
        FactoryAssetFromAssetBundle<UIAtlas> loader = new FactoryAssetFromAssetBundle<UIAtlas>();
        // The load runs on the Lobby object's coroutine runner, not on this component.
        LocationEntityBase<Lobby>.getInstance().StartCoroutine(loader.loadAsync(banner.Bundle, banner.Atlas, false, false));
        TryLoop loop = new TryLoop().setMethod(delegate ()
        {
            return loader.isLoaded == false;
        });

        // Yields one frame per pass while loop.Next() is true; the predicate it was given reports
        // that the atlas is still loading.
        while (loop.Next())
        {
            yield return true;
        }

        // If the slot has no HomeBannerSprite, the loaded atlas is not applied.
        var sprite = gobjBanner.GetComponent<HomeBannerSprite>();
        if (sprite != null)
        {
            sprite.SetAtlasAndSprite(loader.LoadAsyncResult, banner.Image);
            sprite.SetBannerInfo(banner);
        }
        yield break;
    }
}
