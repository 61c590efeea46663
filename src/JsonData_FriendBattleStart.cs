/*
 * Empty JsonData subtype, the first type argument of LoadJsons_FriendBattleStart.
 */
using UnityEngine;
using LitJson;




public class JsonData_FriendBattleStart : JsonData{
}
