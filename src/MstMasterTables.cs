using System;

/// <summary>強化マスター (Json/LoadJsons_MstBuildUp.txt)</summary>
public class LoadJsons_MstBuildUp : ILoadJsonUserDefault<MstBuildUp>
{
}

/// <summary>
/// Total experience of a level (row key) for each rarity: total_exp1..6, total_exp31..36 for
/// humans and hybrids, and total_exp11..16 / 21..26 for quinques and masks, whose rare is 10 / 20 +
/// the rarity (UtilityGame reads the column by name).
/// </summary>
[Serializable]
public class MstBuildUp : ISetting
{
	/// <summary>The exp a material card of this level gives (its exp base).</summary>
	public int exp { get; set; }
	public int total_exp1 { get; set; }
	public int total_exp2 { get; set; }
	public int total_exp3 { get; set; }
	public int total_exp4 { get; set; }
	public int total_exp5 { get; set; }
	public int total_exp6 { get; set; }
	public int total_exp31 { get; set; }
	public int total_exp32 { get; set; }
	public int total_exp33 { get; set; }
	public int total_exp34 { get; set; }
	public int total_exp35 { get; set; }
	public int total_exp36 { get; set; }
	public int total_exp11 { get; set; }
	public int total_exp12 { get; set; }
	public int total_exp13 { get; set; }
	public int total_exp14 { get; set; }
	public int total_exp15 { get; set; }
	public int total_exp16 { get; set; }
	public int total_exp21 { get; set; }
	public int total_exp22 { get; set; }
	public int total_exp23 { get; set; }
	public int total_exp24 { get; set; }
	public int total_exp25 { get; set; }
	public int total_exp26 { get; set; }
}

/// <summary>成長係数マスター (Json/LoadJsons_MstGrowCoef.txt)</summary>
public class LoadJsons_MstGrowCoef : ILoadJsonUserDefault<MstGrowCoef>
{
}

/// <summary>
/// Growth of the stats at a level (row key), in 1/10000 of the way from minimum to maximum, per
/// growth type and rarity: flat_n, slow_n, wave_n (n = rare % 10) and mask_flat.
/// </summary>
[Serializable]
public class MstGrowCoef : ISetting
{
	public int flat_1 { get; set; }
	public int flat_2 { get; set; }
	public int flat_3 { get; set; }
	public int flat_4 { get; set; }
	public int flat_5 { get; set; }
	public int flat_6 { get; set; }
	public int slow_1 { get; set; }
	public int slow_2 { get; set; }
	public int slow_3 { get; set; }
	public int slow_4 { get; set; }
	public int slow_5 { get; set; }
	public int slow_6 { get; set; }
	public int wave_1 { get; set; }
	public int wave_2 { get; set; }
	public int wave_3 { get; set; }
	public int wave_4 { get; set; }
	public int wave_5 { get; set; }
	public int wave_6 { get; set; }
	public int mask_flat { get; set; }
}

/// <summary>レベル上限マスター (Json/LoadJsons_MstLevelLimit.txt)</summary>
public class LoadJsons_MstLevelLimit : ILoadJsonUserDefault<MstLevelLimit>
{
}

[Serializable]
public class MstLevelLimit : ISetting
{
	public int rare { get; set; }
	public int limit_break { get; set; }
	public int max_level { get; set; }
}

/// <summary>経験値テーブル (Json/LoadJsons_MstExpTable.txt)</summary>
public class LoadJsons_MstExpTable : ILoadJsonUserDefault<MstExpTable>
{
}

[Serializable]
public class MstExpTable : ISetting
{
	public int level { get; set; }
	public int exp { get; set; }
}

/// <summary>進化マスター (Json/LoadJsons_MstEvolution.txt)</summary>
public class LoadJsons_MstEvolution : ILoadJsonUserDefault<MstEvolution>
{
}

/// <summary>
/// Evolution of a card (row key = its master id): what it becomes, the cost and up to five
/// materials.
/// </summary>
[Serializable]
public class MstEvolution : ISetting
{
	public string evolved_id { get; set; }
	public int synthetic_cost { get; set; }
	public string material1 { get; set; }
	public string material2 { get; set; }
	public string material3 { get; set; }
	public string material4 { get; set; }
	public string material5 { get; set; }
}

/// <summary>限界突破素材マスター (Json/LoadJsons_MstLimitBreakMaterial.txt)</summary>
public class LoadJsons_MstLimitBreakMaterial : ILoadJsonUserDefault<MstLimitBreakMaterial>
{
}

[Serializable]
public class MstLimitBreakMaterial : ISetting
{
	public string mst_id { get; set; }
	public string material { get; set; }
	public int num { get; set; }
}

/// <summary>経験値取得時の台詞 (Json/LoadJsons_GetExpSpeech.txt)</summary>
public class LoadJsons_GetExpSpeech : ILoadJsonUserDefault<GetExpSpeech>
{
}

[Serializable]
public class GetExpSpeech : ISetting
{
	public string mst_id { get; set; }
	public string speech { get; set; }
}

/// <summary>カード説明文 (Json/LoadJsons_CardExplaine.txt)</summary>
public class LoadJsons_CardExplaine : ILoadJsonUserDefault<CardExplaine>
{
}

/// <summary>Explanation text of a card (row key = its master id).</summary>
[Serializable]
public class CardExplaine : ISetting
{
	public string massage { get; set; }
}

/// <summary>カード入手時の台詞 (Json/LoadJsons_CardGetSpeech.txt)</summary>
public class LoadJsons_CardGetSpeech : ILoadJsonUserDefault<CardGetSpeech>
{
}

[Serializable]
public class CardGetSpeech : ISetting
{
	public string speech { get; set; }
}

/// <summary>武器とアイテムの属性関係 (Json/LoadJsons_GroupData.txt)</summary>
public class LoadJsons_GroupData : ILoadJsonUserDefault<GroupData>
{
}

/// <summary>特殊能力マスター (Json/LoadJsons_SpecialData.txt)</summary>
public class LoadJsons_SpecialData : ILoadJsonUserDefault<SpecialData>
{
}

/// <summary>アイテムマスター (Json/LoadJsons_ItemData.txt)</summary>
public class LoadJsons_ItemData : ILoadJsonUserDefault<ItemData>
{
}

public class ItemDataGetter : ISettingGetter<ItemData>
{
	/// <summary>The master row of id, or null when the table lacks it.</summary>
	public static ItemData GetItemData(string id)
	{
		ItemData v;
		return (id != null && GetAll().TryGetValue(id, out v)) ? v : null;
	}
}
