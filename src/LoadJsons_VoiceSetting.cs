/// <summary>Loads the VoiceSetting table of the quest.</summary>
public class LoadJsons_VoiceSetting : ILoadJsonUserDefault<VoiceSetting>
{
}
