/*
 * Shows the sale confirmation panel: one card per unit and equipment entry, the total sell price
 * and the counts of three trade items. awakeControll binds the widgets and creates the entry
 * lists, so SetSalelUnit and SetSalelEquip must come after it. SetSaleCardList turns those lists
 * into cards and rebuilds the ID lists that MonsterSale reads. The yes button sells at once when
 * nothing is rare or limit-broken; otherwise it asks first in a dialog. Selling sends unit IDs
 * before equipment IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSaleExecution : UIControllBase
{
	private enum SaleType
	{
		unit,
		equip
	}

	private MonsterSale saleRoot;

	private UIPanel rootPanel;

	private UILabel Label_message;

	private UILabel Label_title;

	private UILabel Label_Price;

	private UILabel item_301_num;

	private UILabel item_201_num;

	private UILabel item_101_num;

	private UIGrid offset_grid;

	private UIButton btn_left;

	private UIButton btn_right;

	private UnityEngine.Object cardobj_origin;

	/// <summary>
	/// Card pool that only grows; cards beyond the current entries are hidden and reused later.
	/// </summary>
	private List<UICardControll> saleCards = new List<UICardControll>();

	/// <summary>
	/// Rebuilt by every SetSaleCardList call, in display order; MonsterSale reads them through
	/// GetSaleUnitIds and GetSaleEquipIds.
	/// </summary>
	private List<int> saleUnitIds = new List<int>();

	private List<int> saleEquipIds = new List<int>();

	/// <summary>
	/// Created in awakeControll; SetSalelUnit and SetSalelEquip clear and refill them.
	/// </summary>
	private List<MonsterJoin> sale_mjs;

	private List<EquipJoin> sale_ejs;

	public MstDefines mstDefines
	{
		get
		{
			return MstDefinesGetter.GetCommon();
		}
	}

	public int sale_max
	{
		get
		{
			return MonsterSale.sale_max;
		}
	}

	public int[] GetSaleUnitIds()
	{
		return this.saleUnitIds.ToArray();
	}

	public int GetSaleUnitIdNum()
	{
		return this.saleUnitIds.Count;
	}

	public int[] GetSaleEquipIds()
	{
		return this.saleEquipIds.ToArray();
	}

	public int GetSaleEquipIdNum()
	{
		return this.saleEquipIds.Count;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void SetReceiver(MonsterSale root)
	{
		this.saleRoot = root;
	}

	public void SetSalelUnit(MonsterJoin[] mjs)
	{
		this.sale_mjs.Clear();
		for (int i = 0; i < mjs.Length; i++)
		{
			this.sale_mjs.Add(mjs[i]);
		}
	}

	public void SetSalelEquip(EquipJoin[] ejs)
	{
		this.sale_ejs.Clear();
		for (int i = 0; i < ejs.Length; i++)
		{
			this.sale_ejs.Add(ejs[i]);
		}
	}

	/// <summary>
	/// Lays out units first and then equipment across the card pool, adding cards when the pool is
	/// too small. Price and trade item counts are summed, rare and limit-break warnings are set,
	/// and the grid is repositioned.
	/// </summary>
	public void SetSaleCardList()
	{
		MonsterJoin[] monsters = this.sale_mjs.ToArray();
		EquipJoin[] equips = this.sale_ejs.ToArray();
		if (monsters == null && equips == null)
		{
			return;
		}
		// Example: 3 units and 2 equipment with 7 cards already pooled adds none; with 2 pooled,
		// it adds cards SellCard02 to SellCard04.
		for (int i = this.saleCards.Count; i < monsters.Length + equips.Length; i++)
		{
			GameObject cardObject = UnityEngine.Object.Instantiate(this.cardobj_origin) as GameObject;
			cardObject.name = string.Format("SellCard{0:00}", i);
			UIControllBase.SetParent(cardObject, this.offset_grid.transform);
			UICardControll item = cardObject.AddComponent<UICardControll>();
			this.saleCards.Add(item);
		}
		int index = 0;
		int dataIndex = 0;
		int rareCount = 0;
		int totalPrice = 0;
		int item301Count = 0;
		int item201Count = 0;
		int item101Count = 0;
		this.saleUnitIds.Clear();
		this.saleEquipIds.Clear();
		// With 3 units, 2 equipment and 7 cards, cards 0 to 2 show units, cards 3 and 4 show
		// equipment at dataIndex 0 and 1, and cards 5 and 6 are hidden.
		foreach (UICardControll current in this.saleCards)
		{
			if (index < monsters.Length)
			{
				dataIndex = index;
				this.SetSaleUnit(monsters[dataIndex], current, ref rareCount, ref totalPrice);
				// Entries 0, 1 and 2 of the returned list go to the 101, 201 and 301 counts, and
				// only entries that exist are added.
				List<int> tradeItems = UtilityGame.CalcTradeItemNum(monsters[dataIndex].trn.mstId, monsters[dataIndex].trn.awkCount);
				if (0 < tradeItems.Count)
				{
					item101Count += tradeItems[0];
				}
				if (1 < tradeItems.Count)
				{
					item201Count += tradeItems[1];
				}
				if (2 < tradeItems.Count)
				{
					item301Count += tradeItems[2];
				}
			}
			else if (index < monsters.Length + equips.Length)
			{
				dataIndex = index - monsters.Length;
				this.SetSaleEquip(equips[dataIndex], current, ref rareCount, ref totalPrice);
				List<int> equipTradeItems = UtilityGame.CalcTradeItemNum(equips[dataIndex].trn.mstId, equips[dataIndex].trn.awkCount);
				if (0 < equipTradeItems.Count)
				{
					item101Count += equipTradeItems[0];
				}
				if (1 < equipTradeItems.Count)
				{
					item201Count += equipTradeItems[1];
				}
				if (2 < equipTradeItems.Count)
				{
					item301Count += equipTradeItems[2];
				}
			}
			else
			{
				// Unused cards are hidden and lose their unit link so they hold no data.
				NGUITools.SetActive(current.gameObject, false);
				current.monsterJoin = null;
			}
			index++;
		}
		bool isRare = this.RareCheck();
		bool isLimitBreak = this.LimitBreakCheck();
		this.Label_message.text = string.Empty;
		if (isLimitBreak)
		{
			this.Label_message.text += Messages.get(base.transform, "MonsterSale.ExecutListMessage_LimitBreak");
		}
		if (isRare)
		{
			if (isLimitBreak)
			{
				// When both warnings apply, the limit-break text comes first and the rare text
				// follows on a new line.
				this.Label_message.text += '\n';
			}
			this.Label_message.text += Messages.get(base.transform, "MonsterSale.ExecutListMessage_Rare");
		}
		if (this.Label_Price != null)
		{
			this.Label_Price.text = totalPrice.ToString();
		}
		if (this.Label_message != null)
		{
			NGUITools.SetActive(this.Label_message.gameObject, isRare || isLimitBreak);
		}
		if (this.item_301_num != null)
		{
			if (0 < item301Count)
			{
				// Positive counts are wrapped in an NGUI colour tag; zero is shown plain.
				this.item_301_num.text = string.Format("[ffff00]{0}[-]", item301Count);
			}
			else
			{
				this.item_301_num.text = string.Format("{0}", item301Count);
			}
		}
		if (this.item_201_num != null)
		{
			if (0 < item201Count)
			{
				this.item_201_num.text = string.Format("[ffff00]{0}[-]", item201Count);
			}
			else
			{
				this.item_201_num.text = string.Format("{0}", item201Count);
			}
		}
		if (this.item_101_num != null)
		{
			if (0 < item101Count)
			{
				this.item_101_num.text = string.Format("[ffff00]{0}[-]", item101Count);
			}
			else
			{
				this.item_101_num.text = string.Format("{0}", item101Count);
			}
		}
		this.offset_grid.repositionNow = true;
	}

	/// <summary>
	/// Shows the card, counts it as rare when the character rarity reaches the threshold, records
	/// its inventory ID and adds its sell price.
	/// </summary>
	private void SetSaleUnit(MonsterJoin mj, UICardControll card, ref int count_rare, ref int price)
	{
		NGUITools.SetActive(card.gameObject, true);
		card.monsterJoin = mj;
		if (ChrDefine.RareThreshold <= mj.mst.chara_rare)
		{
			count_rare++;
		}
		this.saleUnitIds.Add(mj.trn.userInventoryId);
		price += UtilityGame.CalcSellPrice(mj.trn.level, mj.mst.sell_base, mj.trn.awkCount, mj.trn.limitbreakCount);
	}

	private void SetSaleEquip(EquipJoin ej, UICardControll card, ref int count_rare, ref int price)
	{
		NGUITools.SetActive(card.gameObject, true);
		card.equipJoin = ej;
		// Only the last decimal digit of rare is compared, so a value of 14 is tested as 4.
		if (ChrDefine.RareThreshold <= ej.mst.rare % 10)
		{
			count_rare++;
		}
		this.saleEquipIds.Add(ej.trn.userEquipId);
		price += UtilityGame.CalcSellPrice(ej.trn.level, ej.mst.sell_base, ej.trn.awkCount, ej.trn.limitbreakCount);
	}

	/// <summary>
	/// Only one request is sent: unit IDs when any exist, else equipment IDs. MonsterSale sends the
	/// equipment itself after the unit sale succeeds, and with no IDs nothing happens.
	/// </summary>
	private void SaleExecution()
	{
		if (this.saleRoot != null)
		{
			if (this.saleUnitIds.Count > 0)
			{
				this.saleRoot.ReqSellInventory(this.saleUnitIds.ToArray());
			}
			else if (this.saleEquipIds.Count > 0)
			{
				this.saleRoot.ReqSellEquip(this.saleEquipIds.ToArray());
			}
		}
	}

	/// <summary>
	/// Calls MonsterSale.GoToCardList by name through SendMessage.
	/// </summary>
	private void SaleCancel()
	{
		if (this.saleRoot != null)
		{
			this.saleRoot.SendMessage("GoToCardList");
		}
	}

	private void OnNoButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		this.SaleCancel();
	}

	private void OnYesButton()
	{
		this.CardCheck();
	}

	/// <summary>
	/// True when any unit or equipment entry has a positive limit-break count; empty lists give
	/// false.
	/// </summary>
	private bool LimitBreakCheck()
	{
		return !this.sale_mjs.TrueForAll((MonsterJoin obj) => obj.trn.limitbreakCount <= 0) || !this.sale_ejs.TrueForAll((EquipJoin obj) => obj.trn.limitbreakCount <= 0);
	}

	/// <summary>
	/// True when any entry reaches the rarity threshold, using the same last-digit rule for
	/// equipment as SetSaleEquip.
	/// </summary>
	private bool RareCheck()
	{
		return !this.sale_mjs.TrueForAll((MonsterJoin obj) => obj.mst.chara_rare < ChrDefine.RareThreshold) || !this.sale_ejs.TrueForAll((EquipJoin obj) => obj.mst.rare % 10 < ChrDefine.RareThreshold);
	}

	/// <summary>
	/// Without warnings it plays the accept sound and sells; otherwise the choice goes through
	/// DrawPopUpMessage.
	/// </summary>
	private void CardCheck()
	{
		bool isLimitBreak = this.LimitBreakCheck();
		bool isRare = this.RareCheck();
		if (!isLimitBreak && !isRare)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			this.SaleExecution();
		}
		else
		{
			this.DrawPopUpMessage(isLimitBreak, isRare);
		}
	}

	/// <summary>
	/// The message text is split on commas and must give at least six parts: title, limit-break
	/// text, rare text, closing text, yes label and no label.
	/// </summary>
	private void DrawPopUpMessage(bool islimitBreak, bool isRera)
	{
		string[] messages = null;
		// The rarity name at the threshold index is passed as the format argument for the message.
		messages = Messages.get(base.transform, "MonsterSale.ConfirmationDialog", new object[]
		{
			this.mstDefines.rare[ChrDefine.RareThreshold]
		}).Split(new char[]
		{
			','
		});
		if (messages != null)
		{
			Dictionary<DialogController.selector, DialogController.Customize> dialogButtons = new Dictionary<DialogController.selector, DialogController.Customize>
			{

				{
					DialogController.selector.yes,
					new DialogController.Customize()
					{
						text = messages[4],
						action = delegate
						{
							// Each button closes the dialog before acting, so the sale request or
							// the return to the list runs with it closed.
							DialogController.setActive(false, false);
							this.SaleExecution();
						}
					}
				},

				{
					DialogController.selector.no,
					new DialogController.Customize()
					{
						text = messages[5],
						action = delegate
						{
							DialogController.setActive(false, false);
							this.SaleCancel();
						}
					}
				}
			};
			// The body joins only the warnings that apply, then the closing text; for example, a
			// rare-only sale gives parts 2 and 3.
			string text = string.Empty;
			if (islimitBreak)
			{
				text += messages[1];
			}
			if (isRera)
			{
				text += messages[2];
			}
			text += messages[3];
			DialogController.setActive(new string[]
			{
				messages[0],
				text
			}, dialogButtons);
		}
	}

	/// <summary>
	/// Binds the labels, grid, buttons and card template by widget name, sets a fixed title and
	/// creates the entry lists.
	/// </summary>
	protected override void awakeControll()
	{
		this.rootPanel = base.GetComponentInChildren<UIPanel>();
		this.rootPanel.depth = 200;
		this.Label_message = base.getWidget<UILabel>("Label_message");
		this.Label_title = base.getWidget<UILabel>("title");
		this.Label_title.text = "売却確認";
		this.Label_Price = base.getWidget<UILabel>("sum_num");
		this.item_301_num = base.getWidget<UILabel>("item_301_num");
		this.item_201_num = base.getWidget<UILabel>("item_201_num");
		this.item_101_num = base.getWidget<UILabel>("item_101_num");
		this.offset_grid = base.getWidgetContainer<UIGrid>("grid");
		UIButton cardButton = base.getWidgetContainer<UIButton>("UI_parts_card");
		if (cardButton != null)
		{
			this.cardobj_origin = cardButton.gameObject;
			// The template card's parent is hidden so the template itself is never shown; copies
			// are made in SetSaleCardList.
			NGUITools.SetActive(cardButton.transform.parent.gameObject, false);
		}
		this.btn_left = base.getWidgetContainer<UIButton>("btn_left");
		if (this.btn_left != null)
		{
			// The left button cancels and the right button confirms.
			base.AddEventTrigger(this.btn_left.gameObject, this, "OnNoButton", "onClick");
		}
		this.btn_right = base.getWidgetContainer<UIButton>("btn_right");
		if (this.btn_right != null)
		{
			base.AddEventTrigger(this.btn_right.gameObject, this, "OnYesButton", "onClick");
		}
		this.sale_mjs = new List<MonsterJoin>();
		this.sale_ejs = new List<EquipJoin>();
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{
	}
}
