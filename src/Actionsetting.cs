/// <summary>A row of the action settings table.</summary>
[System.Serializable]
public class Actionsetting : ISetting
{
}
