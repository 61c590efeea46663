/*
 * Shows the detail screen for one card. awakeControll finds the labels, slider, buttons and
 * ability icons under the "window" child and attaches the click and toggle handlers.
 * UpdateParamView then fills those widgets from monsterJoin's mst and trn data: level cap, exp
 * gauge, stats, skills, groups, ability icons and limit-break effects. The card art is filled in
 * later by a callback, once the card's asset bundle has loaded. The skill button handlers open
 * dialogs using the skill IDs and levels that UpdateParamView stored in fields, so it must have
 * run before those buttons are pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Investigator variant of the card detail view. It adds skill, special, ability, favorite and
/// automatic-synthesis controls on top of CardDetailBase.
/// </summary>
public class CardDetailInvestigator : CardDetailBase
{

	/// <summary>
	/// After the base handles visibility, hiding the view (flag false) re-enables both skill
	/// buttons. This undoes the disabling that UpdateParamView applies to cards with a "None"
	/// skill, so the next card starts with enabled buttons.
	/// </summary>
	public override void SetView(bool flag)
	{
		base.SetView(flag);

		if( mActive_Btn != null && flag == false )
		{
			mActive_Btn.isEnabled = true;
		}

		if( mLeader_Btn != null && flag == false )
		{
			mLeader_Btn.isEnabled = true;
		}
	}

	protected override void awakeControll()
	{
		// デザイナーが付けたオブジェクトを参照します.
		base.awakeControll();

		// All widget lookups below are relative to this child. If it is missing, the method
		// returns here, so no widgets or buttons are found and every field stays null or empty.
		Transform wnd = transform.Find("window");
		if (Utility.NullObjectCheck(wnd, "window is not found.")) { return; }
		mWindow = wnd.gameObject;

		// ラべルを取得します.
		mCard_Name	= this.findObject<UILabel>( mWindow, "card_name/name" );
		// The result of each NullObjectCheck is not acted on here, so lookup continues with the
		// next widget even when one is missing.
		Utility.NullObjectCheck(mCard_Name, "card_name/name is not found.");

		mLevel		= this.findObject<UILabel>( mWindow, "Lv/Lv_num" );
		Utility.NullObjectCheck(mLevel, "Lv/Lv_num is not found.");

		mExp_Gage	= this.findObject<UISlider>( mWindow, "Lv/gauge_exp" );
		Utility.NullObjectCheck(mExp_Gage, "Lv/gauge_exp is not found.");

		mExp_Next	= this.findObject<UILabel>( mWindow, "Lv/next_Lv_num" );
		Utility.NullObjectCheck(mExp_Next, "Lv/next_Lv_num is not found.");

		mAwake		= this.findObject<UILabel>( mWindow, "arousal/arousal_num" );
		Utility.NullObjectCheck(mAwake, "arousal/arousal_num is not found.");

		mTeam_Cost	= this.findObject<UILabel>( mWindow, "team_cost/team_cost_num" );
		Utility.NullObjectCheck(mTeam_Cost, "team_cost/team_cost_num is not found.");

		mLife_Now	= this.findObject<UILabel>( mWindow, "stamina/stamina_num" );
		Utility.NullObjectCheck(mCard_Name, "stamina/stamina_num is not found.");

		mLife_Awake	= this.findObject<UILabel>( mWindow, "stamina/stamina_num_plus" );
		Utility.NullObjectCheck(mCard_Name, "stamina/stamina_num_plus is not found.");

		mAttack_Now		= this.findObject<UILabel>( mWindow, "attack/attack_num" );
		Utility.NullObjectCheck(mCard_Name, "attack/attack_num is not found.");

		mAttack_Awake	= this.findObject<UILabel>( mWindow, "attack/attack_num_plus" );
		Utility.NullObjectCheck(mCard_Name, "attack/attack_num_plus is not found.");

		mSpeed_Now		= this.findObject<UILabel>( mWindow, "speed/speed_num" );
		Utility.NullObjectCheck(mCard_Name, "speed/speed_num is not found.");

		mSpeed_Awake	= this.findObject<UILabel>( mWindow, "speed/speed_num_plus" );
		Utility.NullObjectCheck(mCard_Name, "speed/speed_num_plus is not found.");

		mAttack_Type	= this.findObject<UILabel>( mWindow, "attack_type/attack_type_sort" );
		Utility.NullObjectCheck(mCard_Name, "attack_type/attack_type_sort is not found.");

		mQuinque_Cost	= this.findObject<UILabel>( mWindow, "QUK_cost/QUK_cost_num" );
		Utility.NullObjectCheck(mCard_Name, "QUK_cost/QUK_cost_num is not found.");

		mLeaderSkill_Text	= this.findObject<UILabel>( mWindow, "skill/leader_skill" );
		Utility.NullObjectCheck(mLeaderSkill_Text, "skill/leader_skill is not found.");

		mActiveSkill_Text	= this.findObject<UILabel>( mWindow, "skill/active_skill" );
		Utility.NullObjectCheck(mActiveSkill_Text, "skill/active_skill is not found.");
		// This label is optional: it gets no check here, and UpdateParamView tests it before
		// writing to it.
		mActiveSkill_Lv = this.findObject<UILabel>( mWindow, "skill/active_skill_Lv" );

		// Three slots each, where index i holds the widgets for group(i+1) in the master data.
		mGroup_Title = new UILabel[ 3 ];
		mGroup_Name = new UILabel[ 3 ];

		mGroup_Title[ 0 ]	= this.findObject<UILabel>( mWindow, "group1/group1" );
		Utility.NullObjectCheck(mGroup_Title[ 0 ], "group1/group1 is not found.");

		mGroup_Title[ 1 ]	= this.findObject<UILabel>( mWindow, "group2/group2" );
		Utility.NullObjectCheck(mGroup_Title[ 1 ], "group2/group2 is not found.");

		mGroup_Title[ 2 ]	= this.findObject<UILabel>( mWindow, "group3/group3" );
		Utility.NullObjectCheck(mGroup_Title[ 2 ], "group3/group3 is not found.");

		mGroup_Name[ 0 ]	= this.findObject<UILabel>( mWindow, "group1/group1_name" );
		Utility.NullObjectCheck(mGroup_Name[ 0 ], "group1/group1_name is not found.");

		mGroup_Name[ 1 ]	= this.findObject<UILabel>( mWindow, "group2/group2_name" );
		Utility.NullObjectCheck(mGroup_Name[ 1 ], "group2/group2_name is not found.");

		mGroup_Name[ 2 ]	= this.findObject<UILabel>( mWindow, "group3/group3_name"  );
		Utility.NullObjectCheck(mGroup_Name[ 2 ], "group3/group3_name is not found.");

		// ボタンを登録します.
		mActive_Btn	= this.findObject<UIButton>( mWindow, "skill/btn_active" );
		// Buttons are optional. The handler is registered by its method name as a string, so
		// renaming OnActiveButton or OnLeaderButton also means changing these strings.
		if( mActive_Btn != null )
		{
			AddEventTrigger(mActive_Btn.gameObject, this, "OnActiveButton", "onClick" );
		}

		mLeader_Btn	= this.findObject<UIButton>( mWindow, "skill/btn_leader" );
		if( mLeader_Btn != null )
		{
			AddEventTrigger(mLeader_Btn.gameObject, this, "OnLeaderButton", "onClick" );
		}

		// The special and ability buttons are found with the one-argument findObject rather than
		// under mWindow. The special button starts hidden until UpdateParamView shows it for a
		// card with isSpecialSkill.
		mSpecial_Btn	= this.findObject<UIButton>( "btn_tokko" );
		if( mSpecial_Btn != null )
		{
			AddEventTrigger(mSpecial_Btn.gameObject, this, "OnSpecialButton", "onClick" );
			mSpecial_Btn.gameObject.SetActive(false);
		}
		
		mAbility_Btn = this.findObject<UIButton>("btn_ability");
		if (mAbility_Btn != null)
		{
			AddEventTrigger(mAbility_Btn.gameObject, this, "OnAbilityButton", "onClick" );
			mAbility_Btn_Label = this.findObject<UILabel>(mAbility_Btn.gameObject, "Label_num");
		}

		// Looks up six icon slots named with two digits, so i = 0 gives "ability_icon_01".
		// mAbility_icon gets an entry on every pass, even a null one. mAbility_num and
		// mAbility_effect only grow for slots that were found, so their indexes match
		// mAbility_icon only while no earlier slot is missing.
		for( int i = 0; i < 6; ++i )
		{
			UISprite sp = getWidget<UISprite>("ability_icon_" + (i + 1).ToString("00"));
			
			mAbility_icon.Add(sp);

			if( sp != null )
			{
				mAbility_num.Add(findObject<UILabel>(sp.gameObject,"ability_num"));
				mAbility_effect.Add(findTransform(sp.gameObject,"icon_ef"));
			}
		}
		
		// Both the favorite and the automatic toggle get two handlers: a delegate on the toggle's
		// onChange, plus a click trigger to OnClickBtn.
		favorites_btn = findObject<UIButton>("btn_favorite");
		if( favorites_btn != null ) {
			favorites_tgl = favorites_btn.GetComponent<UIToggle>();
			EventDelegate.Add( favorites_tgl.onChange , OnFavoritesButton );
			
			AddEventTrigger(favorites_btn.gameObject, this, "OnClickBtn", "onClick" );
		}

		automatic_btn = findObject<UIButton>("btn_automatic_synthesis");
		if( automatic_btn != null ) {
			automatic_tgl = automatic_btn.GetComponent<UIToggle>();
			EventDelegate.Add( automatic_tgl.onChange , OnAutomaticButton );

			AddEventTrigger(automatic_btn.gameObject, this, "OnClickBtn", "onClick" );
		}
	}

	/// <summary>
	/// Plays the accept sound and opens the skill dialog using the ID and level that
	/// UpdateParamView stored. The hybrid type is chosen only when the master data has a non-empty
	/// card_id and qs_flag equals 1. Otherwise the plain active type is used.
	/// </summary>
	protected void OnActiveButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

		if(monsterJoin != null && monsterJoin.mst != null && string.IsNullOrEmpty(monsterJoin.mst.card_id) == false && monsterJoin.mst.qs_flag == 1) 
		{
			this.SkillDialog.setSkillParam(mActiveSkillID, mActiveSkillLevel, CardDetailSkillDialog.eSkillType.ACTIVE_HYBRID);
			this.SkillDialog.setActive();
		}
		else
		{
			this.SkillDialog.setSkillParam(mActiveSkillID, mActiveSkillLevel, CardDetailSkillDialog.eSkillType.ACTIVE);
			this.SkillDialog.setActive();
		}
	}

	/// <summary>
	/// The leader skill level is always 1, as UpdateParamView sets mLeaderSkillLevel to that value.
	/// </summary>
	protected void OnLeaderButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

		this.SkillDialog.setSkillParam(mLeaderSkillID, mLeaderSkillLevel, CardDetailSkillDialog.eSkillType.LEADER);
		this.SkillDialog.setActive();
	}

	/// <summary>
	/// Does nothing, and plays no sound, unless the card has a special skill. In that case the
	/// dialog is opened with the master's special skill ID and level 0.
	/// </summary>
	protected void OnSpecialButton()
	{
		if (this.monsterJoin != null)
		{
			if (this.monsterJoin.mst.isSpecialSkill == true)
			{
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
				this.SkillDialog.setSkillParam(this.monsterJoin.mst.chara_special_s_id, 0, CardDetailSkillDialog.eSkillType.SPECIAL);
				this.SkillDialog.setActive();
			}
		}
	}

	/// <summary>
	/// Passes the whole card record to the ability dialog, which works out the ability details
	/// itself.
	/// </summary>
	protected void OnAbilityButton()
	{
		if (this.monsterJoin != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

			AbilityDialog.setAbilityParam(this.monsterJoin);
			AbilityDialog.setActive();
		}
	}

	/// <summary>
	/// Opens the enlarged card window with the same mCardPicture widgets that UpdateParamView's
	/// load callback fills. The special-skill flag is passed along with them.
	/// </summary>
	protected override void OnCardButton()
	{
		if( cardUpWindow != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

			cardUpWindow.SetView( true );
			cardUpWindow.SetCardPicture( mCardPicture, monsterJoin.mst.isSpecialSkill );
		}
	}

	/// <summary>
	/// These lifecycle overrides only forward to the base class.
	/// </summary>
	protected override void startControll()
	{
		base.startControll();
	}


	protected override void updateControll()
	{
		base.updateControll();
	}

	protected override void destroyControll()
	{
		base.destroyControll();
	}

	/// <summary>
	/// Does nothing of its own when monsterJoin or its master data is null, but the base
	/// UpdateParamView still runs at the end. Without trn data, level defaults to 1 and both the
	/// limit-break count and exp default to 0.
	/// </summary>
	protected override void UpdateParamView()
	{
		if( monsterJoin != null &&	monsterJoin.mst != null	)
		{
			// Lv
			int lv = 1;
			int limitbreakCount = 0;
			int exp = 0;
			if( monsterJoin.trn != null )
			{
				lv = monsterJoin.trn.level;
				limitbreakCount = monsterJoin.trn.limitbreakCount;
				exp = monsterJoin.trn.exp;
				
				Debug.Log( "userInventoryId = {0} inventoryId = {1} exp = {2}", monsterJoin.trn.userInventoryId, monsterJoin.trn.inventoryId, monsterJoin.trn.exp );
				
			}

			// The level cap depends on the card index and how many limit breaks have been done.
			int lv_max = UtilityGame.CalcMaxLv( monsterJoin.mst.index, limitbreakCount );

			mLevel.text = string.Format("{0}/{1}", lv, lv_max );

			int nextTotalExp = UtilityGame.CalcNextLvExp(monsterJoin.mst.chara_rare, lv, monsterJoin.mst.chara_race);

			//EXPでゲージ取得
			int now_one_lv_exp = UtilityGame.CalcExpFromTotalExp(monsterJoin.mst.chara_rare, exp, monsterJoin.mst.chara_race);

			// The gauge is the exp earned within the current level divided by the exp needed for
			// it. For example, 30 of 120 gives 0.25.
			mExp_Gage.value = ((float)now_one_lv_exp) / nextTotalExp;

			//次のレベルまでのEXPを設定
			if(lv < lv_max)
			{
				// Shows the exp still needed. Continuing the example, 120 - 30 shows "90".
				mExp_Next.text = ( nextTotalExp - now_one_lv_exp).ToString();
			}
			else
			{
				// At the cap the gauge is forced full, and ForceUpdate makes the slider redraw
				// right away.
				mExp_Next.text = "-";
				mExp_Gage.value = 1.0f;
				mExp_Gage.ForceUpdate();
			}

			// Life
			int nowLife = UtilityGame.CalcHp(int.Parse(monsterJoin.mst.index), lv, monsterJoin.mst.chara_mini_hp, monsterJoin.mst.chara_max_hp, monsterJoin.mst.chara_rare, monsterJoin.mst.chara_grow_type_id, monsterJoin.trn != null ? monsterJoin.trn.limitbreakCount : 0, monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0, true);
			// Life, attack and speed are each computed from the master min and max values, rarity
			// and growth type, plus the limit-break and awakening counts. Both counts are replaced
			// by 0 when there is no trn.
			mLife_Now.text = nowLife.ToString();

			// Attack
			int nowAttack = UtilityGame.CalcAtk( int.Parse(monsterJoin.mst.index), lv, monsterJoin.mst.chara_mini_atk, monsterJoin.mst.chara_max_atk, monsterJoin.mst.chara_rare, monsterJoin.mst.chara_grow_type_id, monsterJoin.trn != null ? monsterJoin.trn.limitbreakCount : 0, monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0, true );
			mAttack_Now.text = nowAttack.ToString();

			// Speed
			int nowSpeed = UtilityGame.CalcSpeed(int.Parse(monsterJoin.mst.index), lv, monsterJoin.mst.chara_mini_speed, monsterJoin.mst.chara_max_speed, monsterJoin.mst.chara_rare, monsterJoin.mst.chara_grow_type_id, monsterJoin.trn != null ? monsterJoin.trn.limitbreakCount : 0, monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0, true );
			mSpeed_Now.text = nowSpeed.ToString();

			// Awake（強化回数）
			mAwake.text = string.Format("{0}",monsterJoin.trn != null ? monsterJoin.trn.awkCount : 0);
			// Bonus labels appear only for positive bonuses. For example, awkLife 15 shows
			// "(+15)", while 0 or no trn gives an empty label.
			mLife_Awake.text = (monsterJoin.trn != null && monsterJoin.trn.awkLife > 0) ? string.Format("(+{0})", monsterJoin.trn.awkLife ) : string.Empty;
			mAttack_Awake.text = (monsterJoin.trn != null && monsterJoin.trn.awkAttack > 0) ? string.Format("(+{0})", monsterJoin.trn.awkAttack ) : string.Empty;
			mSpeed_Awake.text = (monsterJoin.trn != null && monsterJoin.trn.awkSpeed > 0) ? string.Format("(+{0})", monsterJoin.trn.awkSpeed ) : string.Empty;
			
			int atype = monsterJoin.mst.atktype;
			// atktype is used directly as an index into the attack-type name table.
			string strMstDefinesAttackType = mstDefines.attacktype[atype];
			mAttack_Type.text = strMstDefinesAttackType;

			mQuinque_Cost.text = monsterJoin.trn != null ? string.Format("{0}",monsterJoin.trn.cost_point) : string.Empty;

			mCard_Name.text = monsterJoin.mst.name;

			// Team cost uses trn.awakeCount, which is a different field from the awkCount shown
			// above.
			mTeam_Cost.text = string.Format("{0}", UtilityGame.CalcCost( int.Parse(monsterJoin.mst.index), monsterJoin.mst.cost, monsterJoin.trn != null ? monsterJoin.trn.awakeCount : 0));

			// カード画像.
			NGUITools.SetActive( mCardPicture.mCard.gameObject, false );
			
			// The card image stays hidden until this callback runs after the bundle loads. The
			// lambda reads this.monsterJoin when it runs, not when it was created, so it uses
			// whatever card is set at that moment.
			var call =  new Action(() =>{
				string name;
				UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(int.Parse(monsterJoin.mst.index), out name);

				NGUITools.SetActive( mCardPicture.mCard.gameObject, true );
				
				mCardPicture.mCard.atlas = atlas;
				mCardPicture.mCard.spriteName = name;

				// The card number is moved to the UR offset with mode 1 only when the rarity name
				// is "UR". Every other rarity uses the N offset with mode 0.
				if( MstDefinesGetter.GetCommon().rare[monsterJoin.mst.chara_rare] == "UR" ){
					mCardPicture.mNoOffset_Mode = 1;
					mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_UR.transform.localPosition;
				}else{
					mCardPicture.mNoOffset_Mode = 0;
					mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
				}
				// The book ID is padded to four digits, so 7 becomes "No.0007".
				mCardPicture.mCardNo.text = string.Format( "No.{0:0000}", monsterJoin.mst.chara_book_id );
				mCardPicture.mElement.atlas = atlas;
				mCardPicture.mElement.spriteName = UtilityGame.GetElementSprite( monsterJoin.mst.chara_element );

				// 調査兵団関連プレハブ変更.
				if (monsterJoin.lib != null) {
					// When lib data is present, the element icon is replaced with a sprite from
					// the card-frame atlas in the UI_Default bundle.
					var fact = new FactoryPrefabFromAssetBundle();
					mCardPicture.mElement.atlas = fact.load<UIAtlas>("UI_Default", "UI_Atlas_card_frame");
					mCardPicture.mElement.spriteName = "icon_attribute_05";
				}

				// 属性がなしなら属性ウィジェットは非表示
				if( mCardPicture.mElement.spriteName == string.Empty ){
					// An empty element sprite name, meaning no element, hides the element widget.
					mCardPicture.mElement.gameObject.SetActive(false);
				}else{
					mCardPicture.mElement.gameObject.SetActive(true);
				}
				
				// カードフレームをアタッチから設定
				if( MstDefinesGetter.GetCommon().rare[monsterJoin.mst.chara_rare] == "R"){
					// Only "R" and "SSR" rarities get an extra frame. Any other rarity hides both
					// frames.
					NGUITools.SetActive( mCardPicture.mRCardFrame.gameObject, true );
					NGUITools.SetActive( mCardPicture.mSSRCardFrame.gameObject, false );
				}else if( MstDefinesGetter.GetCommon().rare[monsterJoin.mst.chara_rare] == "SSR"){
					NGUITools.SetActive( mCardPicture.mRCardFrame.gameObject, false );
					NGUITools.SetActive( mCardPicture.mSSRCardFrame.gameObject, true );
				}else{
					NGUITools.SetActive( mCardPicture.mRCardFrame.gameObject, false );
					NGUITools.SetActive( mCardPicture.mSSRCardFrame.gameObject, false );
				}
				// Sets four limit-break markers. For each position, GetLimitBreakIconSprite is
				// given the current and maximum counts. An empty sprite name hides that marker,
				// and anything else shows it using the card's atlas.
				for( int io = 0; io < 4; ++io ){
					string strSprite = string.Empty;
					UtilityGame.GetLimitBreakIconSprite( io, monsterJoin.trn.limitbreakCount, monsterJoin.trn.maxLimitbreakCount, out strSprite );
					if( strSprite == string.Empty ){
						NGUITools.SetActive( mCardPicture.mLimit[io].gameObject, false );
					}else{
						NGUITools.SetActive( mCardPicture.mLimit[io].gameObject, true );
						mCardPicture.mLimit[io].atlas = atlas;
						mCardPicture.mLimit[io].spriteName = strSprite;
					}
				}
			});
			// Starts loading the bundle for this card index. CardResManager is handed the callback
			// above to run once loading is done.
			SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(monsterJoin.mst.index),call);
			

			// SKILL
			//スキルレベル.
			var json = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
			LimitBreak data = json.GetLevelData(monsterJoin.mst.index, monsterJoin.trn.limitbreakCount);

			// These values are kept in fields so OnActiveButton can open the dialog later.
			mActiveSkillID = monsterJoin.trn.active_s_id;
			mActiveSkillLevel = monsterJoin.trn.active_s_lv;	//Lv.
			
			// "Act_skl_None" marks a card with no active skill. In that case the button is
			// disabled and both skill labels are cleared.
			if(mActiveSkillID != "Act_skl_None")
			{
				mActive_Btn.isEnabled = true;	// ボタン有効化
				if (mActiveSkill_Lv) {
					mActiveSkill_Lv.text = string.Format("Lv.{0}", mActiveSkillLevel);
				}
				// The skill name comes from the MemberSkillSetting table. An ID missing from that
				// table leaves the name empty.
				Dictionary<string, MemberSkillSetting> memberSkillSetting = ((ISettingGetter<JsonData, MemberSkillSetting>)(SettingContainer.GetInstance())).GetAll();
				if ( memberSkillSetting.ContainsKey(mActiveSkillID) )
				{
					MemberSkillSetting memberSkill = memberSkillSetting[mActiveSkillID];

					mActiveSkill_Text.text = memberSkill.name;
				}
				else
				{
					mActiveSkill_Text.text = string.Empty;
				}
			}
			else
			{
				mActive_Btn.isEnabled = false;	// ボタン無効化
				mActiveSkill_Text.text = string.Empty;
				if (mActiveSkill_Lv) {
					mActiveSkill_Lv.text = string.Empty;
				}
			}

			//マイパスキル
			mLeaderSkillID = monsterJoin.trn.leader_s_id;
			// The leader skill level is fixed at 1 here, and OnLeaderButton passes it on as is.
			mLeaderSkillLevel = 1;

			// Either "None" ID disables the button. Nothing in this method re-enables it;
			// SetView(false) does that. The skill name is still looked up for these IDs.
			if (mLeaderSkillID == "Pas_skl_None" || mLeaderSkillID == "Ldr_skl_None")
			{
				mLeader_Btn.isEnabled = false;	// ボタン無効化
			}
			PassiveSkillSetting passiveSkillSetting = UtilityGame.getSkillSetting(mLeaderSkillID);
			mLeaderSkill_Text.text = passiveSkillSetting.name;

			//グループ.
			if( monsterJoin.mst.group1 != string.Empty
			   && monsterJoin.mst.group1 != "GRP_none" ){
				// A group is shown unless its ID is empty or "GRP_none". The three blocks apply
				// the same rule to group1, group2 and group3 at indexes 0, 1 and 2.
				mGroup_Title[ 0 ].gameObject.SetActive( true );
				mGroup_Name[ 0 ].text = ChrDefine.GetGroupName( monsterJoin.mst.group1 );
			}else{
				mGroup_Title[ 0 ].gameObject.SetActive( false );
				mGroup_Name[ 0 ].text = string.Empty;
			}
			
			if( monsterJoin.mst.group2 != string.Empty 
			   && monsterJoin.mst.group2 != "GRP_none" ){
				mGroup_Title[ 1 ].gameObject.SetActive( true );
				mGroup_Name[ 1 ].text = ChrDefine.GetGroupName( monsterJoin.mst.group2 );
			}else{
				mGroup_Title[ 1 ].gameObject.SetActive( false );
				mGroup_Name[ 1 ].text = string.Empty;
			}
			
			if( monsterJoin.mst.group3 != string.Empty
			   && monsterJoin.mst.group3 != "GRP_none" ){
				mGroup_Title[ 2 ].gameObject.SetActive( true );
				mGroup_Name[ 2 ].text = ChrDefine.GetGroupName( monsterJoin.mst.group3 );
			}else{
				mGroup_Title[ 2 ].gameObject.SetActive( false );
				mGroup_Name[ 2 ].text = string.Empty;
			}

			// The special skill button is visible only for cards flagged with a special skill.
			if (monsterJoin.mst.isSpecialSkill == true)
			{
				mSpecial_Btn.gameObject.SetActive(true);
			}
			else
			{
				mSpecial_Btn.gameObject.SetActive(false);
			}

			// 限界突破エフェクトの設定
			int maxLimitbreakCount = monsterJoin.trn.maxLimitbreakCount;
			
			// The icon count passed to SetLimitBreakEffect starts at the master's first weapon
			// slot.
			int nowIconCnt = monsterJoin.mst.first_weapon_slot;
			
			//ランク限界突破エフェクト.
			over_List.Clear();
			// over_List is cleared first, so each call builds the effect table from scratch.
			// chara_rare of 2 or below gets two effects, 3 gets three, and anything higher gets
			// five. In the highest branch, a card already at its maximum has nowIconCnt raised to
			// one more than that maximum, and the maximum itself is raised by one. For example, a
			// maximum of 4 reached gives 5 for both.
			if( monsterJoin.mst.chara_rare <= 2 ){
				SetLimitBreakEffList_R();
			}else if( monsterJoin.mst.chara_rare <= 3 ){
				SetLimitBreakEffList_SR();
			}else{
				SetLimitBreakEffList_UR();
				if( limitbreakCount == maxLimitbreakCount ){
					nowIconCnt = maxLimitbreakCount+1;
				}
				maxLimitbreakCount++;
			}

			//アビリティ.
			List<Awake_data>awake_data = AwakeDataGetter.GetList(monsterJoin.mst.index);

			// Counts the abilities already unlocked. For example, requirements 0, 3 and 5 with
			// awkCount 3 give "2/3".
			int pure_awake_num = 0;
			
			if(mAbility_Btn != null)
			{
				if(awake_data != null && 0 < awake_data.Count)
				{
					if(mAbility_Btn_Label != null)
					{
						for(int i=0;i < awake_data.Count;i++)
						{
							if(awake_data[i].need_awake_number <= monsterJoin.trn.awkCount)
							{
								pure_awake_num++;
							}
						}

						mAbility_Btn_Label.text = string.Format("{0}/{1}",pure_awake_num,awake_data.Count);
					}
					// The ability button is shown only when the card has ability data, and hidden
					// otherwise.
					NGUITools.SetActive(mAbility_Btn.gameObject,true);
				}
				else
				{
					NGUITools.SetActive(mAbility_Btn.gameObject,false);
				}
			}

			// Hides every icon slot first. The loop below then shows one slot per qualifying
			// entry, in list order.
			for(int i=0;i<mAbility_icon.Count;i++)
			{
				NGUITools.SetActive(mAbility_icon[i].gameObject,false);
			}
			
			if(awake_data != null && 0 < awake_data.Count)
			{
				int now_icon_cnt = 0;
						
				foreach(Awake_data index in awake_data)
				{
					// Entries with a requirement of 0 get no icon and do not use up a slot, though
					// they still count in the button label above. Entries beyond the six slots are
					// skipped.
					if(0 < index.need_awake_number)
					{						
						Awake_Type_Mess_Icon awake_icon = AwakeMessIconDataGetter.GetMessData(index.type);

						// The icon is guarded by this count check, and mAbility_num below by its
						// own count check.
						if (now_icon_cnt < mAbility_icon.Count) 
						{
							NGUITools.SetActive(mAbility_icon[now_icon_cnt].gameObject,true);
							// For example, with awkCount 2, an entry needing 2 shows its normal
							// icon with the effect on, and an entry needing 4 shows off_icon with
							// the effect off.
							if(index.need_awake_number <= monsterJoin.trn.awkCount)
							{
								mAbility_icon[now_icon_cnt].spriteName = awake_icon.icon;
								if(mAbility_effect[now_icon_cnt] != null)
								{
									NGUITools.SetActive(mAbility_effect[now_icon_cnt].gameObject,true);
								}
							}
							else
							{
								mAbility_icon[now_icon_cnt].spriteName = awake_icon.off_icon;
								if(mAbility_effect[now_icon_cnt] != null)
								{
									NGUITools.SetActive(mAbility_effect[now_icon_cnt].gameObject,false);
								}
							}
						}
						
						// The number label next to each shown icon is cleared.
						if (now_icon_cnt < mAbility_num.Count) mAbility_num[now_icon_cnt].text = string.Empty;
						
						now_icon_cnt++;
					}
				}

			}
			
			// エフェクトの設定.	
			SetLimitBreakEffect(limitbreakCount, maxLimitbreakCount, nowIconCnt );

		}

		// Runs even when there is no card data.
		base.UpdateParamView();
	}

	/// <summary>
	/// Keys start at 0 and follow the order of limit-break steps. Lower rarities get fewer entries.
	/// </summary>
	private void SetLimitBreakEffList_R()
	{
		over_List.Add(0, ChrDefine.eLimitBreakEffect.MainSlotOpen);
		over_List.Add(1, ChrDefine.eLimitBreakEffect.EquipCostAdd);
	}

	private void SetLimitBreakEffList_SR()
	{
		over_List.Add(0, ChrDefine.eLimitBreakEffect.MainSlotOpen);
		over_List.Add(1, ChrDefine.eLimitBreakEffect.SubSlotOpen);
		over_List.Add(2, ChrDefine.eLimitBreakEffect.EquipCostAdd);
	}

	/// <summary>
	/// The highest-rarity table has five steps, matching the extra step added to maxLimitbreakCount
	/// in UpdateParamView.
	/// </summary>
	private void SetLimitBreakEffList_UR()
	{
		over_List.Add(0, ChrDefine.eLimitBreakEffect.MainSlotOpen);
		over_List.Add(1, ChrDefine.eLimitBreakEffect.SubSlotOpen);
		over_List.Add(2, ChrDefine.eLimitBreakEffect.EquipCostAdd2);
		over_List.Add(3, ChrDefine.eLimitBreakEffect.LeaderSkillUp);
		over_List.Add(4, ChrDefine.eLimitBreakEffect.EquipCostAdd3);
	}


	
	/// <summary>
	/// Root of all widget lookups in awakeControll. It stays null if the "window" child is missing.
	/// </summary>
	protected GameObject mWindow;

	protected UILabel mCard_Name;
	
	protected UILabel mLevel;

	/// <summary>
	/// Index 0 to 2 matches group1 to group3. These arrays are created in awakeControll.
	/// </summary>
	protected UILabel[] mGroup_Title;

	protected UILabel[] mGroup_Name;
	

	protected UILabel mAwake;
	
	protected UILabel mExp_Next;
	protected UISlider mExp_Gage;

	protected UILabel mTeam_Cost;	
	protected UILabel mAttack_Now;	
	protected UILabel mAttack_Awake;
	protected UILabel mAttack_Type;
	
	protected UILabel mLife_Now;
	protected UILabel mLife_Awake;	
	
	protected UILabel mSpeed_Now;	
	protected UILabel mSpeed_Awake;
	
	protected UIButton mLeader_Btn;	// パッシブスキルボタン
	protected UIButton mActive_Btn;	// アクティブスキルボタン

	protected UILabel mLeaderSkill_Text;
	protected UILabel mActiveSkill_Text;
	protected UILabel mActiveSkill_Lv;
	protected UILabel mQuinque_Cost;
	
	/// <summary>
	/// Set by UpdateParamView and read by OnActiveButton. A value of "Act_skl_None" means the card
	/// has no active skill.
	/// </summary>
	protected string mActiveSkillID;
	protected int mActiveSkillLevel;
	
	protected string mLeaderSkillID;	// マイパス
	protected int mLeaderSkillLevel;



	protected UIButton mSpecial_Btn;	//特殊スキル
	
	protected UIButton mAbility_Btn;
	protected UILabel mAbility_Btn_Label;

	/// <summary>
	/// mAbility_icon gets exactly one entry per slot lookup, null included, while the two lists
	/// after it only hold entries for slots that were found.
	/// </summary>
	protected List<UISprite> mAbility_icon = new List<UISprite>();
	protected List<UILabel> mAbility_num = new List<UILabel>();
	protected List<Transform> mAbility_effect = new List<Transform>();

}
