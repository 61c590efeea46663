using System;

/// <summary>マスクパーツ解放条件 (Json/LoadJsons_MaskConditionsData.txt)</summary>
public class LoadJsons_MaskConditionsData : ILoadJsonUserDefault<MaskConditionsData>
{
}

[Serializable]
public class MaskConditionsData : ISetting
{
	public string mask_conditions_txt { get; set; }
}

public class MaskConditionsDataGetter : ISettingGetter<MaskConditionsData>
{
	public static MaskConditionsData GetData(string id)
	{
		MaskConditionsData v;
		return (id != null && GetAll().TryGetValue(id, out v)) ? v : null;
	}
}

/// <summary>マスクパーツ効果 (Json/LoadJsons_MaskParamData.txt)</summary>
public class LoadJsons_MaskParamData : ILoadJsonUserDefault<MaskParamData>
{
}

/// <summary>
/// Text of a mask part effect: a format taking the hit points, attack and speed it adds.
/// </summary>
[Serializable]
public class MaskParamData : ISetting
{
	public string mask_param_txt { get; set; }
}

public class MaskParamDataGetter : ISettingGetter<MaskParamData>
{
	public static MaskParamData GetData(string id)
	{
		MaskParamData v;
		return (id != null && GetAll().TryGetValue(id, out v)) ? v : null;
	}
}
