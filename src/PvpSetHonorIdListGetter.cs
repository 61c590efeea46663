using UnityEngine;


/// <summary>
/// ICategGet:ユーザ情報の獲得用
/// </summary>
public class PvpSetHonorIdListGetter : ISettingGetter<JsonData_SetPvpHonorIdList, ResultHonorIdList >
{
}
