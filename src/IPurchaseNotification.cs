/// <summary>
/// Screen told by the purchase when the player's paid points change.
/// </summary>
public interface IPurchaseNotification
{
	void updatePaidPoint(int paidPoint);
}
