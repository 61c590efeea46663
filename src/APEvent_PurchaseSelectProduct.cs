using UnityEngine;

/// <summary>
/// Event handler of the stone product list: lists the products of MstPaymentProduct (a copy of the
/// template "grid/product" each: Label_name, Label_price), a product's button starts its payment
/// (OnStartPayment of the screen; the age question first, before the first payment), and the
/// history and contract pages open from it.
/// </summary>
public class APEvent_PurchaseSelectProduct : AttachPrefabEvent_Base
{
	void Start()
	{
		callAPI<LoadJsons_MstPaymentProduct>(createList);
	}

	void createList()
	{
		UIGrid grid = GetComponentInChildren<UIGrid>(true);
		GameObject template = grid.transform.Find("product").gameObject;
		template.SetActive(false);
		foreach (MstPaymentProduct.Data data in ILoadJsonUserDefault<MstPaymentProduct.Data>.GetInstance().GetAll().Values) {
			GameObject item = Instantiate(template) as GameObject;
			UIControllBase.SetParent(item, grid.transform);
			item.name = "product_" + data.index;
			item.SetActive(true);
			item.transform.Find("Label_name").GetComponent<UILabel>().text = data.name;
			item.transform.Find("Label_price").GetComponent<UILabel>().text = data.price.ToString();
			MstPaymentProduct.Data product = data;
			UIButton button = item.GetComponent<UIButton>() ?? item.AddComponent<UIButton>();
			EventDelegate.Add(button.onClick, () => startPayment(product));
		}
		grid.repositionNow = true;
	}

	/// <summary>Before the first payment the age question comes (LLState_PurchaseConfirmAge); its answer goes on with the payment.</summary>
	void startPayment(MstPaymentProduct.Data product)
	{
		if (!LocationEntityBase<Purchase>.getInstance().GetComponent<PaymentControll>().IsAgeSelected) {
			BackGroundFrame.additive_state = new LLState_PurchaseConfirmAge(product);
			return;
		}
		SendMessage("OnStartPayment", product);
	}

	void Event_Select_History()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>().changeState(typeof(LLState_PurchaseHistory));
	}

	void Event_Select_Contract()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.additive_state = new LLState_Lobby_ShopContract();
	}
}
