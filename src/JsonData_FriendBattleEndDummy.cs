/*
 * Empty JsonData subtype whose GetAll returns FriendBattleEndGetter's stored QuestEndResults.
 */
using UnityEngine;
using LitJson;



public class JsonData_FriendBattleEndDummy : JsonData{
	public static System.Collections.Generic.Dictionary<string, QuestEndResult> GetAll() { return FriendBattleEndGetter.GetAll(); }
}
