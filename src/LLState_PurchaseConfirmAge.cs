/// <summary>
/// The age question of the stone shop (location PurchaseConfirmAge), asked before the first
/// payment: the band answered goes to Purchase.SetAge, then the payment of the product pressed goes on.
/// </summary>
public class LLState_PurchaseConfirmAge : LLState_Base<PurchaseConfirmAge>
{
	/// <summary>The product whose payment waits for the answer.</summary>
	public MstPaymentProduct.Data product;

	public LLState_PurchaseConfirmAge(MstPaymentProduct.Data data)
	{
		product = data;
	}
}
