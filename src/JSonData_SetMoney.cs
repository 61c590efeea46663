/*
 * Sends the player's money to the SetMoney API; the class takes no result type of its own and
 * reuses the empty JsonData_SetMoney class for it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// お金関連のjsonデータ格納クラス
/// </summary>
public class JsonData_SetMoney : JsonData
{
}

public class LoadJsons_SetMoney : ILoadJsonUserNlib<JsonData_SetMoney,JsonData_SetMoney>
{
	// 送信用フィールド
	public int money;
	public override string getMyApiName() {return ApiTarget.Name.SetMoney.ToString();}
	protected override Dictionary<string,object> getNlibPostParameter()
	{
		var post_data = new Dictionary<string, object> ();
		// The value is posted as it stands, even when zero or negative, unlike the range-checked
		// fields of other requests.
		post_data.Add("money", money);
		return post_data;
	}
}
