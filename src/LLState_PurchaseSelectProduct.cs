/// <summary>
/// The product list of the stone shop.
/// </summary>
public class LLState_PurchaseSelectProduct : LLState_Base<PurchaseSelectProduct>
{
	public LLState_PurchaseSelectProduct()
	{
	}
}
