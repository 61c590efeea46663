using UnityEngine;
using LitJson;




/// <summary>
/// ICategGet:ユーザ情報の獲得用
/// </summary>
public class GetQuestDataGetter : ISettingGetter<JsonData_GetQuestDataDummy, GetQuestDataResult>
{
}
