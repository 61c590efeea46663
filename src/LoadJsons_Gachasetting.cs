/*
 * Loads the gacha list with an empty post body and fixes up the entry data.
 * setParamExtensionParseBefore replaces a null itemId with 0. setParamExtension then fills the
 * capitalized Gachasetting fields from the server's lowercase ones before the base step.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class LoadJsons_Gachasetting : ILoadJsonUserNlib<JsonData_Gachasetting, Gachasetting>
{

    public System.Action onFinish;

    public readonly string REMOVE_JSON_PARAMS = " gone ";

    public enum PriceType
    {
        Stone = 0,
        Point,
        Ticket,
    }

    public override string getMyApiName()
    {
        return ApiTarget.Name.GetGachaList.ToString();
    }

    protected override Dictionary<string, object> getNlibPostParameter()
    {
        return new Dictionary<string, object>();
    }

    protected override void setParamExtensionParseBefore<Tresult> (ref Tresult val)
    {
        var data = val as JsonData;
        // A JSON null marker in itemId is overwritten with 0 so the int field receives a number.
        if (data ["itemId"].ToString() == LoaderSetting_Method.JSON_NULL_PARAM)
        {
            data ["itemId"] = 0;
        }
        val = data as Tresult;
    }

    protected override void setParamExtension (ref ISetting val)
    {
        var _val = val as Gachasetting;
        // An existing GachaId is kept; otherwise gachaId is converted, e.g. 12 becomes "12".
        _val.GachaId = _val.GachaId ?? _val.gachaId.ToString();
        _val.URL = _val.webviewUrl;

        _val.Price = _val.cost;

        _val.PriceType = parseCostType (_val.costType);

        _val.GroupID = _val.groupId;

        base.setParamExtension (ref val);
    }

    /// <summary>
    /// Maps server cost codes to PriceType names: 1 gives Stone, 0 gives Point, and any other value
    /// (e.g. 2) gives Ticket. The enum's numeric values are not used.
    /// </summary>
    string parseCostType (int type)
    {
        switch (type)
        {
        case 1:
            return LoadJsons_Gachasetting.PriceType.Stone.ToString ();
        case 0:
            return LoadJsons_Gachasetting.PriceType.Point.ToString ();
        default:
            return LoadJsons_Gachasetting.PriceType.Ticket.ToString ();
        }
    }

    public override void OnLoad ()
    {
        if (onFinish != null)
        {
            onFinish ();
        }

        base.OnLoad ();
    }


}
