/// <summary>Holds the battle table of the quest started (added from the quest start result).</summary>
public class LoadJsons_battleTableSetting : ILoadJsonUserDefault<battleTableSetting>
{
}
