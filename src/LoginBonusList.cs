/*
 * Drives the login bonus screen. On wake it reads today's sheet from the LoginBonus location and
 * caches child objects by path. It then works out a running stamp count across sheets, paints one
 * 20-box page, ticks the boxes already collected and, half a second later, animates today's box.
 * Each frame, updateControll first applies any pending static view request, then advances a step
 * machine. That machine waits in Init for the card detail prefab, which arrives by SendMessage to
 * Attach_CardDetailRootPrefab. It then branches to the normal stamp sheet, the "all collected"
 * message, the upcoming streak list or today's streak prize. Several steps only hold until
 * changeStep or the step setter moves them on. The upcoming list clones a template row per prize
 * and waits for the grid's reposition callback before settling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;


/// <summary>
/// Overrides the controller hooks awakeControll, startControll, updateControll and destroyControll
/// to build and drive the screen; the remaining members are helpers they call or static
/// card-drawing routines.
/// </summary>
public class LoginBonusList : UIControllBase
{
	/// <summary>
	/// Within this class no code moves the step to LongLoginPresentInit or End; both are reached
	/// only through changeStep or the step setter. The steps with Update, StartMessage or
	/// AttainAllBonus in their names do nothing in updateControll, so the machine holds there until
	/// changed from outside.
	/// </summary>
	public enum Step
	{
		None = 0,
		Init,
		NormalLoginInit,			// [1]通常ログインボーナスの初期化
		NormalLoginUpdate,			// [2]通常ログインボーナスの更新完了
		LongLoginInit,				// [3]連続ログインボーナスの初期化
		LongLoginStartMessage,		// [4]連続ログインボーナス受け取り開始メッセージの表示完了
		LongLoginPresentInit,		// [5]連続ログインボーナスプレゼント受け取りの初期化
		LongLoginUpdate,			// [6]連続ログインボーナスプレゼント受け取りの表示完了
		LongLoginNextInit,			// [7]連続ログインボーナス次のボーナスリスト表示の初期化
		LongLoginNextInitWait,		// [8]〃					  の完了待ち
		LongLoginNextUpdate,		// [9]〃					  の更新完了
		LongLoginAttainAllBonusInit,// [10]連続ログインボーナス全員取得の初期化
		LongLoginAttainAllBonus,	// [11]連続ログインボーナス全員取得の表示完了
		End,
		Max,
	}

	/// <summary>
	/// None means no pending request; updateControll applies any other value once and resets the
	/// request to None.
	/// </summary>
	public enum ViewMode
	{
		None = 0,
		LongLoginList,		// [1]連続ログインボーナスプレゼント一覧表示(通常表示)
		CardDetail,			// [2]連続ログインボーナスのカード詳細表示
		Max
	}
	/// <summary>
	/// Today's sheet, read once in awakeControll. It is null when the LoginBonus location is
	/// missing or has not loaded, and then every query method at the end of the class returns its
	/// empty answer: false, 0, -1 or null.
	/// </summary>
	private LoginBonusSeet m_seet;	
	/// <summary>
	/// Running stamp count across sheets, clamped to 0..LOGIN_BONUS_MAX in awakeControll. It stays
	/// -1 if awakeControll returns before reaching that computation, for example when a child
	/// object is missing.
	/// </summary>
	private int m_day = -1;

	/// <summary>
	/// Boxes on one page, named bonus_box_01..bonus_box_20; initComponent, obtainedBonusBox and
	/// activateNewBonusBox all split the day count by this value.
	/// </summary>
	private static readonly int BONUS_BOX_1PAGE_NUM = 20;
	/// <summary>
	/// Upper clamp for m_day in awakeControll; obtainedBonusBox also ignores counts above it.
	/// </summary>
	private static readonly int LOGIN_BONUS_MAX = 10000;

	/// <summary>
	/// Atlas of the first box's item sprite. setItemIcon uses it for the built-in crystal, coin and
	/// friend art, while master-backed prizes switch to a character atlas instead. It stays null if
	/// that sprite is missing, and setup goes on.
	/// </summary>
	protected UIAtlas m_iconAtlasBase;

	protected Step m_step = Step.Init;

	protected GameObject m_prefabCardDetailRoot;
	/// <summary>
	/// Static, so every instance shares it and reads it through cardDetailRoot. The Init step fills
	/// it from the attached prefab, and destroyControll clears it.
	/// </summary>
	protected static CardDetailRoot s_cardDetailRoot;

	/// <summary>
	/// Number of rebith_01..rebith_04 slots that setupLimitNum walks on each card.
	/// </summary>
	private static readonly int REBITH_MAX = 4;

	protected GameObject m_prefabCard;
	protected GameObject m_prefabCardUp;
	protected CardUpWindow m_cardUpWindow;


	protected GameObject m_iconRoot;
	protected GameObject m_loginBonusBase;
	protected GameObject m_longLoginBonusBase;
	protected GameObject m_longLoginBonusScrollView;
	protected GameObject m_longLoginBonusText;
	protected GameObject m_longLoginBonusNext;
	protected GameObject m_longLoginBonusToday1;
	protected GameObject m_longLoginBonusToday2;
	protected GameObject m_bg;
	protected GameObject m_base;
	protected GameObject m_title;
	protected GameObject m_okButton;
	protected GameObject m_scrollBar;
	
	protected UICardControll m_card;
	protected UISprite m_item;
	protected UILabel m_itemLabel;
	
	protected UILabel m_longLoginTitle;
	protected UILabel m_longLoginText;
	
	/// <summary>
	/// UIReposition sets this to false and OnRepositionGrid sets it to true; RepositionCoroutine
	/// and the LongLoginNextInitWait step both poll it.
	/// </summary>
	private bool gridRepositionFinish = false;
	
	/// <summary>
	/// Clone of the day01 placeholder, used only as the template for createNextList and destroyed
	/// when that method ends.
	/// </summary>
	protected GameObject m_nextLongLoginBonusItemBase;
	/// <summary>
	/// Rows created by createNextList, in grid order; setupNextList fills them front to back and
	/// hides the rest.
	/// </summary>
	private List<NextLongLoginBonusItem> m_nextLongLoginBonusItemList = new List<NextLongLoginBonusItem>();
	private UIPanel m_listPanel;
	private UIGrid m_listGrid;
	private UIScrollView m_listScrollView;

	/// <summary>
	/// Static, so a request set while no instance exists is applied by the next instance, but only
	/// on an update where all of updateControll's cached objects are present.
	/// </summary>
	private static ViewMode m_requestViewMode ;

	private static readonly string TEST_CHR_INVENTORY_ID = "100001";
	
	public static CardDetailRoot cardDetailRoot
	{
		get { return s_cardDetailRoot; }
	}
	
	public Step step
	{
		set { m_step = value; }
		get { return m_step; }
	}

	public static ViewMode requestViewMode
	{
		get { return m_requestViewMode; }
		set { m_requestViewMode = value; }
	}
	
	/// <summary>
	/// Each child lookup below returns early on a miss and leaves the later fields null. A miss at
	/// or before the scroll_bar lookup leaves a field that updateControll checks, so the step
	/// machine never runs. Any miss skips the box page painting at the end.
	/// </summary>
	protected override void awakeControll()
	{
		base.awakeControll();

		// ログインボーナスのSEをリクエスト
		AudioManager2.Instance.ReqSE("se_LogInBonus");

		// Both footer buttons start hidden. setViewMode turns Back on for the card detail and off
		// again for the list.
		LobbyFooterPartsController.SetBtnVisibiltyBack(false);
		LobbyFooterPartsController.SetBtnVisibiltyHome(false);

		// Without the location there is no sheet: m_seet stays null, m_day stays -1, and all of
		// the setup below is skipped.
		if (LoginBonus.getInstance() == null)
		{
			return;
		}
		
		m_seet = LoginBonus.getInstance().GetSeet();

		// ボックスアイコンを配置
		// うまく配置できないので、手配置しよう
		string path;
		Transform tr;
		
		// Only the first box's item sprite is read, to borrow its atlas for every box; the sprite
		// itself is not required.
		path = string.Format("icon/bonus_box_01/item_01");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		UISprite itemSprite = tr.GetComponent<UISprite>();
		if (itemSprite)
		{
			m_iconAtlasBase = itemSprite.atlas;
		}

		path = string.Format("icon");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_iconRoot = tr.gameObject;
		if (m_iconRoot == null) 
		{
			return;
		}
		
		path = string.Format("bg");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_bg = tr.gameObject;
		if (m_bg == null) 
		{
			return;
		}
		
		path = string.Format("bese");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_base = tr.gameObject;
		if (m_base == null) 
		{
			return;
		}

		path = string.Format("title");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_title = tr.gameObject;
		if (m_title == null) 
		{
			return;
		}

		path = string.Format("ok_btn");
		tr = transform.Find(path);
		if (tr == null)
		{
			return;
		}
		m_okButton = tr.gameObject;
		if (m_okButton == null)
		{
			return;
		}
		
		path = string.Format("login_bonus_bese");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_loginBonusBase = tr.gameObject;
		if (m_loginBonusBase == null) 
		{
			return;
		}
		
		path = string.Format("long_login_bonus_bese");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_longLoginBonusBase = tr.gameObject;
		if (m_longLoginBonusBase == null) 
		{
			return;
		}
		
		path = string.Format("long_login_bonus_bese/text");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_longLoginBonusText = tr.gameObject;
		if (m_longLoginBonusText == null) 
		{
			return;
		}
		
		// The UIScrollView component and the GameObject are both cached. m_listScrollView may be
		// null without stopping setup, because OnRepositionGrid checks it before use.
		path = string.Format("long_login_bonus_bese/Scroll View");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_listScrollView = tr.GetComponent<UIScrollView>();
		m_longLoginBonusScrollView = tr.gameObject;
		if (m_longLoginBonusScrollView == null) 
		{
			return;
		}

		// A BRINENEX_ScrollReset on the scroll view, if present, is removed. Destroy takes effect
		// at the end of the frame.
		BRINENEX_ScrollReset brinenexSR = m_longLoginBonusScrollView.GetComponent<BRINENEX_ScrollReset>();
		if (brinenexSR != null)
		{
			GameObject.Destroy(brinenexSR);
		}

		m_listPanel = tr.GetComponent<UIPanel>();
		if (m_listPanel == null) 
		{
			return;
		}
		
		path = string.Format("long_login_bonus_bese/Scroll View/bonus_next");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_listGrid = tr.GetComponent<UIGrid>();
		if (m_listGrid == null) 
		{
			return;
		}

		path = string.Format("long_login_bonus_bese/bonus_01");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_longLoginBonusToday1 = tr.gameObject;
		if (m_longLoginBonusToday1 == null) 
		{
			return;
		}

		// A new UICardControll is added to bonus_01's card each time the screen wakes;
		// updateLongLoginPresentInit later fills it with today's prize.
		tr = findTransform(m_longLoginBonusToday1, "UI_parts_card_00");
		if (tr == null) 
		{
			return;
		}
		m_card = tr.gameObject.AddComponent<UICardControll>();
		if (m_card == null) 
		{
			return;
		}

		// Currency prizes use this sprite instead of the card, with the amount written into its
		// item_Label child.
		m_item = findObject<UISprite>(m_longLoginBonusToday1, "item");
		if (m_item == null) 
		{
			return;
		}

		tr = findTransform(m_item.gameObject, "item_Label");
		if (tr == null) 
		{
			return;
		}
		m_itemLabel = tr.gameObject.GetComponent<UILabel>();
		if (m_itemLabel == null) 
		{
			return;
		}

		path = string.Format("long_login_bonus_bese/bonus_02");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_longLoginBonusToday2 = tr.gameObject;
		if (m_longLoginBonusToday2 == null) 
		{
			return;
		}
		
		path = string.Format("long_login_bonus_bese/scroll_bar");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		m_scrollBar = tr.gameObject;
		if (m_scrollBar == null) 
		{
			return;
		}
		
		path = string.Format("long_login_bonus_bese/text/title_long_bonus");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		GameObject obj = tr.gameObject;
		if (obj == null) 
		{
			return;
		}
		m_longLoginTitle = obj.GetComponent<UILabel>();
		if (m_longLoginTitle == null) 
		{
			return;
		}
		
		path = string.Format("long_login_bonus_bese/text/text_long_bonus");
		tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		obj = tr.gameObject;
		if (obj == null) 
		{
			return;
		}
		m_longLoginText = obj.GetComponent<UILabel>();
		if (m_longLoginText == null) 
		{
			return;
		}

		if (m_seet != null)
		{
			int arrayNum = m_seet.bonus_prize_list.GetLength(0);
			m_day = 0;
			// This gives the running day count across sheets. Each earlier sheet adds one full row
			// of prizes. With 20 prizes, sheet 3 and stamp 5 give 20*2+5 = 45.
			m_day = arrayNum * (m_seet.sheetId - 1);
			m_day += m_seet.now_stamp_number;
		}
		// The test day from LoaderSetting applies only when the sheet gives no positive day. A
		// real day count always wins.
		if (LoaderSetting.instance.loginBonusTest.enable == true
			&& LoaderSetting.instance.loginBonusTest.day > 0 
			&& m_day <= 0)
		{
			m_day = LoaderSetting.instance.loginBonusTest.day;
		}
		
		// Clamp to 0..LOGIN_BONUS_MAX so the page math and the "{0}個目" labels stay in range.
		if (m_day <= 0)
		{
			m_day = 0;
		}
		if (m_day >= LOGIN_BONUS_MAX)
		{
			m_day = LOGIN_BONUS_MAX;
		}
		
		// The box page is painted whether or not the normal bonus is on. When it is off, the else
		// branch below hides the icons and the banner instead.
		initComponent(m_day);
		
		if (isEnableNormalLoginBonus() == true)
		{
			// This passes yesterday's count, so the boxes already collected are checked at once.
			// Today's box waits for delayActivateNewBonusBox.
			obtainedBonusBox (m_day - 1);
			// The banner shows the running count, so stamp 5 of sheet 3 with 20 prizes per sheet
			// reads as the 45th bonus.
			setLoginBonusLabel(m_day);
			// The coroutine runs on the BackGroundFrame instance, not on this component. A
			// SetActive(false) on this screen does not stop it.
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(delayActivateNewBonusBox());
		}
		else
		{
			m_iconRoot.SetActive(false);
			m_loginBonusBase.SetActive(false);
		}
	}
	
	/// <summary>
	/// After half a second, this plays today's check animation and sound on top of the boxes
	/// already checked.
	/// </summary>
	private IEnumerator delayActivateNewBonusBox()
	{
		// WaitForSeconds counts scaled time, so a time scale of zero holds today's check back.
		yield return new WaitForSeconds(0.5f);
		
		// m_day is read when the delay ends, not when the coroutine started.
		activateNewBonusBox (m_day);
		
		yield break;
	}
	
	protected override void startControll()
	{
		base.startControll();
	}
	
	/// <summary>
	/// Each frame the code applies a pending view request first and then advances the step machine
	/// by at most one step.
	/// </summary>
	protected override void updateControll()
	{
		base.updateControll();

		if (m_iconRoot == null) 
		{
			return;
		}
		if (m_loginBonusBase == null) 
		{
			return;
		}
		if (m_longLoginBonusBase == null) 
		{
			return;
		}
		if (m_longLoginBonusScrollView == null) 
		{
			return;
		}
		if (m_longLoginBonusToday1 == null) 
		{
			return;
		}
		if (m_longLoginBonusToday2 == null) 
		{
			return;
		}
		if (m_scrollBar == null) 
		{
			return;
		}

		// A requested view mode is applied once, then cleared. Other code can set the static
		// request, and it takes effect on the next update.
		if (requestViewMode != ViewMode.None)
		{
			setViewMode(requestViewMode);
			requestViewMode = ViewMode.None;
		}

		switch(m_step)
		{
		// The step machine does not leave Init until the card detail prefab has arrived through
		// Attach_CardDetailRootPrefab and finished loading.
		case Step.Init:
			{
				if (m_prefabCardDetailRoot == null)
				{
					return;
				}

				// The static root is looked up only when empty, so a root left by an earlier
				// instance is reused unless destroyControll cleared it.
				if (s_cardDetailRoot == null)
				{
					s_cardDetailRoot = m_prefabCardDetailRoot.GetComponent<CardDetailRoot>();
				}
				
				if (s_cardDetailRoot == null)
				{
					return;
				}
				if (s_cardDetailRoot.IsLoadOk == false)
				{
					return;
				}
				// This runs once, on the frame the load completes, because the step leaves Init
				// right after it.
				s_cardDetailRoot.InitObjects(false, false);
				
				// The order of these checks sets priority. The normal stamp sheet wins, then "all
				// collected", then the upcoming list when no streak prize was won today, and
				// otherwise today's streak prize.
				if (isEnableNormalLoginBonus() == true)
				{
					m_step = Step.NormalLoginInit;
				}
				else
				if (isAttainAllBonus() == true)
				{
					m_step = Step.LongLoginAttainAllBonusInit;
				}
				else
				if (isExistTodayLongLoginBonus() == false)
				{
					m_step = Step.LongLoginNextInit;
				}
				else
				{
					// This branch is reached only with normalFlag false, completedFlag false and
					// achievedFlag true. LongLoginInit checks achievedFlag again and falls back to
					// the list if it has changed.
					m_step = Step.LongLoginInit;
				}
			}
			break;

		case Step.NormalLoginInit:
			{
				// ログインをAPから取得して、UIを初期化済みなので、
				// 通常ログインボーナスの初期化処理はなにもしない
				m_step = Step.NormalLoginUpdate;
			}
			break;

		// Nothing here moves on to the long bonus, so any later step on a normal-sheet day comes
		// from outside.
		case Step.NormalLoginUpdate:
			{
				// すでに表示済み
			}
			break;

		case Step.LongLoginInit:
			{
				// アイコンを非表示
				m_iconRoot.SetActive(false);
				m_loginBonusBase.SetActive(false);

				// 連続ログインボーナスを表示
				m_longLoginBonusBase.SetActive(true);
				m_title.SetActive(false);
				m_longLoginBonusToday1.SetActive(false);
				m_longLoginBonusToday2.SetActive(false);
				// Both prize slots and the list stay hidden while the start message shows;
				// updateLongLoginPresentInit later shows bonus_01.
				m_longLoginBonusScrollView.SetActive(false);
				m_scrollBar.SetActive(false);

				// 本日の連続ログインボーナス日数が取得されているかどうか
				if (isExistTodayLongLoginBonus() == true)
				{
					// 本日の連続ログインボーナス日数が取得されている場合

					// 連続ログイン開始のメッセージを表示
					int day = getTodayLongLoginPrizeDay();
					// If no prize day is recorded, the message falls back to the stamp day count.
					if (day == -1)
					{
						day = m_day;
					}
					object [] val = new object [] {day};
					string message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,"LoginBonus.LongLoginStartMessage", val);
					if (m_longLoginText)
					{
						m_longLoginText.text = message.ToString();
					}

					// 次の処理へ
					m_step = Step.LongLoginStartMessage;
				}
				else
				{
					// 本日の連続ログインボーナス日数が取得されていない場合

					// スキップする
					m_step = Step.LongLoginNextInit;
				}
			}
			break;
		// This waits here until another caller moves the step on with changeStep or the step
		// setter. LongLoginUpdate, LongLoginNextUpdate and LongLoginAttainAllBonus wait the same
		// way.
		case Step.LongLoginStartMessage:
			break;

		case Step.LongLoginPresentInit:
			updateLongLoginPresentInit();
			break;
		case Step.LongLoginUpdate:
			break;
			
		case Step.LongLoginNextInit:
			updateLongLoginNextInit();
			break;
		case Step.LongLoginNextInitWait:
			updateLongLoginNextInitWait();
			break;
		case Step.LongLoginNextUpdate:
			break;
			
		case Step.LongLoginAttainAllBonusInit:
			updateLongLoginAttainAllBonusInit();
			break;
		case Step.LongLoginAttainAllBonus:
			break;
			
		case Step.End:
			break;
		}
	}

	/// <summary>
	/// This shows today's streak prize in the bonus_01 slot. Cards use the card control, and
	/// currencies use the item sprite with a count. It then advances to LongLoginUpdate, unless
	/// there is no prize, in which case it returns and runs again next frame.
	/// </summary>
	private void updateLongLoginPresentInit()
	{
		m_longLoginBonusToday1.SetActive(true);
		m_longLoginBonusToday2.SetActive(false);

		// getTodayLongLoginBonus returns null when achievedFlag is false or achievedPrize is
		// missing, so this step can hold here frame after frame.
		LongLoginPrizeData pData = getTodayLongLoginBonus();
		if (pData == null)
		{
			return;
		}
		
		// PrizeDataのタイプ計4つ( TrnMonster / TrnEquip / TrnItem / StampData )
		string message = string.Empty;

		// This repeats the lookup that produced pData, so data is non-null here.
		LongLoginPrizeData data = getTodayLongLoginBonus();
		string presentTxt = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,"LoginBonus.PresentName");
		presentTxt = presentTxt.Replace("\n", string.Empty);	// 前後に\nが入っていると表示位置がずれるので
		// PresentName is expected to hold at least three comma-separated words. Index 0 is used
		// for crystals, 1 for money and 2 for friend points.
		string[] presentTxtArray = presentTxt.Split(',');

		if (data != null)
		{
			// A category not listed below leaves message empty, and the get message is still shown
			// with an empty prize name.
			switch((PresentData.DataCategory)data.category)
			{
			// The card slot is shown and the item sprite hidden. The id range then picks the
			// character, equipment or item master; an id in none of them leaves the card as it was
			// and the name empty.
			case PresentData.DataCategory.Card:
				if (m_card != null)
				{
					NGUITools.SetActive(m_card.gameObject, true);
				}

				if (m_item != null)
				{
					NGUITools.SetActive(m_item.gameObject, false);
				}

				int itemId = data.itemId;
				string itemIdStr = itemId.ToString();
				if (MonsterManager.IsCharaId(itemId) == true)
				{
					// The master lookup result is used without a null check. A prize id that is
					// missing from the table ends here.
					MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(itemIdStr);
					message = mst.name;
					
					// The card is drawn from a new TrnMonster at level 1 with zero awakening and
					// limit-break counts, so it shows the base form of the prize.
					MonsterJoin monsterJoin = new MonsterJoin();
					monsterJoin.mst = mst;
					monsterJoin.trn = new TrnMonster();
					monsterJoin.trn.mstId = mst.index;
					monsterJoin.trn.level = 1;
					monsterJoin.trn.awkCount = 0;
					monsterJoin.trn.limitbreakCount = 0;

					if (m_card != null)
					{
						m_card.LabelParam = UICardControll.LabelParamEnum.Level;
						m_card.monsterJoin = monsterJoin;
					}
				}
				else
				if (MonsterManager.IsEquipId(itemId) == true)
				{
					WeaponData mst = ISettingGetter<LitJson.JsonData, WeaponData>.table(itemIdStr);
					message = mst.name;
					
					EquipJoin equipJoin = new EquipJoin();
					equipJoin.mst = mst;
					equipJoin.trn = new TrnEquip();
					equipJoin.trn.mstId = mst.index;
					equipJoin.trn.level = 1;
					equipJoin.trn.awkCount = 0;
					equipJoin.trn.limitbreakCount = 0;

					if (m_card != null)
					{
						m_card.LabelParam = UICardControll.LabelParamEnum.Level;
						m_card.equipJoin = equipJoin;
					}
				}
				else
				if (MonsterManager.IsItemId(itemId) == true)
				{
					ItemData mst = ISettingGetter<LitJson.JsonData, ItemData>.table(itemIdStr);
					message = mst.name;
					
					if (m_card != null)
					{
						ItemJoin itemJoin = new ItemJoin();
						itemJoin.mst = mst;

						m_card.itemJoin = itemJoin;
						// Items show an amount such as 3コ in place of a level, since LabelParam
						// None turns off the level label.
						m_card.LabelParam = UICardControll.LabelParamEnum.None;
						m_card.LabelText = string.Format("{0}コ", data.count);
					}
				}
				break;
			// Only ids in the item range are drawn; any other id leaves the card as it was and the
			// prize name empty.
			case PresentData.DataCategory.Item:
				if (m_card != null)
				{
					NGUITools.SetActive(m_card.gameObject, true);
				}
				
				if (m_item != null)
				{
					NGUITools.SetActive(m_item.gameObject, false);
				}
				
				itemId = data.itemId;
				itemIdStr = itemId.ToString();
				
				if (MonsterManager.IsItemId(itemId) == true)
				{
					ItemData mst = ISettingGetter<LitJson.JsonData, ItemData>.table(itemIdStr);
					message = mst.name;
					if (m_card != null)
					{
						ItemJoin itemJoin = new ItemJoin();
						itemJoin.mst = mst;
						
						m_card.itemJoin = itemJoin;
						m_card.LabelParam = UICardControll.LabelParamEnum.None;
						m_card.LabelText = string.Format("{0}コ", data.count);
					}
				}
				break;
			// Charge and no-charge points share the crystal art and the first PresentName word.
			// eItemSprite names only the _01 art, so large amounts here do not step up in tiers as
			// setItemIcon's icons do.
			case PresentData.DataCategory.ChargePoint:
			case PresentData.DataCategory.NoChargePoint:
				if (m_card != null)
				{
					NGUITools.SetActive(m_card.gameObject, false);
				}
				
				if (m_item != null)
				{
					NGUITools.SetActive(m_item.gameObject, true);
				}

				if (m_item != null)
				{
					m_item.spriteName = eItemSprite.login_crystal_01.ToString();
				}
				if (m_itemLabel != null)
				{
					m_itemLabel.text = string.Format ("{0}", data.count);
				}
				
				// The crystal text puts the word first with ×, while money and friend points put
				// the count first. For example, a count of 100 for money gives 100 followed by
				// presentTxtArray[1].
				message = string.Format("{0}×{1}", presentTxtArray[0], data.count);
				break;
			case PresentData.DataCategory.Money:
				if (m_card != null)
				{
					NGUITools.SetActive(m_card.gameObject, false);
				}
				
				if (m_item != null)
				{
					NGUITools.SetActive(m_item.gameObject, true);
				}
				
				if (m_item != null)
				{
					m_item.spriteName = eItemSprite.login_coin_01.ToString();
				}
				if (m_itemLabel != null)
				{
					m_itemLabel.text = string.Format ("{0}", data.count);
				}
				
				message = string.Format("{0}{1}", data.count, presentTxtArray[1]);
				break;
			case PresentData.DataCategory.FriendPoint:
				if (m_card != null)
				{
					NGUITools.SetActive(m_card.gameObject, false);
				}
				
				if (m_item != null)
				{
					NGUITools.SetActive(m_item.gameObject, true);
				}
				
				if (m_item != null)
				{
					m_item.spriteName = eItemSprite.login_friend.ToString();
				}
				if (m_itemLabel != null)
				{
					m_itemLabel.text = string.Format ("{0}", data.count);
				}
				
				message = string.Format("{0}{1}", data.count, presentTxtArray[2]);
				break;
			}
		}
		
		object [] val = new object [] {message};
		// presentTxt is reused to hold the final line, with the prize text as the message
		// argument.
		presentTxt = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,"LoginBonus.LongLoginGetMessage", val);
		if (m_longLoginText)
		{
			m_longLoginText.text = presentTxt.ToString();
		}
		
		// After the text is set the step moves on, even when the switch matched no category.
		m_step = Step.LongLoginUpdate;
	}
	
	/// <summary>
	/// The three placeholder rows (day01..day03) are replaced with one row per streak prize. day01
	/// is first cloned as the template, because the originals are destroyed.
	/// </summary>
	private void updateLongLoginNextInit()
	{
		//------------------------------------------------------------
		// リストを初期化
		//------------------------------------------------------------

		// アイコンを非表示
		m_iconRoot.SetActive(false);
		m_loginBonusBase.SetActive(false);

		// 連続ログインボーナスを表示
		m_longLoginBonusBase.SetActive(true);
		m_title.SetActive(false);
		m_longLoginBonusToday1.SetActive(false);
		m_longLoginBonusToday2.SetActive(false);
		m_longLoginBonusScrollView.SetActive(true);
		m_scrollBar.SetActive(true);

		string path = string.Format("long_login_bonus_bese/Scroll View/bonus_next/day01");
		Transform tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}
		// The clone must be made before the loop below destroys day01.
		m_nextLongLoginBonusItemBase = GameObject.Instantiate(tr.gameObject) as GameObject;
		if (m_nextLongLoginBonusItemBase == null) 
		{
			return;
		}
		
		// Destroy is deferred to the end of the frame, so the placeholders are gone by the time
		// RepositionCoroutine asks the grid to lay out one frame later.
		for (int i = 1; i <= 3; i++)
		{
			path = string.Format("long_login_bonus_bese/Scroll View/bonus_next/day{0:00}", i);
			tr = transform.Find(path);
			if (tr == null) 
			{
				continue;
			}
			GameObject.Destroy(tr.gameObject);
		}
		
		// createNextList makes the rows and starts the reposition coroutine; setupNextList then
		// fills them in the same frame, before any layout happens.
		createNextList();

		setupNextList();
		
		//------------------------------------------------------------
		// テキスト表示
		//------------------------------------------------------------

		int currentDay = getCurrentDays();
		
		object [] val = new object [] {currentDay};
		string message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,"LoginBonus.LongLoginNextList", val);
		if (m_longLoginText)
		{
			m_longLoginText.text = message.ToString();
		}
		
		// The wait step ends only after the grid reposition callback has set gridRepositionFinish.
		m_step = Step.LongLoginNextInitWait;
	}

	/// <summary>
	/// This fills rows in list order with prizes whose day is today or later. Past prizes are
	/// skipped, and leftover rows stay hidden.
	/// </summary>
	private void setupNextList()
	{
		if (m_seet == null)
		{
			return;
		}
		if (m_seet.longLoginBonus == null)
		{
			return;
		}
		if (m_seet.longLoginBonus.allPrizeList == null)
		{
			return;
		}
		
		int nextIndex = 0;
		// One row exists per prize, so allNum is also the row count made by createNextList.
		int allNum = getLongLoginAllNum();
		int day = getCurrentDays();

		// ちらつくので、itemも消しておく
		m_nextLongLoginBonusItemList.ForEach ((obj) =>{
			NGUITools.SetActive(obj.gameObject, false);
		});
		
		//==============================================================
		// 受信したPrizeDataがnextIndexの順に並んでいればいけるんだけど、
		// 保障ないみたいなので、未来の日数だけチェックすることにした。
		//==============================================================
		for (int i = 0; i < allNum; i++)
		{
			LongLoginPrize prize = m_seet.longLoginBonus.allPrizeList[i];
			// A prize on today's day counts as upcoming. With currentDays 7 and prizes at days 5,
			// 10 and 30, rows 0 and 1 show days 10 and 30 and row 2 stays hidden.
			if (day <= prize.days)
			{
				// There are never more rows than prizes, so this only guards against a short list.
				if (nextIndex >= m_nextLongLoginBonusItemList.Count)
				{
					continue;
				}

				NextLongLoginBonusItem item = m_nextLongLoginBonusItemList[nextIndex];
				LongLoginPrizeData data = prize.list[0];	// 日数ごとに1つしかリワードはないため、0固定でOK
				
				NGUITools.SetActive(item.gameObject, true);
				item.setItemData(prize.days, data, day);
				
				nextIndex ++;
			}
		}
	}

	/// <summary>
	/// The step moves on once OnRepositionGrid has fired. RepositionCoroutine still waits one more
	/// frame before it makes the panel static.
	/// </summary>
	private void updateLongLoginNextInitWait()
	{
		if (gridRepositionFinish == true)
		{
			// 初期化処理が完了したので、ログインボーナス取得時の見た目になる
			m_step = Step.LongLoginNextUpdate;
		}
	}

	/// <summary>
	/// Unlike the other long-login setups, this one leaves the scroll view's active state unchanged
	/// and clears the title label.
	/// </summary>
	private void updateLongLoginAttainAllBonusInit()
	{
		// アイコンを非表示
		m_iconRoot.SetActive(false);
		m_loginBonusBase.SetActive(false);

		// 連続ログインボーナスを表示
		m_longLoginBonusBase.SetActive(true);
		m_title.SetActive(false);
		m_longLoginBonusToday1.SetActive(false);
		m_longLoginBonusToday2.SetActive(false);
		m_scrollBar.SetActive(false);
		
		if (m_longLoginTitle)
		{
			m_longLoginTitle.text = string.Format("");
		}
		
		string message = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform,"LoginBonus.LongLoginAttainAllBonus");
		if (m_longLoginText)
		{
			m_longLoginText.text = message.ToString();
		}
		m_step = Step.LongLoginAttainAllBonus;
	}

	/// <summary>
	/// The card detail root is static, so it is cleared here. Otherwise a later screen would reuse
	/// a destroyed object.
	/// </summary>
	protected override void destroyControll()
	{
		s_cardDetailRoot = null;
		base.destroyControll();
	}

	/// <summary>
	/// LongLoginList restores the list layer and hides and deactivates the detail. CardDetail hides
	/// the whole list layer but does not itself activate or show s_cardDetailRoot. m_title is
	/// hidden by CardDetail but not shown again by LongLoginList. Any other mode does nothing.
	/// </summary>
	private void setViewMode(ViewMode mode)
	{
		
		switch ((ViewMode)mode)
		{
		case ViewMode.LongLoginList:
			if (m_bg != null)
			{
				m_bg.SetActive(true);
			}
			if (m_base != null)
			{
				m_base.SetActive(true);
			}
			if (m_okButton != null)
			{
				m_okButton.SetActive(true);
			}
			if (m_longLoginBonusBase != null)
			{
				m_longLoginBonusBase.SetActive(true);
			}
			if (m_longLoginBonusScrollView != null)
			{
				m_longLoginBonusScrollView.SetActive(true);
			}
			if (m_longLoginBonusText != null)
			{
				m_longLoginBonusText.SetActive(true);
			}
			if (m_scrollBar != null)
			{
				m_scrollBar.SetActive(true);
			}

			if (s_cardDetailRoot != null)
			{
				s_cardDetailRoot.SetView(false);
				s_cardDetailRoot.SetFavotiteButtonAppearAll(false);
				s_cardDetailRoot.SetAutoCombineButtonAppearAll(false);
				s_cardDetailRoot.gameObject.SetActive(false);
			}

			LobbyFooterPartsController.SetBtnVisibiltyBack(false);
			LobbyFooterPartsController.SetBtnVisibiltyHome(false);
			break;

		case ViewMode.CardDetail:
			if (m_bg != null)
			{
				m_bg.SetActive(false);
			}
			if (m_base != null)
			{
				m_base.SetActive(false);
			}
			if (m_title != null)
			{
				m_title.SetActive(false);
			}
			if (m_longLoginBonusBase != null)
			{
				m_longLoginBonusBase.SetActive(false);
			}
			if (m_okButton != null)
			{
				m_okButton.SetActive(false);
			}
			if (m_longLoginBonusScrollView != null)
			{
				m_longLoginBonusScrollView.SetActive(false);
			}
			if (m_longLoginBonusText != null)
			{
				m_longLoginBonusText.SetActive(false);
			}
			if (m_scrollBar != null)
			{
				m_scrollBar.SetActive(false);
			}
			
			if (s_cardDetailRoot != null)
			{
				s_cardDetailRoot.SetFavotiteButtonAppearAll(false);
				s_cardDetailRoot.SetAutoCombineButtonAppearAll(false);
			}

			LobbyFooterPartsController.SetBtnVisibiltyBack(true);
			LobbyFooterPartsController.SetBtnVisibiltyHome(false);
			// While the detail view is open, the footer back button is routed to
			// OnDetailBackButton.
			APEvent_LoginBonus.setBackButtonMethod(this.gameObject, "OnDetailBackButton");
			break;
		}
	}

	/// <summary>
	/// Back closes one layer at a time: the card-up window first, then the skill dialog, and only
	/// then the return to the list.
	/// </summary>
	private void OnDetailBackButton()
	{
		// setViewMode registers this method by name as the back handler. The final case sets
		// requestViewMode instead of calling setViewMode, so the list returns on the next update.
		if (cardDetailRoot.GetCardUpWindow().gameObject.activeSelf == true)
		{
			cardDetailRoot.GetCardUpWindow().SetView(false);
		}
		else if (CardDetailSkillDialog.getInstance().gameObject.activeSelf == true)
		{
			CardDetailSkillDialog.CardDetailSkillActionClose();
		}
		else
		{
			// カード詳細表示からログインボーナスリストに戻る
			requestViewMode = ViewMode.LongLoginList;
		}
	}

	/// <summary>
	/// Each row is a clone of the template, parented under the grid and moved to the grid's layer
	/// so it is drawn with the list. The method does nothing when the template, list or grid is
	/// missing.
	/// </summary>
	private void createNextList()
	{
		if (m_nextLongLoginBonusItemBase == null)
		{
			return;
		}
		if (m_nextLongLoginBonusItemList == null)
		{
			return;
		}
		if (m_listGrid == null)
		{
			return;
		}

		int allNum = 0;
		allNum = getLongLoginAllNum();
		
		// One row per streak prize. Rows are named item_0000.. so the sorted grid keeps them in
		// list order.
		for (int i = 0; i < allNum; i++)
		{
			GameObject obj = GameObject.Instantiate(m_nextLongLoginBonusItemBase) as GameObject;
			if (obj == null)
			{
				continue;
			}
			// Four-digit padding keeps name order equal to list order: item_0009 sorts before
			// item_0010, which an unpadded item_9 would not.
			obj.name = string.Format("item_{0:0000}", i);
			SetParent(obj, m_listGrid.gameObject);
			obj.layer = m_listGrid.gameObject.layer;
			NGUITools.SetActive(obj, true);
			
			NextLongLoginBonusItem item = obj.AddComponent<NextLongLoginBonusItem>();
			m_nextLongLoginBonusItemList.Add(item);
		}
		
		// The reposition starts here, before setupNextList fills the rows, but its first layout
		// waits a frame.
		refreshUIPanelStatic();
		
		// 使わなくなったので削除する
		GameObject.Destroy(m_nextLongLoginBonusItemBase.gameObject);
	}

	private void refreshUIPanelStatic()
	{
		// This coroutine runs on this component, so deactivating this GameObject stops it, unlike
		// delayActivateNewBonusBox.
		StartCoroutine(RepositionCoroutine());
	}

	/// <summary>
	/// The panel's widgets stay non-static while the grid repositions, and become static only once
	/// the reposition callback has fired plus one more frame.
	/// </summary>
	private IEnumerator RepositionCoroutine()
	{
		//--------------------
		// UIPanelをFALSEにして、Gridをリポジションする
		//--------------------
		UIPanelStatic(false);
		
		//--------------------
		// １フレームRepositionができないことがあるので、１Fまつ
		//--------------------
		yield return 0;
		
		//--------------------
		// 表示順を調整
		//--------------------
		UIReposition();

		//--------------------
		// １フレームまつ(念の為)
		//--------------------
		yield return 0;

		//--------------------
		// Repositionが終わるまでなんじゃかんじゃ処理
		//--------------------
		while (gridRepositionFinish == false)
		{
			yield return 0;
		}

		//--------------------
		// （念の為）リポジションが完了したのに、コルーチンが来ないことがあり、
		//			 UIPanelがFALSEのままになることがあるので、
		//			 __完全に終わってから__ UIPanelをSTATICにする。
		//--------------------
		yield return 0;

		//--------------------
		// UIPanelをTRUEにして、表示を反映する
		//--------------------
		UIPanelStatic(true);
	}

	private void UIPanelStatic(bool value)
	{
		if (m_listPanel == null)
		{
			return;
		}
		
		// With widgetsAreStatic true the panel stops checking its widgets for movement, so the
		// rows must already be in place when it is turned on.
		m_listPanel.widgetsAreStatic = value;
	}

	private void UIReposition()
	{
		if (m_listGrid == null)
		{
			return;
		}
		
		//Grid設定
		m_listGrid.sorted = true;
		// sorted makes the grid order children by name, which is why the rows carry padded names.
		// The callback is assigned again on every reposition.
		m_listGrid.onReposition = OnRepositionGrid;
		
		//並び直し
		m_listGrid.repositionNow = true;

		//配置終了フラグをしばらく戻す(ギルドなどでの実現方法)
		gridRepositionFinish = false;
	}

	/// <summary>
	/// ResetPosition runs after layout, so the scroll view starts at the top of the new rows.
	/// </summary>
	private void OnRepositionGrid()
	{
		//配置終了フラグ
		gridRepositionFinish = true;

		//位置調整（表示位置がおかしくなっているのでここで調整）
		if (m_listScrollView != null)
		{
			m_listScrollView.ResetPosition();
		}
	}

	//--------------------------------------
	// カード（またはアイテム）を設定
	// cardMax 1:1行目の背景, 2:5行目の背景
	//--------------------------------------
	private void setupGetCard(int id, string inventoryId, int cardMax = 1)
	{
		if (cardMax <= 0)
		{
			return;
		}
		if (cardMax > 2)
		{
			return;
		}

		//--------------------
		// カードidでマスタが存在するか確認
		//--------------------
		int checkTableId = int.Parse(inventoryId);
		if (MonsterManager.IsCharaId(checkTableId) == true)
		{
			MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(inventoryId);

			if (mst == null)
			{
				return;
			}
		}
		else
		if (MonsterManager.IsEquipId(checkTableId) == true)
		{
			WeaponData mst = ISettingGetter<LitJson.JsonData, WeaponData>.table(inventoryId);

			if (mst == null)
			{
				return;
			}
		}
		else
		if (MonsterManager.IsItemId(checkTableId) == true)
		{
			ItemData mst = ISettingGetter<LitJson.JsonData, ItemData>.table(inventoryId);

			if (mst == null)
			{
				return;
			}
		}
		
		//--------------------
		// カードとidで一致するパスの作成
		// bonus_02(cardMax), UI_parts_card_01(id)
		//--------------------
		string path = string.Format("long_login_bonus_bese/bonus_{0:00}/UI_parts_card_{1:00}", cardMax, id);

		//--------------------
		// カードのトランスフォーム取得
		//--------------------
		Transform tr = transform.Find(path);
		if (tr == null) 
		{
			return;
		}

		//--------------------
		// カードのGameObject取得
		//--------------------
		var go = tr.gameObject;
		if (go == null) 
		{
			return;
		}
		
		// The buttons on the card root are passed to each helper, which matches them by
		// tweenTarget to copy the new sprite names.
		var buttons = go.GetComponents<UIButton>();

		//--------------------
		// カードのパーツを設定
		//--------------------
		var cardTr = go.transform;
		if (cardTr == null) 
		{
			return;
		}
		// These calls set the art, then the rebirth slots, then the rarity frame. A non-card id
		// keeps the current art, hides every slot and blanks the frame.
		setupCardSprite(cardTr, inventoryId, buttons);
		setupLimitNum(cardTr, inventoryId, buttons);
		setupRarity(cardTr, inventoryId, buttons);
		
		//--------------------
		// ちゃんと表示されないので、Lv表示を手動で追加
		//--------------------
		Transform textTransform = tr.Find("Lv");
		if (textTransform != null)
		{
			UILabel uilabel = textTransform.GetComponent<UILabel>();
			if (uilabel != null)
			{
				// The level text is fixed at Lv.1 whatever the id.
				uilabel.text = "Lv.1";
			}
		}

		//--------------------
		// v2.1.0仕様変更（New表示）のため
		//--------------------
		if (isDispNewIcon(inventoryId) == true)
		{
			setupNewIcon(cardTr, true);
		}
		else
		{
			setupNewIcon(cardTr, false);
		}
	}
	
	//--------------------------------------
	// v2.1.0仕様変更（New表示）のため
	//--------------------------------------
	public static bool isDispNewIcon (string inventoryId)
	{
		int checkTableId = int.Parse(inventoryId);
		if (MonsterManager.IsCharaId(checkTableId) == true)
		{
			return isDispNewIconChara(inventoryId);
		}
		else
		if (MonsterManager.IsEquipId(checkTableId) == true)
		{
			return isDispNewIconEquip(inventoryId);
		}
		
		return false;
	}

	//--------------------------------------
	// v2.1.0仕様変更（New表示）のため
	//--------------------------------------
	public static bool isDispNewIconChara (string inventoryId)
	{
		int getLibrary = ISettingGetter<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>.GetAll().Count;
		if (getLibrary <= 0)
		{
			return true;	// ライブラリ未取得
		}
		
		// Entries with a null mst are filtered out, because mst.index is read below.
		IEnumerable<MonsterJoin> joinList = MonsterManager.JoinOfLibrary().Where(crt => crt.mst != null);	// nullはあると落ちるので除外する
		// It returns true only when the id belongs to a library entry with no owned record. An
		// owned id, or an id that is not in the join, gives false.
		foreach(MonsterJoin crt in joinList)
		{
			if (crt.lib != null)
			{
				continue;	// 持ってるキャラなので除外
			}
			
			if (crt.mst.index != inventoryId)
			{
				continue;	// マスタの持ち主が一致しない
			}
			
			return true;
		}
		return false;
	}

	//--------------------------------------
	// v2.1.0仕様変更（New表示）のため
	//--------------------------------------
	public static bool isDispNewIconEquip (string inventoryId)
	{
		// The same rule as isDispNewIconChara, applied to the equipment library.
		int getLibrary = ISettingGetter<JsonData_TrnEquipLibrary, TrnEquipLibrary>.GetAll().Count;
		if (getLibrary <= 0)
		{
			return true;	// ライブラリ未取得
		}
		
		IEnumerable<EquipJoin> joinList = MonsterManager.JoinOfEquipLibrary().Where(crt => crt.mst != null);	// nullはあると落ちるので除外する
		foreach(EquipJoin crt in joinList)
		{
			if (crt.lib != null)
			{
				continue;	// 持ってるキャラなので除外
			}
			
			if (crt.mst.index != inventoryId)
			{
				continue;	// マスタの持ち主が一致しない
			}
			
			return true;
		}
		return false;
	}

	//--------------------------------------
	// 背景カード画像を設定
	//--------------------------------------
	public static void setupCardSprite (Transform cardTr, string inventoryId, UIButton [] buttons)
	{
		if (cardTr == null) 
		{
			return;
		}
		
		var chara = cardTr.Find("chara");
		if (chara == null) 
		{
			return;
		}
		var charaGo = chara.gameObject;
		if (charaGo == null) 
		{
			return;
		}

		UISprite charaSp = charaGo.GetComponent<UISprite>();
		if (charaSp == null)
		{
			return;
		}
		
		int checkTableId = int.Parse(inventoryId);
		if (MonsterManager.IsCharaId(checkTableId) == true)
		{
			var datas = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
			if (datas.ContainsKey(inventoryId))
			{
				var mst = datas[inventoryId];
				charaSp.atlas = IconResManager.Instance.GetChrAtlas(int.Parse(mst.index));
				charaSp.spriteName = mst.chara_icon;
			}
			else
			{
				Debug.LogError("LoginBonusList Inventory Error : {0}", inventoryId);
			}
		}
		else
		if (MonsterManager.IsEquipId(checkTableId) == true)
		{
			var datas = ISettingGetter<LitJson.JsonData, WeaponData>.GetAll();
			if (datas.ContainsKey(inventoryId))
			{
				var mst = datas[inventoryId];
				charaSp.atlas = IconResManager.Instance.GetChrAtlas(int.Parse(mst.index));
				charaSp.spriteName = mst.card_id;
			}
			else
			{
				Debug.LogError("LoginBonusList Inventory Error : {0}", inventoryId);
			}
		}

		if (buttons != null)
		{
			foreach(var btn in buttons)
			{
				// Only the first button aimed at the chara object is updated. All four state
				// sprites get the same name, so hover or press does not swap the art.
				if (btn.tweenTarget.gameObject.Equals(charaGo) == false)
				{
					// 違うUIButtonは一致しない
					continue;
				}
				// UIButtonの表示だけ自前で設定する
				btn.normalSprite = charaSp.spriteName;
				btn.hoverSprite = charaSp.spriteName;
				btn.pressedSprite = charaSp.spriteName;
				btn.disabledSprite = charaSp.spriteName;

				break;
			}
		}
	}

	//--------------------------------------
	// 限界数を設定
	// （levelLimitテキストは、キャラ合成で使う項目らしいので、手動で初期化しよう。キラカード、武器カードは、表示無し）
	//--------------------------------------
	public static void setupLimitNum (Transform cardTr, string inventoryId, UIButton [] buttons)
	{
		if (cardTr == null)
		{
			return;
		}
		
		int checkTableId = int.Parse(inventoryId);
		int limit_num = 0;
		if (MonsterManager.IsCharaId(checkTableId) == true)
		{
			MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(inventoryId);
			limit_num = mst.limit_num;
		}
		else
		if (MonsterManager.IsEquipId(checkTableId) == true)
		{
			WeaponData mst = ISettingGetter<LitJson.JsonData, WeaponData>.table(inventoryId);
			limit_num = mst.limit_num;
		}
		
		// Up to REBITH_MAX slots are shown. Slots below limit_num are visible and the rest are
		// hidden. Non-card ids keep limit_num 0, which hides all slots.
		for (int i = 0 ; i < REBITH_MAX ; i++)
		{
			string path = string.Format("rebith/rebith_{0:00}", i + 1);
			
			Transform rebithTr = cardTr.Find(path);
			if (rebithTr == null)
			{
				continue;
			}
			
			var rebithGo = rebithTr.gameObject;
			// For example, limit_num 2 shows rebith_01 and rebith_02 as empty holes and hides
			// rebith_03 and rebith_04.
			if (i < limit_num)
			{
				rebithGo.SetActive(true);

				UISprite rebithSprite = rebithGo.GetComponent<UISprite>();
				if (rebithSprite != null)
				{
					rebithSprite.spriteName = "rebirth_hole";
				}

				if (buttons != null)
				{
					foreach(var btn in buttons)
					{
						if (btn.tweenTarget.gameObject.Equals(rebithGo) == false)
						{
							// 違うUIButtonは一致しない
							continue;
						}
						// UIButtonの表示だけ自前で設定する
						btn.normalSprite = rebithSprite.spriteName;
						btn.hoverSprite = rebithSprite.spriteName;
						btn.pressedSprite = rebithSprite.spriteName;
						btn.disabledSprite = rebithSprite.spriteName;
						
						break;
					}
				}
			}
			else
			{
				rebithGo.SetActive(false);
			}
		}
	}

	//--------------------------------------
	// レアリティを設定
	// nameMessages.CharaFrameSftryTxt でレアリティに対応する画像ナマエが定義されている
	//--------------------------------------
	public static void setupRarity (Transform cardTr, string inventoryId, UIButton [] buttons)
	{
		if (cardTr == null)
		{
			return;
		}

		string rarity = string.Empty;
		int checkTableId = int.Parse(inventoryId);
		if (MonsterManager.IsCharaId(checkTableId) == true)
		{
			MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(inventoryId);
			// Character frames depend on rarity and element; equipment frames on rarity and attack
			// type.
			rarity = UtilityGame.GetSmallFrameElement(mst.chara_rare, mst.chara_element);
		}
		else
		if (MonsterManager.IsEquipId(checkTableId) == true)
		{
			WeaponData mst = ISettingGetter<LitJson.JsonData, WeaponData>.table(inventoryId);
			rarity = UtilityGame.GetSmallFrameAtktype(mst.equip_rare, mst.atktype);
		}
		
		// Non-card ids leave rarity empty, so the frame sprite name is blanked.
		Transform frameTransform = cardTr.Find("fream");
		if (frameTransform == null) 
		{
			return;
		}
		var frameGo = frameTransform.gameObject;
		if (frameGo == null) 
		{
			return;
		}
		UISprite frameSprite = frameGo.GetComponent<UISprite>();
		if (frameSprite == null)
		{
			return;
		}
		
		frameSprite.spriteName = rarity;

		if (buttons != null)
		{
			foreach(var btn in buttons)
			{
				if (btn.tweenTarget.gameObject.Equals(frameGo) == false)
				{
					// 違うUIButtonは一致しない
					continue;
				}
				// UIButtonの表示だけ自前で設定する
				btn.normalSprite = frameSprite.spriteName;
				btn.hoverSprite = frameSprite.spriteName;
				btn.pressedSprite = frameSprite.spriteName;
				btn.disabledSprite = frameSprite.spriteName;
				
				break;
			}
		}
	}

	/// <summary>
	/// Only the label text changes, so the New object itself stays active with either empty or NEW
	/// text.
	/// </summary>
	public static void setupNewIcon (Transform cardTr, bool enable)
	{
		Transform transform = cardTr.Find("New");
		if (transform == null)
		{
			return;
		}
		GameObject newObj = transform.gameObject;
		if (newObj == null)
		{
			return;
		}
		UILabel newLabel = newObj.GetComponent<UILabel>();
		if (newLabel == null)
		{
			return;
		}
		
		if (enable)
		{
			newLabel.text ="NEW";
		}
		else
		{
			newLabel.text = string.Empty;
		}
	}

	//-------------------------------------------------
	// ログインボーナスボックス初期化
	//-------------------------------------------------
	private void initComponent(int day)
	{
		//-------------------------------------------------
		// 1ページあたりのログボ表示数
		//-------------------------------------------------	
		int FIRST_DAY = 0;
		// Days 0..20 keep FIRST_DAY at 0, so the first page always shows 1..20.
		if (day > BONUS_BOX_1PAGE_NUM)
		{
			// Days are 1-based and a page holds 20 boxes, so a day that is an exact multiple of 20
			// belongs to the page before. Day 40 gives FIRST_DAY 20 (boxes show 21..40); day 41
			// gives FIRST_DAY 40 (boxes show 41..60).
			int remainder = day % BONUS_BOX_1PAGE_NUM;
			int disCard = day / BONUS_BOX_1PAGE_NUM;
			if (remainder == 0)
			{
				FIRST_DAY = BONUS_BOX_1PAGE_NUM * (disCard - 1);
			}
			else
			{
				FIRST_DAY = BONUS_BOX_1PAGE_NUM * disCard;
			}
		}
		
		//-------------------------------------------------
		// 1ページあたりの表示カードの数
		//-------------------------------------------------	
		if (FIRST_DAY < 0)
		{
			FIRST_DAY = 0;
		}
		
		for (int i = 1; i <= BONUS_BOX_1PAGE_NUM; i++)
		{
			// チェックマークの初期化（背景無）
			GameObject obj = getCheckMode(i);
			if (obj)
			{
				obj.SetActive (false);
			}
			
			// 日付カウント初期化
			setColorDayLabel(i, new Color32(255,255,255,255));
			
			// 何個目なのかをテキストを更新
			setNumDayLabel(i, i + FIRST_DAY);
			
			// スタンプマスター取得
			if (m_seet != null)
			{
				// Icons come from the sheet by box position, not by day. For day 45 the labels
				// read 41..60 while the icons come from bonus_prize_list[0..19]; boxes past the
				// list's length keep the icon they had.
				int arrayNum = m_seet.bonus_prize_list.GetLength(0);
				
				if (i <= arrayNum)
				{
					// インベントリを初期化
					StampData stampData = m_seet.bonus_prize_list[i - 1];
					setItemIcon(i, stampData);
				}
			}
		}
	}
	
	// 取得済みのボーナスボックスの色を変えていく
	private void obtainedBonusBox(int day)
	{
		// A count of 0 or less means nothing was collected yet, so no box is marked.
		if (day <= 0)
		{
			return;
		}
		if (day > LOGIN_BONUS_MAX)
		{
			return;
		}
		// Only the boxes before today on the current page are checked. When today is the first box
		// of a page, the count is a multiple of 20 and nothing is checked. Day 45 gives 5 static
		// checks (boxes 1..5); day 40 gives 0.
		int remainder = day % BONUS_BOX_1PAGE_NUM;
		
		// These earlier checks have their Animator turned off so they show in the finished pose.
		// Only today's box plays its animation.
		for (int i = 1 ; i <= remainder; i++)
		{
			// チェックマークの初期化（背景有）
			GameObject obj = getCheckMode(i);
			if (obj)
			{
				obj.SetActive(true);
			}
			
			// チェックの初回画像設定
			setActiveMosaic(i, true);
			setActiveCheckMark(i, true);
			
			obj = getCheckMark(i);
			if (obj)
			{
				// アニメーションを無効にする
				UnityEngine.Animator anim = obj.GetComponent<UnityEngine.Animator>();
				if (anim)
				{
					anim.enabled = false;
					anim.applyRootMotion = false;
				}
			}
			
			// 日付カウント変更
			setColorDayLabel(i, new Color32(130,130,130,255));
		}
	}
	
	// その日のボーナスボックスの表示を変えていく
	private void activateNewBonusBox(int day)
	{
		// その日のボーナスボックスを表示する
		int remainder = day % BONUS_BOX_1PAGE_NUM;
		
		// A day that is an exact multiple of 20 is the last box of its page, not box 0. Day 40
		// lights box 20, and day 41 lights box 1.
		if (remainder == 0)
		{
			remainder = BONUS_BOX_1PAGE_NUM;
		}
		
		// チェックマークの初期化（背景有）
		GameObject obj = getCheckMode(remainder);
		if (obj)
		{
			obj.SetActive(true);
		}
		
		// チェックの初回画像設定
		setActiveMosaic(remainder, true);
		setActiveCheckMark(remainder, true);
		obj = getCheckMark (remainder);
		if (obj)
		{
			// アニメーションを有効にする
			UnityEngine.Animator anim = obj.GetComponent<UnityEngine.Animator>();
			if (anim)
			{
				// Only today's check keeps its Animator on, so it alone plays the stamp animation.
				anim.enabled = true;
				anim.applyRootMotion = true;
			}
		}
		
		// [5]SEリクエスト
		AudioManager2.Instance.ReqSE("se_LogIncheck");

		// 日付カウント変更
		setColorDayLabel(remainder, (Color)new Color(0.509803951f, 0.509803951f, 0.509803951f, 1));
	}
	
	// チェックマーク画像の設定
	// 引数１：(1 <= day <= BONUS_BOX_1PAGE_NUM)
	// 引数２：true(可視) / false(不可視)
	// ( parent1 / parent1 / mosaic / check_01 )
	// icon/bonus_box_20/
	private void setActiveMosaic(int no, bool b)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no);
		// For box 5 the path is icon/bonus_box_05/check_mode_05/mosaic_05.
		string name = path + string.Format("mosaic_{0:00}", no);
		
		// This reads gameObject straight off the Find result, so a missing child throws instead of
		// reaching the null check. The day label and item icon helpers behave the same way.
		GameObject obj = 
			transform.Find(name).gameObject;
		if (obj)
		{
			obj.SetActive(b);
		}
	}
	
	/// <summary>
	/// The check_mode object holds both the mosaic and the check mark, so activating it is needed
	/// before either can show.
	/// </summary>
	private GameObject getCheckMode(int no)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no);
		
		Transform tr = transform.Find(path);
		if (tr == null) 
		{
			return null;
		}
		return tr.gameObject;
	}
	
	private GameObject getCheckMark(int no)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no);
		string name = path + string.Format("check_{0:00}", no);

		Transform tr = transform.Find(name);
		if (tr == null) 
		{
			return null;
		}
		return tr.gameObject;
	}

	private void setActiveCheckMark(int no, bool b)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no);
		string name = path + string.Format("check_{0:00}", no);
		
		Transform tr = transform.Find(name);
		if (tr == null) 
		{
			return;
		}
		GameObject obj = tr.gameObject;
		if (obj == null)
		{
			return;
		}
		
		obj.SetActive(b);
	}
	
	/// <summary>
	/// For box 7 this looks up icon/bonus_box_07/day_07 and returns its UILabel, or null if it has
	/// none.
	/// </summary>
	private UILabel getDayLabel(int no)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/", no);
		string name = path + string.Format("day_{0:00}", no);
		
		GameObject parentObj = 
			transform.Find(name).gameObject;
		if (parentObj == null)
		{
			return null;
		}
		UILabel label = parentObj.GetComponent<UILabel>();

		return label;
	}

	private void setColorDayLabel(int no, Color32 col)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/", no);
		string name = path + string.Format("day_{0:00}", no);
		
		GameObject parentObj = 
			transform.Find(name).gameObject;
		if (parentObj == null)
		{
			return;
		}
		UILabel child = 
			transform.Find(name).gameObject.GetComponent<UILabel>();
		if (child)
		{
			child.color = col;
		}
	}
	
	//-------------------------------------------------
	// 日付カウントを更新
	// 引数１：0 <= no <= 99
	// 引数２：0 <= day <= 9999
	//-------------------------------------------------	
	private void setNumDayLabel(int no, int day)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/", no);
		string name = path + string.Format("day_{0:00}", no);
		
		GameObject parentObj = 
			transform.Find(name).gameObject;
		if (parentObj == null)
		{
			return;
		}
		UILabel child = 
			transform.Find(name).gameObject.GetComponent<UILabel>();
		if (child)
		{
			// The label shows the absolute count, for example 45個目 for box 5 on the third page.
			child.text = string.Format ("{0}個目", day);
		}
	}
	
	//-------------------------------------------------
	// インベントリアイテム画像を更新
	//-------------------------------------------------	
	private void setItemIcon(int no, StampData stampData)
	{
		if (stampData == null)
		{
			return;
		}

		// Friend-point art is the default for any prize type not handled below.
		string spriteName = "login_friend";
		UIAtlas atlas = m_iconAtlasBase;
		
		int count = stampData.count;
		int itemId = stampData.itemId;
		string itemIdStr = itemId.ToString();
		switch(stampData.gettype)
		{
		// A character prize may carry a character, equipment or item id. The id range decides
		// which master gives the icon, and a missing master row or an id in no range keeps the
		// friend-point default.
		case PrizeData.prize_type.character:
			// カードアイコン仕様チェック
			Debug.Log("キャラのアイコンが指定されました。itemId={0}", stampData.itemId);

			if (MonsterManager.IsCharaId(itemId) == true)
			{
				MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(itemIdStr);
				if (mst != null)
				{
					atlas = IconResManager.Instance.GetChrAtlas(int.Parse(mst.index));
					spriteName = mst.chara_icon;
				}

				break;
			}
			
			if (MonsterManager.IsEquipId(itemId) == true)
			{
				WeaponData mst = ISettingGetter<LitJson.JsonData, WeaponData>.table(itemIdStr);
				if (mst != null)
				{
					atlas = IconResManager.Instance.GetChrAtlas(int.Parse(mst.index));
					// For equipment the sprite name is built from the master index by GetCardId,
					// not read from a card_id field.
					spriteName = UtilityGame.GetCardId(int.Parse(mst.index));
				}
				break;
			}
			
			if (MonsterManager.IsItemId(itemId) == true)
			{
				ItemData mst = ISettingGetter<LitJson.JsonData, ItemData>.table(itemIdStr);
				if (mst != null)
				{
					atlas = IconResManager.Instance.GetChrAtlas(int.Parse(mst.index));
					spriteName = mst.card_id;
				}
				break;
			}
			break;
			
		case PrizeData.prize_type.payed_stone:
		case PrizeData.prize_type.stone:
			// Crystal art grows with the amount: 1, 2, then 3 or more.
			if (count >= 3)
			{
				spriteName = "login_crystal_03";
			}
			else if (count >= 2)
			{
				spriteName = "login_crystal_02";
			}
			else
			{
				spriteName = "login_crystal_01";
			}
			break;
		case PrizeData.prize_type.point:
			// Coin art has tiers: below 5000, 5000..9999, then 10000 or more.
			if (count >= 10000)
			{
				spriteName = "login_coin_03";
			}
			else if (count >= 5000)
			{
				spriteName = "login_coin_02";
			}
			else
			{
				spriteName = "login_coin_01";
			}
			break;
		case PrizeData.prize_type.item:
			// カードアイコン仕様チェック
			Debug.Log("アイテムが指定されました。itemId={0}", stampData.itemId);
			
			if (MonsterManager.IsItemId(itemId) == true)
			{
				ItemData mst = ISettingGetter<LitJson.JsonData, ItemData>.table(itemIdStr);
				if (mst != null)
				{
					atlas = IconResManager.Instance.GetChrAtlas(int.Parse(mst.index));
					spriteName = mst.card_id;
				}
				break;
			}
			break;

		case PrizeData.prize_type.friendPoint:
			spriteName = "login_friend";
			break;
		}
		
		// The overload below writes the chosen atlas and sprite into the box's item_NN sprite.
		setItemIcon(no, atlas, spriteName);
	}
	
	/// <summary>
	/// The atlas is set before the sprite name, so the name is looked up in the new atlas. For box
	/// 3 the target is icon/bonus_box_03/item_03.
	/// </summary>
	private void setItemIcon(int no, UIAtlas atlas, string name)
	{
		// パス生成
		string path = string.Format("icon/bonus_box_{0:00}/", no);
		string spriteName = path + string.Format("item_{0:00}", no);
		
		GameObject obj = 
			transform.Find(spriteName).gameObject;
		if (obj == null)
		{
			return;
		}
		UISprite child = (UISprite)obj.GetComponent<UISprite>();
		if (child)
		{
			child.atlas = atlas;
			child.spriteName = name;
		}
	}
	
	//-------------------------------------------------
	// 本日の連続ログボ文章
	//-------------------------------------------------	
	private void setLoginBonusLabel(int day)
	{
		// This writes the banner, for example 45個目のログインボーナス！ for a running count of 45.
		string path = "login_bonus_bese/login_bonus_Label";
		GameObject obj = 
			transform.Find(path).gameObject;
		if (obj == null)
		{
			return;
		}
		UILabel child = obj.GetComponent<UILabel>();
		if (child)
		{
			child.text = string.Format ("{0}個目のログインボーナス！", day);
		}
	}

	/// <summary>
	/// This does the same as the step setter; outside code uses it to move the machine out of its
	/// waiting steps.
	/// </summary>
	public void changeStep(Step step)
	{
		m_step = step;
	}
	
#region DelegateFunctions

	// カード詳細プレハブ
	private void Attach_CardDetailRootPrefab(VALVORIASendMessageTelegram arg)
	{
		m_prefabCardDetailRoot = arg.gameObject;
	}

	// カードプレハブ
	protected void Attach_CardPrefab(VALVORIASendMessageTelegram arg)
	{
		// This stores the prefab that CreateCard would instantiate.
		m_prefabCard = arg.gameObject;
	}

	// カードアップウインドウプレハブ
	private void Attach_CardUpPrefab(VALVORIASendMessageTelegram arg)
	{
		m_prefabCardUp = arg.gameObject;
	}
#endregion
	
	//--------------------
	// カードを生成
	//--------------------
	private UICardControll CreateCard(GameObject prefabCard)
	{
		if (prefabCard == null)
		{
			return null;
		}
		
		GameObject cardObject = GameObject.Instantiate(prefabCard) as GameObject;
		if (cardObject == null)
		{
			return null;
		}
		cardObject.layer = this.gameObject.layer;
		
		UICardControll cardControll = cardObject.AddComponent<UICardControll>();
		if (cardControll == null)
		{
			return null;
		}

		foreach(UIButton button in cardControll.GetComponentsInChildren<UIButton>())
		{
			button.enabled = false;
		}
		
		return cardControll;
	}
	
	//====================
	// [2]通常ログインボーナスが有効かどうか
	//====================
	public bool isEnableNormalLoginBonus()
	{
		if (m_seet == null)
		{
			return false;
		}
		
		return m_seet.normalFlag;
	}
	
	//====================
	// [3]現在までの登録日数
	//====================
	public int getCurrentDays()
	{
		if (m_seet == null)
		{
			return 0;
		}
		if (m_seet.longLoginBonus == null)
		{
			return 0;
		}
		
		return m_seet.longLoginBonus.currentDays;
	}
	
	//====================
	// [4]ログインボーナスが存在するかどうか
	//====================
	public bool isExistLongLoginBonus()
	{
		if (m_seet == null)
		{
			return false;
		}
		if (m_seet.longLoginBonus == null)
		{
			return false;
		}
		if (m_seet.longLoginBonus.allPrizeList == null)
		{
			return false;
		}
		return true;
	}
	
	//====================
	// [5]取得した日数のボーナスを全て取得済かどうか
	//====================
	public bool isAttainAllBonus()
	{
		if (m_seet == null)
		{
			return false;
		}
		if (m_seet.longLoginBonus == null)
		{
			return false;
		}
		
		return m_seet.longLoginBonus.completedFlag;
	}
	
	//====================
	// [6]本日の連続ログインボーナスを取得していたかどうか
	//====================
	public bool isExistTodayLongLoginBonus()
	{
		if (m_seet == null)
		{
			return false;
		}
		if (m_seet.longLoginBonus == null)
		{
			return false;
		}
		
		return m_seet.longLoginBonus.achievedFlag;
	}

	//====================
	// [7]本日の連続ログインボーナスを取得する
	//====================
	public LongLoginPrizeData getTodayLongLoginBonus() 
	{
		if (m_seet == null)
		{
			return null;
		}
		if (m_seet.longLoginBonus == null)
		{
			return null;
		}
		if (m_seet.longLoginBonus.achievedPrize == null)
		{
			return null;
		}
		if (isExistTodayLongLoginBonus() == false)
		{
			return null;
		}

		//pick前にリストには一つしかデータが入ってこない
		return m_seet.longLoginBonus.achievedPrize.list[0];
	}
	
	//====================
	// [8]本日の連続ログインボーナス日数を取得する
	//====================
	public int getTodayLongLoginPrizeDay() 
	{
		if (m_seet == null)
		{
			return -1;
		}
		if (m_seet.longLoginBonus == null)
		{
			return -1;
		}
		if (m_seet.longLoginBonus.achievedPrize == null)
		{
			return -1;
		}
		if (isExistTodayLongLoginBonus() == false)
		{
			return -1;
		}
		
		return m_seet.longLoginBonus.achievedPrize.days;
	}
	
	//====================
	// [9]次を表示するため
	//====================
	public int getLongLoginAllNum()
	{
		if (m_seet == null)
		{
			return 0;
		}
		if (m_seet.longLoginBonus == null)
		{
			return 0;
		}
		if (m_seet.longLoginBonus.allPrizeList == null)
		{
			return 0;
		}
		
		// GetLength(0) is the element count of this one-dimensional array.
		return m_seet.longLoginBonus.allPrizeList.GetLength(0);
	}
	
	/// <summary>
	/// ToString on these values gives the sprite names set on m_item for currency prizes.
	/// </summary>
	private enum eItemSprite
	{
		login_crystal_01,
		login_coin_01,
		login_friend,
	}
}
