/// <summary>Loads the GimmickParam table of the quest.</summary>
public class LoadJsons_GimmickParam : ILoadJsonUserDefault<GimmickParam>
{
}
