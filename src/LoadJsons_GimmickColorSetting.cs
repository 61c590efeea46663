/// <summary>Loads the GimmickColorSetting table of the quest.</summary>
public class LoadJsons_GimmickColorSetting : ILoadJsonUserDefault<GimmickColorSetting>
{
}
