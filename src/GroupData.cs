using System;

/// <summary>
/// A group (affinity) that weapons and items belong to, named for display.
/// </summary>
[Serializable]
public class GroupData : ISetting
{
	public string name { get; set; }
}
