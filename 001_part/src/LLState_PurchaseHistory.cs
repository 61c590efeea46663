/// <summary>
/// The purchase history of the stone shop.
/// </summary>
public class LLState_PurchaseHistory : LLState_Base<PurchaseHistory>
{
	public LLState_PurchaseHistory()
	{
	}
}
