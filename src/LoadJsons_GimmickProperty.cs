/// <summary>Loads the GimmickProperty table of the quest.</summary>
public class LoadJsons_GimmickProperty : ILoadJsonUserDefault<GimmickProperty>
{
}
