using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>覚醒能力マスター (Json/LoadJsons_Awake_data.txt)</summary>
public class LoadJsons_Awake_data : ILoadJsonUserDefault<Awake_data>
{
}

/// <summary>
/// One awake ability of a card: reached at need_awake_number awakenings, of kind type
/// (ChrDefine.eAwakeType), adding amount or granting skill_id.
/// </summary>
[Serializable]
public class Awake_data : ISetting
{
	public string mst_id { get; set; }
	public int need_awake_number { get; set; }
	public int type { get; set; }
	public int amount { get; set; }
	public string skill_id { get; set; }
}

public class AwakeDataGetter : ISettingGetter<Awake_data>
{
	/// <summary>The awake abilities of card mst_id in the order they are reached.</summary>
	public static List<Awake_data> GetList(string mst_id)
	{
		return GetAll().Values.Where(c => c.mst_id == mst_id).OrderBy(c => c.need_awake_number).ToList();
	}

	/// <summary>Sum of the amounts of kind type that card mst_id has reached with awake_count awakenings.</summary>
	public static int GetAwakeAmount(string mst_id, int type, int awake_count)
	{
		return GetList(mst_id).Where(c => c.type == type && c.need_awake_number <= awake_count).Sum(c => c.amount);
	}
}

/// <summary>覚醒種別ごとの文言とアイコン (Json/LoadJsons_Awake_Type_Mess_Icon.txt), keyed by the kind number.</summary>
public class LoadJsons_Awake_Type_Mess_Icon : ILoadJsonUserDefault<Awake_Type_Mess_Icon>
{
}

[Serializable]
public class Awake_Type_Mess_Icon : ISetting
{
	public string awake_skill { get; set; }
	public string awake_skill_text { get; set; }
	public string icon { get; set; }
	public string off_icon { get; set; }
}

public class AwakeMessIconDataGetter : ISettingGetter<Awake_Type_Mess_Icon>
{
	/// <summary>Text and icons of awake kind type, or null.</summary>
	public static Awake_Type_Mess_Icon GetMessData(int type)
	{
		Awake_Type_Mess_Icon v;
		return GetAll().TryGetValue(type.ToString(), out v) ? v : null;
	}
}
