/*
 * Binds the banner list JSON type to BannerList through the generic ISettingGetter base.
 */
using UnityEngine;
using LitJson;


public class BannerListGetter : ISettingGetter<JsonData_BannerList, BannerList>
{
}
