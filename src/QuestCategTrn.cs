using System;
using System.Collections.Generic;

/// <summary>
/// The player's state of a quest category (map), keyed by mapId: the player has reached it.
/// </summary>
[Serializable]
public class QuestCategTrn : ISetting
{
	public string mapId { get; set; }

	/// <summary>
	/// The categories of the master that the player has (a state row for), keyed as the master.
	/// </summary>
	public static Dictionary<string, QuestCategList> mergeMaster()
	{
		var rtn = new Dictionary<string, QuestCategList>();
		var trn = ISettingGetter<JsonData_QuestCategTrn, QuestCategTrn>.GetAll();
		foreach(var item in ISettingGetter<QuestCategList>.GetAll()){
			if(trn.ContainsKey(item.Key)){
				rtn.Add(item.Key, item.Value);
			}
		}
		return rtn;
	}
}
