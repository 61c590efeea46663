/// <summary>
/// Inspector settings of LoaderSetting for trying the team edit (Hensei) screen; nothing reads
/// them yet.
/// </summary>
[System.Serializable]
public class HenseiTest
{
}
