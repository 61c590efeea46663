using System;

/// <summary>
/// An entry of the present box: what it holds, when it came and until when it can be taken, and
/// the text parameter of its title.
/// </summary>
[Serializable]
public class PresentBoxData : ISetting
{
	public PresentData[] present { get; set; }
	public MyDateTime receiveDate { get; set; }
	public MyDateTime receiveLimitDate { get; set; }
	public string param { get; set; }
}
