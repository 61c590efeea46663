/// <summary>Settings of the battle labels (damage numbers and names).</summary>
[System.Serializable]
public class Labelingsetting : ISetting
{
}
