using System;
using System.Collections.Generic;
using System.Text;

/// <summary>肩書マスター (Json/LoadJsons_TitleData.txt): the words honors are built from.</summary>
public class LoadJsons_TitleData : ILoadJsonUserDefault<TitleData>
{
}

/// <summary>
/// One honor word; genre 1 words stand first and last, genre 2 words join them.
/// </summary>
[Serializable]
public class TitleData : ISetting
{
	public int genre_id { get; set; }
	public string name { get; set; }
}

public class TitleDataGetter : ISettingGetter<TitleData>
{
	/// <summary>Shown for an honor slot that holds no word.</summary>
	public static readonly string TitleUnsetText = "----";

	/// <summary>The word of honor id, or TitleUnsetText.</summary>
	public static string GetTitle(int id)
	{
		TitleData v;
		return GetAll().TryGetValue(id.ToString(), out v) && !string.IsNullOrEmpty(v.name) ? v.name : TitleUnsetText;
	}

	/// <summary>The player's designation: the words of the honor ids in order.</summary>
	public static string CreateTitle(int[] ids)
	{
		if(ids == null || ids.Length == 0){
			return TitleUnsetText;
		}
		var sb = new StringBuilder();
		foreach(var id in ids){
			sb.Append(GetTitle(id));
		}
		return sb.ToString();
	}
}
