/*
 * Fills a card detail window for one monster from its master record and, when present, its owned
 * record. awakeControll binds every label, gauge and sprite by child path once; UpdateParamView
 * then writes level, experience, stats, attack type, artwork, element, skills and groups into them
 * before handing over to the base view update. Values that need an owned record fall back to level
 * 1, zero experience and zero limit break or awakening counts when it is missing.
 */
using UnityEngine;

public class NormalCardDetail : CardDetailBase {

	// カードの種類
	private enum CARD_TYPE
	{
		CHARACTER,	// キャラ
		QUINQUE,	// 5人衆
		ITEM,		// アイテム
	}

	// カードに表示されるパラメータ
	//Card Detail用
	private UILabel level_number		 = null; 	//Lvの数字
	private UILabel rebirth_number		 = null;	//再臨の数字
	private UILabel experience_number	 = null;	//経験値の割合
	private UISlider gage				 = null;	//経験値のグラフ
	private UILabel next_level			 = null;	//次のレベルまでの必要経験値
	private UILabel HP_number			 = null;	//HPの数値
	private UILabel attack_num			 = null;	//攻撃力の数字
	private UILabel power_number		 = null;	//成長の数字
	private UILabel type_name			 = null;	//タイプの名前
	private UILabel active_skill_name	 = null;	//アクティブスキルの名前
	private UILabel active_skill_detail	 = null;	//アクティブスキルの説明
	private UILabel active_skill_turn	 = null;	//アクティブスキルの発動ターン
	private UILabel passive_skill_name	 = null;	//パッシブスキルの名前
	private UILabel passive_skill_detail = null;	//パッシブスキルの説明
	private UILabel alma_mater_name		 = null;	//出身の名称
	private UILabel affiliation_name	 = null;	//所属の名称
	private UILabel like_name			 = null;	//好きなものの名称
	private UILabel birthday_name		 = null;	//誕生日の名前
	private UILabel weak_name			 = null;	//弱点の名前
	private UILabel blood_type_name		 = null;	//血液型の名前
	private UILabel chara_detail		 = null;	//キャラクターの詳細
	
	// モンスター固有の値
	private UISprite 	mElement;
	private UISprite[] 	mLimit;
	private UISprite	mCardFrame;
	private UILabel		mCardNo;

	// ノーマル用のパラメータ
	private Transform	mWindow;
	private UISprite	mCard;
	private UILabel		mCard_Name;
	private UILabel		mLevel;
	/// <summary>
	/// mGroup_Title and mGroup_Name are parallel: index 0, 1 and 2 hold the title object and name
	/// label of group1, group2 and group3.
	/// </summary>
	private GameObject[]mGroup_Title;
	private UILabel[]	mGroup_Name;
	
	private UILabel		mAwake;
	private UILabel		mExp_Next;
	private UISlider	mExp_Gage;
	
	private UILabel		mTeam_Cost;
	
	private UILabel		mAttack_Now;
	private UILabel		mAttack_Awake;
	private UILabel		mAttack_Type;
	
	private UILabel		mLife_Now;
	private UILabel		mLife_Awake;
	
	private UILabel		mSpeed_Now;
	private UILabel		mSpeed_Awake;
	
	private UILabel		mLeaderSkill_Text;
	private UILabel		mActiveSkill_Text;
	private UILabel		mActiveSkill_Lv;
	
	// 5人衆のパラメータ
	private UILabel		mQuinque_Cost;
	private UILabel		mQuinque_Cost_Use;
	private UILabel		mQuinque_Affinity;
	
	// アイテム用のパラメータ
	private UILabel		mExplain_Text;
	
	
	// 所持枚数
	private UILabel		mNumPossession;//所持数
	/// <summary>
	/// The child paths below must match the prefab hierarchy; a missing child throws when
	/// gameObject is read from Find's null result.
	/// </summary>
	protected override void awakeControll ()
	{
		base.awakeControll ();
		var _Window	 				= base.transform.Find("window");
		mWindow						= _Window;
		
		// mCard sits directly under this object, not under window; every other window field is
		// looked up relative to _Window.
		mCard						= base.transform.Find("card").gameObject.GetComponent<UISprite>();
		mCard_Name					= _Window.transform.Find("card_name/name").gameObject.GetComponent<UILabel>();
		mLevel						= _Window.transform.Find ("Lv/Lv_num").gameObject.GetComponent<UILabel>();
		mExp_Gage					= _Window.transform.Find ("Lv/gauge_exp").gameObject.GetComponent<UISlider>();
		mExp_Next					= _Window.transform.Find ("Lv/next_Lv_num").gameObject.GetComponent<UILabel>();
		mAwake						= _Window.transform.Find ("arousal/arousal_num").gameObject.GetComponent<UILabel>();
		mTeam_Cost					= _Window.transform.Find ("team_cost/team_cost_num").gameObject.GetComponent<UILabel>();
		mLife_Now					= _Window.transform.Find ("stamina/stamina_num").gameObject.GetComponent<UILabel>();
		mLife_Awake					= _Window.transform.Find ("stamina/stamina_num_plus").gameObject.GetComponent<UILabel>();
		mAttack_Now					= _Window.transform.Find ("attack/attack_num").gameObject.GetComponent<UILabel>();
		mAttack_Awake				= _Window.transform.Find ("attack/attack_num_plus").gameObject.GetComponent<UILabel>();
		mSpeed_Now					= _Window.transform.Find ("speed/speed_num").gameObject.GetComponent<UILabel>();
		mSpeed_Awake				= _Window.transform.Find ("speed/speed_num_plus").gameObject.GetComponent<UILabel>();
		mAttack_Type				= _Window.transform.Find ("attack_type/attack_type_sort").gameObject.GetComponent<UILabel>();
		mLeaderSkill_Text			= _Window.transform.Find ("skill/leader_skill").gameObject.GetComponent<UILabel>();
		mActiveSkill_Text			= _Window.transform.Find ("skill/active_skill").gameObject.GetComponent<UILabel>();
		mActiveSkill_Lv				= _Window.transform.Find ("skill/active_skill_Lv").gameObject.GetComponent<UILabel>();
		mGroup_Title				= new GameObject[3];
		mGroup_Name					= new UILabel[3];
		mGroup_Title[0]				= _Window.transform.Find("group1/group1").gameObject;
		mGroup_Title[1]				= _Window.transform.Find("group2/group2").gameObject;
		mGroup_Title[2]				= _Window.transform.Find("group3/group3").gameObject;
		mGroup_Name[0]				= _Window.transform.Find("group1/group1_name").gameObject.GetComponent<UILabel>();
		mGroup_Name[1]				= _Window.transform.Find("group2/group2_name").gameObject.GetComponent<UILabel>();
		mGroup_Name[2]				= _Window.transform.Find("group3/group3_name").gameObject.GetComponent<UILabel>();
		// モンスター固有の値
		mElement					= mCard.transform.Find("icon_attribute").gameObject.GetComponent<UISprite>();
		// Four sprites, ordered as the rebith_ child names are listed.
		mLimit	=new UISprite[]{	
		 	mCard.transform.Find("rebith_1000").gameObject.GetComponent<UISprite>(),
		 	mCard.transform.Find("rebith_0100").gameObject.GetComponent<UISprite>(),
		 	mCard.transform.Find("rebith_0010").gameObject.GetComponent<UISprite>(),
			mCard.transform.Find("rebith_0001").gameObject.GetComponent<UISprite>()
			};
		mCardFrame					=mCard.transform.Find("card_fream").gameObject.GetComponent<UISprite>();;
		mCardNo						=mCard.transform.Find("No_num").gameObject.GetComponent<UILabel>();
	}

	/// <summary>
	/// The lifecycle overrides only forward to CardDetailBase.
	/// </summary>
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
	/// Does nothing of its own unless both monsterJoin and its master record exist, but always ends
	/// with the base update.
	/// </summary>
	protected override void UpdateParamView ()
	{
		if( monsterJoin != null && monsterJoin.mst != null )
		{
			// Defaults used when there is no owned record, so an unowned card reads as level 1
			// with no experience.
			int Lv			= 1;
			int Rebirth		= 0;
			int Exp			= 0;
			
			if( monsterJoin.trn != null )
			{
				// Rebirth is read from limitbreakCount, the same count the stat calculations below
				// use.
				Lv = monsterJoin.trn.level;
				Rebirth = monsterJoin.trn.limitbreakCount;
				Exp = monsterJoin.trn.exp;
			}

			// nowLv holds the level cap for this card, e.g. Lv 12 with a cap of 40 shows 12/40.
			int		nowLv = UtilityGame.CalcMaxLv( monsterJoin.mst.index );
			mLevel.text = string.Format( "{0}/{1}", Lv, nowLv );
			if(rebirth_number != null)
				rebirth_number.text = string.Format( "{0}/{1}", Rebirth, UtilityGame.GetLimitBreakMax(monsterJoin.mst.chara_rare) );
			
			
			// The gauge is nowExp divided by nextExp, e.g. 30 and 120 give 0.25; both come from
			// rarity, race and the level or experience value.
			int 	nextExp			= UtilityGame.CalcNextLvExp( monsterJoin.mst.chara_rare, Lv, monsterJoin.mst.chara_race );
			int 	nowExp			= UtilityGame.CalcExpFromTotalExp( monsterJoin.mst.chara_rare, Exp, monsterJoin.mst.chara_race );
			mExp_Gage.value 		= (float)nowExp/(float)nextExp;
			
			// Below the cap the label shows the difference, 120 minus 30 giving 90; at or above
			// the cap it shows a dash.
			if( Lv < nowLv )
			{
				mExp_Next.text	= (nextExp - nowExp).ToString();
			}
			else
			{
				mExp_Next.text	= "-";
			}

			// Status
			mLife_Now.text		= UtilityGame.CalcHp( int.Parse(monsterJoin.mst.index), 
			                                         Lv, 
			                                         monsterJoin.mst.chara_mini_hp, 
			                                         monsterJoin.mst.chara_max_hp, 
			                                         monsterJoin.mst.chara_rare, 
			                                         monsterJoin.mst.chara_grow_type_id, 
			                                         (monsterJoin.trn != null) ? monsterJoin.trn.limitbreakCount : 0, 
			                                         (monsterJoin.trn != null) ? monsterJoin.trn.awkCount : 0,
			                                         true ).ToString();

			mAttack_Now.text	= UtilityGame.CalcAtk( int.Parse(monsterJoin.mst.index), 
			                                          Lv, 
			                                          monsterJoin.mst.chara_mini_atk, 
			                                          monsterJoin.mst.chara_max_atk, 
			                                          monsterJoin.mst.chara_rare, 
			                                          monsterJoin.mst.chara_grow_type_id, 
			                                          (monsterJoin.trn != null) ? monsterJoin.trn.limitbreakCount : 0, 
			                                          (monsterJoin.trn != null) ? monsterJoin.trn.awkCount : 0,
			                                          true ).ToString();
			                                      
			mSpeed_Now.text		= UtilityGame.CalcSpeed( int.Parse(monsterJoin.mst.index), 
			                                            Lv, 
			                                            monsterJoin.mst.chara_mini_speed, 
			                                            monsterJoin.mst.chara_max_speed, 
			                                            monsterJoin.mst.chara_rare, 
			                                            monsterJoin.mst.chara_grow_type_id, 
			                                            (monsterJoin.trn != null) ? monsterJoin.trn.limitbreakCount : 0, 
			                                            (monsterJoin.trn != null) ? monsterJoin.trn.awkCount : 0,
			                                            true ).ToString();
			                                        
			// The bonus labels are fixed at (+0) whatever the counts above.
			mLife_Awake.text	= "(+" +0+")";
			mAttack_Awake.text	= "(+" +0+")";
			mSpeed_Awake.text	= "(+" +0+")";
			
			int ATK_Type = monsterJoin.mst.atktype;
			// Types 1 to 5 get a label each; any other value leaves the previous text in place.
			switch(ATK_Type)
			{
			 case 1:
				mAttack_Type.text ="射撃";
				break;
			 case 2:
				mAttack_Type.text ="範囲";
				break;
			 case 3:
				mAttack_Type.text ="貫通";
				break;
			 case 4:
				mAttack_Type.text ="反射";
				break;
			 case 5:
				mAttack_Type.text ="格闘";
				break;
			
			}
			
			mCard_Name.text = monsterJoin.mst.name;
			// This and the leader skill below guard their reads of monsterJoin.trn, like the
			// reads above.
			mTeam_Cost.text	= string.Format( "{0}", UtilityGame.CalcCost( int.Parse( monsterJoin.mst.index ), monsterJoin.mst.cost,(monsterJoin.trn != null) ? monsterJoin.trn.awakeCount : 0 ) );
			// The sprite name drops the last two characters of card_id, e.g. an id of six
			// characters yields its first four; an id shorter than two characters makes Substring
			// throw.
			string idStr		= monsterJoin.mst.card_id;
			string path			= UtilityGame.GetCardAsset(int.Parse(monsterJoin.mst.index));
			string name			= idStr.Substring(0,idStr.Length-2);
			// The atlas comes from the asset bundle chosen by the card index and is also used for
			// the element icon below.
			UIAtlas	atlas		= new  FactoryPrefabFromAssetBundle().load<UIAtlas>(path,name);
			mCard.atlas			= atlas;
			mCard.spriteName 	= name;

			// The book id is zero-padded to four digits, so 7 shows as No.0007.
			mCardNo.text		= string.Format("No.{0:0000}", monsterJoin.mst.chara_book_id);
			
			mElement.atlas		= atlas;
			// Element values other than 1, 2 and 3 leave the icon sprite name unchanged.
			switch ( monsterJoin.mst.chara_element)
			{//火１　水２　雷３
			case 1:
				mElement.spriteName = "icon_attribute_01";
				break;
			case 2:
				mElement.spriteName = "icon_attribute_03";
				break;
			case 3:
				mElement.spriteName = "icon_attribute_02";
				break;
			}
			
			// The active skill comes from the master record; the leader skill needs an owned
			// record and is blank when either that record or its setting is missing.
			MemberSkillSetting	memberSkill = LoadJsons_MemberSkillSetting.Get( monsterJoin.mst.chara_sp_s_id );
			mActiveSkill_Text.text 			= memberSkill.name;
			
			PassiveSkillSetting passiveSkill= (monsterJoin.trn != null) ? LoadJsons_LeaderSkillSetting.Get ( monsterJoin.trn.leader_s_id) : null;
			mLeaderSkill_Text.text			= (passiveSkill != null) ? passiveSkill.name : string.Empty;
			
			// An empty group field hides the title and clears the name; any other value shows the
			// title with the name ChrDefine maps it to.
			if(monsterJoin.mst.group1 !=string.Empty)
			{
				mGroup_Title[0].SetActive(true);
				mGroup_Name[0].text				= ChrDefine.GetGroupName(monsterJoin.mst.group1);
			}
			else
			{
				mGroup_Title[0].SetActive(false);
				mGroup_Name[0].text				= string.Empty;
			}

			if(monsterJoin.mst.group2 !=string.Empty)
			{
				mGroup_Title[1].SetActive(true);
				mGroup_Name[1].text				= ChrDefine.GetGroupName(monsterJoin.mst.group2);
			}
			else
			{
				mGroup_Title[1].SetActive(false);
				mGroup_Name[1].text				= string.Empty;
			}

			if(monsterJoin.mst.group3 !=string.Empty)
			{
				mGroup_Title[2].SetActive(true);
				mGroup_Name[2].text				= ChrDefine.GetGroupName(monsterJoin.mst.group3);
			}
			else
			{
				mGroup_Title[2].SetActive(false);
				mGroup_Name[2].text				= string.Empty;
			}
			
		}
		// Runs on every call, including when no monster data is set.
		base.UpdateParamView ();
	}
}
