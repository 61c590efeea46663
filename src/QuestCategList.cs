using System;
using System.Collections.Generic;

/// <summary>
/// A quest category (map) of the quest mode: its type and the map pages it shows.
/// </summary>
[Serializable]
public class QuestCategList : ISetting
{
	public enum eQUEST_TYPE
	{
		NORMAL = 1,
		EVENT,
		COOP,
	}

	public string name { get; set; }
	public int type { get; set; }
	/// <summary>Further types shown together with type.</summary>
	public List<int> types = new List<int>();
	/// <summary>Map pages as the master writes them, comma separated.</summary>
	public string pageInfoString { get; set; }
	/// <summary>pageInfoString parsed by LoadJsons_QuestCategList.</summary>
	public int[] pageInfo { get; set; }
}
