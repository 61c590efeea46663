using UnityEngine;
using LitJson;


using System;


/// <summary>
/// API結果を有効化するためのスクリプト　JSONの結果がこの形であることを示す
/// </summary>
[System.SerializableAttribute]
public class ResultHonorIdList : ISetting
{
	/// <summary>
	/// ユーザのニックネーム称号リストのID列
	/// </summary>
	public int [] honorIdList{set;get;}
}
