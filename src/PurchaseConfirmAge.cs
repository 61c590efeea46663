/*
 * An age confirmation screen that, while a Quest location exists, moves itself to z -10 before the
 * base post-action.
 */
using UnityEngine;

public class PurchaseConfirmAge : LocationDefault<PurchaseConfirmAge>
{
	public override void AutoComponentPostAction ()
	{
		// モンスター一覧で、ローディングマークより以下が表示されているので、手前に表示されるようにします.
		if( LocationEntityBase<Quest>.getInstance() )
		{
			base.gameObject.transform.localPosition = new Vector3( 0, 0, -10 );
		}
		
		base.AutoComponentPostAction();
	}
}
