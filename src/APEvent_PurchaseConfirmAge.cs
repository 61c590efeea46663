using System;

/// <summary>
/// Event handler of the age question: an age button (its parameter names the PaymentControll.SelectAge
/// band) sets the purchase's age and goes on with the payment that waited; close drops the payment.
/// </summary>
public class APEvent_PurchaseConfirmAge : AttachPrefabEvent_Base
{
	void Event_Select_Age(VALVORIASendMessageTelegram telegram)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		LLState_PurchaseConfirmAge state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_PurchaseConfirmAge>();
		LocationEntityBase<Purchase>.getInstance().SetAge((PaymentControll.SelectAge)Enum.Parse(typeof(PaymentControll.SelectAge), telegram.Parameter));
		state.RemoveLocation();
		LocationEntityBase<PurchaseSelectProduct>.getInstance().SendMessage("OnStartPayment", state.product);
	}

	void Event_Select_Close()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_PurchaseConfirmAge>().RemoveLocation();
	}
}
