/*
 * Shows the detail view for a mask held in equipJoin. awakeControll resolves the labels, three
 * optional parameter blocks, the affinity labels, up to six awake-effect icons and the passive,
 * ability, strong, favorite and automatic buttons, and binds their click handlers. UpdateParamView
 * fills level, experience, unlock conditions, awake count, passive skill, affinity and
 * awake-effect widgets right away. It also requests the card asset bundle, whose callback sets the
 * picture, the rarity frames and the part icons. OnPassiveButton uses the skill id and level
 * stored by the last UpdateParamView, and OnAbilityButton and OnCardButton read equipJoin, so the
 * view should be updated before those buttons are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardDetailMask : CardDetailBase
{

	GameObject mWindow;


	// ステータス
	UILabel mCard_Name;					// マスク名称
	UILabel mLevel;						// レベル名称
	UILabel mAwake;						// 覚醒値
	UILabel mExp_Next;					// 次のレベルまで必要な経験値
	UISlider mExp_Gage;					// 次のレベルまでの経験値ゲージ

	/// <summary>
	/// Each of the three parameter blocks is optional: when its child is missing, the block object
	/// and its three labels stay null.
	/// </summary>
	GameObject mParameter_01;			// 開花解放レベル
	UILabel mConditions_01;				// 解放条件
	UILabel mEfficacy_01;				// 効果
	UILabel mEfficacy_plus_01;			// 武器の覚醒効果

	GameObject mParameter_02;			// 開花解放レベル
	UILabel mConditions_02;				// 解放条件
	UILabel mEfficacy_02;				// 効果
	UILabel mEfficacy_plus_02;			// 武器の覚醒効果

	GameObject mParameter_03;			// 開花解放レベル
	UILabel mConditions_03;				// 解放条件
	UILabel mEfficacy_03;				// 効果
	UILabel mEfficacy_plus_03;			// 武器の覚醒効果

	/// <summary>
	/// GameObject of the first UIButton found under "support"; it stays null when there is no such
	/// button.
	/// </summary>
	GameObject mSupport_Btn;			// パッシブスキル
	UILabel mSupport_Text;				// パッシブスキル名
	GameObject mAffinity_Title;			// 相性見出し
	UIButton mStrong_Btn;				// 強さランキングボタン
	/// <summary>
	/// Written by UpdateParamView and read by OnPassiveButton to fill the skill dialog; in library
	/// view it holds "Pas_skl_None".
	/// </summary>
	string mPassiveSkillID;				// パッシブスキルID
	int mPassiveSkillLevel;				// パッシブスキルレベル

	UIButton mAbility_Btn;				// 覚醒ボタン
	UILabel mAbility_Btn_Label;			// 覚醒ボタンのラベル
	/// <summary>
	/// Index 0, 1 and 2 show congenial, congenial2 and congenial3 respectively.
	/// </summary>
	UILabel[] mAffinity_Name = new UILabel[3];		// 相性
	/// <summary>
	/// mAbility_icon gets one entry per slot, null included, while mAbility_num and mAbility_effect
	/// get entries only for icons that were found.
	/// </summary>
	List<UISprite> mAbility_icon = new List<UISprite>();	// 覚醒効果アイコン
	List<UILabel> mAbility_num = new List<UILabel>();		// 覚醒効果数値
	List<Transform> mAbility_effect = new List<Transform>();	// 覚醒アイコンのエフェクト

	public override void SetView( bool flag ){
		base.SetView( flag );
	}

	/// <summary>
	/// Runs once; if the window is missing, it returns early and leaves every later field unset.
	/// </summary>
	protected override void awakeControll() {

		base.awakeControll();

		Transform tmp;
		tmp = transform.Find("window");
		if( Utility.NullObjectCheck( tmp, "window is not found." ) ) { return; }
		mWindow = tmp.gameObject;

		mCard_Name = findObject<UILabel>(mWindow, "card_name/name" );
		Utility.NullObjectCheck( mCard_Name, "card_name/name is not found." );

		mLevel = findObject<UILabel>(mWindow, "Lv/Lv_num" );
		Utility.NullObjectCheck( mLevel, "Lv/Lv_num is not found." );

		mExp_Gage = findObject<UISlider>(mWindow, "Lv/gauge_exp" );
		Utility.NullObjectCheck( mExp_Gage, "Lv/gauge_exp is not found." );

		mExp_Next = findObject<UILabel>(mWindow, "Lv/next_Lv_num" );
		Utility.NullObjectCheck( mExp_Next, "Lv/next_Lv_num is not found." );

		mAwake = findObject<UILabel>(mWindow, "arousal/arousal_num" );
		Utility.NullObjectCheck( mAwake, "arousal/arousal_num is not found." );

		mSupport_Text = findObject<UILabel>(mWindow, "support/leader_support" );
		Utility.NullObjectCheck( mSupport_Text, "support/leader_support is not found." );

		Transform tp;
		tp = findTransform(mWindow, "parameter_01");
		if( tp != null ){
			mParameter_01 = tp.gameObject;
			mConditions_01 = findMonoBehaviour<UILabel>( tp.gameObject, "conditions", false );
			mEfficacy_01 = findMonoBehaviour<UILabel>( tp.gameObject, "efficacy", false );
			mEfficacy_plus_01 = findMonoBehaviour<UILabel>( tp.gameObject, "efficacy_plus", false );
		}

		tp = findTransform(mWindow, "parameter_02");
		if( tp != null ){
			mParameter_02 = tp.gameObject;
			mConditions_02 = findMonoBehaviour<UILabel>( tp.gameObject, "conditions", false );
			mEfficacy_02 = findMonoBehaviour<UILabel>( tp.gameObject, "efficacy", false );
			mEfficacy_plus_02 = findMonoBehaviour<UILabel>( tp.gameObject, "efficacy_plus", false );
		}

		tp = findTransform(mWindow, "parameter_03");
		if( tp != null ){
			mParameter_03 = tp.gameObject;
			mConditions_03 = findMonoBehaviour<UILabel>( tp.gameObject, "conditions", false );
			mEfficacy_03 = findMonoBehaviour<UILabel>( tp.gameObject, "efficacy", false );
			mEfficacy_plus_03 = findMonoBehaviour<UILabel>( tp.gameObject, "efficacy_plus", false );
		}

		// The title is assigned only when found; the check is negated because, as the early return
		// above shows, it reports true for a missing object.
		tmp = mWindow.transform.Find("compatibility/compatibility");
		if( !Utility.NullObjectCheck( tmp, "compatibility/compatibility" ) ) {
			mAffinity_Title = tmp.gameObject;
		}

		mAffinity_Name[0] = findObject<UILabel>(mWindow, "compatibility/compatibility_name" );
		Utility.NullObjectCheck( mAffinity_Name[0], "compatibility/compatibility_name is not found." );

		mAffinity_Name[1] = findObject<UILabel>(mWindow, "compatibility/compatibility_name_02" );
		Utility.NullObjectCheck( mAffinity_Name[1], "compatibility/compatibility_name_02 is not found." );

		mAffinity_Name[2] = findObject<UILabel>(mWindow, "compatibility/compatibility_name_03" );
		Utility.NullObjectCheck( mAffinity_Name[2], "compatibility/compatibility_name_03 is not found." );

		// Unlike the label lookups, this uses the helper without a parent object, and the first
		// UIButton beneath "support" becomes the passive button.
		tp = findTransform("support");
		if( tp != null ){
			UIButton tmpButton = tp.gameObject.GetComponentInChildren<UIButton>();
			if( tmpButton != null ){
				mSupport_Btn = tmpButton.gameObject;
				// Handler names are passed as strings, which the compiler does not check, so
				// renaming OnPassiveButton or OnAbilityButton means changing these strings too.
				AddEventTrigger( mSupport_Btn, this, "OnPassiveButton", "onClick" );
			}
		}

		mAbility_Btn = findObject<UIButton>("btn_ability");
		if( mAbility_Btn != null ){
			AddEventTrigger( mAbility_Btn.gameObject, this, "OnAbilityButton", "onClick" );
			mAbility_Btn_Label = findObject<UILabel>(mAbility_Btn.gameObject, "Label_num" );
		}

		// Six slots; {0:00} with i+1 gives the names "ability_icon_01" through "ability_icon_06".
		for( int i=0; i<6; i++ ){
			UISprite tmpIcon = getWidget<UISprite>(string.Format("ability_icon_{0:00}",i+1));
			mAbility_icon.Add( tmpIcon );
			if( tmpIcon != null ){
				mAbility_num.Add( findObject<UILabel>(tmpIcon.gameObject,"ability_num") );
				mAbility_effect.Add( findTransform(tmpIcon.gameObject,"icon_ef") );
			}
		}

		//マスクでは一時非表示
		mStrong_Btn = findObject<UIButton>("btn_strong");
		// Outside library view, UpdateParamView later activates this button's object through
		// NGUITools.SetActive rather than SetButtonEnagle.
		SetButtonEnagle(mStrong_Btn.gameObject, false);


        //お気に入りボタン
        favorites_btn = findObject<UIButton>("btn_favorite");
        // Both toggles are optional; when present, a value change calls the change handler and a
        // click calls OnClickBtn.
        if(favorites_btn != null){
            favorites_tgl = favorites_btn.GetComponent<UIToggle>();
            EventDelegate.Add(favorites_tgl.onChange ,OnFavoritesButton);
            AddEventTrigger(favorites_btn.gameObject, this, "OnClickBtn", "onClick");
        }

		//自動合成ボタン
		automatic_btn = findObject<UIButton>("btn_automatic_synthesis");
		if(automatic_btn != null){
			automatic_tgl = automatic_btn.GetComponent<UIToggle>();
			EventDelegate.Add(automatic_tgl.onChange ,OnAutomaticButton);
			AddEventTrigger(automatic_btn.gameObject, this, "OnClickBtn", "onClick");
		}
	}


	/// <summary>
	/// Before any UpdateParamView the id is null and the level 0, their field defaults.
	/// </summary>
	protected void OnPassiveButton() {

		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
		SkillDialog.setSkillParam( mPassiveSkillID, mPassiveSkillLevel, CardDetailSkillDialog.eSkillType.PASSIVE );
		SkillDialog.setActive();

	}

	/// <summary>
	/// Does nothing, not even the sound, when no mask is set.
	/// </summary>
	protected void OnAbilityButton() {

		if( equipJoin != null ) {
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
			AbilityDialog.setAbilityParam( equipJoin );
			AbilityDialog.setActive();
		}

	}

	/// <summary>
	/// Passes the shared picture object and the mask's special-skill flag, so equipJoin and its
	/// master record must be set whenever cardUpWindow exists.
	/// </summary>
	protected override void OnCardButton() {

		if( cardUpWindow != null ){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
			cardUpWindow.SetView(true);
			cardUpWindow.SetCardPicture(mCardPicture, equipJoin.mst.isSpecialSkill);
		}
	}

	protected override void startControll() {
		base.startControll();

	}

	protected override void updateControll() {
		base.updateControll();
	}

	protected override void destroyControll() {
		base.destroyControll();
	}


	/// <summary>
	/// Fills the view only when equipJoin and its master record are set; base.UpdateParamView runs
	/// either way.
	/// </summary>
	protected override void UpdateParamView() {

		if( equipJoin != null && equipJoin.mst != null ) {

			// Defaults for a mask with no owned record: level 1, no limit breaks, no experience
			// and no awakenings.
			int tmpLevel = 1;
			int tmpLimitBreak = 0;
			int tmpExp = 0;
			int tmpAwkCount = 0;
			if( equipJoin.trn != null ) {
				tmpLevel = equipJoin.trn.level;
				tmpLimitBreak = equipJoin.trn.limitbreakCount;
				tmpExp = equipJoin.trn.exp;
				tmpAwkCount = equipJoin.trn.awkCount;
			}

			// Uses the values above, so a mask with no owned record falls back to the defaults.
			int tmpMaxLv = UtilityGame.CalcMaxLv( equipJoin.mst.index, tmpLimitBreak );

			// Current over maximum level, e.g. level 12 with maximum 40 gives "12/40".
			mLevel.text = string.Format("{0}/{1}", tmpLevel,tmpMaxLv);

			//レベルが上がるにつれて必要な経験値が増えていく。
			//EXPゲージは次のレベルになるために必要な経験値に対して現在の必要経験値をゲージ表示したものになる。
			//必要値はサーバから送られてくる獲得EXPを使用する。
			var tmpNextExp = UtilityGame.CalcNextLvExp (equipJoin.mst.rare ,tmpLevel, equipJoin.mst.chara_race);
			int tmpCalcExp = UtilityGame.CalcExpFromTotalExp( equipJoin.mst.rare, tmpExp, equipJoin.mst.chara_race );
			// The casts keep the division in floating point: 30 out of 120 needed gives 0.25,
			// where integer division would give 0.
			mExp_Gage.value = (float)tmpCalcExp / (float)tmpNextExp;
			// Below the maximum, the label shows what is still needed, e.g. 120 - 30 = 90; at the
			// maximum the label reads "-" and the gauge is forced full.
			if( tmpLevel < tmpMaxLv ){
				mExp_Next.text = (tmpNextExp - tmpCalcExp).ToString();
			}else{
				//最大レベルに達した場合は、ゲージを100%にして、ラベルを表記しないようにする。
				mExp_Next.text = "-";
				mExp_Gage.value = 1.0f;
				// Makes the slider redraw at the new value immediately.
				mExp_Gage.ForceUpdate();
			}

			MaskConditionsData data_1 = null;
			MaskConditionsData data_2 = null;
			MaskConditionsData data_3 = null;
			// A condition is looked up only when its id is non-empty, and a block stays hidden
			// when the id is empty or GetData finds nothing; the block number 1 to 3 selects the
			// parameter that GetMaskParamText and GetMaskAwakeAddParamText render.
			if( !string.IsNullOrEmpty( equipJoin.mst.mask_param_condition_1 ) ){
				data_1 = MaskConditionsDataGetter.GetData( equipJoin.mst.mask_param_condition_1 );
			}
			if( !string.IsNullOrEmpty( equipJoin.mst.mask_param_condition_2 ) ){
				data_2 = MaskConditionsDataGetter.GetData( equipJoin.mst.mask_param_condition_2 );
			}
			if( !string.IsNullOrEmpty( equipJoin.mst.mask_param_condition_3 ) ){
				data_3 = MaskConditionsDataGetter.GetData( equipJoin.mst.mask_param_condition_3 );
			}
			if( data_1 != null ){
				NGUITools.SetActive(mParameter_01, true);
				mConditions_01.text = data_1.mask_conditions_txt;
				mEfficacy_01.text = UtilityGame.GetMaskParamText( equipJoin, 1 );
				mEfficacy_plus_01.text = UtilityGame.GetMaskAwakeAddParamText( equipJoin, 1 );
			}else{
				NGUITools.SetActive(mParameter_01, false);
			}

			if( data_2 != null ){
				NGUITools.SetActive(mParameter_02, true);
				mConditions_02.text = data_2.mask_conditions_txt;
				mEfficacy_02.text = UtilityGame.GetMaskParamText( equipJoin, 2 );
				mEfficacy_plus_02.text = UtilityGame.GetMaskAwakeAddParamText( equipJoin, 2 );
			}else{
				NGUITools.SetActive(mParameter_02, false);
			}

			if( data_3 != null ){
				NGUITools.SetActive(mParameter_03, true);
				mConditions_03.text = data_3.mask_conditions_txt;
				mEfficacy_03.text = UtilityGame.GetMaskParamText( equipJoin, 3 );
				mEfficacy_plus_03.text = UtilityGame.GetMaskAwakeAddParamText( equipJoin, 3 );
			}else{
				NGUITools.SetActive(mParameter_03, false);
			}

			//覚醒回数
			mAwake.text = string.Format("{0}", tmpAwkCount);

			mCard_Name.text = equipJoin.mst.name;

			// Stays hidden until setImageAction assigns the newly loaded atlas and sprite.
			NGUITools.SetActive(mCardPicture.mCard.gameObject , false);

			// The lambda reads equipJoin when it runs, so it shows whatever mask is set at that
			// time; tmpLevel keeps its value here because nothing later changes it.
			System.Action setImageAction = ()=>
			{
				string tmpSpriteName;
				UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(
					int.Parse(equipJoin.mst.index), out tmpSpriteName);

				NGUITools.SetActive(mCardPicture.mCard.gameObject , true);
				mCardPicture.mCard.atlas = atlas;
				mCardPicture.mCard.spriteName = tmpSpriteName;

				// Frame and number offset follow mask_rare, not rare, which feeds the experience
				// calculations above.
				if( MstDefinesGetter.GetCommon().rare[equipJoin.mst.mask_rare] == "UR" ){
					mCardPicture.mNoOffset_Mode = 1;
					mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_UR.transform.localPosition;
				}else{
					mCardPicture.mNoOffset_Mode = 0;
					mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
				}
				mCardPicture.mCardNo.text = string.Format("No.{0:0000}",equipJoin.mst.library_id);

				mCardPicture.mElement.atlas = atlas;
				// attribute must parse as an integer; an empty element sprite name hides the
				// element icon.
				mCardPicture.mElement.spriteName = UtilityGame.GetElementSprite(int.Parse(equipJoin.mst.attribute));
				if( mCardPicture.mElement.spriteName == string.Empty ){
					NGUITools.SetActive(mCardPicture.mElement.gameObject , false);
				}else{
					NGUITools.SetActive(mCardPicture.mElement.gameObject , true);
				}

				// At most one frame shows: "R" or "SSR" selects its frame, any other value hides
				// both.
				if( MstDefinesGetter.GetCommon().rare[equipJoin.mst.mask_rare] == "R" ){
					NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , true);
					NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
				}else if( MstDefinesGetter.GetCommon().rare[equipJoin.mst.mask_rare] == "SSR" ){
					NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
					NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , true);
				}else{
					NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
					NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
				}

				// 色違いパーツのスプライト
				for( int i=0; i<4; i++ ){
					string tmp=string.Empty;
					int succ=0;
					if( equipJoin.trn != null && equipJoin.trn.partsList != null && i < equipJoin.trn.partsList.Length ) {
						succ = equipJoin.trn.partsList[i].successType;
					}

					switch( i ){
					case 0:	//１つ目
						UtilityGame.GetMaskPartsIconSprite( tmpLevel, equipJoin.mst.parts_release_level_1, succ, out tmp );
						break;
					case 1:	//２つ目
						UtilityGame.GetMaskPartsIconSprite( tmpLevel, equipJoin.mst.parts_release_level_2, succ, out tmp );
						break;
					case 2:	//３つ目
						UtilityGame.GetMaskPartsIconSprite( tmpLevel, equipJoin.mst.parts_release_level_3, succ, out tmp );
						break;
					case 3:	//４つ目
						UtilityGame.GetMaskPartsIconSprite( tmpLevel, equipJoin.mst.parts_release_level_4, succ, out tmp );
						break;
					}

					if( string.IsNullOrEmpty( tmp ) ){
						NGUITools.SetActive( mCardPicture.mLimit[i].gameObject, false );
					}else{
						NGUITools.SetActive( mCardPicture.mLimit[i].gameObject, true );
						mCardPicture.mLimit[i].atlas = atlas;
						mCardPicture.mLimit[i].spriteName = tmp;
					}
				}

			}; //Action

			SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(equipJoin.mst.index),
			                                                         setImageAction);


			// A set lib record marks library view: the strong button is hidden, the passive skill
			// is reset to "Pas_skl_None" at level 1, and its button is disabled.
			if( equipJoin.lib != null ){
				//図鑑表示時はパッシブスキルは表示しない
				NGUITools.SetActive(mStrong_Btn.gameObject, false);
				mPassiveSkillID = "Pas_skl_None";
				mPassiveSkillLevel = 1;
				mSupport_Text.text = string.Empty;

				SetButtonEnagle(mSupport_Btn, false);
			}else{
				NGUITools.SetActive(mStrong_Btn.gameObject, true);

				//マスクはレベルで開花判定がある
				mPassiveSkillID = equipJoin.mst.passive_s_id;
				mPassiveSkillLevel = 1;
				// An empty id or "Pas_skl_None" shows "なし" and disables the button.
				if( string.IsNullOrEmpty( mPassiveSkillID ) || mPassiveSkillID == "Pas_skl_None" ){
					mSupport_Text.text = "なし";
					SetButtonEnagle(mSupport_Btn, false);
				}else{
					//レベルで開花判定
					if( equipJoin.mst.mask_support_effect_level <= tmpLevel ){
						PassiveSkillSetting pss = UtilityGame.getSkillSetting( mPassiveSkillID );
						mSupport_Text.text = pss.name;
					}else{
						mSupport_Text.text = string.Format("Lv.{0}で開花",equipJoin.mst.mask_support_effect_level);
					}
					SetButtonEnagle(mSupport_Btn, true);
				}
			}

			//相性
			Dictionary<string, MstMonster> MonsterMstDic = ISettingGetter<LitJson.JsonData,MstMonster>.GetAll();
			// flag becomes true when any affinity label gets a name, and the title shows only
			// then; labels that were never found are skipped and leave flag unchanged.
			bool flag = false;
			for( int i=0; i<3; i++ ){
				if( mAffinity_Name[i] == null ) { continue; }

				string c_id = string.Empty;
				string c_name = string.Empty;

				if( i == 0 ){
					c_id = equipJoin.mst.congenial;
				}else if( i == 1 ){
					c_id = equipJoin.mst.congenial2;
				}else if( i == 2 ){
					c_id = equipJoin.mst.congenial3;
				}

				if( !string.IsNullOrEmpty(c_id) ){
					// Each congenial id is first turned into a character id, which is then looked
					// up in the monster master for base_name; an empty id at either step leaves
					// the label hidden.
					string chr_id = UtilityGame.GetChrMustIDFromParts( c_id );
					if( !string.IsNullOrEmpty(chr_id) ){
						MstMonster chrMaster = MonsterMstDic[chr_id];
						c_name = chrMaster.base_name;
					}
				}

				if( string.IsNullOrEmpty(c_name) ){
					mAffinity_Name[i].text = string.Empty;
					mAffinity_Name[i].gameObject.SetActive(false);
				}else{
					flag = true;
					mAffinity_Name[i].text = c_name;
					mAffinity_Name[i].gameObject.SetActive(true);
				}
			}
			mAffinity_Title.SetActive(flag);

			//覚醒効果
			List<Awake_data> list = AwakeDataGetter.GetList( equipJoin.mst.index );

			// ボタン
			if( mAbility_Btn != null ){
				// have_count counts entries already reached by the awake count, e.g. needs of 1, 3
				// and 5 with an awake count of 3 give "2/3"; null entries are left out of the
				// count but included in the total, and an empty or missing list hides the button.
				if( list != null && 0 < list.Count ){
					int have_count = 0;
					foreach( Awake_data tmp in list ) {
						if( tmp != null && tmp.need_awake_number <= tmpAwkCount ){
							++have_count;
						}
					}
					if( mAbility_Btn_Label != null ){
						mAbility_Btn_Label.text = string.Format("{0}/{1}",have_count,list.Count);
					}
					NGUITools.SetActive(mAbility_Btn.gameObject,true);
				}else{
					NGUITools.SetActive(mAbility_Btn.gameObject,false);
				}
			}

			// アイコン
			mAbility_icon.ForEach(
				c=>{
					NGUITools.SetActive(c.gameObject,false);
				});
			if( list != null && 0 < list.Count ){
				int count = 0;
				Awake_Type_Mess_Icon tmpIconMess;
				foreach( Awake_data tmp in list ) {
					if( 0 < tmp.need_awake_number ){
						tmpIconMess = AwakeMessIconDataGetter.GetMessData(tmp.type);

						if( count < mAbility_icon.Count ){
							NGUITools.SetActive(mAbility_icon[count].gameObject,true);
							if( tmp.need_awake_number <= tmpAwkCount ){
								mAbility_icon[count].spriteName = tmpIconMess.icon;
								if( mAbility_effect[count] != null ){
									NGUITools.SetActive(mAbility_effect[count].gameObject,true);
								}
							}else{
								mAbility_icon[count].spriteName = tmpIconMess.off_icon;
								if( mAbility_effect[count] != null ){
									NGUITools.SetActive(mAbility_effect[count].gameObject,false);
								}
							}
						}
                        // Only labels that were found are cleared.
                        if( count < mAbility_num.Count ){
                            mAbility_num[count].text = string.Empty;
                        }
						++count;
					}
				}
			}

		}
		// Reached whether or not equipJoin was set.
		base.UpdateParamView();
	}


}
