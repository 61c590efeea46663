/// <summary>
/// 限界突破マスター (Json/LoadJsons_LimitBreak.txt): one row per card and limit-break level.
/// </summary>
public class LoadJsons_LimitBreak : ILoadJsonUserDefault<LimitBreak>
{
	/// <summary>The row of mst_id at limit-break level now_level, or null.</summary>
	public LimitBreak GetLevelData(string mst_id, int now_level)
	{
		foreach(var item in data.Values){
			if(item.mst_id == mst_id && item.now_level == now_level){
				return item;
			}
		}
		return null;
	}
}
