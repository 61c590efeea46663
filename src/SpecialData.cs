using System;

/// <summary>
/// A special ability (俺つええ) of a character: its texts and the special skill ids it grants.
/// </summary>
[Serializable]
public class SpecialData : ISetting
{
	public string name { get; set; }
	public string explain_text { get; set; }
	public string short_explain { get; set; }
	public string spc_char { get; set; }
	public string spc_id1 { get; set; }
	public string spc_id2 { get; set; }
	public string spc_id3 { get; set; }
}
