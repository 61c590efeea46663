/// <summary>Loads the PlayerSetting table of the quest.</summary>
public class LoadJsons_PlayerSetting : ILoadJsonUserDefault<PlayerSetting>
{
}
