using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the card detail panels. It holds the card shown (a monster, equipment or item join),
/// refreshes the panel through UpdateParamView each time it is shown, and opens the enlarged card
/// window from the card picture. Subclasses fill their labels in UpdateParamView, then call the
/// base.
/// </summary>
public class CardDetailBase : UIControllBase
{
	public MonsterJoin monsterJoin;
	public EquipJoin equipJoin;
	public ItemJoin itemJoin;

	/// <summary>The enlarged card window the card picture opens, handed by the detail root.</summary>
	public CardUpWindow cardUpWindow;
	/// <summary>Whether the card buttons (favourite, auto-combine) may show (CardDetailRoot.SetButtonVisible).</summary>
	public bool buttonVisible = true;

	protected MstDefines mstDefines;

	protected UIButton favorites_btn;
	protected UIToggle favorites_tgl;
	protected UIButton automatic_btn;
	protected UIToggle automatic_tgl;

	/// <summary>What each limit break of the card shown adds, by limit break step.</summary>
	protected Dictionary<int, ChrDefine.eLimitBreakEffect> over_List = new Dictionary<int, ChrDefine.eLimitBreakEffect>();

	/// <summary>The skill popup of the detail root.</summary>
	protected CardDetailSkillDialog SkillDialog
	{
		get { return CardDetailSkillDialog.getInstance(); }
	}

	private GameObject backTarget;
	private string backMethod;

	protected override void awakeControll()
	{
		mstDefines = MstDefinesGetter.GetCommon();
		UIButton btn_back = getWidgetContainer<UIButton>("btn_back");
		if (btn_back != null)
		{
			AddEventTrigger(btn_back.gameObject, this, "OnBackButton");
		}

		Transform card = transform.Find("card");
		if (card != null)
		{
			AddEventTrigger(card.gameObject, this, "OnCardButton");
		}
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
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			backTarget.SendMessage(backMethod);
		}
	}

	public virtual void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		if (flag)
		{
			UpdateParamView();
		}
	}

	/// <summary>
	/// The favorite and auto-combine buttons are shown only for a card the player owns.
	/// </summary>
	protected virtual void UpdateParamView()
	{
		bool owned = buttonVisible && ((monsterJoin != null && monsterJoin.trn != null) || (equipJoin != null && equipJoin.trn != null));
		if (favorites_btn != null)
		{
			NGUITools.SetActive(favorites_btn.gameObject, owned);
		}
		if (automatic_btn != null)
		{
			NGUITools.SetActive(automatic_btn.gameObject, owned);
		}
	}

	protected virtual void OnCardButton()
	{
		if (cardUpWindow != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			cardUpWindow.SetView(true);
		}
	}
}
