using System;

/// <summary>
/// Products sold for money in the purchase screen (table MstPaymentProduct).
/// </summary>
public class MstPaymentProduct
{
	/// <summary>One product: its name, the paid points it gives and its price.</summary>
	[Serializable]
	public class Data : ISetting
	{
		public string name { get; set; }
		public int item_quantity { get; set; }
		public int price { get; set; }
	}
}

/// <summary>
/// Loads the MstPaymentProduct table of the purchase screen.
/// </summary>
public class LoadJsons_MstPaymentProduct : ILoadJsonUserDefault<MstPaymentProduct.Data>
{
	public override string getMyApiName(){ return "MstPaymentProduct"; }
}
