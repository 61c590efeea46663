/*
 * Shows the popup for the login bonus just received. On awake it reads the current bonus sheet,
 * writes the centre message with the day number and prize name, and picks the prize icon sprite
 * and atlas. Both steps read the sheet field, so the sheet must be loaded before either runs.
 */
using UnityEngine;

public class LoginBonusPopup : UIControllBase
{
	#region variable
	// シートデータ -------
	LoginBonusSeet m_seet;

#region プロパティ
	// スタンプアイコンのアトラス -------
	protected UIAtlas m_iconAtlasBase;
#endregion
	#endregion

	#region method
	// awkeでのみここにやってきます！
	protected override void awakeControll()
	{
		// 親クラス更新
		base.awakeControll();

		// このRevではユーザーが存在しない
		if ( LocationEntityBase<LoginBonus>.getInstance() == null ) { return; }
		// シートデータ
		m_seet = LocationEntityBase<LoginBonus>.getInstance().GetSeet();

		// 安全策
		if ( m_seet == null ) { return; }

		// 中心のメッセージを設定
		this.setLabelMsg();

		// アイテムのアイコンを指定する
		this.setItemIcon();
	}

	/*************************************************************************
	 * ポップアップのメッセージを設定する場所
	 *************************************************************************/
	private void setLabelMsg()
	{
		// 安全策
		if ( m_seet == null ) { return; }

		// ポップアップのメッセージを指定
		string findStr		= string.Format( "pop_window/window/Label_message" );
		GameObject label	= gameObject.transform.Find( findStr ).gameObject;

		// 安全策
		if ( label == null ) { return; }

		UILabel labelCp = label.GetComponent<UILabel>();

		// 安全策
		if ( labelCp == null ) { return; }

		// 現在のスタンプ番号
		int number		= m_seet.bonus_prize_list.GetLength( 0 );
		int now_number	= m_seet.now_stamp_number;
		
		// アイテム名
		string prize_name = string.Empty; 

		// The prize name is read only when the stamp is within 1..number; otherwise it stays empty
		// and the message is built with an empty name.
		if ( now_number > 0 && now_number <= number )
		{
			StampData sD = m_seet.bonus_prize_list[ now_number - 1 ];

			if ( sD != null )
			{
				prize_name = sD.name;
			}
		}
		
		// ボーナス日付
		int show_number = 0;
		// The cumulative day assumes every earlier sheet had the same length. For example, a
		// 7-entry list on sheetId 3 with stamp 2 gives 7 * (3 - 1) + 2 = 16.
		show_number = number * ( m_seet.sheetId - 1 );
		show_number += m_seet.now_stamp_number;
		
		object[] paramAry	= new object[]{ show_number, prize_name };
		// The message template receives the day and prize name, and its result is split on commas.
		// Only the second piece goes on the label, so the template must yield at least two
		// comma-separated parts.
		string[] msgAry		= Messages.get(
								((BackGroundFrame)LocationEntityBase<BackGroundFrame>.getInstance()).transform,
								"APEvent_LoginBonus.Event_Call_GetBonus",
								paramAry
							).Split(',');
		labelCp.text		= msgAry[ 1 ];
	}
	
	private void setItemIcon()
	{
		// 安全策
		if ( m_seet == null ) { return; }

		// ポップアップのアイテムのアイコンを指定
		string findStr	= string.Format( "pop_window/window/item" );
		GameObject icon	= gameObject.transform.Find( findStr ).gameObject;

		// 安全策
		if ( icon == null ) { return; }

		UISprite spCp = icon.GetComponent<UISprite>();

		// 安全策
		if ( spCp == null ) { return; }
		
		// アトラスを指定
		m_iconAtlasBase	= spCp.atlas;
		
		// アイコンを取得するためのデータ文字列
		StampData sD = m_seet.bonus_prize_list[ m_seet.now_stamp_number - 1 ];

		// 安全策
		if ( sD == null ) { return; }

		string	  spName		= string.Empty;
		UIAtlas	  atlas			= m_iconAtlasBase;
		int		  num			= sD.count;
		int		  id			= sD.itemId;
		string	  ids			= id.ToString();
		MstMonster mstMonster	= null;
		WeaponData weaponData	= null;
		ItemData   itemData		= null;
		
		// Each branch yields a sprite name and, for card-like prizes, an atlas. A type with no
		// matching case, or an id that fits no category, leaves spName empty and the atlas at the
		// default.
		switch ( sD.gettype )
		{
			// キャラクター
			case PrizeData.prize_type.character:

						Debug.Log( "キャラのアイコンが指定されました。itemId={0}", id );

						// A character-type prize may carry a monster, equipment or item id. Each
						// id kind is looked up in its own master table, and its index selects the
						// icon atlas.
						if ( MonsterManager.IsCharaId( id ) )
						{
							mstMonster = ISettingGetter< LitJson.JsonData, MstMonster >.table( ids );
							
							if ( mstMonster != null )
							{
								atlas	= SystemBase<IconResManager>.Instance.GetChrAtlas( int.Parse( mstMonster.index ) );
								spName	= mstMonster.chara_icon;
							}
						}
						else if ( MonsterManager.IsEquipId( id ) )
						{
							weaponData = ISettingGetter< LitJson.JsonData, WeaponData >.table( ids );
							
							if ( weaponData != null )
							{
								atlas	= SystemBase<IconResManager>.Instance.GetChrAtlas( int.Parse( weaponData.index ) );
								spName	= UtilityGame.GetCardId( int.Parse( weaponData.index ) );
							}
						}
						else if ( MonsterManager.IsItemId( id ) )
						{
							itemData = ISettingGetter< LitJson.JsonData, ItemData >.table( ids );

							if ( itemData != null )
							{
								atlas	= SystemBase<IconResManager>.Instance.GetChrAtlas( int.Parse( itemData.index ) );
								spName	= itemData.card_id;
							}
						}
				break;
			// 課金石
			case PrizeData.prize_type.payed_stone:
			// 石
			case PrizeData.prize_type.stone:

						// The crystal art grows with the amount: 1 uses _01, 2 uses _02, and 3 or
						// more uses _03.
						if ( num >= 3 )			{ spName = "login_crystal_03"; }
						else if ( num >= 2 )	{ spName = "login_crystal_02"; }
						else					{ spName = "login_crystal_01"; }

				break;
			// コイン
			case PrizeData.prize_type.point:

						// Coin art tiers by amount: below 5000 uses _01, 5000–9999 uses _02, and
						// 10000 or more uses _03.
						if ( num >= 10000 )		{ spName = "login_coin_03"; }
						else if ( num >= 5000 )	{ spName = "login_coin_02"; }
						else					{ spName = "login_coin_01"; }

				break;
			// アイテム
			case PrizeData.prize_type.item:

						Debug.Log( "アイテムが指定されました。itemId={0}", id );

						if ( MonsterManager.IsItemId( id ) )
						{
							itemData = ISettingGetter< LitJson.JsonData, ItemData >.table( ids );
							
							if ( itemData != null )
							{
								atlas	= SystemBase<IconResManager>.Instance.GetChrAtlas( int.Parse( itemData.index ) );
								spName	= itemData.card_id;
							}
						}

				break;
			// なかよし度
			case PrizeData.prize_type.friendPoint:

						spName = "login_friend";

				break;
		}

		// アイコンを指定
		spCp.atlas		= atlas;
		spCp.spriteName	= spName;
	}
	#endregion
}
