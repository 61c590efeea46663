using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds the getter of the card details' skill settings: GetInstance hands it out as a getter, which the
/// caller casts to the table's getter and reads with GetAll (SettingContainerExtension).
/// </summary>
public class SettingContainer
{
	private static readonly ISettingGetter<JsonData, MemberSkillSetting> instance = new ISettingGetter<JsonData, MemberSkillSetting>();

	public static ILoadJsonsUserConverter GetInstance()
	{
		return instance;
	}
}

/// <summary>GetAll on a getter object: the rows of its table (ISettingGetter.GetAll).</summary>
public static class SettingContainerExtension
{
	public static Dictionary<string, T> GetAll<TloaderJson, T>(this ISettingGetter<TloaderJson, T> getter) where TloaderJson : JsonData, new() where T : class, new()
	{
		return ISettingGetter<TloaderJson, T>.GetAll();
	}
}
