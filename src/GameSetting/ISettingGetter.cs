using LitJson;

namespace GameSetting
{
	/// <summary>
	/// The table getter as the files that import GameSetting name it: the global ISettingGetter.
	/// </summary>
	public class ISettingGetter<TloaderJson, T> : global::ISettingGetter<TloaderJson, T> where TloaderJson : JsonData, new() where T : class, new()
	{
	}
}
