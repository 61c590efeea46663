/// <summary>
/// The purchase history of the stone shop. Its screen runs on the root's ShopHistoryRoot, added as
/// soon as the screen exists, so the layout hands itself to it once made.
/// </summary>
public class LLState_PurchaseHistory : LLState_Base<PurchaseHistory>
{
	public LLState_PurchaseHistory()
	{
		this.callback += () => {
			LocationEntityBase<PurchaseHistory>.getInstance().gameObject.AddComponent<ShopHistoryRoot>();
		};
	}
}
