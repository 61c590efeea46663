/// <summary>Loads the RivalSetting table of the quest.</summary>
public class LoadJsons_RivalSetting : ILoadJsonUserDefault<RivalSetting>
{
}
