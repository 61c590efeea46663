using UnityEngine;


/// <summary>
/// ICategGet:ユーザ情報の獲得用
/// </summary>
public class FriendBattleEndGetter : ISettingGetter<JsonData_FriendBattleEndDummy, QuestEndResult>
{
}
