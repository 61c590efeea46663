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

	protected CardDetailAbilityDialog AbilityDialog
	{
		get { return CardDetailAbilityDialog.getInstance(); }
	}

	/// <summary>The card picture (the parts under "card").</summary>
	protected CardPicture mCardPicture;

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
			mCardPicture = new CardPicture(card);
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
	/// The favorite and auto-combine buttons are shown only for a card the player owns, set as its flags are.
	/// </summary>
	protected virtual void UpdateParamView()
	{
		bool monster = monsterJoin != null && monsterJoin.trn != null, equip = equipJoin != null && equipJoin.trn != null;
		bool owned = buttonVisible && (monster || equip);
		if (favorites_btn != null)
		{
			NGUITools.SetActive(favorites_btn.gameObject, owned);
			if (monster || equip) favorites_tgl.value = monster ? monsterJoin.trn.locked : equipJoin.trn.locked;
		}
		if (automatic_btn != null)
		{
			NGUITools.SetActive(automatic_btn.gameObject, owned);
			if (monster || equip) automatic_tgl.value = monster ? monsterJoin.trn.autoCombineLock : equipJoin.trn.autoCombineLock;
		}
	}

	/// <summary>A press on the favourite or auto-combine toggle (its change is OnFavoritesButton, OnAutomaticButton).</summary>
	protected void OnClickBtn()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
	}

	/// <summary>The favourite toggle marks the owned card locked (kept from sale and from being a material).</summary>
	protected void OnFavoritesButton()
	{
		if (monsterJoin != null && monsterJoin.trn != null && monsterJoin.trn.locked != favorites_tgl.value)
		{
			monsterJoin.trn.locked = favorites_tgl.value;
			SendUserData();
		}
		else if (equipJoin != null && equipJoin.trn != null && equipJoin.trn.locked != favorites_tgl.value)
		{
			equipJoin.trn.locked = favorites_tgl.value;
			SendUserData();
		}
	}

	/// <summary>The auto-combine toggle keeps the owned card out of automatic combining.</summary>
	protected void OnAutomaticButton()
	{
		if (monsterJoin != null && monsterJoin.trn != null && monsterJoin.trn.autoCombineLock != automatic_tgl.value)
		{
			monsterJoin.trn.autoCombineLock = automatic_tgl.value;
			SendUserData();
		}
		else if (equipJoin != null && equipJoin.trn != null && equipJoin.trn.autoCombineLock != automatic_tgl.value)
		{
			equipJoin.trn.autoCombineLock = automatic_tgl.value;
			SendUserData();
		}
	}

	/// <summary>The card's flags go to the server, which keeps the player's cards (SetInventoryUserData, SetEquipUserData).</summary>
	private void SendUserData()
	{
		GameObject frame = LocationEntityBase<BackGroundFrame>.getInstance().gameObject;
		if (monsterJoin != null && monsterJoin.trn != null)
		{
			LoadJsons_SetInventoryUserData lj = frame.AddComponent<LoadJsons_SetInventoryUserData>();
			lj.user_inventory_id = monsterJoin.trn.userInventoryId;
			lj.locked = monsterJoin.trn.locked;
			lj.autoCombineLock = monsterJoin.trn.autoCombineLock;
		}
		else
		{
			LoadJsons_SetEquipUserData lj = frame.AddComponent<LoadJsons_SetEquipUserData>();
			lj.user_equip_id = equipJoin.trn.userEquipId;
			lj.locked = equipJoin.trn.locked;
			lj.autoCombineLock = equipJoin.trn.autoCombineLock;
		}
	}

	/// <summary>
	/// Shows the effect of each limit break reached (over_List, by step): "limit_effect_01" and on are
	/// active for the steps below limitbreakCount that add something, up to maxLimitbreakCount
	/// (or iconCount) steps.
	/// </summary>
	protected void SetLimitBreakEffect(int limitbreakCount, int maxLimitbreakCount, int iconCount = -1)
	{
		int steps = (iconCount < 0) ? maxLimitbreakCount : iconCount;
		foreach (KeyValuePair<int, ChrDefine.eLimitBreakEffect> step in over_List)
		{
			Transform effect = transform.Find(string.Format("limit_effect_{0:00}", step.Key + 1));
			if (effect != null)
			{
				NGUITools.SetActive(effect.gameObject, step.Key < limitbreakCount && step.Key < steps && step.Value != ChrDefine.eLimitBreakEffect.NONE);
			}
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
