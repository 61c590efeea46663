using UnityEngine;
using System;

#pragma warning disable
///<summary>
///クエストの挑戦用IDの発行の結果
///</summary>
[System.SerializableAttribute]
public class PublishContinueIdSetting : ISetting
{
	#pragma warning restore

	/// <summary>
	/// 挑戦用ID
    /// </summary>
	public string continueId{set;get;}

}
