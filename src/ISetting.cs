/// <summary>
/// Base of every table row and API result row: the loaders key the rows by index, or by their
/// position ("0", "1", …) when a row has none.
/// </summary>
[System.Serializable]
public class ISetting
{
	public string index { get; set; }
}
