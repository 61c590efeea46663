/*
 * A product selection screen that links its buttons to Purchase. On post-action it registers
 * itself with the Purchase location to get paid-point updates. Product buttons' OnStartPayment
 * messages are forwarded to Purchase.StartPayment.
 */
using UnityEngine;

public class PurchaseSelectProduct : LocationDefault<PurchaseSelectProduct>, IPurchaseNotification
{
	#region IPurchaseNotification Methods
	/// <summary>
	/// Broadcasts to this object and its children; with DontRequireReceiver, a missing setPaidPoint
	/// is not an error.
	/// </summary>
	void IPurchaseNotification.updatePaidPoint (int paidPoint)
	{
		// ペイドポイントを更新します.
		base.gameObject.BroadcastMessage( "setPaidPoint", paidPoint, SendMessageOptions.DontRequireReceiver );
	}
	#endregion
	
	// モンスター一覧で、ローディングマークより以下が表示されているので、手前に表示されるようにします.
	public override void AutoComponentPostAction ()
	{
		// Without a Purchase instance, no notification target is set.
		Purchase purchase = LocationEntityBase<Purchase>.getInstance();
		if( purchase != null ){
			purchase.SetNotification( this );
		}
		
		if( LocationEntityBase<Quest>.getInstance() )
		{
			base.gameObject.transform.localPosition = new Vector3( 0, 0, -10 );
		}
		
		base.AutoComponentPostAction();
	}
	
	// Buttonの投げ先で、ButtonがMessageを発見できないからここで受けます.
	void OnStartPayment(MstPaymentProduct.Data data)
	{
		// The accept sound plays only when a Purchase exists to take the payment.
		Purchase purchase = LocationEntityBase<Purchase>.getInstance();
		if( purchase != null )
		{
			SystemBase< AudioManager2 >.Instance.ReqSE( "se_Accept" );
			purchase.StartPayment( data );
		}
	}
}
