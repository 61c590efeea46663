/// <summary>
/// Event handler of the stone history screen: its legal pages (the act on specified commercial
/// transactions, the law page) open over it, and back returns to the product list.
/// </summary>
public class APEvent_PurchaseHistory : AttachPrefabEvent_Base
{
	void Event_Select_ASCT()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.additive_state = new LLState_Lobby_ShopASCT();
	}

	void Event_Select_Law()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.additive_state = new LLState_Lobby_ShopLaw();
	}

	void Event_Select_Back()
	{
		LLState_Purchase purchase = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>();
		if (purchase != null) {
			purchase.changeState(typeof(LLState_PurchaseSelectProduct));
		}
	}
}
