/*
 * Shows one entry of a present list and lets the player claim it. awakeControll looks up the child
 * labels and the "crystal" sprite by name, remembers that sprite's starting atlas and wires the
 * receipt button to OnReceiptPresent. It must run before SetPresentBoxData, which writes to those
 * labels. SetPresentBoxData fills the labels and icon from the first element of the present array,
 * choosing text and icon by its category. It also keeps the data so a later click can hand it to
 * the scene's PresentBox.
 */
using UnityEngine;

public class PresentListItem : UIControllBase
{
    // ボタン
	protected GameObject btn_receipt;
	
	// Labelウィジット
	protected UILabel Label_num;				// 通し番号
	
	protected UILabel Label_title;				// タイトル
	
	
	protected UILabel Label_present_name;		// プレゼントされる物名
	protected UILabel Label_acquisition;		// 獲得方法
	protected UILabel Label_deal_date;			// 受け取った日時
	protected UILabel Label_term_date;			// 受け取り期限
	
	
	// アイコンベース
	protected UISprite[] Icon_set;				// 属性 
	
	// カードコントローラ
	protected UICardControll uiCardControll;
	
	protected UISprite spriteBase;
	/// <summary>
	/// The atlas the "crystal" sprite had at awake time. SetIcon(string) switches back to it
	/// because the data-driven overloads replace the sprite's atlas with a character atlas.
	/// </summary>
	protected UIAtlas iconAtlasBase;
	
	// プレゼントされたデータ
	private PresentBoxData _presentBoxData = null;
	
	/// <summary>
	/// 装備アイテムのアイコンを設定
	/// </summary>
	private void SetIcon( MstMonster data )
	{
		if( null == data )	return;
		
		UISprite uiSprite = getWidget<UISprite>( "crystal" );
		if( null == uiSprite )	return;
		
		// int.Parse throws a FormatException if index is not an integer string. The parsed number
		// picks the character atlas, and the record supplies the sprite name.
		uiSprite.atlas 		= IconResManager.Instance.GetChrAtlas( int.Parse( data.index ) );
		uiSprite.spriteName	= data.chara_icon;
	}
	
	/// <summary>
	/// 装備アイテムのアイコンを設定
	/// </summary>
	private void SetIcon( WeaponData data )
	{
		if( null == data )	return;
		
		UISprite uiSprite = getWidget<UISprite>( "crystal" );
		if( null == uiSprite )	return;
		
		uiSprite.atlas 		= IconResManager.Instance.GetChrAtlas( int.Parse( data.index ) );
		// Weapons take their sprite name from the card id computed from the same parsed index, not
		// from a field of the record.
		uiSprite.spriteName	= UtilityGame.GetCardId( int.Parse( data.index ) );
	}
	
	/// <summary>
	/// 装備アイテムのアイコンを設定
	/// </summary>
	private void SetIcon( ItemData data )
	{
		if( null == data )	return;
		
		UISprite uiSprite = getWidget<UISprite>( "crystal" );
		if( null == uiSprite )	return;
		
		uiSprite.atlas 		= IconResManager.Instance.GetChrAtlas( int.Parse( data.index ) );
		uiSprite.spriteName	= data.card_id;
	}

	/// <summary>
	/// リソースからアトラスをロードして設定
	/// </summary>
	private void SetIcon( string spriteName )
	{
		UISprite uiSprite = getWidget<UISprite>( "crystal" );
		if( null == uiSprite )	return;
		
		uiSprite.atlas 		= iconAtlasBase;
		uiSprite.spriteName	= spriteName;
	}
	
	/// <summary>
	/// The member names double as sprite names: eItemSprite.icon_coin.ToString() yields
	/// "icon_coin", which SetIcon(string) looks up in iconAtlasBase. The numeric values are not
	/// used here.
	/// </summary>
	private enum eItemSprite
	{
		icon_crystal = 0,	// クリスタル
		icon_friend,		// ともだちポイント
		icon_coin,			// コイン
		icon_designation,	// 称号
		icon_navi,			// おたすけキャラ
	}
	
	/// <summary>
	/// 受け取り処理
	/// </summary>
	private void OnReceiptPresent()
	{
		// The item keeps no reference to its owner, so it searches the scene for a PresentBox. If
		// there is none, or no data has been stored yet, the click does nothing.
		PresentBox presentBox = GameObject.FindObjectOfType<PresentBox>();
		if( null == presentBox )
		{
			return;
		}
		
		if( null == _presentBoxData )
		{
			return;
		}
		
		presentBox.ReceiptPresent( _presentBoxData );
	}
	
	
	/// <summary>
	/// プレゼントされた物の名前を取得
	/// </summary>
	private string SetPresentName( PresentBoxData pbData )
	{
		PresentBoxData data = pbData;
		string name;
		
		switch( data.present[0].itemId )
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		}
		// The result depends only on the first entry's itemId, for example itemId 12 yields
		// "アイテム(id=12)".
		name = string.Format( "アイテム(id={0})", data.present[0].itemId );
		
		return name;
	}
	
	
	/// <summary>
	/// プレゼントボックスデータを設定
	/// </summary>
	public void SetPresentBoxData( PresentBoxData presentdata , string[] message)
	{
		// The data is stored before the checks below, so a click can still pass it on even when
		// those checks stop the labels from being filled.
		_presentBoxData = presentdata;
		
		if( null == _presentBoxData.present )		return;
		if( _presentBoxData.present.Length <= 0 )	return;
		if( null == _presentBoxData.receiveDate )	return;
		if( null == _presentBoxData.receiveLimitDate )	return;
		
		// Both dates go through GetJstTime and are formatted to the minute. The limit label
		// appends まで to the same pattern.
		Label_deal_date.text 		= _presentBoxData.receiveDate.GetJstTime().ToString( "yyyy/MM/dd HH:mm" );
		Label_term_date.text 		= _presentBoxData.receiveLimitDate.GetJstTime().ToString( "yyyy/MM/dd HH:mmまで" );
		Label_title.text			= _presentBoxData.param;
		
		// 種類
		switch( _presentBoxData.present[0].category )
		{
		case PresentData.DataCategory.Card:
			// Card ids are tested in order as character, equipment, then item. An id that passes
			// none of the tests leaves the name label and icon unchanged.
			int itemId = _presentBoxData.present[0].itemId;
			string key = itemId.ToString();
			
			// キャラ
			if( MonsterManager.IsCharaId( itemId ) )
			{
				MstMonster mechaData = ISettingGetter<LitJson.JsonData, MstMonster>.table( key );
				Label_present_name.text	= mechaData.name;
				SetIcon( mechaData );
			}
			// 装備
			else if( MonsterManager.IsEquipId( itemId ) )
			{
				WeaponData equipData = ISettingGetter<LitJson.JsonData, WeaponData>.table( key );
				Label_present_name.text	= equipData.name;
				SetIcon( equipData );
			}
			// アイテム
			else if( MonsterManager.IsItemId( itemId ) )
			{
				ItemData itemData = ISettingGetter<LitJson.JsonData, ItemData>.table( key );
				// +＠個
				Label_present_name.text	= string.Format("{0}×{1}個",itemData.name, _presentBoxData.present[0].count);
				SetIcon( itemData );
			}

			break;
			
		case PresentData.DataCategory.Item:
			int itemId2 = _presentBoxData.present[0].itemId;
			string key2 = itemId2.ToString();
			// This placeholder shows the raw id and stays only when the id is not an item id.
			Label_present_name.text	= string.Format( "アイテム(id={0})", itemId2 );
			
			if( MonsterManager.IsItemId( itemId2 ) )
			{
				ItemData itemData = ISettingGetter<LitJson.JsonData, ItemData>.table( key2 );
				// +＠個
				Label_present_name.text	= string.Format("{0}×{1}個",itemData.name, _presentBoxData.present[0].count);
				SetIcon( itemData );
			}
			
			break;
			
		case PresentData.DataCategory.ChargePoint:
		case PresentData.DataCategory.NoChargePoint:
			// +＠個
			Label_present_name.text	= string.Format("{0}×{1}個",message[0], _presentBoxData.present[0].count);
			SetIcon( eItemSprite.icon_crystal.ToString() );
			break;
			
		case PresentData.DataCategory.Money:
			// +＠枚
			Label_present_name.text	= string.Format("{0}{1}", _presentBoxData.present[0].count, message[1]);
			SetIcon( eItemSprite.icon_coin.ToString() );
			break;
			
		case PresentData.DataCategory.FriendPoint:
			Label_present_name.text	= string.Format("{0}{1}",_presentBoxData.present[0].count, message[2]);
			SetIcon( eItemSprite.icon_friend.ToString() );
			break;
			
		case PresentData.DataCategory.NaviChara:
			// The navi record is looked up by itemKey, not itemId. If the record is missing, only
			// message[3] is shown.
			Navichara_Info naviData = NavicharaInfoGetter.GetData( _presentBoxData.present[0].itemKey );
			if( null != naviData )
			{
				Label_present_name.text	= string.Format("{0}({1})", message[3], naviData.chara_name);
			}
			else
			{
				Label_present_name.text	= string.Format("{0}", message[3]);
			}
			SetIcon( eItemSprite.icon_navi.ToString() );
			break;
			
		default:
			break;
		}
	}
	
	
	/// ベースクラスの関数を使用する場合はoverrideすること
	protected override void awakeControll()
	{
		// This defaults to this object so btn_receipt is never null. The click trigger is
		// registered only when a "btn_buy" button exists.
		btn_receipt = this.gameObject;
		
		UIButton btn = getWidgetContainer<UIButton>( "btn_buy" );
		if( btn )
		{
			btn_receipt = btn.gameObject;
			
			// 受取ボタン		
			this.AddEventTrigger( btn_receipt, this, "OnReceiptPresent", "onClick" );
		}
		
		// タイトル
		Label_title			= getWidget<UILabel>( "Label_crystal" );
		// プレゼントされた物
		Label_present_name	= getWidget<UILabel>( "Label_item" );
			// 受取日
		Label_deal_date		= getWidget<UILabel>( "Label_deal" );
		// 受取期間
		Label_term_date		= getWidget<UILabel>( "Label_accept" );
		
		spriteBase = getWidget<UISprite>( "base" );
		
		UISprite sprite = getWidget<UISprite>( "crystal" );
		if( sprite )
		{
			iconAtlasBase =	sprite.atlas;
		}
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
