/// <summary>Loads the AppearBoss table of the quest.</summary>
public class LoadJsons_AppearBoss : ILoadJsonUserDefault<AppearBoss>
{
}
