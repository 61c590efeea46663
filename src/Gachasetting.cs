/*
 * Declares the gacha list entry fields and the getter and loader types bound to them. The
 * capitalized fields (GachaId, PriceType, Price, URL, GroupID) are filled from the lowercase
 * server fields by LoadJsons_Gachasetting after parsing.
 */
using UnityEngine;
using System;
using LitJson;

public class GachaSettingGetter : ISettingGetter<JsonData_Gachasetting, Gachasetting>
{
}

[System.Serializable]
public class Gachasetting : ISetting
{
	
    /// <summary>
    /// Overwritten from the lowercase fields in LoadJsons_Gachasetting.setParamExtension, except
    /// that GachaId keeps any value already present.
    /// </summary>
    public string GachaId { get; set; }
    public string PriceType { get; set; }
    public int Price { get; set; }
    public string URL { get; set; }
    public int GroupID { get; set; }
    public int gachaId { get; set; }
    public string name { get; set; }
    public int groupId { get; set; }
    public int type { get; set; }
    public int costType { get; set; }
    public int cost { get; set; }
    public int itemId { get; set; }
    public int dischargeNumber { get; set; }
    public int baseAssetId { get; set; }
    public string webviewUrl { get; set; }

    public MyDateTime startDate { get; set; }
    public MyDateTime endDate { get; set; }

    public string webviewSpaceId { get; set; }
    public int campaignLimitCount { get; set; }
    public int campaignRestCount { get; set; }

   
    
}

// LoadJsons_GetGachaList
public class LoadJsons_GetGachaList : LoadJsons_Gachasetting
{

}
