/// <summary>Loads the EnemySetting table of the quest.</summary>
public class LoadJsons_EnemySetting : ILoadJsonUserDefault<EnemySetting>
{
}
