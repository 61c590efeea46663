using System;

/// <summary>
/// Limits of the purchase: the most paid points a player may hold, and the period's payment limit
/// for each age band (0 or below: no limit).
/// </summary>
[Serializable]
public class PurchaseSetting : ISetting
{
	public int max_paid_point { get; set; }
	public int paid_limit_tier1 { get; set; }
	public int paid_limit_tier2 { get; set; }
}
