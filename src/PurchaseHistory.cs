/// <summary>
/// A purchase history screen that, while a Quest exists, moves to z -10 before the base
/// post-action.
/// </summary>
public class PurchaseHistory : LocationDefault<PurchaseHistory>
{
	public override void AutoComponentPostAction ()
	{
		// モンスター一覧で、ローディングマークより以下が表示されているので、手前に表示されるようにします.
		if( LocationEntityBase<Quest>.getInstance() )
		{
			base.gameObject.transform.localPosition = new UnityEngine.Vector3( 0, 0, -10 );
		}
		
		base.AutoComponentPostAction();
	}
}
