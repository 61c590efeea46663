/*
 * Drives one entry in the list of upcoming long-term login prizes. On awake it caches its child
 * widgets, adds a card control and wires the detail button. setItemData then picks either the card
 * view or a plain icon with a count from the prize category, labels the day, and masks the entry
 * once it has been reached. Clicking the detail button fills the shared card-detail screen of
 * LoginBonusList from the same prize data, so setItemData must run first.
 */
using UnityEngine;

public class NextLongLoginBonusItem : UIControllBase 
{
	#region Enum
	/// <summary>
	/// Member names double as sprite names through ToString, so renaming one changes which sprite
	/// is shown.
	/// </summary>
	private enum eItemSprite {
		login_crystal_01,
		login_coin_01,
		login_friend,
	}

	#endregion

	#region constant
	private static readonly int REBITH_MAX = 4;  // 余りの数
	#endregion

	#region variable
	protected UICardControll m_card;		// カード

	protected GameObject m_mask;			// カードマスク
	protected UISprite  m_item;				// アイテムアイコン
	protected UILabel m_itemLabel;			// アイテム個数ラベル
	
	protected GameObject m_item_mask_check;	
	protected UISprite  m_itemmask;				// アイテムマスク

	protected UISprite  m_line;				// ライン
	protected UILabel m_labelLine;			// Labelライン
	
	protected UISprite  m_cardDisp;			// 未取得カード詳細ボタン
	protected UILabel m_labelCardDisp;		// 未取得カードの詳細文字

	/// <summary>
	/// Day this entry stands for, stored by setItemData and used for the day label and mask test.
	/// </summary>
	int m_day;
	/// <summary>
	/// Prize shown here. setupDetailJoin reads it when the detail button is clicked.
	/// </summary>
	LongLoginPrizeData m_data;

	#endregion

	#region method

	protected override void awakeControll ()
	{
		base.awakeControll ();


		// A false result means a child was missing. Fields after that point stay null, and
		// setItemData returns or skips the widgets still null.
		if ( ! initComponent () )
		{
			return;
		}
		
	}
	protected override void startControll ()
	{
		base.startControll ();
	}
	protected override void updateControll ()
	{
		base.updateControll ();
	}
	protected override void destroyControll ()
	{
		base.destroyControll ();
	}

	/// <summary>
	/// ボーナスボックス初期化処理
	/// </summary>
	private bool initComponent( )
	{
		Transform tmp = base.transform.Find( "UI_parts_card" );

		if ( tmp == null )
		{
			return false;
		}

		// A new card control is added to the card child instead of fetching an existing one, so
		// initComponent relies on awake running it once per object.
		m_card = tmp.gameObject.AddComponent<UICardControll>();

		// カード情報
		if ( m_card == null )
		{
			return false;
		}


		// カードマスク
		tmp = base.transform.Find( "UI_parts_card/mask" );
		
		if ( tmp == null )
		{
			return false;
		}
		
		m_mask = tmp.gameObject;

		if ( m_mask == null )
		{
			return false;
		}
		
		// アイテムアイコン
		m_item = getWidget<UISprite >( "item" );

		if ( m_item == null )
		{
			return false;
		}

		// アイテムのアイコンラベル
		m_itemLabel = getWidget<UILabel >( "item_Label" );

		if ( m_itemLabel == null )
		{
			return false;
		}

		// アイテムのマスク
		tmp = findTransform( "item_mask_check" );
		
		if ( tmp == null )
		{
			return false;
		}
		
		m_item_mask_check = tmp.gameObject;

		// アイテムマスク
		m_itemmask = getWidget<UISprite >( "item_mask" );

		if ( m_itemmask == null )
		{
			return false;
		}
	
		// ライン
		tmp = base.transform.Find( "line1" );
		
		if ( tmp == null )
		{
			return false;
		}
		
		m_line = tmp.GetComponent<UISprite>( );

		if ( m_line == null )
		{
			return false;
		}

		// ラインラベル
		tmp = base.transform.Find( "line1/text_day_line_01" );
		
		if ( tmp == null )
		{
			return false;
		}
		
		m_labelLine = tmp.GetComponent<UILabel>( );

		if ( m_labelLine == null )
		{
			return false;
		}

		// 未取得カード詳細パーツ
		tmp = base.transform.Find( "card_btn" );
		
		if ( tmp == null )
		{
			return false;
		}
		
		m_cardDisp = tmp.GetComponent<UISprite>( );

		if ( m_cardDisp == null )
		{
			return false;
		}

		// The handler is bound by its method name, so renaming OnCardDispClick would break the
		// button.
		AddEventTrigger( m_cardDisp.gameObject, this, "OnCardDispClick", "onClick");

		// 未取得カードの詳細文字
		tmp = base.transform.Find( "card_btn/Label" );
		
		if ( tmp == null )
		{
			return false;
		}
		
		m_labelCardDisp = tmp.GetComponent<UILabel>( );

		if ( m_labelCardDisp == null )
		{
			return false;
		}


		return true;
	}

	void OnCardDispClick( )
	{	
		// The sound plays before the checks, so a click still sounds when the detail screen is
		// absent or not yet loaded.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept",null);

		if (LoginBonusList.cardDetailRoot == null) return;

		if(!LoginBonusList.cardDetailRoot.IsLoadOk) return;

		LoginBonusList.cardDetailRoot.gameObject.SetActive(true);
		
		// 選択不可にしておく
		LoginBonusList.cardDetailRoot.SetFavotiteButtonAppearAll(false);
		LoginBonusList.cardDetailRoot.SetAutoCombineButtonAppearAll(false);
		
		// The detail data has to be filled before SetView shows the screen. The favourite and
		// auto-combine buttons are hidden first because the prize is not owned yet.
		setupDetailJoin( );
		
		LoginBonusList.cardDetailRoot.SetView(true);
		
		LoginBonusList.requestViewMode = LoginBonusList.ViewMode.CardDetail;
	}
	
	public void setupDetailJoin ()
	{
		if (m_data     == null) return;
		// Only category 0 and the Card and Item categories, which show the detail button, build detail data; other
		// categories return before anything is set.
		if ( m_data.category != 0 && ( PresentData.DataCategory )m_data.category != PresentData.DataCategory.Card
			&& ( PresentData.DataCategory )m_data.category != PresentData.DataCategory.Item) return;
		
		int itemId = m_data.itemId;
		string itemIds= itemId.ToString();
		
		
		if(MonsterManager.IsCharaId(itemId))
		{
			MstMonster tmpMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table(itemIds);
			
			if (tmpMonster == null)
				return;
			
			// The detail view gets an unowned copy at level 1 with no awakening or limit break,
			// built from the master record alone.
			MonsterJoin join = new MonsterJoin ()
			{
				mst = tmpMonster,
				trn = new TrnMonster ()
				{
					mstId 	= tmpMonster.index,
					level 	= 1,
					awkCount 	= 0,
					limitbreakCount = 0
				}
			};

			LoginBonusList.cardDetailRoot.SetMonsterJoin(join);
			
		} 
		else if(MonsterManager.IsEquipId(itemId))
		{
			WeaponData tmpEquip = ISettingGetter<LitJson.JsonData,WeaponData>.table(itemIds);
			
			if (tmpEquip == null)
				return;
			
			EquipJoin join = new EquipJoin ()
			{
				mst = tmpEquip,
				trn = new TrnEquip ()
				{
					mstId 	= tmpEquip.index,
					level 	= 1,
					awkCount 	= 0,
					limitbreakCount = 0
				}
			};
			
			LoginBonusList.cardDetailRoot.SetEquipJoin(join);	
			
		}
		else if(MonsterManager.IsItemId(itemId))
		{
			
			ItemData tmpItem = ISettingGetter<LitJson.JsonData,ItemData>.table(itemIds);
			
			ItemJoin join = new ItemJoin ()
			{
				mst 	= tmpItem,
				trn 	= new TrnItem ()
				{
					num 		= 0,
				}
			};
			
			LoginBonusList.cardDetailRoot.SetItemJoin( join );	
		}
		
	}
	
	
	
	/// <summary>
	/// アイテムデータ設定処理
	/// </summary>
	public void setItemData( int day, LongLoginPrizeData data, int c_day )
	{
		if ( data == null )
		{
			return;
		}


		// Without the card control added in initComponent, nothing is shown and m_data and m_day
		// keep their earlier values.
		if ( m_card == null )
		{
			return;
		}
		
		if ( m_card.transform == null )
		{
			return;
		}
		
		m_data = data;
		m_day = day;
		
		// The Card and Item categories use the card view with its detail button. The three
		// currency-like categories hide the card and show the icon sprite, mask and count. Any
		// other category leaves visibility as it was and only updates the day label and masks.
		switch( ( PresentData.DataCategory )data.category )
		{
		// カード
		case PresentData.DataCategory.Card:
			
			int itemId					= data.itemId;
			string itemIds				= itemId.ToString();
			
			if ( m_item != null )
			{
				NGUITools.SetActive(m_item.gameObject, false );
			}

			if ( m_card != null )
			{
				NGUITools.SetActive(m_card.gameObject, true );
			}

			if ( m_cardDisp != null )
			{
				NGUITools.SetActive(m_cardDisp.gameObject, true );
			}
			
			// The card id can be a monster, equipment or item id. Monsters and equipment show
			// level 1, while items show the count as "{0}コ" instead of a level.
			if(MonsterManager.IsCharaId(itemId))
			{
				MstMonster tmpMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table(itemIds);
				
				MonsterJoin join = new MonsterJoin ()
				{
					mst = tmpMonster,
					trn = new TrnMonster ()
					{
						mstId 	= tmpMonster.index,
						level 	= 1,
						awkCount 	= 0,
						limitbreakCount = 0
					}
				};
				
				if ( m_card != null )
				{
					m_card.LabelParam = UICardControll.LabelParamEnum.Level;
					m_card.monsterJoin = join;
				}

			} 
			else if(MonsterManager.IsEquipId(itemId))
			{
				WeaponData tmpEquip = ISettingGetter<LitJson.JsonData,WeaponData>.table(itemIds);
				
				EquipJoin join = new EquipJoin ()
				{
					mst = tmpEquip,
					trn = new TrnEquip ()
					{
						mstId 	= tmpEquip.index,
						level 	= 1,
						awkCount 	= 0,
						limitbreakCount = 0
					}
				};
				
				if ( m_card != null )
				{
					m_card.LabelParam = UICardControll.LabelParamEnum.Level;
					m_card.equipJoin = join;
				}
				
			}
			else if(MonsterManager.IsItemId(itemId))
			{
				
				ItemData tmpItem = ISettingGetter<LitJson.JsonData,ItemData>.table(itemIds);
				
				if ( m_card != null )
				{
					m_card.itemJoin = new ItemJoin()
					{
						mst = tmpItem
					};
					m_card.LabelParam 	= UICardControll.LabelParamEnum.None;
					m_card.LabelText 	= string.Format("{0}コ",data.count );

				}
			}
			
			break;
			
		// アイテム
		case PresentData.DataCategory.Item:

			if ( m_item != null )
			{
				NGUITools.SetActive(m_item.gameObject, false );
			}
			
			if ( m_card != null )
			{
				NGUITools.SetActive(m_card.gameObject, true );
			}
			
			if ( m_cardDisp != null )
			{
				NGUITools.SetActive(m_cardDisp.gameObject, true );
			}
			
			// These variables were declared in the Card section. All sections of a switch share
			// one scope, so they are only assigned here.
			itemId					= data.itemId;
			itemIds					= itemId.ToString();
			
			string itemIdAsCardId	= string.Format("アイテム(id={0})", itemId );

			if(MonsterManager.IsItemId( itemId ) )
			{
				ItemData tmpItem = ISettingGetter<LitJson.JsonData,ItemData>.table(itemIds);

				if ( m_card != null )
				{
					m_card.itemJoin = new ItemJoin()
					{
						mst = tmpItem
					};
					m_card.LabelParam	= UICardControll.LabelParamEnum.None;
					m_card.LabelText 	= string.Format("{0}コ",data.count );

				}
			}
			
			break;
			
		// クリスタル
		case PresentData.DataCategory.ChargePoint:
		case PresentData.DataCategory.NoChargePoint:

			if ( m_item != null )
			{
				NGUITools.SetActive(m_item.gameObject, true );
				// Paid and free crystals share one sprite. The mask sprite gets the same name so
				// the darkened overlay matches the icon.
				m_item.spriteName = NextLongLoginBonusItem.eItemSprite.login_crystal_01.ToString();
			}
			
			if ( m_card != null )
			{
				NGUITools.SetActive(m_card.gameObject, false );
			}

			if ( m_cardDisp != null )
			{
				NGUITools.SetActive(m_cardDisp.gameObject, false );
			}
			
			if ( m_itemmask != null )
			{
				m_itemmask.spriteName = NextLongLoginBonusItem.eItemSprite.login_crystal_01.ToString();
			}
			
			if ( m_itemLabel != null )
			{
				m_itemLabel.text = string.Format( "{0}", data.count );
			}
			
			break;
			
		// コイン
		case PresentData.DataCategory.Money:

			if ( m_item != null )
			{
				NGUITools.SetActive(m_item.gameObject, true );
				m_item.spriteName = NextLongLoginBonusItem.eItemSprite.login_coin_01.ToString();
			}
			
			if ( m_card != null )
			{
				NGUITools.SetActive(m_card.gameObject, false );
			}

			if ( m_cardDisp != null )
			{
				NGUITools.SetActive(m_cardDisp.gameObject, false );
			}
			
			if ( m_itemmask != null )
			{
				m_itemmask.spriteName = NextLongLoginBonusItem.eItemSprite.login_coin_01.ToString();
			}
			
			if ( m_itemLabel != null )
			{
				m_itemLabel.text = string.Format( "{0}", data.count );
			}
			
			break;
			
		// なかよし度
		case PresentData.DataCategory.FriendPoint:

			if ( m_item != null )
			{
				NGUITools.SetActive(m_item.gameObject, true );
				m_item.spriteName = NextLongLoginBonusItem.eItemSprite.login_friend.ToString();
			}
			
			if ( m_card != null )
			{
				NGUITools.SetActive(m_card.gameObject, false );
			}

			if ( m_cardDisp != null )
			{
				NGUITools.SetActive(m_cardDisp.gameObject, false );
			}
			
			if ( m_itemmask != null )
			{
				m_itemmask.spriteName = NextLongLoginBonusItem.eItemSprite.login_friend.ToString();
			}
			
			if ( m_itemLabel != null )
			{
				m_itemLabel.text = string.Format( "{0}", data.count );
			}
			break;
		}

		// カレンダーの日付ラベル変更
		if ( m_labelLine != null )
		{
			m_labelLine.text = string.Format( "{0}日", m_day );
		}
		
		// マスクOn,Off
		if ( m_mask != null )
		{
			Debug.Log("NextLongLoginBonusItem : {0}day -> {1}day", m_day, c_day );

			// Both masks turn on when this entry's day is at or before the current day c_day. For
			// example, day 5 with c_day 7 is masked, but day 8 is not.
			NGUITools.SetActive(m_mask, m_day <= c_day );
		}

		// アイテムのマスクOn,Off
		if ( m_item_mask_check != null )
		{
			NGUITools.SetActive(m_item_mask_check, m_day <= c_day );
		}




	}
	#endregion
}
