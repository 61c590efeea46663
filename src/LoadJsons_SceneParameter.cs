/// <summary>Loads the SceneParameter table of the quest.</summary>
public class LoadJsons_SceneParameter : ILoadJsonUserDefault<SceneParameter>
{
}
