using UnityEngine;
using System;
using LitJson;
#pragma warning disable

/// <summary>
/// API結果を有効化するためのスクリプト　JSONの結果がこの形であることを示す
/// </summary>
[System.SerializableAttribute]
public class PublishStartQuestResult : ISetting
{
#pragma warning restore

	/// <summary>
	/// 挑戦用IDの文字列
	/// </summary>
	public string startId{set;get;}	
	
}
