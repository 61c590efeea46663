/*
 * Drives the gacha top menu through a step machine run from updateControll. It waits for the menu
 * prefab to arrive through Attach_GachaTopMenu and instantiates the menu once. It then loads gacha
 * settings with a LoadJsons_Gachasetting component and, when loading is done, turns them into
 * pages and shows the menu. Re-enabling the object while Running sends it back to the load step,
 * and loads closer together than Define._span_reload_gachamenu seconds are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaTop : UIControllBase
{
    enum eStep : int
    {
        WaitPrefabLoad = 0,
        Init,

        ReqGetGachaList,
        WaitGetGachaList,

        Running,
    };
    private eStep mStep;

    private LoadJsons_Gachasetting ljGachasetting = null;
    private UnityEngine.Object prefabGachaTopMenu = null;
    private GachaTopMenu gachaTopMenu = null;

    /// <summary>
    /// MinValue makes the first interval huge, so the first request always loads.
    /// </summary>
    private DateTime pre_time_LoadJsons_Gachasetting = DateTime.MinValue;

    void Attach_GachaTopMenu ( VALVORIASendMessageTelegram arg )
    {
        // Setting this releases the WaitPrefabLoad step on the next update.
        prefabGachaTopMenu = arg.gameObject;
    }

    void Init()
    {
        GameObject go_gachatopmenu = GameObject.Instantiate(prefabGachaTopMenu) as GameObject;
        go_gachatopmenu.name = "gacha_top_menu";
        UIControllBase.SetParent(go_gachatopmenu, base.transform);
        gachaTopMenu = go_gachatopmenu.AddComponent<GachaTopMenu>();
        gachaTopMenu.SetReceiver(this);
        gachaTopMenu.SetView(false);
    }

    List<GachaTopMenu.PageData> CreatePageData()
    {
        List<GachaTopMenu.PageData> result = new List<GachaTopMenu.PageData>();

        // The owner's friendPoint decides which point-cost multi draws are offered.
        int current_point = ParameterUserProfile.OwnerProfile.friendPoint;
        Dictionary<string,Gachasetting> list = ISettingGetter<JsonData_Gachasetting, Gachasetting>.GetAll();
        foreach (KeyValuePair<string,Gachasetting> gs in list) {
            // Only costType 0 draws of 2 to 10 results are checked against points. With 300
            // points, a 10-result draw costing 500 gives 300 - 500 < 0 and is skipped. A cost of 0
            // or less is skipped too.
            if (gs.Value.costType == 0
                 && (gs.Value.dischargeNumber >= 2 && gs.Value.dischargeNumber <= 10) ) {
                if (gs.Value.cost <= 0) {
                    continue;
                } else if ((current_point - gs.Value.cost) < 0) {
                    //ポイント足りない
                    continue;
                }
            }

            if ((0 < gs.Value.campaignLimitCount) && (gs.Value.campaignRestCount <= 0) ){
                //体験ガチャ回数オーバー
                continue;
            }


            GachaTopMenu.PageData pageData = result.Find( obj => obj.groupId == gs.Value.groupId );
            if (pageData == null) {
                pageData = new GachaTopMenu.PageData();
                result.Add(pageData);
            }

            // Multi draws keep the one with the most results per page, or the first seen on a tie.
            // Single draws fill onceGachaLimit with the first campaign-limited one and onceGacha
            // with the first other. A later limited one can still fill onceGacha if onceGachaLimit
            // is taken.
            if (gs.Value.dischargeNumber > 1) {
                if (pageData.moreGacha == null) {
                    pageData.moreGacha = gs.Value;
                } else if (pageData.moreGacha.dischargeNumber < gs.Value.dischargeNumber) {
                    pageData.moreGacha = gs.Value;
                }
            } else {
                if (pageData.onceGachaLimit == null && (0 < gs.Value.campaignLimitCount) ) {
                    //体験ガチャ
                    pageData.onceGachaLimit = gs.Value;
                } else if (pageData.onceGacha == null) {
                    pageData.onceGacha = gs.Value;
                }
            }
        }

        //単発あるものだけをリストア
        List<GachaTopMenu.PageData> result_selected = new List<GachaTopMenu.PageData>();
        foreach (GachaTopMenu.PageData p in result) {
            if ((p.onceGacha != null) || (p.onceGachaLimit != null) ) {
                result_selected.Add(p);
            }
        }

        return result_selected;
    }

    void OnEnable()
    {
        // Only Running is reset; enabling during loading leaves the step as it is.
        switch( mStep ){
        case eStep.Running:
            mStep = eStep.ReqGetGachaList;
            break;
        }
    }

    void ReqGetGachaList()
    {
        if (ljGachasetting != null) {
            UnityEngine.Object.Destroy(ljGachasetting);
        }
        // The menu stays hidden until the new settings are loaded and turned into pages.
        gachaTopMenu.SetView(false);
        ljGachasetting = base.gameObject.AddComponent<LoadJsons_Gachasetting>();

        pre_time_LoadJsons_Gachasetting = DateTime.Now;
    }

    protected override void awakeControll()
    {
        mStep = eStep.WaitPrefabLoad;
    }
    protected override void startControll()
    {
    }
    protected override void updateControll()
    {

        switch (mStep) {
            case eStep.WaitPrefabLoad:
                if (prefabGachaTopMenu) {
                    mStep = eStep.Init;
                    // Init runs once, because the step then moves on and never returns to
                    // WaitPrefabLoad.
                    Init();
                    mStep = eStep.ReqGetGachaList;
                }
                break;

            case eStep.ReqGetGachaList:
                {
                    bool flag_reload = true;
                    TimeSpan diff = DateTime.Now - pre_time_LoadJsons_Gachasetting;
                    if ( diff.TotalSeconds < Define._span_reload_gachamenu ){
                        //短過ぎる時間でのリロード
                        flag_reload = false;
                    }
                    if (flag_reload) {
                        ReqGetGachaList();
                    }
                }
                // The step advances even when the reload is skipped. The existing loader is then
                // checked again and its settings rebuilt into pages, so friend points are re-read.
                mStep = eStep.WaitGetGachaList;
                break;

            case eStep.WaitGetGachaList:

                {
                    // Polled once per update until the loader reports it is loaded.
                    if (ljGachasetting.isLoaded()) {
                        List<GachaTopMenu.PageData> pageDatalist = CreatePageData();

                        gachaTopMenu.SetView(true);
                        gachaTopMenu.SetGachaData(pageDatalist);
                        mStep = eStep.Running;
                    }
                }
                break;

            case eStep.Running:
                break;
        }
    }
    protected override void destroyControll()
    {
    }
}
