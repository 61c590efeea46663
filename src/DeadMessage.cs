/// <summary>Last words of a card in the death cut-in (row by card id): text, font size and layout pattern.</summary>
[System.Serializable]
public class DeadMessage : ISetting
{
	public string message { get; set; }

	public int fontsize { get; set; }

	public int pattern { get; set; }
}
