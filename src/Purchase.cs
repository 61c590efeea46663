/*
 * Runs in-app purchases for the purchase screens. AutoComponentPreAction must run first: it adds
 * the PaymentControll component, registers the dialog message keys and copies the owner's paid
 * points and period spending from the profile. StartPayment checks the paid-point cap, then the
 * age-tier spending limit, then whether payment is enabled. At the first failure it shows a
 * message dialog and stops; otherwise it hands off to PaymentControll. The asynchronous completion
 * callback refreshes both totals, and loading is not finished while a payment is still processing.
 */
using UnityEngine;
using System;

//
public class Purchase : LocationDefault<Purchase> {
	
	/// <summary>
	/// This is null until AutoComponentPreAction runs, and SetAge, GetAge and StartPayment all
	/// dereference it.
	/// </summary>
	private PaymentControll payment;
	private IPurchaseNotification notification;
	
	//課金額.
	public static int PeriodPaymentPrice = 0;
	
	// 課金ポイント.
	private int nowPaidPoint;

	public Purchase()
	{
		Debug.Log( "Purchaseコンストラクタ\n" );
	}
	
	//課金関係メソッド.
	public void SetNotification(IPurchaseNotification obj)
	{
		notification = obj;
	}
	
	public void SetAge(PaymentControll.SelectAge age)
	{
		payment.Age = age;
	}
	
	public PaymentControll.SelectAge GetAge()
	{
		return payment.Age;
	}
	
	public void StartPayment(MstPaymentProduct.Data data)
	{
		//========================================================
		//支払い
		//========================================================
		//課金上限値チェック
		PurchaseSetting purchaseSetting = ILoadJsonUserDefault<PurchaseSetting>.GetInstance().Get( "0" );

		//購入by課金ポイント数と今あるポイント数の合算して多いところじゃないかチェック
		if( this.nowPaidPoint + data.item_quantity > purchaseSetting.max_paid_point ){
			// Reached when current paid points plus the item's quantity exceed max_paid_point, for
			// example 90 + 20 > 100.
			showDialogOk( "Purchase.LimitPaidPoint", ',', null );
			return;
		}
		
		//支払い限度額の範囲内かチェック
		int wrkPrice = PeriodPaymentPrice + data.price;
		// The limit depends on age: under16 uses tier1, over16 uses tier2, and any other age gets
		// 0, which the check below treats as no limit.
		int llimitPrice;
		switch(payment.Age){
		case PaymentControll.SelectAge.under16:
			llimitPrice = purchaseSetting.paid_limit_tier1;
			break;
		case PaymentControll.SelectAge.over16:
			llimitPrice = purchaseSetting.paid_limit_tier2;
			break;
		default:	//20歳以上.
			llimitPrice = 0;
			break;
		}
		// Example: PeriodPaymentPrice 4,000 plus price 1,200 gives 5,200, which is above a limit
		// of 5,000, so the dialog shows and payment stops; a limit of 0 always passes.
		if( 0 < llimitPrice && llimitPrice < wrkPrice )
		{
			// エラーダイアログ表示
			showDialogOk( "Purchase.LimitPayment", '|', null, PeriodPaymentPrice.ToString("#,#") );
			return;
		}
		
		// This check comes after the limits, so a disabled store is only reported once the limits
		// pass.
		if (!payment.IsEnablePayment) {
			//エラーダイアログ表示
			showDialogOk( "Purchase.DisabledPayment", ',', null );
			return;
		}

		//支払い開始
		//支払い成功後はサーバへの送信の合わせ成功したらクール、送信失敗したときは可能。
		//非同期なので注意.
		if( !payment.StartPayment(data, paymentCompleteDelegate) )
		{
			//========================================================
			//支払いエラー時
			//========================================================
			//エラーダイアログ表示
			showDialogOk( "Purchase.DisabledPayment", ',', null );
			return;
		}
	}
	
	//初期処理.
	public override void AutoComponentPreAction ()
	{
		// The base pre-action runs first, and then the payment component is added to this same
		// GameObject.
		base.AutoComponentPreAction ();
		
		//支払い系オブジェクト作成.
		payment = base.gameObject.AddComponent<PaymentControll>();
		payment.messageTransform = transform;
		payment.SetDialogContentId( PaymentControll.DialogKey.start, "Purchase.StartPayment" );
		payment.SetDialogContentId( PaymentControll.DialogKey.resume, "Purchase.ResumePayment" );
		payment.SetDialogContentId( PaymentControll.DialogKey.bought, "Purchase.Bought" );
		payment.SetDialogContentId( PaymentControll.DialogKey.failed, "Purchase.Failed" );
		payment.SetDialogContentId( PaymentControll.DialogKey.complete, "Purchase.Complete" );
		
		//支払い済み金額を取得.
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		// Seeds the totals from the owner profile; PeriodPaymentPrice is static, so every instance
		// shares it.
		nowPaidPoint = profile.paidPoint;
		PeriodPaymentPrice = profile.periodPaymentPrice;
	}
	
	public override bool AutoComponentPreActionFinished ()
	{
		// Holds loading open while PaymentControll is still processing a payment.
		if( payment.IsProcessing ){
			return false;
		}
		return base.AutoComponentPreActionFinished();
	}
	
	//支払い完了時の送る情報.
	private void paymentCompleteDelegate(int status, PaymentResult result)
	{
		//最新の購入金額を通知する.
		if(result != null)
		{
			// A null result leaves both totals unchanged, and status is never read.
			PeriodPaymentPrice = result.periodPaymentPrice;
			nowPaidPoint = result.paidPoint;
		}
	}
	
	private void showDialogOk( string mesKey, char separator, Action callback, params object[] param)
	{
		//対応メッセージ取得.
		string mes = Messages.get( this.transform, mesKey, param );
		
		//OK時の挙動しない場合は、ダイアログをしまう処理.
		if(callback == null)
		{
			// With no callback given, pressing OK just closes the dialog.
			callback = () =>
			{
				DialogController.setActive(false);
			};
		}
		
		//表示.
		if(!string.IsNullOrEmpty(mes))
		{
			// Example: with separator ',' the message "A,B" becomes the two dialog parts A and B;
			// a null or empty message shows no dialog.
			string[] wrk = mes.Split( separator );
			DialogController.setActive( wrk, callback );
		}
	}
	
	//override confirms. for using Legacy system of ILSU method.
	protected override ILoadStreamUserCollection<Purchase> getLSUserCollectionClass ()
	{
		return collection as ILoadStreamUserCollection<Purchase>;
	}
	
	//collection variable is now necessary.
	object _collection;
	object collection {
		get {
			// Built once and bound to this GameObject.
			if (_collection==null) {
				_collection = new LSUser_Purchase<Purchase> () {
					gameObject = this.gameObject,
				};
			}
			return _collection;
		}
	}
}
