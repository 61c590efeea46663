using UnityEngine;

/// <summary>
/// The card detail area of a screen: the detail panel of the card chosen, the enlarged card
/// window and the skill popup. A screen waits for IsLoadOk, calls InitObjects once, then hands
/// it the card (SetMonsterJoin, SetEquipJoin or SetItemJoin) and shows it with SetView.
/// </summary>
public class CardDetailRoot : UIControllBase
{
	/// <summary>
	/// The panel of the card shown: the monster's ("CardDetail"), or the equipment's ("CardDetailQuinque") when the
	/// prefab has one.
	/// </summary>
	private CardDetailBase cardDetail;
	private CardDetailBase monsterDetail;
	private CardDetailBase equipDetail;
	private CardUpWindow cardUpWindow;

	/// <summary>True once the root has woken (its lookups are built).</summary>
	public bool IsLoadOk { get; private set; }

	private GameObject backTarget;
	private string backMethod;

	protected override void awakeControll()
	{
		UIButton btn_back = getWidgetContainer<UIButton>("btn_back");
		if (btn_back != null)
		{
			AddEventTrigger(btn_back.gameObject, this, "OnBackButton");
		}
		IsLoadOk = true;
	}

	/// <summary>
	/// Finds the detail panels (the CardDetailBase kind the prefab holds, and the equipment's). With ownCardUpWindow
	/// the root uses the enlarged card window of its own prefab (else the screen hands one with SetCardUpWindow); with
	/// ownSkillDialog, the skill popup of its own prefab. Everything starts hidden.
	/// </summary>
	public void InitObjects(bool ownCardUpWindow = true, bool ownSkillDialog = true)
	{
		Transform panel = transform.Find("CardDetail");
		cardDetail = monsterDetail = (panel != null) ? panel.GetComponent<CardDetailBase>() : null;
		panel = transform.Find("CardDetailQuinque");
		equipDetail = (panel != null) ? panel.GetComponent<CardDetailBase>() : null;
		if (equipDetail != null)
		{
			equipDetail.SetView(false);
		}

		if (ownCardUpWindow)
		{
			SetCardUpWindow(ownPart<CardUpWindow>("CardUpWindow"));
			cardUpWindow.SetView(false);
		}
		if (ownSkillDialog)
		{
			ownPart<CardDetailSkillDialog>("CardDetailSkillDialog");
			CardDetailSkillDialog.CardDetailSkillActionClose();
		}
		SetView(false);
	}

	/// <summary>The part of the prefab under name, made when the prefab has none.</summary>
	private T ownPart<T>(string name) where T : Component
	{
		Transform part = transform.Find(name);
		if (part == null)
		{
			GameObject gobj = new GameObject(name);
			SetParent(gobj, gameObject);
			part = gobj.transform;
		}
		T c = part.GetComponent<T>();
		return (c != null) ? c : part.gameObject.AddComponent<T>();
	}

	/// <summary>The detail's back button ("btn_back") calls method on target.</summary>
	public void SetBackButtonMethod(GameObject target, string method)
	{
		backTarget = target;
		backMethod = method;
	}

	void OnBackButton()
	{
		if (backTarget != null && !string.IsNullOrEmpty(backMethod))
		{
			backTarget.SendMessage(backMethod);
		}
	}

	/// <summary>Whether the detail shows its card buttons (favourite, auto-combine).</summary>
	public void SetButtonVisible(bool flag)
	{
		if (cardDetail != null)
		{
			cardDetail.buttonVisible = flag;
			if (gameObject.activeSelf)
			{
				cardDetail.SetView(true);
			}
		}
	}

	public CardUpWindow GetCardUpWindow()
	{
		return cardUpWindow;
	}

	public void SetCardUpWindow(CardUpWindow window)
	{
		cardUpWindow = window;
		if (monsterDetail != null)
		{
			monsterDetail.cardUpWindow = window;
		}
		if (equipDetail != null)
		{
			equipDetail.cardUpWindow = window;
		}
	}

	public void SetMonsterJoin(MonsterJoin mj)
	{
		setJoin(mj, null, null);
	}

	public void SetEquipJoin(EquipJoin ej)
	{
		setJoin(null, ej, null);
	}

	public void SetItemJoin(ItemJoin ij)
	{
		setJoin(null, null, ij);
	}

	/// <summary>One card at a time: the joins of the other kinds are cleared; equipment shows in its own panel.</summary>
	private void setJoin(MonsterJoin mj, EquipJoin ej, ItemJoin ij)
	{
		if (equipDetail != null && cardDetail != null)
		{
			cardDetail.SetView(false);
			cardDetail = (ej != null) ? equipDetail : monsterDetail;
		}
		if (cardDetail == null)
		{
			return;
		}
		cardDetail.monsterJoin = mj;
		cardDetail.equipJoin = ej;
		cardDetail.itemJoin = ij;
		if (gameObject.activeSelf)
		{
			cardDetail.SetView(true);
		}
	}

	/// <summary>Shows or hides the detail; hiding also closes the enlarged card and the skill popup.</summary>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		if (cardDetail != null)
		{
			cardDetail.SetView(flag);
		}
		if (!flag)
		{
			if (cardUpWindow != null)
			{
				cardUpWindow.SetView(false);
			}
			CardDetailSkillDialog.CardDetailSkillActionClose();
		}
	}

	/// <summary>Shows or hides the favorite buttons of every detail panel of the root (a prize's card is not the player's to mark).</summary>
	public void SetFavotiteButtonAppearAll(bool flag)
	{
		setButtonsAppear("btn_favorite", flag);
	}

	/// <summary>Shows or hides the auto-combine buttons of every detail panel of the root.</summary>
	public void SetAutoCombineButtonAppearAll(bool flag)
	{
		setButtonsAppear("btn_automatic_synthesis", flag);
	}

	private void setButtonsAppear(string name, bool flag)
	{
		foreach (UIButton btn in GetComponentsInChildren<UIButton>(true))
		{
			if (btn.name == name)
			{
				NGUITools.SetActive(btn.gameObject, flag);
			}
		}
	}
}
