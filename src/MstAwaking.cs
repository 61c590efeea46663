using System;

/// <summary>
/// 覚醒マスター (Json/LoadJsons_MstAwaking.txt): the parameter rate of each awake count.
/// </summary>
public class LoadJsons_MstAwaking : ILoadJsonUserDefault<MstAwaking>
{
	/// <summary>The row of awake count level, or null.</summary>
	public MstAwaking GetLevelData(int level)
	{
		foreach(var item in data.Values){
			if(item.level == level){
				return item;
			}
		}
		return null;
	}
}

[Serializable]
public class MstAwaking : ISetting
{
	public int level { get; set; }
	/// <summary>Rate in millionths together with MstDefines.awake_coef.</summary>
	public long value { get; set; }
}
