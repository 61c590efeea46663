/*
 * Requests the prize list for gacha_id (default 1) and builds a GetGachaPrizeList from the raw
 * response before parsing. OnLoad then hands that list to onFinish before the base step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class LoadJsons_GetGachaPrizeList : ILoadJsonUserNlib<JsonData_GetGachaPrizeList, JsonData_GetGachaPrizeList>
{
    public System.Action<GetGachaPrizeList> onFinish;

    public int gacha_id = 1;

    public GetGachaPrizeList gachaPrizeList;

    #region implemented abstract members of ILoadJsonUserNlib

    public override string getMyApiName()
    {
        return ApiTarget.Name.GetGachaPrizeList.ToString();
    }

    protected override void setParamExtension (ref ISetting val)
    {
        base.setParamExtension(ref val);
    }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        var param = new Dictionary<string, object>();
        param.Add("gacha_id",gacha_id);
        
        return param;
    }


    #endregion

    protected override void setParamExtensionParseBefore<Tresult> (ref Tresult val)
    {
        var data = val as JsonData;

        gachaPrizeList = new GetGachaPrizeList(data);

        val = data as Tresult;
    }

    public override void OnLoad ()
    {
        // No result code is checked here, so onFinish receives whatever gachaPrizeList was last
        // built, which is null if none was.
        if (onFinish != null)
        {
            onFinish(gachaPrizeList);
        }
        base.OnLoad ();
    }
}
