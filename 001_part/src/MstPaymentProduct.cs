using System;

/// <summary>
/// Products sold for money in the purchase screen.
/// </summary>
public class MstPaymentProduct
{
	/// <summary>One product: the paid points it gives and its price.</summary>
	[Serializable]
	public class Data
	{
		public int item_quantity { get; set; }
		public int price { get; set; }
	}
}
