/*
 * Drives a team-formation menu panel with three member cards (leader, sub_01, sub_02), each with
 * equipment buttons and skill or equipment names, plus per-element attack totals and the team
 * cost. awakeControll finds widgets by path, wires click handlers by method name, builds the cards
 * through setMemberObj and registers the menu with the parent MonsterHensei; startControll then
 * fades the panel in and runs UpdateTotalValue. Cards receive MonsterJoin and EquipJoin data
 * through the setters, UpdateTotalValue walks the three cards through UpdateMemberValue to refresh
 * every label and button, and SendReqSetDeckData packs the selection into id arrays for
 * henseiRoot. Most button handlers forward to henseiRoot through SendMessage. Two fields shared by
 * the display methods, viewChange and viewSkillType, decide what the skill tabs and detail buttons
 * show.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 編成メニュー画面の管理クラス
/// </summary>
public class MonsterHenseiMenu : UIControllBase
{
	#region Enum or Subclass
	/// <summary>
	/// Values count up from NONE = -1 and Rase_none = 0, so Attack is 9, max evaluates to 10 and
	/// Max is an alias of max.
	/// </summary>
	public enum RandomType : int
	{
		NONE = -1,
		Rase_none = 0,
		Ghoul,
		Investigator,
		Element_none,
		Sharp,
		Hard,
		Gale,
		Balance,
		Attack,
		Defense,
		max,
		Max = max,
	}

	/// <summary>
	/// Selects which of the two skill tabs is current; held in viewSkillType and read by isSkillOk
	/// and ViewSkillDtailPopUp.
	/// </summary>
	private enum eSkillType
	{
		Active,
		Passive
	}

	/// <summary>
	/// Pairs an element id with the label showing the party's summed attack for that element;
	/// awakeControll creates five of these with ids 1 to 5.
	/// </summary>
	protected class AttributeStatus
	{
		public int attribute;
		public UILabel Label_num;
	}
	#endregion

	// --------------------------------------------------

	private static MonsterHenseiMenu instance;

	/// <summary>
	/// Parent MonsterHensei found in awakeControll; it must be found before setMemberObj runs,
	/// because each card routes its click and long-press to this object's GameObject.
	/// </summary>
	private MonsterHensei			henseiRoot;
	/// <summary>
	/// Set through SetEquipCharMenu; the weapon and package handlers hand it the chosen card and
	/// slot before navigating, so it has to be assigned before those buttons are pressed.
	/// </summary>
	private MonsterHenseiListEquipCharMenu	equipCharMenu;
	private MonsterHenseiRandomDialog	randomDialog;

	// UI要素
	private UIButton		arrow_left;
	private UIButton		arrow_right;
	private UIButton		btn_random;
	private UIButton		btn_reset;
	private UIToggle		main_team_btn;
	private UISprite		main_team_BG;
	private UIButton		show_change_btn;       // [ControlID:93520]
	/// <summary>
	/// Both weapon button arrays hold three entries indexed by member slot (0 leader, 1 sub_01, 2
	/// sub_02) and are filled by setMemberObj.
	/// </summary>
	private UIButton[]		main_Weapon_btn;       // [ControlID:28741]
	private UIButton[]		sub_Weapon_btn;        // [ControlID:28741]
	/// <summary>
	/// Caption of each sub weapon button; UpdateMemberValue sets it to the first or second part of
	/// the ButtonName message depending on the member's race.
	/// </summary>
	private UILabel[]		sub_weapon_Label;
	/// <summary>
	/// One skill-detail button per member slot, in the same order as the cards;
	/// SkillDtailButtonCheck enables each one from isSkillOk.
	/// </summary>
	private UIButton[]		skillDetail_btn;       // [ControlID:28746]
	private UIButton		btn_package;

	// 各ステータスラベル
	private UILabel		Label_page;
	private UILabel		Label_page_text;

	// 各表示要素
	private UILabel	leader_skill_name;
	private UILabel	leader_skill_detail;
	// スキルタブ
	private UIToggle tgl_passive_skill;
	private UIToggle tgl_active_skill;
	private UILabel lb_active_skill;
	private UILabel lb_passive_skill_indention;

	// 属性ごとのステータス画面
	protected List<AttributeStatus>			attribute				= new List<AttributeStatus>();

	private UILabel[]		           active_skill_name;
	private UILabel[]		           passive_skill_name;
	//
	private UILabel	HP_num;
	private UILabel type_attack_num;
	private UILabel type_recovery_num;
	private UILabel type_speed_num;

	/// <summary>
	/// Title sprites teamtitle_01, teamtitle_02 and onward, collected until a lookup fails; entry i
	/// belongs to page i + 1.
	/// </summary>
	private List<UISprite> teamtitle;

	/// <summary>
	/// Card components added at runtime by setMemberObj; a card stays null if its path is not
	/// found, which the single-card setters check for.
	/// </summary>
	private MonsterHenseiMenuCard leader;
	private MonsterHenseiMenuCard sub_01;
	private MonsterHenseiMenuCard sub_02;

	/// <summary>
	/// Slot count looped over by SetView; it matches the three-element button arrays.
	/// </summary>
	private readonly int memberMaxNum = 3;

	/// <summary>
	/// False shows skill names in both tabs; true shows equipment names instead. OnViewChangeButton
	/// flips it, and it also changes the tab captions and makes isSkillOk return false for Ghoul
	/// members.
	/// </summary>
	private bool					viewChange				= false;
	/// <summary>
	/// Tab currently shown. UpdateMemberValue overwrites it with the value UpdateTotalValue was
	/// given, and the tab handlers set it directly.
	/// </summary>
	private eSkillType 				viewSkillType 			= eSkillType.Active;
	/// <summary>
	/// Placeholder text for an empty slot or for a tab line that has nothing to display.
	/// </summary>
	private string					EquipDsableStr 			= "－－－－－－－－";

	/// <summary>
	/// シーン上の自分を返す
	/// </summary>
	/// <returns></returns>
	public static MonsterHenseiMenu getMenu()
	{
		return instance;
	}

	private MstDefines mstDefines
	{
		// Fetched again on every access rather than cached.
		get {return MstDefinesGetter.GetCommon();}
	}

#region アニメーション関連
	/// <summary>
	/// 各ボタンを操作可能にし、画面の表示状態を切り替える
	/// </summary>
	public void SetView( bool flag )
	{
		// Captions are refreshed first. Every skill-detail and equipment button is then forced
		// enabled, and SetButtonEnagle runs only for buttons whose state actually differs. Later
		// UpdateMemberValue and SkillDtailButtonCheck narrow them again per member.
		UpdateTabName();
		for( int ii = 0; ii < memberMaxNum; ii++ )
		{
			bool enabled = skillDetail_btn[ii].isEnabled;
			bool tgl = true;
			if( enabled != tgl )
			{
				SetButtonEnagle(skillDetail_btn[ii].gameObject, tgl);
			}
			// 装備ボタン判定
			for( int idx = 0; idx < 2; idx++ )
			{
				// idx 0 selects the main weapon button and idx 1 the sub weapon button of the same
				// slot.
				UIButton equip_btn = ( idx == 0 ) ? main_Weapon_btn[ii] : sub_Weapon_btn[ii];
				enabled = equip_btn.isEnabled;
				tgl = true;
				if( enabled != tgl )
				{
					SetButtonEnagle(equip_btn.gameObject, tgl);
				}
			}
		}

	   	// オブジェクトの表示性を切り替える
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void BeginTweenStart()
	{
		UIPanel panel = this.gameObject.GetComponent<UIPanel>();
		// Alpha is zeroed before the tween starts, so the panel does not flash fully visible on
		// the first frame. The tween then runs linearly from 0 to 1 over 0.3 seconds.
		panel.alpha = 0;
		TweenAlpha tween = NGUIUtil_TweenController.BeginTween( this.gameObject, 0.3f, 1, UITweener.Method.Linear );
		tween.from = 0;

	}
#endregion

#region Set・Getメソッド
	/// <summary>
	/// ランダムの設定を行うダイアログを指定する
	/// </summary>
	/// <param name="dialog"></param>
	public void SetRandomDialog( MonsterHenseiRandomDialog dialog )
	{
		// Reparents the dialog under this menu and gives it a back reference so its buttons can
		// reach this menu; passing null only clears the field.
		randomDialog = dialog;
		if( randomDialog != null )
		{
			UIControllBase.SetParent( randomDialog.gameObject, this.transform );
			randomDialog.SetHenseiMenu( this );
		}
	}

	/// <summary>
	/// １番目のカードにMonsterのJoinを登録する。
	/// </summary>
	/// <param name="mj">登録するJoin</param>
	public void SetLearderCard(MonsterJoin mj)
	{
		// Passing null empties the slot, as OnResetButton does. Unlike SetAllCard, this also
		// refreshes the card's equipment info.
		if( leader != null )
		{
			leader.SetCardInfo( mj );
			leader.UpdateEquipInfo();
		}
	}

	/// <summary>
	/// ２番目のカードにMonsterのJoinを登録する。
	/// </summary>
	/// <param name="mj">登録するJoin</param>
	public void SetSub01Card(MonsterJoin mj)
	{
		if( sub_01 != null )
		{
			sub_01.SetCardInfo( mj );
			sub_01.UpdateEquipInfo();
		}
	}

	/// <summary>
	/// ３番目のカードにMonsterのJoinを登録する。
	/// </summary>
	/// <param name="mj">登録するJoin</param>
	public void SetSub02Card(MonsterJoin mj)
	{
		if( sub_02 != null )
		{
			sub_02.SetCardInfo( mj );
			sub_02.UpdateEquipInfo();
		}
	}

	/// <summary>
	/// パーティのユーザインベントリIDの取得
	/// </summary>
	public int[] GetPartyInventryId()
	{
		// -1 marks an empty slot here, whereas SendReqSetDeckData uses 0 for the same case.
		var ids = new int[ 3 ];
		ids[ 0 ] = ( leader.monsterJoin != null )	? leader.monsterJoin.trn.userInventoryId : -1;
		ids[ 1 ] = ( sub_01.monsterJoin != null )	? sub_01.monsterJoin.trn.userInventoryId : -1;
		ids[ 2 ] = ( sub_02.monsterJoin != null )	? sub_02.monsterJoin.trn.userInventoryId : -1;

		return ids;
	}

	/// <summary>
	/// 全てのカードにMonsterのJoinを登録する。
	/// </summary>
	/// <param name="ids">登録するカードのユーザインベントリID</param>
	public void SetAllCard(int[] ids)
	{
		// An array shorter than _deck_unit_num leaves every card untouched, and entries past
		// _deck_unit_num are ignored.
		if( ids.Length < Define._deck_unit_num ) return;

       	// 所持モンスターでフィルターをかける
		IEnumerable<MonsterJoin> join = from c in MonsterManager.JoinOfHaving() where c.trn != null select c;
		MonsterJoin[] editJoins = join.ToArray();

		for( int idx = 0; idx < Define._deck_unit_num; idx++ )
		{
			// When no owned monster has the requested inventory id (for example -1 or 0), set is
			// null and null is passed to SetCardInfo. With duplicate ids, the first match wins.
			MonsterJoin set = Array.Find( editJoins, ( obj ) =>
			{
				return obj.trn.userInventoryId == ids[ idx ];
			} );

			// Maps the loop index to a card slot; indices above 2 match no case and are skipped.
			switch( idx )
			{
			case 0:
				if( leader != null )
				{
					leader.SetCardInfo( set );
				}
				break;
			case 1:
				if( sub_01 != null )
				{
					sub_01.SetCardInfo( set );
				}
				break;
			case 2:
				if( sub_02 != null )
				{
					sub_02.SetCardInfo( set );
				}
				break;
			}
		}
	}

	/// <summary>
	/// 全てのカードに武器EquipのJoinを登録する。
	/// </summary>
	/// <param name="ids">登録するEquipのJoinIds</param>
	/// <param name="type">登録する装備の種類</param>
	public void SetAllEquip(int[] ids, MonsterHenseiMenuCard.eEquipType type)
	{
		if( ids.Length < Define._deck_unit_num ) return;

       	// 装備品でフィルターをかける
		IEnumerable<EquipJoin> join = from c in MonsterManager.JoinOfHavingEquip() where c.trn != null select c;
		EquipJoin[] editJoins = join.ToArray();

		for( int idx = 0; idx < Define._deck_unit_num; idx++ )
		{
			EquipJoin set = Array.Find( editJoins, ( obj ) =>
			{
				// Equipment is matched by parsing the string trn.index. int.Parse throws
				// FormatException if an owned item's index is not numeric.
				return int.Parse( obj.trn.index ) == ids[ idx ];
			} );

			switch( idx )
			{
			case 0:
				if( leader != null )
				{
					leader.SetEquipInfo( type, set );
				}
				break;
			case 1:
				if( sub_01 != null )
				{
					sub_01.SetEquipInfo( type, set );
				}
				break;
			case 2:
				if( sub_02 != null )
				{
					sub_02.SetEquipInfo( type, set );
				}
				break;
			}
		}
	}

	/// <summary>
	/// 全てのカードの装備を解除する。
	/// </summary>
	public void ClearAllEquip()
	{
		// The outer index is cast to eEquipType, so this relies on main and sub being the values 0
		// and 1, the same mapping EquipButtonCheck uses. Every card receives null for both slots.
		for( int ii = 0; ii < 2; ++ii)
		{
			for( int jj = 0; jj < Define._deck_unit_num; jj++ )
			{
				MonsterHenseiMenuCard.eEquipType type = ( MonsterHenseiMenuCard.eEquipType )ii;
				switch( jj )
				{
				case 0:
					if( leader != null )
					{
						leader.SetEquipInfo( type, null );
					}
					break;
				case 1:
					if( sub_01 != null )
					{
						sub_01.SetEquipInfo( type, null );
					}
					break;
				case 2:
					if( sub_02 != null )
					{
						sub_02.SetEquipInfo( type, null );
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// 全てのメインカードに武器EquipのJoinを登録する。
	/// </summary>
	/// <param name="ids">登録するEquipのJoinIds</param>
	public void SetAllMainEquip(int[] ids)
	{
		// Thin wrapper that fixes the slot type; SetAllSubEquip does the same for sub.
		SetAllEquip( ids, MonsterHenseiMenuCard.eEquipType.main );
	}

	/// <summary>
	/// 全てのサブカードに武器EquipのJoinを登録する。
	/// </summary>
	/// <param name="ids">登録するEquipのJoinIds</param>
	public void SetAllSubEquip(int[] ids)
	{
		SetAllEquip( ids, MonsterHenseiMenuCard.eEquipType.sub );
	}

	/// <summary>
	/// リセットボタンの操作可能状態を変更する
	/// </summary>
	/// <param name="flag"></param>
	public void SetResetButtonEnable( bool flag )
	{
		if( btn_reset != null )
		{
			SetButtonEnagle( btn_reset.gameObject, flag );
		}
	}

	/// <summary>
	/// メイン編成のボタンの操作可能状態を変更する
	/// </summary>
	/// <param name="flag"></param>
	public void SetMainTeamButtonEnable( bool flag )
	{
		if( main_team_btn != null )
		{
			SetButtonEnagle( main_team_btn.gameObject, flag );
		}
	}

	/// <summary>
	/// メイン編成のボタンの有効状態を変更する
	/// </summary>
	/// <param name="flag"></param>
	public void SetMainTeamButtonActive( bool flag )
	{
		// The guard checks main_team_btn but writes main_team_BG. Only the background sprite
		// changes; the toggle value and collider are left alone.
		if( main_team_btn != null )
		{
			if( flag )
			{
				main_team_BG.spriteName = "cmn_btn_07";
			}
			else
			{
				main_team_BG.spriteName = "cmn_btn_09";

			}
		}
	}

	/// <summary>
	/// 現在のページ番号を表示します
	/// </summary>
	/// <param name="now">現在のページ数</param>
	/// <param name="max">現在のページ数の最大値</param>
	public void SetPageNum( int now, int max )
	{
		// For example, now 2 and max 5 gives "2/5" and activates only teamtitle[1]. A now outside
		// 1..teamtitle.Count hides every title.
		Label_page.text = string.Format( "{0}/{1}", now, max );

		for (int i = 0; i < teamtitle.Count; i++) {
			if( ( i + 1 ) == now) {
				NGUITools.SetActive(teamtitle [i].gameObject, true);
			} else {
				NGUITools.SetActive(teamtitle [i].gameObject, false);
			}
		}
	}
	/// <summary>
	/// 現在のページのチーム名を表示します
	/// </summary>
	/// <param name="now">現在のページ</param>
	public void SetTeamName(int now){
		// The team name is looked up with the page number's decimal string as the key, so page 2
		// reads entry "2".
		Label_page_text.text = MstDefinesGetter.GetCommon().team_name[now.ToString()];
	}

	public List<MonsterHenseiMenuCard> GetHenseiMenuCard()
	{
		// Returns a new list in slot order each call; entries can be null if a card was never
		// created.
		List<MonsterHenseiMenuCard> Cards = new List<MonsterHenseiMenuCard>();

		Cards.Add( leader );
		Cards.Add( sub_01 );
		Cards.Add( sub_02 );

		return Cards;
	}

	/// <summary>
	/// 現在選択されているパーティを返します
	/// </summary>
	public MonsterJoin[] GetSelectUnit()
	{
		// Order is leader, sub_01, sub_02; an empty slot contributes a null entry.
		return new MonsterJoin[]{
			leader.monsterJoin, sub_01.monsterJoin, sub_02.monsterJoin
		};
	}

	public EquipJoin[] GetSelectEquip()
	{
		// Six entries with main and sub interleaved per member: index = slot * 2 + (0 for main, 1
		// for sub). For example, sub_01's sub equipment sits at 3.
		return new EquipJoin[] {
			leader.mainEquip,
			leader.subEquip,
			sub_01.mainEquip,
			sub_01.subEquip,
			sub_02.mainEquip,
			sub_02.subEquip
		};
	}
	#endregion

	/// <summary>
	/// パーティの属性別の合計値を更新する。
	/// </summary>
	public void UpdateTotalValue()
	{
		// Because UpdateMemberValue copies its argument into viewSkillType, this overload always
		// switches the view back to the Active tab. OnViewChangeButton calls the private overload
		// instead so the current tab is kept.
		UpdateTotalValue( eSkillType.Active );
	}

	private void UpdateTotalValue( eSkillType skilltype )
	{
		// Maps element id to the summed attack of the members with that element.
		Dictionary<int, int> attr = new Dictionary<int, int>();
		// A struct passed by ref, so each member's hitPoint and cost additions accumulate across
		// the three calls.
		sMemberParam param;
		param = new sMemberParam();

		// Slot 0 is the only one that rewrites the leader skill labels, so the leader has to be
		// passed with index 0.
		UpdateMemberValue( leader, 0, ref attr, ref param, skilltype );
		UpdateMemberValue( sub_01, 1, ref attr, ref param, skilltype );
		UpdateMemberValue( sub_02, 2, ref attr, ref param, skilltype );

		// Elements with no member show 0. For example, leader attack 100 with element 1, sub_01
		// attack 50 with element 1 and sub_02 attack 80 with element 3 give 150 on attribute_01,
		// 80 on attribute_03 and 0 on the rest.
		foreach( AttributeStatus status in attribute )
		{
			if( status.Label_num != null )
			{
				if( attr.ContainsKey( status.attribute ) )
				{
					status.Label_num.text = attr[status.attribute].ToString();
				}
				else
				{
					status.Label_num.text = "0";
				}
			}
		}

		// コストを取得する
		int max_deck_cost = ParameterUserProfile.OwnerProfile.maxDeckCost;
	
		// コストの表示
		henseiRoot.SetCostNum( param.teamCost, max_deck_cost );

		// 現在編成しているチームによって
		SetMainTeamBtnValue( this.henseiRoot.isMainDeckSelect() );
	}

	/// <summary>
	/// タブの表示名を更新
	/// </summary>
	private void UpdateTabName()
	{
		// The message key depends on viewChange, and the text is split on commas. Fewer than two
		// parts leaves both captions unchanged.
		string[] arrtext = Messages.@get( transform, this.viewChange ? "MonsterHensei.TabName1" : "MonsterHensei.TabName2" ).Split( ',' );
		if( 1 < arrtext.Length )
		{
			lb_active_skill.text			= arrtext[0];
			lb_passive_skill_indention.text	= arrtext[1];
		}
	}

	/// <summary>
	/// カードのお気に入り表示を更新する
	/// </summary>
	public void UpdateCardFavorite()
	{
		// BroadcastMessage calls the named method on this object and all its descendants;
		// DontRequireReceiver keeps it silent when no component implements it.
		this.gameObject.BroadcastMessage("UpdateCardFavoriteMark", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// カードのぜんぶ合成対象にするボタンの表示を更新する
	/// </summary>
	public virtual void UpdateCardAutoCombine()
	{
		this.gameObject.BroadcastMessage("UpdateCardAutoCombineMark", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 編成データを送信する
	/// </summary>
	public void SendReqSetDeckData()
	{
		// Indices 0 to 2 are written explicitly, so _deck_unit_num must be at least 3. A 0 in any
		// array marks an empty member or an unsent weapon.
		int[] ids 		= new int[ Define._deck_unit_num ];
		int[] weapons_1 = new int[ Define._deck_unit_num ];
		int[] weapons_2 = new int[ Define._deck_unit_num ];
	
		if( leader.monsterJoin != null )
		{
			ids[ 0 ] = leader.monsterJoin.trn.userInventoryId;
		}
		else
		{
			ids[ 0 ] = 0;
		}

		if( sub_01.monsterJoin != null )
		{
			ids[ 1 ] = sub_01.monsterJoin.trn.userInventoryId;
		}
		else
		{
			ids[ 1 ] = 0;
		}

		if( sub_02.monsterJoin != null )
		{
			ids[ 2 ] = sub_02.monsterJoin.trn.userInventoryId;
		}
		else
		{
			ids[ 2 ] = 0;
		}

		// MainEquip
		if( leader.isEquipOk(MonsterHenseiMenuCard.eEquipType.main) && leader.mainEquip != null )
		{
			weapons_1[ 0 ] = int.Parse( leader.mainEquip.trn.index );
		}
		else
		{
			weapons_1[ 0 ] = 0;
		}

		if( sub_01.isEquipOk(MonsterHenseiMenuCard.eEquipType.main) && sub_01.mainEquip != null )
		{
			weapons_1[ 1 ] = int.Parse( sub_01.mainEquip.trn.index );
		}
		else
		{
			weapons_1[ 1 ] = 0;
		}

		if( sub_02.isEquipOk(MonsterHenseiMenuCard.eEquipType.main) && sub_02.mainEquip != null )
		{
			weapons_1[ 2 ] = int.Parse( sub_02.mainEquip.trn.index );
		}
		else
		{
			weapons_1[ 2 ] = 0;
		}

		// 副兵器のセット
		if( leader.isEquipOk(MonsterHenseiMenuCard.eEquipType.sub) && leader.subEquip != null )
		{
			weapons_2[ 0 ] = int.Parse( leader.subEquip.trn.index );
		}
		else
		{
			weapons_2[ 0 ] = 0;
		}


		if( sub_01.isEquipOk(MonsterHenseiMenuCard.eEquipType.sub) && sub_01.subEquip != null )
		{
			weapons_2[ 1 ] = int.Parse( sub_01.subEquip.trn.index );
		}
		else
		{
			weapons_2[ 1 ] = 0;
		}

		if( sub_02.isEquipOk(MonsterHenseiMenuCard.eEquipType.sub) && sub_02.subEquip != null )
		{
			weapons_2[ 2 ] = int.Parse( sub_02.subEquip.trn.index );
		}
		else
		{
			weapons_2[ 2 ] = 0;
		}

		// henseiRoot receives all three arrays together, indexed by member slot.
		henseiRoot.ReqSetDeckData( ids, weapons_1, weapons_2 );
	}

	/// <summary>
	/// カードの編成数が満員になっているか
	/// </summary>
	public bool IsFullMembers()
	{
		// Counts the filled slots against _deck_unit_num; for example, two filled slots with
		// _deck_unit_num 3 returns false.
		int cnt = 0;
		if( leader.monsterJoin != null )
		{
			cnt++;
		}

		if( sub_01.monsterJoin != null )
		{
			cnt++;
		}

		if( sub_02.monsterJoin != null )
		{
			cnt++;
		}

		return Define._deck_unit_num <= cnt;
	}

	/// <summary>
	/// メニュー内のモンスター編成画面へのポインタを設定する
	/// </summary>
	public void SetEquipCharMenu( MonsterHenseiListEquipCharMenu menu)
	{
		equipCharMenu = menu;
	}

	#region チュートリアル用関数
	/// <summary>
	/// チュートリアル用クインケ強制表示処理。<br />
	/// 装備品がなくてもオヤシロでクインケを表示する（暫定）
	/// </summary>
	public void TutorialMenuChange()
	{
		// Behaves exactly like pressing the third slot's main weapon button: it sets sub_02 to the
		// main slot and opens the weapon list for it.
		this.OnMainWeaponButton2();
	}
	#endregion チュートリアル用関数

	#region チュートリアル用関数
	/// <summary>
	/// チュートリアル用クインケ装備処理。<br />
	/// </summary>
	public void TutorialSetSelectEquip()
	{
		// オヤシロのクインケ武器を装備させる
		EquipJoin	tutorialEquipJoin = MonsterManager.JoinOfHavingEquip().FirstOrDefault( ( join ) => {
			// Picks the first owned equipment whose parsed equipId equals the fixed id; entries
			// without trn are skipped before parsing.
			return( join.trn != null && int.Parse( join.trn.equipId ) == 200126 );
		} );

		// When no such equipment exists, the lobby state is changed to LLState_Lobby_MonsterHensei
		// instead of equipping anything.
		if( tutorialEquipJoin != null ) {
			// 装備を制約を無視して装備する(無理やり)
			henseiRoot.SetSelectEquip( tutorialEquipJoin );
		} else {
			// おそらくあり得ないが、万が一装備を持っていない時の対処
			APEvent_Lobby_ChildBase.changeState( typeof( LLState_Lobby_MonsterHensei ) );
		}
	}
	#endregion チュートリアル用関数

	#region MonoBehaviour methods (or virtual methods)
	/// <summary>
	/// パーティメンバーのパラメータの更新（装備入れ込みで）
	/// </summary>
	private void UpdateMemberValue( MonsterHenseiMenuCard member, int memberIdx, ref Dictionary<int, int> attr, ref sMemberParam param, eSkillType skillType )
	{
		// A member counts as present only with both a join and its mst. Both branches rewrite the
		// skill lines, set viewSkillType and the tab toggle, and recheck every detail button.
		// After the three calls, the toggle and detail buttons therefore reflect the last call.
		MonsterJoin mj = member.monsterJoin;
		if( mj != null && mj.mst != null )
		{
			// 以下、パッシブスキルのリーダースキルの更新処理
			// もしここがうまくいっていないようなら、リーダースキルの情報が
			// 正確でないか、ここが間違っているかのどちらかです

			// リーダースキルの取得(MStPassiveSkillをマスターから取得して利用する。)
			if( memberIdx == 0)
			{

				// The leader skill comes from the leader's own trn.leader_s_id. When no setting is
				// found, the name reads "なし" and the explanation is cleared.
				PassiveSkillSetting setting = UtilityGame.getSkillSetting( mj.trn.leader_s_id );

				if( setting != null){
					leader_skill_name.text = setting.name;
					leader_skill_detail.text = setting.explain_text;
				}
				else
				{
					leader_skill_name.text = "なし";
					leader_skill_detail.text = string.Empty;
				}
			}

			if( mj.trn != null ){
				// Attack is added into the running total for this member's element, so two members
				// of the same element share one entry.
				int tempAttack = mj.trn.attack;
				param.hitPoint += mj.trn.hitPoint;
				if( attr.ContainsKey( mj.trn.chara_element ) )
				{
					tempAttack += attr[mj.trn.chara_element];
				}
				attr[mj.trn.chara_element] = tempAttack;
			}

			// GetSkillInfo decides per tab whether a skill name or an equipment name is shown,
			// based on viewChange.
			active_skill_name[memberIdx].text = GetSkillInfo( member, eSkillType.Active );
			passive_skill_name[memberIdx].text = GetSkillInfo( member, eSkillType.Passive );

			// 装備ボタン変更

			string[] btnText = Messages.@get( transform, "MonsterHensei.ButtonName" ).Split( ',' );

			// Investigator members get one or two equipment buttons from their slot count. Every
			// other race has its main button hidden and its sub button always shown and enabled.
			if( mj.mst.chara_race == (int)ChrDefine.eRace.Investigator ) // 捜査官
			{
				EquipButtonCheck( member, memberIdx );
				sub_weapon_Label[memberIdx].text = btnText[0];
			}
			else // 喰種
			{
				NGUITools.SetActive( main_Weapon_btn[memberIdx].gameObject, false );
				NGUITools.SetActive( sub_Weapon_btn[memberIdx].gameObject, true );
				SetButtonEnagle( sub_Weapon_btn[memberIdx].gameObject, true );
				sub_weapon_Label[memberIdx].text = btnText[1];
			}

			// チェックを立てる（panel）
			viewSkillType = skillType;
			switch( viewSkillType )
			{
			case eSkillType.Active:
				if( tgl_active_skill != null )
				{
					tgl_active_skill.value = true;
				}
				break;
			case eSkillType.Passive:
				if( tgl_passive_skill != null )
				{
					tgl_passive_skill.value = true;
				}
				break;
			}

			// ボタンを表示/非表示にする
			SkillDtailButtonCheck();

			// パーティーコストの加算
			int cost = UtilityGame.CalcCost( int.Parse( mj.mst.index ), mj.mst.cost, mj.trn.awakeCount );
			param.teamCost += cost;
		}
		else
		{
			if( memberIdx == 0)
			{
				leader_skill_name.text = "なし";
				leader_skill_detail.text = string.Empty;
			}

			// An empty slot shows the placeholder in both tabs and hides both equipment buttons.
			active_skill_name[memberIdx].text = EquipDsableStr;
			passive_skill_name[memberIdx].text = EquipDsableStr;

			// 装備ボタン非表示
			main_Weapon_btn[memberIdx].gameObject.SetActive( false );
			sub_Weapon_btn[memberIdx].gameObject.SetActive( false );

			// チェックを立てる（panel）
			viewSkillType = skillType;
			switch( viewSkillType )
			{
			case eSkillType.Active:
				if( tgl_active_skill != null )
				{
					tgl_active_skill.value = true;
				}
				break;
			case eSkillType.Passive:
				if( tgl_passive_skill != null )
				{
					tgl_passive_skill.value = true;
				}
				break;
			}

			// ボタンを表示/非表示にする
			SkillDtailButtonCheck();
		}

	}

	private string GetSkillInfo( MonsterHenseiMenuCard member, eSkillType type )
	{
		// With viewChange on, an Investigator's Active line shows the main equipment name (or
		// "装備なし" when nothing is equipped). This needs at least one equipment slot; when the slot
		// exists but isEquipOk is false, a yellow-tagged notice is shown instead. The Passive line
		// works the same way with two slots and the sub equipment. Other races show the sub
		// equipment name on Passive only. With viewChange off, the active skill shows for Ghoul
		// members or when the main slot is allowed, and the passive skill shows unless an
		// Investigator's sub slot is disallowed. The caller guarantees monsterJoin.mst is set.
		EquipJoin main = member.mainEquip;
		EquipJoin sub = member.subEquip;
		string skill = EquipDsableStr;
		// 表示切り替えを行っているかどうか
		if( viewChange )
		{
			if( member.monsterJoin.mst.chara_race == (int)ChrDefine.eRace.Investigator ) // 捜査官
			{
				// 主兵器
				if( type == eSkillType.Active )
				{
					if( 1 <= member.getEquipSlotNum() )
					{
						if( member.isEquipOk( MonsterHenseiMenuCard.eEquipType.main ) )
						{
							skill = ( main != null ) ? main.mst.name : "装備なし";
						}
						else
						{
							skill = "[ffff00]限界突破でクインケ装備可能[-]";
						}
					}
				}
				else
				{
					if( 2 <= member.getEquipSlotNum() )
					{
						if( member.isEquipOk( MonsterHenseiMenuCard.eEquipType.sub ) )
						{
							skill = ( sub != null ) ? sub.mst.name : "装備なし";
						}
						else
						{
							skill = "[ffff00]限界突破でクインケ装備可能[-]";
						}
					}
				}
			}
			else if(type == eSkillType.Passive)
			{
				skill = ( sub != null ) ? sub.mst.name : "装備なし";
			}
		}
		else
		{
			if( type == eSkillType.Active )
			{
				if( member.monsterJoin.mst.chara_race == (int)ChrDefine.eRace.Ghoul ||
					member.isEquipOk( MonsterHenseiMenuCard.eEquipType.main ) )
				{
					skill = GetActiveSkillInfo( member );
				}
				
			}
			else
			{
				if( member.monsterJoin.mst.chara_race == (int)ChrDefine.eRace.Investigator )
				{
					if( member.isEquipOk( MonsterHenseiMenuCard.eEquipType.sub ) )
					{
						skill = GetPassiveSkillInfo( member );
					}
				}
				else
				{
					skill = GetPassiveSkillInfo( member );
				}
			}
		}

		return skill;
	}

	private string GetActiveSkillInfo( MonsterHenseiMenuCard member )
	{
		// Falls back to the placeholder when the skill setting is missing or has no name.
		string activeSkillName = EquipDsableStr;
		string skillId = GetSkillId( member, eSkillType.Active );
		MemberSkillSetting	tmpSetting = LoadJsons_MemberSkillSetting.Get( skillId );
		if( tmpSetting != null && tmpSetting.name != null ) {
			activeSkillName = tmpSetting.name;
		}

		return activeSkillName;
	}

	private string GetPassiveSkillInfo( MonsterHenseiMenuCard member )
	{
		// Falls back to "なし" rather than the placeholder, so a missing passive reads differently
		// from one that cannot be shown.
		string passiveSkillName = "なし";
		string skillId = GetSkillId( member, eSkillType.Passive );
		PassiveSkillSetting setting = UtilityGame.getSkillSetting( skillId );
		if( setting != null && setting.name != null){
			passiveSkillName = setting.name;
		}

		return passiveSkillName;
	}

	/// <summary>
	/// クインケ装備ボタン表示切り替え
	/// </summary>
	/// <param name="member">ボタン表示を操作するパーティメンバー</param>
	/// <param name="idx">パーティメンバーの番号</param>
	private void EquipButtonCheck( MonsterHenseiMenuCard member, int idx )
	{
		MonsterJoin mj = member.monsterJoin;
		EquipJoin main = member.mainEquip;
		EquipJoin sub = member.subEquip;

		// A slot count of 0 hides both buttons, 1 shows only the main button, and 2 or more shows
		// both. Each shown button is enabled only if isEquipOk allows that slot type.
		int equipNum = member.getEquipSlotNum();

		for( int ii = 0; ii < 2; ii++ )
		{
			UIButton button = ( ii == 0 ) ? main_Weapon_btn[idx] : sub_Weapon_btn[idx];

			if( equipNum > ii )
			{
				NGUITools.SetActive( button.gameObject, true );
				SetButtonEnagle( button.gameObject, member.isEquipOk((MonsterHenseiMenuCard.eEquipType)ii) );
			}
			else
			{
				NGUITools.SetActive( button.gameObject, false );
			}
		}
	}

	private void SkillDtailButtonCheck()
	{
		// The cards array is parallel to skillDetail_btn, so button idx always reflects the card
		// in the same slot.
		MonsterHenseiMenuCard[] cards = { leader, sub_01, sub_02 };
		for( int idx = 0; idx < skillDetail_btn.Length; idx++ )
		{
			bool enabled = skillDetail_btn[idx].isEnabled;
			bool tgl = ( isSkillOk( cards[ idx ] ) )? true : false;
			if( enabled != tgl )
			{
				SetButtonEnagle( skillDetail_btn[idx].gameObject, tgl );
			}

		}
	}

	/// <summary>
	/// スキルのIDを返す
	/// </summary>
	private string GetSkillId( MonsterHenseiMenuCard member, eSkillType type)
	{
		// An unknown type leaves the empty string, which isSkillOk treats as having no skill.
		string skillId = string.Empty;

		switch( type )
		{
		case eSkillType.Passive:
			skillId = member.PassiveSkill;
			break;
		case eSkillType.Active:
			skillId = member.ActiveSkill;
			break;
		}

		return skillId;
	}

	/// <summary>
	/// メイン編成ボタン
	/// </summary>
	private void SetMainTeamBtnValue( bool flg )
	{
		// With a leader, the toggle shows flg and its collider is disabled while this deck is
		// already the main one, so it cannot be pressed again. Without a leader, the button looks
		// inactive and cannot be pressed.
		BoxCollider col = main_team_btn.GetComponent<BoxCollider>();
		if( leader.monsterJoin != null )
		{
			this.SetMainTeamButtonActive( true );
			main_team_btn.value = flg;
			col.enabled			= !flg;
		}
		else
		{
			this.SetMainTeamButtonActive( false );
			col.enabled			= false;
			main_team_btn.value = false;
		}

	}
	#endregion

	#region Listner
	private void OnArrowLeftButton()
	{
		// SendMessage uses the default options, so henseiRoot's GameObject needs a receiver with
		// this method name; the right arrow works the same way.
		this.henseiRoot.SendMessage( "OnMenuPrevPage" );
	}

	private void OnArrowRightButton()
	{
		this.henseiRoot.SendMessage( "OnMenuNextPage" );
	}

	private void OnRandomButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if( randomDialog != null )
		{
			randomDialog.SetView( true );
		}
	}

	/// <summary>
	/// Weights used by CalcRandomValue; being static, they are shared by every instance of the
	/// menu.
	/// </summary>
	private static float _hitpointRate	= 2f;
	private static float _attackRate	= 2f;
	private static float _friendPowerRate = 2f;
	private static float _elementRate	= 5f;

	/// <summary>
	/// Score = (2 × hitPoint + 2 × attack) × elementRate, where elementRate is 5 when the dialog's
	/// chosen element matches the member's element and 1 otherwise. For example, hitPoint 1000 and
	/// attack 300 give 13000 on a match and 2600 without one. Element choices outside the switch
	/// leave the rate at 1.
	/// </summary>
	private float CalcRandomValue( MonsterJoin mj )
	{
		float hitpointRate		= _hitpointRate;
		float attackRate		= _attackRate;
		float friendPowerRate	= _friendPowerRate;
		float elementRate		= 1f;
		ChrDefine.eElement trnElement = (ChrDefine.eElement)mj.trn.chara_element;

		switch( randomDialog.GetElementType() )
		{
			case ChrDefine.eElement.NONE:
				elementRate = 1f;
				break;
			case ChrDefine.eElement.SHARP:
				elementRate = ( trnElement == ChrDefine.eElement.SHARP ) ? _elementRate : 1f;
				break;
			case ChrDefine.eElement.HARD:
				elementRate = ( trnElement == ChrDefine.eElement.HARD ) ? _elementRate : 1f;
				break;
			case ChrDefine.eElement.GALE:
				elementRate = ( trnElement == ChrDefine.eElement.GALE ) ? _elementRate : 1f;
				break;
		}

		return ( hitpointRate * mj.trn.hitPoint + attackRate * mj.trn.attack ) * elementRate;
	}

	private bool isSkillOk( MonsterHenseiMenuCard member )
	{
		bool ans = false;
		// An empty slot never has a viewable skill.
		if( member.monsterJoin == null ) return ans;

		if( viewChange && member.monsterJoin.mst.chara_race == (int)ChrDefine.eRace.Ghoul )
		{
			return false;
		}

		if( viewSkillType == eSkillType.Active )
		{
			// A skill counts only when its id is non-empty and is not the per-tab "None" id.
			ans = ( member.ActiveSkill != string.Empty && member.ActiveSkill != "Act_skl_None" );
		}
		else
		{
			ans = ( member.PassiveSkill != string.Empty && member.PassiveSkill != "Pas_skl_None" );
		}

		return ans;
	}

	private void OnRandomDialogButton()
	{
		// Candidates are owned cards of normal card type, optionally limited to the race chosen in
		// the dialog. They are ranked by CalcRandomValue, highest first, and the whole ranked
		// array goes to henseiRoot. The deck data is sent afterwards even when there were no
		// candidates.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// 所持モンスターでフィルターをかける
		IEnumerable<MonsterJoin> join = from c in MonsterManager.JoinOfHaving()
				where ( c.trn != null && UtilityGame.IsCardTypeNormal(c.mst.card_type) )
				select c;

		ChrDefine.eRace rase = randomDialog.GetRaseType();

		if( rase != ChrDefine.eRace.None )
		{
			// A race choice replaces the first query instead of narrowing it, so this branch also
			// applies the IsCardTypeNormal filter.
			join = from c in MonsterManager.JoinOfHaving()
				where ( c.trn != null && UtilityGame.IsCardTypeNormal(c.mst.card_type) && c.mst.chara_race == (int)rase )
				select c;
		}

		if( join != null )
		{
			join = join.OrderByDescending( c => CalcRandomValue( c ) );

			if( 1 <= join.Count() )
			{
				henseiRoot.SetSelectRandomUnit( join.ToArray() );
			}
		}

		SendReqSetDeckData();
	}

	private void OnPackageButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// The leader is marked for the main slot and handed to equipCharMenu before henseiRoot
		// opens the multi-select list.
		this.leader.SetEquipType( MonsterHenseiMenuCard.eEquipType.main );
		this.equipCharMenu.SetBaseChar( this.leader, MonsterHenseiMenuCard.eEquipType.main );
		this.henseiRoot.SendMessage( "GoToCardListMultiSelect" );
	}

	private void OnResetButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		// All three cards are cleared and the totals recomputed before henseiRoot is asked to
		// reset the stored deck.
		SetLearderCard( null );
		SetSub01Card( null );
		SetSub02Card( null );
		SetMainTeamButtonActive( false );

		UpdateTotalValue(); // メンバーのパラメータを更新

		henseiRoot.SendMessage( "ReqResetDeckData" );
	}

	private void OnMainTeamButton()
	{
		// 押したボタンの見栄えはローカルで更新する
		SetMainTeamBtnValue( true );

		SystemBase<AudioManager2>.Instance.ReqSE( "se_Click", null );
		henseiRoot.SendMessage( "ReqSetNowMainDeck" );
	}

	/// <summary>
	/// setMemberObj wires these handlers by building the name "OnMainWeaponButton" plus the slot
	/// index, so renaming them breaks the wiring. The main and sub handlers differ only in the card
	/// and slot type they set.
	/// </summary>
	private void OnMainWeaponButton0()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.leader.SetEquipType( MonsterHenseiMenuCard.eEquipType.main );
		this.equipCharMenu.SetBaseChar( this.leader, MonsterHenseiMenuCard.eEquipType.main );
		this.henseiRoot.SendMessage( "GoToWeaponList", this.leader );
	}

	private void OnMainWeaponButton1()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.sub_01.SetEquipType( MonsterHenseiMenuCard.eEquipType.main );
		this.equipCharMenu.SetBaseChar( this.sub_01, MonsterHenseiMenuCard.eEquipType.main );
		this.henseiRoot.SendMessage( "GoToWeaponList", this.sub_01 );
	}

	private void OnMainWeaponButton2()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.sub_02.SetEquipType( MonsterHenseiMenuCard.eEquipType.main );
		this.equipCharMenu.SetBaseChar( this.sub_02, MonsterHenseiMenuCard.eEquipType.main );
		this.henseiRoot.SendMessage( "GoToWeaponList", this.sub_02 );
	}
	// [ControlID:28741] スライダーボタンの処理
	private void OnSubWeaponButton0()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.leader.SetEquipType( MonsterHenseiMenuCard.eEquipType.sub );
		this.equipCharMenu.SetBaseChar( this.leader, MonsterHenseiMenuCard.eEquipType.sub );
		this.henseiRoot.SendMessage( "GoToWeaponList", this.leader );
	}

	private void OnSubWeaponButton1()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.sub_01.SetEquipType( MonsterHenseiMenuCard.eEquipType.sub );
		this.equipCharMenu.SetBaseChar( this.sub_01, MonsterHenseiMenuCard.eEquipType.sub );
		this.henseiRoot.SendMessage( "GoToWeaponList", this.sub_01 );
	}

	private void OnSubWeaponButton2()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		this.sub_02.SetEquipType( MonsterHenseiMenuCard.eEquipType.sub );
		this.equipCharMenu.SetBaseChar( this.sub_02, MonsterHenseiMenuCard.eEquipType.sub );
		this.henseiRoot.SendMessage( "GoToWeaponList", this.sub_02 );
	}
	
	private void OnViewChangeButton()
	{
		// The flag is flipped, the tab captions refreshed, and every member recomputed with the
		// current tab kept.
		viewChange = !viewChange;
		UpdateTabName();
		UpdateTotalValue( viewSkillType );
	}

	/// <summary>
	/// Only the detail buttons are rechecked, because both tabs' name labels were already filled by
	/// UpdateMemberValue.
	/// </summary>
	private void OnActiveSkillTub()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		viewSkillType = eSkillType.Active;
		SkillDtailButtonCheck();
	}

	private void OnPassiveSkillTub()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_TabSwitch");
		viewSkillType = eSkillType.Passive;
		SkillDtailButtonCheck();
	}

	/// <summary>
	/// One handler per slot, each passing its own card to the shared popup routine.
	/// </summary>
	private void OnSkillDtail00()
	{
		ViewSkillDtailPopUp( leader );
	}

	private void OnSkillDtail01()
	{
		ViewSkillDtailPopUp( sub_01 );
	}

	private void OnSkillDtail02()
	{
		ViewSkillDtailPopUp( sub_02 );
	}

	/// <summary>
	/// スキルボタンを押された時の処理
	/// </summary>
	/// <param name="member">ボタンを押されたカード</param>
	private void ViewSkillDtailPopUp( MonsterHenseiMenuCard member )
	{
		// The dialog is looked up under this menu's parent; if the path or component is missing,
		// nothing happens. On the Active tab, a member whose qs_flag is on and who has no main
		// equipment gets the hybrid skill type; every other case uses the plain active type. The
		// Passive tab uses the passive id and level.
		Transform skillDtailTran = this.gameObject.transform.parent.FindChild( "CardDetailRoot/cardSkill" );
		if( skillDtailTran != null )
		{
			string skillId = string.Empty;
			CardDetailSkillDialog detailSkill = skillDtailTran.GetComponent<CardDetailSkillDialog>();
			if( detailSkill != null )
			{
				if( viewSkillType == eSkillType.Active )
				{
					if( member.monsterJoin != null && member.monsterJoin.mst != null && member.monsterJoin.mst.qs_flag == (int)DataMng.BOOL.ON )
					{
						skillId = GetSkillId( member, eSkillType.Active );
						// クインケ未装備ならハイブリッドスキルを表示
						if( member.mainEquip != null )
						{
							detailSkill.setSkillParam( skillId, member.ActiveSkillLv, CardDetailSkillDialog.eSkillType.ACTIVE );
						}
						else
						{
							detailSkill.setSkillParam( skillId, member.ActiveSkillLv, CardDetailSkillDialog.eSkillType.ACTIVE_HYBRID );
						}
					}
					else
					{
						skillId = GetSkillId( member, eSkillType.Active );
						detailSkill.setSkillParam( skillId, member.ActiveSkillLv, CardDetailSkillDialog.eSkillType.ACTIVE );
					}
				}
				else
				{
					skillId = GetSkillId( member, eSkillType.Passive );
					detailSkill.setSkillParam( skillId, member.PassiveSkillLv, CardDetailSkillDialog.eSkillType.PASSIVE );
				}
				detailSkill.setActive();
			}
		}
	}

	#endregion

	#region protected method
	/// <summary>
	/// Order matters here: henseiRoot is resolved before setMemberObj uses its GameObject, and the
	/// button arrays are allocated before setMemberObj writes into them.
	/// </summary>
	protected override void awakeControll()
	{
		instance = this;
		henseiRoot = transform.parent.GetComponent<MonsterHensei>();
		if( henseiRoot != null )
		{
			henseiRoot.SetHenseiMenu( this );
		}

		arrow_left = getWidgetContainer<UIButton>( "arrow_left" );
		if( arrow_left != null ) AddEventTrigger( arrow_left.gameObject, this, "OnArrowLeftButton", "onClick" );

		arrow_right = getWidgetContainer<UIButton>( "arrow_right" );
		if( arrow_right != null ) AddEventTrigger( arrow_right.gameObject, this, "OnArrowRightButton", "onClick" );

		btn_random = getWidgetContainer<UIButton>( "btn_selected" );
		if( btn_random != null ) AddEventTrigger( btn_random.gameObject, this, "OnRandomButton", "onClick" );

		btn_package = getWidgetContainer<UIButton>( "btn_package" );
		if( btn_package != null ) AddEventTrigger( btn_package.gameObject, this, "OnPackageButton", "onClick" );

		btn_reset = getWidgetContainer<UIButton>( "btn_decision" );
		if( btn_reset != null ) AddEventTrigger( btn_reset.gameObject, this, "OnResetButton", "onClick" );

		main_team_btn = getWidgetContainer<UIToggle>( "btn_main" );
		if( main_team_btn != null ) AddEventTrigger( main_team_btn.gameObject, this, "OnMainTeamButton", "onClick" );
		
		// Background sprite whose name SetMainTeamButtonActive swaps.
		main_team_BG = main_team_btn.transform.FindChild( "Background" ).GetComponent<UISprite>();

		show_change_btn = getWidgetContainer<UIButton>( "btn_show_change" );	// [ControlID:93520] スライダーボタンの処理
		if( show_change_btn != null ) AddEventTrigger( show_change_btn.gameObject, this, "OnViewChangeButton", "onClick" );

		Label_page			= getWidget<UILabel> ( "text_page" );
		Label_page_text		= getWidget<UILabel> ( "text_team" );

	// スキル表示・リーダースキル
		leader_skill_name		= this.gameObject.transform.FindChild( "leader_skill/text_skill" ).GetComponent<UILabel>();
		leader_skill_detail		= this.gameObject.transform.FindChild( "leader_skill/text_explanation" ).GetComponent<UILabel>();

		HP_num					= getWidget<UILabel>( "HP_num" );
		type_attack_num			= getWidget<UILabel>( "type_attack_num" );
		type_recovery_num		= getWidget<UILabel>( "type_recovery_num");
		type_speed_num			= getWidget<UILabel>( "type_speed_num");

		// Creates entries for labels attribute_01_num through attribute_05_num with element ids 1
		// to 5; a label that is not found stays null and UpdateTotalValue skips it.
		for( int i = 0; i < 5; ++i )
		{
			AttributeStatus status = new AttributeStatus();
			status.attribute = ( i + 1 );
			status.Label_num = findMonoBehaviour<UILabel>( gameObject, string.Format( "attribute_{0:00}_num", ( i + 1 ) ), false );
			attribute.Add( status );
		}

		// 武器装備表示・パッシブ/アクティブ能力表示
		main_Weapon_btn		= new UIButton[3];
		sub_Weapon_btn		= new UIButton[3];
		sub_weapon_Label	= new UILabel[3];
		skillDetail_btn		= new UIButton[3];
		// Slot indices 0 to 2 passed here decide which array entries and which handler names each
		// card gets.
		setMemberObj( out leader,	"team_info/leader",		0 );
		setMemberObj( out sub_01,	"team_info/member1",	1 );
		setMemberObj( out sub_02,	"team_info/member2",	2 );

		// スキル表示・パッシブ/アクティブタブ
		lb_active_skill				= this.getWidget<UILabel>( "lb_active_skill" );			// [ControlID:32665] テキスト削除対応
		lb_passive_skill_indention	= this.getWidget<UILabel>( "lb_passive_skill_indention" );	// [ControlID:32665] テキスト削除対応
		passive_skill_name			= new UILabel[3];
		Transform tr = null;
		tr = this.gameObject.transform.FindChild( "team_details/passive_skill" );	// [ControlID:33231] スライダーボタンの処理
		if( tr )
		{
			tgl_passive_skill	= tr.GetComponent<UIToggle>();
			AddEventTrigger(tr.gameObject, this, "OnPassiveSkillTub", "onClick");
		}
		tr = this.gameObject.transform.FindChild( "team_details/tub_passive_skill" );
		if( tr )
		{
			passive_skill_name[0]	= tr.transform.FindChild( "Leader_Label/Leader_text_Label" ).GetComponent<UILabel>();
			passive_skill_name[1]	= tr.transform.FindChild( "Member1_Label/Member1_text_Label" ).GetComponent<UILabel>();
			passive_skill_name[2]	= tr.transform.FindChild( "Member2_Label/Member2_text_Label" ).GetComponent<UILabel>();
		}

		active_skill_name	= new UILabel[3];
		tr = this.gameObject.transform.FindChild( "team_details/active_skill" );		// [ControlID:33231] スライダーボタンの処理
		if( tr )
		{
			tgl_active_skill = tr.GetComponent<UIToggle>();
			AddEventTrigger(tr.gameObject, this, "OnActiveSkillTub", "onClick");
		}
		tr = this.gameObject.transform.FindChild( "team_details/tub_active_skill" );
		if( tr )
		{
			active_skill_name[0]	= tr.transform.FindChild( "Leader_Label/Leader_text_Label" ).GetComponent<UILabel>();
			active_skill_name[1]	= tr.transform.FindChild( "Member1_Label/Member1_text_Label" ).GetComponent<UILabel>();
			active_skill_name[2]	= tr.transform.FindChild( "Member2_Label/Member2_text_Label" ).GetComponent<UILabel>();
			tr.gameObject.SetActive( true );
		}
		tr = this.gameObject.transform.FindChild( "team_details/active_skill" );
		if( tr )
		{
			tr.gameObject.SetActive( true );
		}

		// スキル表示・スキル詳細
		tr = this.gameObject.transform.FindChild( "team_details/btn_skill_detail" );
		if( tr )
        {
			skillDetail_btn[0]		= tr.transform.FindChild( "btn_skill_detail_01" ).GetComponent<UIButton>();
			AddEventTrigger( skillDetail_btn[0].gameObject, this, "OnSkillDtail00", "onClick" );
			skillDetail_btn[1]		= tr.transform.FindChild( "btn_skill_detail_02" ).GetComponent<UIButton>();
			AddEventTrigger( skillDetail_btn[1].gameObject, this, "OnSkillDtail01", "onClick" );
			skillDetail_btn[2]		= tr.transform.FindChild( "btn_skill_detail_03" ).GetComponent<UIButton>();
			AddEventTrigger( skillDetail_btn[2].gameObject, this, "OnSkillDtail02", "onClick" );
        }

		teamtitle = new List<UISprite>();

		int page = 1;
		UISprite tmp;

		// Scans page 1 upwards and stops at the first missing title sprite; each found sprite gets
		// a UITweenPlayer component.
		do {
			tmp = this.getWidget<UISprite>( string.Format( "teamtitle_{0:00}", page ) ); 
			if (tmp != null) {
				teamtitle.Add (tmp);
				tmp.gameObject.AddComponent<UITweenPlayer>();
			} else {
				break;
			}
			page++;
		} while (tmp != null);

		// Starts in skill-name view on the Active tab, regardless of the field initializers.
		viewChange			= false;
		viewSkillType 		= eSkillType.Active;
	}

	/// <summary>
	/// The out parameter is always assigned, and is null when the path is not found. The card
	/// component is added at runtime and routes its click and long-press to henseiRoot. Both
	/// equipment buttons and their E_Label icons start hidden until UpdateMemberValue decides what
	/// to show.
	/// </summary>
	private void setMemberObj( out MonsterHenseiMenuCard member, string path, int memberIdx )
	{
		Transform obj = this.findObject<Transform>( path );
		member = null;
		if( obj != null )
		{
			member = obj.gameObject.AddComponent<MonsterHenseiMenuCard>();
			member.SetButtonMethod( henseiRoot.gameObject, "OnMenuCardClick", "OnMenuCardLongPress" );

			Transform pass = obj.FindChild( "main_weapon" );
			if( pass != null )
			{
				main_Weapon_btn[ memberIdx ] = pass.GetComponent<UIButton>();
				// The handler name is built from the slot, so memberIdx 2 binds to
				// "OnMainWeaponButton2".
				AddEventTrigger( main_Weapon_btn[ memberIdx].gameObject, this, "OnMainWeaponButton"+memberIdx.ToString(), "onClick" );
				main_Weapon_btn[ memberIdx].gameObject.SetActive( false );

				member.MainEquipIcon = findTransform( pass.gameObject, "E_Label" ).GetComponent <UILabel>();	// [ControlID:32650] エクイップアイコン表示対応
				NGUITools.SetActive( member.MainEquipIcon.gameObject, false);									// [ControlID:32650] エクイップアイコン表示対応
			}

			pass = obj.FindChild( "sub_weapon" );
			if( pass != null )
			{
				sub_Weapon_btn[ memberIdx ] = pass.GetComponent<UIButton>();
				// [ControlID:28741] エクイップボタンテキスト用
				Transform sub_weapon_trns = pass.FindChild( "sub_weapon_Label" );
				if( sub_weapon_trns != null )
				{
					sub_weapon_Label[ memberIdx ] = sub_weapon_trns.GetComponent<UILabel>();
				}
				AddEventTrigger( sub_Weapon_btn[ memberIdx ].gameObject, this, "OnSubWeaponButton"+memberIdx.ToString(), "onClick" );
				sub_Weapon_btn[ memberIdx].gameObject.SetActive( false );


				member.SubEquipIcon = findTransform( pass.gameObject, "E_Label" ).GetComponent <UILabel>();	// [ControlID:32650] エクイップアイコン表示対応
				NGUITools.SetActive( member.SubEquipIcon.gameObject, false);									// [ControlID:32650] エクイップアイコン表示対応
			}
		}
	}

	protected override void startControll()
	{
		// Fades in and fills all labels once, on the Active tab.
		BeginTweenStart();
		UpdateTotalValue();
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{
		// Clears the static reference so getMenu returns null after this menu is destroyed.
		instance = null;
	}
	#endregion

	/// <summary>
	/// Running totals for one UpdateTotalValue pass; a fresh zeroed instance is made on each call.
	/// </summary>
	private struct sMemberParam
	{
		public int hitPoint;
		public int teamCost;
	}
}
