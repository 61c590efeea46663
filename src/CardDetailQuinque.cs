/*
 * Fills a card detail window for one equipment card and reacts to its buttons. awakeControll runs
 * once: it finds the labels, gauges and buttons under "window" and the root, wires click handlers
 * and fills over_List. UpdateParamView then reads equipJoin's master (mst) and owned (trn) records
 * to fill stats, skills, affinities, ability icons and the card picture, which is drawn only after
 * its asset bundle loads. The skill IDs and levels that UpdateParamView stores are what the skill
 * buttons later open in SkillDialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ValraLix;

/// <summary>
/// Window fields are filled by awakeControll and stay null when their path is not found under the
/// window.
/// </summary>
public class CardDetailQuinque : CardDetailBase
{
	private GameObject mWindow;
	private UILabel mCard_Name;
	private UILabel mLevel;
	private UILabel mAwake;
	private UILabel mExp_Next;
	private UISlider mExp_Gage;
	private UILabel mQuinque_Cost;
	private UILabel mAttack_Now;
	private UILabel mAttack_Awake;
	private UILabel mLife_Now;
	private UILabel mLife_Awake;
	private UILabel mSpeed_Now;
	private UILabel mSpeed_Awake;
	private UIButton mActive_Btn;
	private UIButton mPassive_Btn;
	private UILabel mActiveSkill_Text;
	private UILabel mActiveSkill_Lv;
	private UILabel mPassiveSkill_Text;
	private GameObject mAffinity_Title;
	private UIButton mSpecial_Btn;
	private UIButton mAbility_Btn;
	private UILabel mAbility_Btn_Label;
	/// <summary>
	/// Six slots looked up by name; null entries are kept so that slot i always matches
	/// ability_icon_0(i+1).
	/// </summary>
	private List<UISprite> mAbility_icon = new List<UISprite>();
	/// <summary>
	/// Added only for icons that were found, so their indices line up with mAbility_icon only while
	/// every icon exists.
	/// </summary>
	private List<UILabel> mAbility_num = new List<UILabel>();
	private List<Transform> mAbility_effect = new List<Transform>();

	/// <summary>
	/// One label per congenial field of the master record, in the same order.
	/// </summary>
	private UILabel[] mAffinity_Name = new UILabel[3];
	private UILabel mAttack_Type = null;

	/// <summary>
	/// Set by UpdateParamView and read by the skill button handlers, so a dialog always shows the
	/// skill of the card last drawn.
	/// </summary>
	private string mActiveSkillID = null;
	private int mActiveSkillLevel;
	private string mPassiveSkillID = null;
	private int mPassiveSkillLevel;

	/// <summary>
	/// UpdateParamView disables a skill button when the card has no such skill; hiding the window
	/// (flag false) turns both buttons back on, so the next card starts with them enabled.
	/// </summary>
	public override void SetView(bool flag)
	{
		base.SetView(flag);

		if (mActive_Btn && !flag)
		{
			mActive_Btn.isEnabled = true;
		}
		if (mPassive_Btn && !flag)
		{
			mPassive_Btn.isEnabled = true;
		}
	}

	/// <summary>
	/// Runs base setup first, then resolves every widget once. If "window" is missing it returns at
	/// once, so all window fields stay null.
	/// </summary>
	protected override void awakeControll()
	{
		base.awakeControll();

		Transform wT = transform.Find("window");
		// The check reports a missing transform, and returning here skips every lookup below,
		// which all depend on mWindow.
		if (Utility.NullObjectCheck(wT, "window is not found.")) return;
		mWindow = wT.gameObject;

		mCard_Name = findObject<UILabel>(mWindow, "card_name/name");
		Utility.NullObjectCheck(mCard_Name, "card_name/name is not found.");

		mLevel = findObject<UILabel>(mWindow, "Lv/Lv_num");
		Utility.NullObjectCheck(mLevel, "Lv/Lv_num is not found.");

		mExp_Gage = findObject<UISlider>(mWindow, "Lv/gauge_exp");
		Utility.NullObjectCheck(mExp_Gage, "Lv/gauge_exp is not found.");
		mExp_Next = findObject<UILabel>(mWindow, "Lv/next_Lv_num");
		Utility.NullObjectCheck(mExp_Next, "Lv/next_Lv_num is not found.");

		mAwake = findObject<UILabel>(mWindow, "arousal/arousal_num");
		Utility.NullObjectCheck(mAwake, "arousal/arousal_num is not found.");

		mQuinque_Cost = findObject<UILabel>(mWindow, "QUK_cost/team_cost_num");
		Utility.NullObjectCheck(mQuinque_Cost, "QUK_cost/team_cost_num is not found.");

		mLife_Now = findObject<UILabel>(mWindow, "stamina/stamina_num");
		Utility.NullObjectCheck(mLife_Now, "stamina/stamina_num is not found.");
		mLife_Awake = findObject<UILabel>(mWindow, "stamina/stamina_num_plus");
		Utility.NullObjectCheck(mLife_Awake, "stamina/stamina_num_plus is not found.");

		mAttack_Now = findObject<UILabel>(mWindow, "attack/attack_num");
		Utility.NullObjectCheck(mAttack_Now, "attack/attack_num is not found.");
		mAttack_Awake = findObject<UILabel>(mWindow, "attack/attack_num_plus");
		Utility.NullObjectCheck(mAttack_Awake, "attack/attack_num_plus is not found.");

		mSpeed_Now = findObject<UILabel>(mWindow, "speed/speed_num");
		Utility.NullObjectCheck(mSpeed_Now, "speed/speed_num is not found.");
		mSpeed_Awake = findObject<UILabel>(mWindow, "speed/speed_num_plus");
		Utility.NullObjectCheck(mSpeed_Awake, "speed/speed_num_plus is not found.");

		mAttack_Type = findObject<UILabel>(mWindow, "attack_type/attack_type_sort");
		Utility.NullObjectCheck(mAttack_Type, "attack_type/attack_type_sort is not found.");

		mActiveSkill_Text = findObject<UILabel>(mWindow, "skill/active_skill");
		Utility.NullObjectCheck(mActiveSkill_Text, "skill/active_skill is not found.");
		mActiveSkill_Lv = findObject<UILabel>(mWindow, "skill/active_skill_Lv");
		Utility.NullObjectCheck(mActiveSkill_Lv, "skill/active_skill_Lv is not found.");
		mPassiveSkill_Text = findObject<UILabel>(mWindow, "skill/passive_skill");
		Utility.NullObjectCheck(mPassiveSkill_Text, "skill/passive_skill is not found.");

		// The affinity title is only kept when found; UpdateParamView later shows it only if at
		// least one affinity name is filled.
		Transform atf = mWindow.transform.Find("compatibility/compatibility");
		if (!Utility.NullObjectCheck(atf, "compatibility/compatibility")) mAffinity_Title = atf.gameObject;
		mAffinity_Name[0] = findObject<UILabel>(mWindow, "compatibility/compatibility_name");
		Utility.NullObjectCheck(mAffinity_Name[0], "compatibility/compatibility_name is not found.");
		mAffinity_Name[1] = findObject<UILabel>(mWindow, "compatibility/compatibility_name_02");
		Utility.NullObjectCheck(mAffinity_Name[1], "compatibility/compatibility_name_02 is not found.");
		mAffinity_Name[2] = findObject<UILabel>(mWindow, "compatibility/compatibility_name_03");
		Utility.NullObjectCheck(mAffinity_Name[2], "compatibility/compatibility_name_03 is not found.");

		mActive_Btn = findObject<UIButton>(mWindow, "skill/btn_active");
		if (mActive_Btn != null)
		{
			AddEventTrigger(mActive_Btn.gameObject, this, "OnActiveButton", "onClick");
		}

		mPassive_Btn = findObject<UIButton>(mWindow,"skill/btn_passive");
		if (mPassive_Btn != null)
		{
			AddEventTrigger(mPassive_Btn.gameObject, this, "OnPassiveButton", "onClick");
		}

		// The special-skill and ability buttons are searched from the root rather than under
		// mWindow.
		mSpecial_Btn = findObject<UIButton>("btn_tokko");
		if (mSpecial_Btn != null)
		{
			AddEventTrigger(mSpecial_Btn.gameObject, this, "OnSpecialButton", "onClick");
			// Hidden until UpdateParamView sees a card whose master marks a special skill.
			mSpecial_Btn.gameObject.SetActive(false);
		}

		mAbility_Btn = findObject<UIButton>("btn_ability");
		if (mAbility_Btn != null)
		{
			AddEventTrigger(mAbility_Btn.gameObject, this, "OnAbilityButton", "onClick");
			// The label on the ability button later shows "unlocked/total", for example "2/3".
			mAbility_Btn_Label = findObject<UILabel>(mAbility_Btn.gameObject,"Label_num");
		}

		// The names run ability_icon_01 to ability_icon_06 because of the {0:00} format on i + 1.
		for (int i = 0; i < 6; i++)
		{
			UISprite icon = getWidget<UISprite>(string.Format("ability_icon_{0:00}",i + 1));
			mAbility_icon.Add(icon);
			if (icon != null)
			{
				// Each found icon brings its own number label and "icon_ef" effect child.
				mAbility_num.Add(findObject<UILabel>(icon.gameObject,"ability_num"));
				mAbility_effect.Add(findTransform(icon.gameObject,"icon_ef"));
			}
		}

		favorites_btn = findObject<UIButton>("btn_favorite");
		if(favorites_btn != null){
			favorites_tgl = favorites_btn.GetComponent<UIToggle>();
			// Each toggle button gets two hooks: the toggle's onChange delegate and a plain click
			// trigger to OnClickBtn.
			EventDelegate.Add(favorites_tgl.onChange,OnFavoritesButton);
			AddEventTrigger(favorites_btn.gameObject, this, "OnClickBtn", "onClick");
		}

		automatic_btn = findObject<UIButton>("btn_automatic_synthesis");
		if(automatic_btn != null){
			automatic_tgl = automatic_btn.GetComponent<UIToggle>();
			EventDelegate.Add(automatic_tgl.onChange,OnAutomaticButton);
			AddEventTrigger(automatic_btn.gameObject, this, "OnClickBtn", "onClick");
		}

		// 超限界効果の適用度合い.
		over_List.Add(0,ChrDefine.eLimitBreakEffect.SupportAdd);
		// Keys 0 to 4 are filled here at awake time, before any UpdateParamView call; only keys 0
		// and 2 carry an effect, the rest map to NONE.
		over_List.Add(1,ChrDefine.eLimitBreakEffect.NONE);
		over_List.Add(2,ChrDefine.eLimitBreakEffect.AttackTypeUp);
		over_List.Add(3,ChrDefine.eLimitBreakEffect.NONE);
		over_List.Add(4,ChrDefine.eLimitBreakEffect.NONE);
	}

	/// <summary>
	/// Plays the accept sound, then opens the skill dialog with the active skill stored by the last
	/// UpdateParamView.
	/// </summary>
	protected void OnActiveButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		SkillDialog.setSkillParam(mActiveSkillID, mActiveSkillLevel, CardDetailSkillDialog.eSkillType.ACTIVE);
		SkillDialog.setActive();
	}

	/// <summary>
	/// Opens the passive skill; its level is always the 1 set in UpdateParamView.
	/// </summary>
	protected void OnPassiveButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		SkillDialog.setSkillParam(mPassiveSkillID, mPassiveSkillLevel, CardDetailSkillDialog.eSkillType.PASSIVE);
		SkillDialog.setActive();
	}

	/// <summary>
	/// Does nothing, not even the sound, unless a card is loaded and its master marks a special
	/// skill; the dialog gets level 0 for special skills.
	/// </summary>
	protected void OnSpecialButton()
	{
		if (equipJoin != null && equipJoin.mst.isSpecialSkill == true)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			SkillDialog.setSkillParam(equipJoin.mst.special_s_id, 0, CardDetailSkillDialog.eSkillType.SPECIAL);
			SkillDialog.setActive();
		}
	}

	/// <summary>
	/// Passes the whole equipJoin so the ability dialog can read the card's own awakening data.
	/// </summary>
	protected void OnAbilityButton()
	{
		if (equipJoin != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			AbilityDialog.setAbilityParam(equipJoin);
			AbilityDialog.setActive();
		}
	}

	/// <summary>
	/// Shows the enlarged card view using the same mCardPicture filled by UpdateParamView, together
	/// with the special-skill flag.
	/// </summary>
	protected override void OnCardButton()
	{
		if (cardUpWindow != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			cardUpWindow.SetView(true);

			cardUpWindow.SetCardPicture(mCardPicture, equipJoin.mst.isSpecialSkill);
		}
	}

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

	protected override void UpdateParamView()
	{
		// With no card or no master record nothing is drawn, but base.UpdateParamView still runs
		// at the end.
		if (equipJoin != null && equipJoin.mst != null)
		{
			// Defaults for a card with no owned record: level 1, no limit breaks, no experience.
			int lv = 1;
			int limitbreak = 0;
			int exp = 0;

			if (equipJoin.trn != null)
			{
				lv = equipJoin.trn.level;
				limitbreak = equipJoin.trn.limitbreakCount;
				exp = equipJoin.trn.exp;
			}

			// The level cap depends on the limit-break count, so the label reads for example
			// "30/40".
			int maxLv = UtilityGame.CalcMaxLv(equipJoin.mst.index, limitbreak);

			mLevel.text = string.Format("{0}/{1}", lv, maxLv);

			int next_exp  = UtilityGame.CalcNextLvExp(equipJoin.mst.rare, lv , equipJoin.mst.chara_race);
			int lv_exp = UtilityGame.CalcExpFromTotalExp(equipJoin.mst.rare,exp,equipJoin.mst.chara_race);
			// The gauge is the share of this level's requirement already earned, for example 50 of
			// 200 gives 0.25 and a next label of 150.
			mExp_Gage.value = (float) lv_exp / (float)next_exp;
			if (lv < maxLv)
			{
				mExp_Next.text = (next_exp - lv_exp).ToString();
			}
			else
			{
				// At the cap there is no next level, so the label shows "-" and the gauge is
				// forced full.
				mExp_Next.text = "-";
				mExp_Gage.value = 1;
				mExp_Gage.ForceUpdate();
			}

			// Each stat uses the master's min and max additions, rarity and growth type, plus
			// limit-break and awakening counts that fall back to 0 without an owned record.
			mLife_Now.text = UtilityGame.CalcHp(int.Parse(equipJoin.mst.index),lv,
			                   equipJoin.mst.add_mini_hp,
			                   equipJoin.mst.add_max_hp,
			                   equipJoin.mst.rare,
			                   equipJoin.mst.grow_type_id,
			                   equipJoin.trn != null ? equipJoin.trn.limitbreakCount : 0,
			                   equipJoin.trn != null ? equipJoin.trn.awkCount : 0,true).ToString();

			mAttack_Now.text = UtilityGame.CalcAtk(int.Parse(equipJoin.mst.index),lv,
			                      equipJoin.mst.add_mini_atk,
			                      equipJoin.mst.add_max_atk,
			                      equipJoin.mst.rare,
			                      equipJoin.mst.grow_type_id,
			                      equipJoin.trn != null ? equipJoin.trn.limitbreakCount : 0,
			                      equipJoin.trn != null ? equipJoin.trn.awkCount : 0,true).ToString();

			mSpeed_Now.text = UtilityGame.CalcSpeed(int.Parse(equipJoin.mst.index),lv,
			                     equipJoin.mst.add_mini_speed,
			                     equipJoin.mst.add_max_speed,
			                     equipJoin.mst.rare,
			                     equipJoin.mst.grow_type_id,
			                     equipJoin.trn != null ? equipJoin.trn.limitbreakCount : 0,
			                     equipJoin.trn != null ? equipJoin.trn.awkCount : 0,true).ToString();

			mAwake.text = string.Format("{0}", equipJoin.trn.awkCount);
			// Awakening bonuses show as "(+N)" only when positive, for example 12 gives "(+12)";
			// zero leaves the label empty.
			mLife_Awake.text = equipJoin.trn.awkLife > 0 ? string.Format("(+{0})", equipJoin.trn.awkLife) : string.Empty;
			mAttack_Awake.text = equipJoin.trn.awkAttack > 0 ? string.Format("(+{0})", equipJoin.trn.awkAttack) : string.Empty;
			mSpeed_Awake.text = equipJoin.trn.awkSpeed > 0 ? string.Format("(+{0})", equipJoin.trn.awkSpeed) : string.Empty;

			int elem = equipJoin.mst.atktype;
			mAttack_Type.text = mstDefines.attacktype[elem];

			mCard_Name.text = equipJoin.mst.name;

			mQuinque_Cost.text = string.Format("{0}", UtilityGame.CalcCost(int.Parse(equipJoin.mst.index),equipJoin.mst.cost,equipJoin.trn.awakeCount));
			// The picture is hidden until the card's asset bundle has loaded; the callback below
			// makes it visible again and fills it.
			NGUITools.SetActive(mCardPicture.mCard.gameObject,false);
			Action CallBack = ()=>{
				string cardName;
				UIAtlas cardAtlas = SystemBase<CardResManager>.Instance.GetAtlas(int.Parse(equipJoin.mst.index),out cardName);
				NGUITools.SetActive(mCardPicture.mCard.gameObject,true);
				mCardPicture.mCard.atlas = cardAtlas;
				mCardPicture.mCard.spriteName = cardName;

				// UR cards move the number label to the UR offset anchor; every other rarity uses
				// the N anchor.
				if(MstDefinesGetter.GetCommon().rare[equipJoin.mst.rare] == "UR"){
					mCardPicture.mNoOffset_Mode = 1;
					mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_UR.transform.localPosition;
				}else{
					mCardPicture.mNoOffset_Mode = 0;
					mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
				}

				// The number is padded to four digits, for example library_id 7 gives "No.0007".
				mCardPicture.mCardNo.text = string.Format("No.{0:0000}",equipJoin.mst.library_id);

				mCardPicture.mElement.atlas = cardAtlas;
				mCardPicture.mElement.spriteName = UtilityGame.GetAttacktypeSprite(equipJoin.mst.atktype);
				// An empty sprite name from the attack-type lookup hides the element icon.
				if(mCardPicture.mElement.spriteName == string.Empty){
					mCardPicture.mElement.gameObject.SetActive(false);
				}else{
					mCardPicture.mElement.gameObject.SetActive(true);
				}

				// The R frame shows only for R, the SSR frame only for SSR, and neither for any
				// other rarity.
				if(MstDefinesGetter.GetCommon().rare[equipJoin.mst.rare] == "R"){
					NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject,true);
					NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject,false);
				}else if(MstDefinesGetter.GetCommon().rare[equipJoin.mst.rare] == "SSR"){
					NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject,false);
					NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject,true);
				}else{
					NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject,false);
					NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject,false);
				}

				// Four limit-break slots; a slot whose sprite lookup returns an empty name is
				// hidden.
				for(int num = 0; num < 4; num ++){
					string spriteName = string.Empty;
					UtilityGame.GetLimitBreakIconSprite(num,equipJoin.trn.limitbreakCount,equipJoin.trn.maxLimitbreakCount,out spriteName);
					if(spriteName == string.Empty){
						NGUITools.SetActive(mCardPicture.mLimit[num].gameObject,false);
					}else{
						NGUITools.SetActive(mCardPicture.mLimit[num].gameObject,true);
						mCardPicture.mLimit[num].atlas = cardAtlas;
						mCardPicture.mLimit[num].spriteName = spriteName;
					}
				}
			};
			SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(equipJoin.mst.index),CallBack);
			
			LoadJsons_LimitBreak instance = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
			// Limit-break data for the current break count; its passive_s value decides the
			// passive label when no passive skill is set.
			LimitBreak lb = instance.GetLevelData(equipJoin.mst.index, equipJoin.trn.limitbreakCount);

			mActiveSkillID = equipJoin.trn.active_s_id;
			mActiveSkillLevel = equipJoin.trn.active_s_lv;
			// "Act_skl_None" means no active skill: the button is disabled and the level label
			// cleared.
			if (mActiveSkillID != "Act_skl_None")
			{
				mActiveSkill_Lv.text = string.Format("Lv.{0}", mActiveSkillLevel);
			}
			else
			{
				mActive_Btn.isEnabled = false;
				mActiveSkill_Lv.text = string.Empty;
			}
			var skillSettings = ISettingGetter<JsonData, MemberSkillSetting>.GetAll();
			// A skill ID missing from the settings table shows the fixed fallback text instead of
			// a name.
			if (skillSettings.ContainsKey(mActiveSkillID) == true)
			{
				var skillSetting = skillSettings[mActiveSkillID];
				mActiveSkill_Text.text = skillSetting.name;
			}
			else
			{
				mActiveSkill_Text.text = "なし";
			}

			mPassiveSkillID = equipJoin.trn.passive_s_id;
			mPassiveSkillLevel = 1;
			// The name is read from the skill settings first and replaced below when the card has
			// no passive skill.
			PassiveSkillSetting passiveSkillSetting = UtilityGame.getSkillSetting(mPassiveSkillID);
			mPassiveSkill_Text.text = passiveSkillSetting.name;

			// 限界突破で解放.
			if(mPassiveSkillID == "Pas_skl_None"){
				// With no passive skill, passive_s equal to 0 selects the unlock-by-limit-break
				// text; any other value selects the fallback text.
				if(lb.passive_s == 0){
					mPassiveSkill_Text.text = "限界突破で解放";
				}else{
					mPassiveSkill_Text.text = "なし";
				}
				mPassive_Btn.isEnabled = false;
			}

			var monsters = ISettingGetter<JsonData, MstMonster>.GetAll();
			bool bExist_Affinity = false;
			// Slot i reads the i-th congenial field; an empty field or one that maps to no card ID
			// leaves the name empty and hides that label.
			for (int i = 0; i < 3; ++i)
			{
				if (mAffinity_Name[i] == null)
					continue;

				string[] chara_parts_ids = new string[3] {
					equipJoin.mst.congenial,
					equipJoin.mst.congenial2,
					equipJoin.mst.congenial3
				};

				string chara_mst = string.Empty;
				string chara_name = string.Empty;
				chara_mst = chara_parts_ids[i];
				if (!string.IsNullOrEmpty(chara_mst))
				{
					string cardID = UtilityGame.GetChrMustIDFromParts(chara_mst);
					if (!string.IsNullOrEmpty(cardID))
					{
						MstMonster monster = monsters[cardID];
						chara_name = monster.base_name;
					}
				}
				if (string.IsNullOrEmpty(chara_name))
				{
					mAffinity_Name[i].text = string.Empty;
					mAffinity_Name[i].gameObject.SetActive(false);
				}
				else
				{
					bExist_Affinity = true;
					mAffinity_Name[i].text = chara_name;
					mAffinity_Name[i].gameObject.SetActive(true);
				}
			}

			// The title shows only when at least one of the three names was filled.
			mAffinity_Title.SetActive(bExist_Affinity);

			if (equipJoin.mst.isSpecialSkill == true)
			{
				mSpecial_Btn.gameObject.SetActive(true);
			}
			else
			{
				mSpecial_Btn.gameObject.SetActive(false);
			}

			// Awakening entries of this card drive both the ability button count and the icon row.
			List<Awake_data> mst_AbilityList = AwakeDataGetter.GetList(equipJoin.mst.index);
			if (mAbility_Btn != null)
			{
				if (mst_AbilityList != null && 0 < mst_AbilityList.Count)
				{
					int nable_to_get = 0;
					foreach (Awake_data data in mst_AbilityList)
					{
						// Entries counted as unlocked are those whose required awakening count has
						// been reached; for example needs 0, 1 and 3 with awkCount 2 give "2/3".
						if (data != null && data.need_awake_number <= equipJoin.trn.awkCount)
							nable_to_get++;
					}
					if(mAbility_Btn_Label != null)
						mAbility_Btn_Label.text = string.Format("{0}/{1}", nable_to_get, mst_AbilityList.Count);
					NGUITools.SetActive(mAbility_Btn.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(mAbility_Btn.gameObject, false);
				}
			}

			// Every icon is hidden first so that slots left over from a previous card do not stay
			// visible.
			mAbility_icon.ForEach(icon =>{ NGUITools.SetActive(icon.gameObject, false); });
			if (mst_AbilityList != null && 0 < mst_AbilityList.Count)
			{
				int icon_cnt = 0;
				foreach (Awake_data data in mst_AbilityList)
				{
					// Entries needing 0 awakenings take no icon slot, so in the example above
					// needs 1 and 3 fill slots 0 and 1.
					if (0 < data.need_awake_number)
					{
						Awake_Type_Mess_Icon icons = AwakeMessIconDataGetter.GetMessData(data.type);

						// Entries beyond the available icon slots are still counted but draw
						// nothing.
						if (icon_cnt < mAbility_icon.Count)
						{
							NGUITools.SetActive(mAbility_icon[icon_cnt].gameObject, true);
							// Reached entries use the lit icon and show the effect; the rest use
							// the off icon with the effect hidden, so with awkCount 2 slot 0 is
							// lit and slot 1 is off.
							if (data.need_awake_number <= equipJoin.trn.awkCount)
							{
								mAbility_icon[icon_cnt].spriteName = icons.icon;
								if (mAbility_effect[icon_cnt] != null)
								{
									NGUITools.SetActive(mAbility_effect[icon_cnt].gameObject, true);
								}
							}
							else
							{
								mAbility_icon[icon_cnt].spriteName = icons.off_icon;
								if (mAbility_effect[icon_cnt] != null)
								{
									NGUITools.SetActive(mAbility_effect[icon_cnt].gameObject, false);
								}
							}
						}
						if (icon_cnt < mAbility_num.Count)
						{
							mAbility_num[icon_cnt].text = string.Empty;
						}
						icon_cnt++;
					}
				}
			}

			// Applies limit-break effects from the current and maximum break counts after the rest
			// of the view is drawn.
			SetLimitBreakEffect(equipJoin.trn.limitbreakCount,equipJoin.trn.maxLimitbreakCount,0);
		}
		base.UpdateParamView();
	}
}
