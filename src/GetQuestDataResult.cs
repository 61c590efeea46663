using UnityEngine;

using System;
using LitJson;

#pragma warning disable

/// <summary>
/// API結果を有効化するためのスクリプト　JSONの結果がこの形であることを示す
/// </summary>
[System.SerializableAttribute]
public class GetQuestDataResult : ISetting
{
	#pragma warning restore

	/// <summary>
	/// インスタンスID
	/// </summary>
	public int instanceId{set;get;}

	/// <summary>
	/// クエストデータ
	/// </summary>
	public string mapId{set;get;}
	
	/// <summary>
	/// The IDs arrive as strings here, unlike the int fields posted by the start loaders.
	/// </summary>
	public string partId{set;get;}  
	public string questId{set;get;}
 
	/// <summary>
	/// 協力者リスト
	/// </summary>
	public QuestCooper helperList {set;get;}
}
