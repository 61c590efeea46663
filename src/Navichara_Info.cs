using System;

/// <summary>ナビキャラマスター (Json/LoadJsons_Navichara_Info.txt)</summary>
public class LoadJsons_Navichara_Info : ILoadJsonUserDefault<Navichara_Info>
{
}

/// <summary>
/// A navigator character the player can set on the home screen.
/// </summary>
[Serializable]
public class Navichara_Info : ISetting
{
	public string chara_name { get; set; }
	public string chara_id { get; set; }
}

public class NavicharaInfoGetter : ISettingGetter<Navichara_Info>
{
	public static Navichara_Info GetData(string id)
	{
		Navichara_Info v;
		return (id != null && GetAll().TryGetValue(id, out v)) ? v : null;
	}
}
