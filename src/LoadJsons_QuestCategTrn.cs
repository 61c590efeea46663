/*
 * Loads QuestCategTrn data, copying each record's mapId into index before the base extension runs.
 */
using UnityEngine;
#pragma warning disable

///クエストJSOのアクセス用エントリー
public class LoadJsons_QuestCategTrn : ILoadJsonUserDefault<QuestCategTrn>
{
	///置き換えのコード
	public readonly string REMOVE_JSON_PARAMS=" gone ";

	///コンストラクタ
	public LoadJsons_QuestCategTrn(){
	}
	
	///リプレースもどき
	protected override void setParamExtension( ref ISetting val ){
		QuestCategTrn trn = val as QuestCategTrn;
		trn.index = trn.mapId;
		// val is reassigned so the base call receives the updated record.
		val = trn;
		base.setParamExtension(ref val);
	}
}
