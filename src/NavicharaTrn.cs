using System;

/// <summary>
/// A navigator character the player has.
/// </summary>
[Serializable]
public class NavicharaTrn : ISetting
{
	public string navicharaId { get; set; }
}
