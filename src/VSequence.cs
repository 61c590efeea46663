/*
 * A location for an event sequence, named by its event id. The static helpers turn a quest's map,
 * part and quest numbers into an event id string. AutoComponentName appends eventid to the base
 * name as seven digits.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSequence : LocationDefault<VSequence>
{
	// おぼえ、シーンメッセージで、この文字列に変換しています.
	public static readonly string name_format = "{0}_{1:d7}";
		public static string parseEventIdFromQuest(QuestCheckTelegram param) {
			return parseEventIdFromQuest(param.mapid, param.partid, param.questid, param.onclear);
		}

		public static string parseEventIdFromQuest(int mapid, int partid, int questid, bool onclear) {
			// Example: map 1, part 2, quest 5 gives "0102005"; on clear the quest becomes 105,
			// giving "0102105".
			return string.Format("{0:00}{1:00}{2:000}", mapid, partid, onclear ? questid + 100 : questid);
		}

	/// <summary>
	/// 再生イベント.
	/// </summary>
	public int eventid { get; set; }
	
	// コンポーネントネームを生成して返す.
	public override string AutoComponentName (){
		// Example: base name X and eventid 42 give "X_0000042"; the base name is computed twice.
		Debug.Log( "AutoComponentName ...{0}", string.Format( VSequence.name_format, base.AutoComponentName(), eventid ) );
		return string.Format( VSequence.name_format, base.AutoComponentName(), eventid );
	}

	/// <summary>
	/// シーン内メッセージの取得設定.
	/// </summary>
	public override void setMessageTable()
	{
	}

	public Dictionary<string, GameObject> characters = new Dictionary<string, GameObject>();
}
