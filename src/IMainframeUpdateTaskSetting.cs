/// <summary>
/// Inspector setting of the main frame tasks (none of its values are read yet).
/// </summary>
[System.Serializable]
public class IMainframeUpdateTaskSetting
{
}
