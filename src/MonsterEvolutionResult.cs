/*
 * Fills a result panel shown after a unit or an equipment item has been combined, comparing level,
 * maximum level, stats and limit-break gains before and after. A caller first hands over the
 * parent screen with SetReceiver, then calls one of the two SetResult overloads. Each overload
 * looks up the owned item by base_id, starts an asynchronous card-art load, fills the labels at
 * once and builds a gains message in strPrivilegeMessage. Widget references are resolved in
 * awakeControll, so SetResult depends on it having run. Pressing OK shows a dialog with the gains
 * message; its button calls OnNextPage, which uses the view mode stored by SetResult to tell the
 * parent which list to return to.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonsterEvolutionResult : UIControllBase
{
	/// <summary>
	/// Records which SetResult overload last filled the panel. OnNextPage reads it to choose the
	/// list to return to; None, the value before any SetResult call, takes the same path as Unit.
	/// </summary>
	public enum ViewMode
	{
		None,
		Unit,
		Equip,
	}

	/// <summary>
	/// The widget fields below are filled by child-name lookup in awakeControll and stay unset
	/// until it has run.
	/// </summary>
	Transform		base_ghou;
	Transform		base_ccg;
	UISprite		card;
	UISprite		icon_attribute;
	UISprite		rebith_1000;
	UISprite		rebith_0100;
	UISprite		rebith_0010;
	UISprite		rebith_0001;
	UILabel			No_num;
	UISprite		R_card_fream;
	UISprite		SSR_card_fream;
	Transform		N_R_SR_SSR_offset;
	Transform		UR_offset;
	UILabel			title_Label;
	UILabel			lv_number;
	UILabel			lv_number_max;
	UILabel			lv_number_up;
	UILabel			lv_number_max_after;
	UILabel			stamina_number;
	UILabel			stamina_number_up1;
	UILabel			stamina_number_up2;
	UILabel			power_number;
	UILabel			power_number_up1;
	UILabel			power_number_up2;
	UILabel			speed_number;
	UILabel			speed_number_up1;
	UILabel			speed_number_up2;
	UILabel			empirical_value_number;
	UILabel			next_level_number;
	UISlider		gauge_exp;
	Transform		limits_success;
	UISprite		btn_tokko;
	UIButton		ok_btn;

	protected MonsterEvolutionResult.ViewMode _viewmode = MonsterEvolutionResult.ViewMode.None;

	MonsterEvolution	evolutionRoot;
	Animator			animator;
	/// <summary>
	/// Built by CratePrivilegeMessage during SetResult and shown as the dialog body by OnOk, so
	/// OnOk always shows the message from the latest SetResult call.
	/// </summary>
	string				strPrivilegeMessage;

	/// <summary>
	/// Fallback colors for the changed-value labels. awakeControll overwrites each pair with the
	/// label's own color and outline color, so SetResult can restore the designed look after an
	/// earlier result painted the label black.
	/// </summary>
	Color stamina_number_up1_def_color = Color.green;
	Color stamina_number_up1_def_effect = Color.black;

	Color power_number_up1_def_color = Color.green;
	Color power_number_up1_def_effect = Color.black;

	Color speed_number_up1_def_color = Color.green;
	Color speed_number_up1_def_effect = Color.black;


	/// <summary>
	/// Fetches the common definitions on every read rather than caching them; the SetResult bodies
	/// call MstDefinesGetter.GetCommon directly instead of going through this property.
	/// </summary>
	protected MstDefines mstDefines
	{
		get
		{
			return MstDefinesGetter.GetCommon ();
		}
	}

	/// <summary>
	/// Shows or hides the whole panel through NGUITools.SetActive on this component's game object.
	/// </summary>
	public void SetView (bool flag) 
	{
		NGUITools.SetActive( this.gameObject, flag);
	}

	/// <summary>
	/// Stores the parent screen. OnNextPage sends its navigation message here, and no navigation
	/// happens while this is null.
	/// </summary>
	public void SetReceiver( MonsterEvolution root)
	{
		evolutionRoot = root;
	}

	/// <summary>
	/// Fills the panel for a combined unit. result.base_id must match the userInventoryId of an
	/// owned unit that has inventory data, because the found entry is used right away with no
	/// further check. Old values come from result (old_level, old_limitbreakCount); new values come
	/// from the unit's current inventory data.
	/// </summary>
	public void SetResult( CombineInventoryItemResult result )
	{
		_viewmode = MonsterEvolutionResult.ViewMode.Unit;

		// Only entries with inventory data are kept, so the Find predicate can read c.trn without
		// a null check.
		var listMyUnits = MonsterManager.JoinOfHaving(null, null, true).Where( c => c.trn != null).ToList();
		MonsterJoin mj = listMyUnits.Find( c => c.trn.userInventoryId == result.base_id );

		// アイコンバナーを切り替え
		NGUITools.SetActive (base_ghou.gameObject, mj.mst.chara_race == (int)PartyGroup.GroupRace.Player);
		// The two banners are mutually exclusive: base_ghou is shown for the Player race and
		// base_ccg for every other race.
		NGUITools.SetActive (base_ccg.gameObject, mj.mst.chara_race != (int)PartyGroup.GroupRace.Player);
		

		// カードを設定
		NGUITools.SetActive(card.gameObject, false);

		// Runs once the card's asset bundle has loaded, possibly after SetResult has returned. The
		// card stays hidden until then so that art from a previous result is not shown. Every
		// sprite set inside uses the atlas returned for this card.
		System.Action callback = () =>
		{
			NGUITools.SetActive(card.gameObject, true);

			// 他のカードテクスチャ読み込み終了後にテクスチャを差し替える
			string _name;
			// GetAtlas returns the atlas and, through _name, the sprite name for this card index.
			UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas (int.Parse(mj.mst.index), out _name);
			card.atlas = atlas;
			card.spriteName = _name;

			// オフセット切り替え
			if (MstDefinesGetter.GetCommon().rare[mj.mst.chara_rare] == "UR" ) {
				if (UR_offset) {
					No_num.transform.localPosition = UR_offset.transform.localPosition;
				}
			} else {
				if (N_R_SR_SSR_offset) {
					No_num.transform.localPosition = N_R_SR_SSR_offset.transform.localPosition;
				}
			}

			// No
			No_num.text = string.Format ("No.{0:0000}", mj.mst.chara_book_id );

			// アイコン属性
			icon_attribute.atlas = atlas;
			icon_attribute.spriteName = UtilityGame.GetElementSprite(mj.mst.chara_element);
			// An empty sprite name from GetElementSprite hides the attribute icon instead of
			// showing a blank sprite.
			if(icon_attribute.spriteName == string.Empty)
			{
				icon_attribute.gameObject.SetActive(false);
			}
			else
			{
				icon_attribute.gameObject.SetActive(true);
			}

			// 奥義
			if(mj.mst.isSpecialSkill)
			{
				// btn_tokko is shown only when the master data's isSpecialSkill flag is set.
				btn_tokko.gameObject.SetActive(true);
			}
			else
			{
				btn_tokko.gameObject.SetActive(false);
			}

			// レアリティ
			if( MstDefinesGetter.GetCommon().rare[mj.mst.chara_rare] == "R")
			{
				// R shows only the R frame and SSR shows only the SSR frame. Any other rarity, UR
				// included, shows neither frame.
				R_card_fream.gameObject.SetActive(true);
				SSR_card_fream.gameObject.SetActive(false);
			}
			else if( MstDefinesGetter.GetCommon().rare[mj.mst.chara_rare] == "SSR" )
			{
				R_card_fream.gameObject.SetActive(false);
				SSR_card_fream.gameObject.SetActive(true);
			}
			else
			{
				R_card_fream.gameObject.SetActive(false);
				SSR_card_fream.gameObject.SetActive(false);
			}

			// アイコン覚醒
			for (int i = 0; i < 4; i++) {
				UISprite widget = null;
				switch (i) {
				case 0: widget = rebith_1000; break; 
				case 1: widget = rebith_0100; break; 
				case 2: widget = rebith_0010; break; 
				case 3: widget = rebith_0001; break; 
				}
				if (widget != null) {
					string spriteName = string.Empty;
					UtilityGame.GetLimitBreakIconSprite(i, mj.trn.limitbreakCount, mj.trn.maxLimitbreakCount, out spriteName);
					if (!string.IsNullOrEmpty (spriteName)) {
						NGUITools.SetActive(widget.gameObject, true);
						widget.atlas = atlas;
						widget.spriteName = spriteName;
					} else {
						NGUITools.SetActive(widget.gameObject, false);
					}
				}
			}
		};
		
		// The load starts before the labels below are filled, but only the callback sets the card
		// art, so the label text can appear before the card does.
		SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle (int.Parse(mj.mst.index), callback);
		
		// 名前
		LoadJsons_LimitBreak loadJsonLimitBreak = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
		// Limit-break data for the old and current counts. Their differences drive the gains
		// message, and their max_level values fill the before and after maximum-level labels.
		LimitBreak old_lb = loadJsonLimitBreak.GetLevelData( mj.mst.index, result.old_limitbreakCount );
		LimitBreak now_lb = loadJsonLimitBreak.GetLevelData( mj.mst.index, mj.trn.limitbreakCount );
		CratePrivilegeMessage( mj, null, old_lb, now_lb );

		title_Label.text = mj.mst.name;
		lv_number.text = result.old_level.ToString ();
		lv_number_max.text = old_lb.max_level.ToString ();
		lv_number_up.text = mj.trn.level.ToString ();
		lv_number_max_after.text = now_lb.max_level.ToString ();

		// Each stat is computed twice from the same master data: once at the current level and
		// limit-break count, and once at result.old_level and result.old_limitbreakCount. Both
		// calls use the current awakening count, so the shown difference comes only from level and
		// limit break.
		int atk = UtilityGame.CalcAtk( int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_atk, mj.mst.chara_max_atk, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount, true );
		int old_atk = UtilityGame.CalcAtk( int.Parse(mj.mst.index), result.old_level, mj.mst.chara_mini_atk, mj.mst.chara_max_atk, mj.mst.chara_rare, mj.mst.chara_grow_type_id, result.old_limitbreakCount, mj.trn.awkCount, true );
		int hp = UtilityGame.CalcHp( int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_hp, mj.mst.chara_max_hp, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount, true );
		int old_hp = UtilityGame.CalcHp( int.Parse(mj.mst.index), result.old_level, mj.mst.chara_mini_hp, mj.mst.chara_max_hp, mj.mst.chara_rare, mj.mst.chara_grow_type_id, result.old_limitbreakCount, mj.trn.awkCount, true );
		int speed = UtilityGame.CalcSpeed( int.Parse(mj.mst.index), mj.trn.level, mj.mst.chara_mini_speed, mj.mst.chara_max_speed, mj.mst.chara_rare, mj.mst.chara_grow_type_id, mj.trn.limitbreakCount, mj.trn.awkCount, true );
		int old_speed = UtilityGame.CalcSpeed( int.Parse(mj.mst.index), result.old_level, mj.mst.chara_mini_speed, mj.mst.chara_max_speed, mj.mst.chara_rare, mj.mst.chara_grow_type_id, result.old_limitbreakCount, mj.trn.awkCount, true );

		stamina_number.text = old_hp.ToString();
		stamina_number_up1.text = hp.ToString();
		// An unchanged value is drawn black with a white outline; a changed value gets the colors
		// captured in awakeControll.
		if( old_hp == hp )
		{
			stamina_number_up1.color = Color.black;
			stamina_number_up1.effectColor = Color.white;
		}
		else
		{
			stamina_number_up1.color = stamina_number_up1_def_color;
			stamina_number_up1.effectColor = stamina_number_up1_def_effect;
		}

		// The difference label is optional; when it is absent, only the two values are updated.
		if (stamina_number_up2 != null) {
			// For example, old 120 and new 150 give "(+30)", and equal values give "(+0)". A drop
			// from 150 to 120 gives "(-30)" because the negative number carries its own sign.
			// Power and speed below follow the same pattern.
			int stamina_diff = hp - old_hp;
			if( 0 <= stamina_diff )
			{
				stamina_number_up2.text = string.Format( "(+{0})", stamina_diff );
			}
			else
			{
				stamina_number_up2.text = string.Format( "({0})", stamina_diff );
			}
		}

		power_number.text = old_atk.ToString();
		power_number_up1.text = atk.ToString();
		if( old_atk == atk )
		{
			power_number_up1.color = Color.black;
			power_number_up1.effectColor = Color.white;
		}
		else
		{
			power_number_up1.color = power_number_up1_def_color;
			power_number_up1.effectColor = power_number_up1_def_effect;
		}
		if (power_number_up2 != null) {
			int power_diff = atk - old_atk;
			if( 0 <= power_diff )
			{
				power_number_up2.text = string.Format( "(+{0})", power_diff );
			}
			else
			{
				power_number_up2.text = string.Format( "({0})", power_diff );
			}
		}

		speed_number.text = old_speed.ToString();
		speed_number_up1.text = speed.ToString();
		if( old_speed == speed )
		{
			speed_number_up1.color = Color.black;
			speed_number_up1.effectColor = Color.white;
		}
		else
		{
			speed_number_up1.color = speed_number_up1_def_color;
			speed_number_up1.effectColor = speed_number_up1_def_effect;
		}
		if (speed_number_up2 != null) {
			int speed_diff = speed - old_speed;
			if( 0 <= speed_diff )
			{
				speed_number_up2.text = string.Format( "(+{0})", speed_diff );
			}
			else
			{
				speed_number_up2.text = string.Format( "({0})", speed_diff );
			}
		}

		// 経験値
		empirical_value_number.text = mj.trn.exp.ToString ();
		// The gauge shows the ratio of exp to exp_next, and the label shows the remainder. For
		// example, exp 30 and exp_next 120 give a gauge of 0.25 and a label of 90. The division is
		// done in float, so an exp_next of 0 yields infinity or NaN instead of throwing.
		int exp_next = UtilityGame.CalcNextLvExp (mj.mst.chara_rare, mj.trn.level, mj.mst.chara_race);
		int exp = UtilityGame.CalcExpFromTotalExp (mj.mst.chara_rare, mj.trn.exp, mj.mst.chara_race);
		gauge_exp.value = ((float)exp / (float)exp_next);
		next_level_number.text = (exp_next-exp).ToString ();
	}

	/// <summary>
	/// Fills the panel for combined equipment, following the same steps as the unit overload.
	/// result.base_id must match the userEquipId of owned equipment that has inventory data. Stats
	/// use the add_* master values, the card number comes from library_id and the attribute icon
	/// comes from the attack type.
	/// </summary>
	public void SetResult( CombineEquipItemResult result )
	{
		_viewmode = MonsterEvolutionResult.ViewMode.Equip;

		var listMyEquips = MonsterManager.JoinOfHavingEquip(null, null, true).Where( c => c.trn != null).ToList();
		EquipJoin ej = listMyEquips.Find( c => c.trn.userEquipId == result.base_id );

		// アイコンバナーを切り替え
		NGUITools.SetActive (base_ghou.gameObject, false);
		NGUITools.SetActive (base_ccg.gameObject, true);
		
		// カードを設定
		NGUITools.SetActive(card.gameObject, false);
		
		System.Action callback = () =>
		{
			NGUITools.SetActive(card.gameObject, true);

			// 他のカードテクスチャ読み込み終了後にテクスチャを差し替える
			string _name;
			UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas (int.Parse(ej.mst.index), out _name);
			card.atlas = atlas;
			card.spriteName = _name;
			
			// オフセット切り替え
			if (MstDefinesGetter.GetCommon().rare[ej.mst.rare] == "UR" ) {
				if (UR_offset) {
					No_num.transform.localPosition = UR_offset.transform.localPosition;
				}
			} else {
				if (N_R_SR_SSR_offset) {
					No_num.transform.localPosition = N_R_SR_SSR_offset.transform.localPosition;
				}
			}
			
			// No
			No_num.text = string.Format ("No.{0:0000}", ej.mst.library_id );
			
			// アイコン属性
			icon_attribute.atlas = atlas;
			icon_attribute.spriteName = UtilityGame.GetAttacktypeSprite(ej.mst.atktype);
			if(icon_attribute.spriteName == string.Empty)
			{
				icon_attribute.gameObject.SetActive(false);
			}
			else
			{
				icon_attribute.gameObject.SetActive(true);
			}
			
			// 奥義
			if(ej.mst.isSpecialSkill)
			{
				btn_tokko.gameObject.SetActive(true);
			}
			else
			{
				btn_tokko.gameObject.SetActive(false);
			}
			
			// レアリティ
			if( MstDefinesGetter.GetCommon().rare[ej.mst.rare] == "R" )
			{
				R_card_fream.gameObject.SetActive(true);
				SSR_card_fream.gameObject.SetActive(false);
			}
			else if( MstDefinesGetter.GetCommon().rare[ej.mst.rare] == "SSR" )
			{
				R_card_fream.gameObject.SetActive(false);
				SSR_card_fream.gameObject.SetActive(true);
			}
			else
			{
				R_card_fream.gameObject.SetActive(false);
				SSR_card_fream.gameObject.SetActive(false);
			}
			
			// アイコン覚醒
			for (int i = 0; i < 4; i++) {
				UISprite widget = null;
				switch (i) {
				case 0: widget = rebith_1000; break; 
				case 1: widget = rebith_0100; break; 
				case 2: widget = rebith_0010; break; 
				case 3: widget = rebith_0001; break; 
				}
				if (widget != null) {
					string spriteName = string.Empty;
					UtilityGame.GetLimitBreakIconSprite(i, ej.trn.limitbreakCount, ej.trn.maxLimitbreakCount, out spriteName);
					if (!string.IsNullOrEmpty (spriteName)) {
						NGUITools.SetActive(widget.gameObject, true);
						// card.atlas was set to the freshly returned atlas at the top of this
						// callback, so this gives the same atlas the unit overload uses.
						widget.atlas = card.atlas;
						widget.spriteName = spriteName;
					} else {
						NGUITools.SetActive(widget.gameObject, false);
					}
				}
			}
		};
		
		SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle (int.Parse(ej.mst.index), callback);
		
		// 名前
		LoadJsons_LimitBreak loadJsonLimitBreak = ILoadJsonUserDefault<LimitBreak>.GetInstance() as LoadJsons_LimitBreak;
		LimitBreak old_lb = loadJsonLimitBreak.GetLevelData( ej.mst.index, result.old_limitbreakCount );
		LimitBreak now_lb = loadJsonLimitBreak.GetLevelData( ej.mst.index, ej.trn.limitbreakCount );
		
		// Passing the equipment with a null unit makes CratePrivilegeMessage always add the
		// active-skill line for equipment.
		CratePrivilegeMessage( null, ej, old_lb, now_lb );

		title_Label.text = ej.mst.name;
		lv_number.text = result.old_level.ToString ();
		lv_number_max.text = old_lb.max_level.ToString ();
		lv_number_up.text = ej.trn.level.ToString ();
		lv_number_max_after.text = now_lb.max_level.ToString ();
		
		int atk = UtilityGame.CalcAtk( int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_atk, ej.mst.add_max_atk, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount, true );
		int old_atk = UtilityGame.CalcAtk( int.Parse(ej.mst.index), result.old_level, ej.mst.add_mini_atk, ej.mst.add_max_atk, ej.mst.rare, ej.mst.grow_type_id, result.old_limitbreakCount, ej.trn.awkCount, true );
		int hp = UtilityGame.CalcHp( int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_hp, ej.mst.add_max_hp, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount, true );
		int old_hp = UtilityGame.CalcHp( int.Parse(ej.mst.index), result.old_level, ej.mst.add_mini_hp, ej.mst.add_max_hp, ej.mst.rare, ej.mst.grow_type_id, result.old_limitbreakCount, ej.trn.awkCount, true );
		int speed = UtilityGame.CalcSpeed( int.Parse(ej.mst.index), ej.trn.level, ej.mst.add_mini_speed, ej.mst.add_max_speed, ej.mst.rare, ej.mst.grow_type_id, ej.trn.limitbreakCount, ej.trn.awkCount, true );
		int old_speed = UtilityGame.CalcSpeed( int.Parse(ej.mst.index), result.old_level, ej.mst.add_mini_speed, ej.mst.add_max_speed, ej.mst.rare, ej.mst.grow_type_id, result.old_limitbreakCount, ej.trn.awkCount, true );
		
		stamina_number.text = old_hp.ToString();
		stamina_number_up1.text = hp.ToString();
		if( old_hp == hp )
		{
			stamina_number_up1.color = Color.black;
			stamina_number_up1.effectColor = Color.white;
		}
		else
		{
			stamina_number_up1.color = stamina_number_up1_def_color;
			stamina_number_up1.effectColor = stamina_number_up1_def_effect;
		}

		if (stamina_number_up2 != null) {
			int stamina_diff = hp - old_hp;
			if( 0 <= stamina_diff )
			{
				stamina_number_up2.text = string.Format( "(+{0})", stamina_diff );
			}
			else
			{
				stamina_number_up2.text = string.Format( "({0})", stamina_diff );
			}
		}


		power_number.text = old_atk.ToString();
		power_number_up1.text = atk.ToString();
		if( old_atk == atk )
		{
			power_number_up1.color = Color.black;
			power_number_up1.effectColor = Color.white;
		}
		else
		{
			power_number_up1.color = power_number_up1_def_color;
			power_number_up1.effectColor = power_number_up1_def_effect;
		}
		if (power_number_up2 != null) {
			int power_diff = atk - old_atk;
			if( 0 <= power_diff )
			{
				power_number_up2.text = string.Format( "(+{0})", power_diff );
			}
			else
			{
				power_number_up2.text = string.Format( "({0})", power_diff );
			}
		}
		

		speed_number.text = old_speed.ToString();
		speed_number_up1.text = speed.ToString();
		if( old_speed == speed )
		{
			speed_number_up1.color = Color.black;
			speed_number_up1.effectColor = Color.white;
		}
		else
		{
			speed_number_up1.color = speed_number_up1_def_color;
			speed_number_up1.effectColor = speed_number_up1_def_effect;
		}
		if (speed_number_up2 != null) {
			int speed_diff = speed - old_speed;
			if( 0 <= speed_diff )
			{
				speed_number_up2.text = string.Format( "(+{0})", speed_diff );
			}
			else
			{
				speed_number_up2.text = string.Format( "({0})", speed_diff );
			}
		}
		

		// 経験値
		empirical_value_number.text = ej.trn.exp.ToString ();
		// Equipment experience uses its own rare and chara_race fields with the same gauge
		// arithmetic as units.
		int exp_next = UtilityGame.CalcNextLvExp (ej.mst.rare, ej.trn.level, ej.mst.chara_race);
		int exp = UtilityGame.CalcExpFromTotalExp (ej.mst.rare, ej.trn.exp, ej.mst.chara_race);
		gauge_exp.value = ((float)exp / (float)exp_next);
		next_level_number.text = (exp_next-exp).ToString ();
	}

	/// <summary>
	/// Rebuilds strPrivilegeMessage from scratch by comparing the old and current limit-break data
	/// field by field, in a fixed order, appending one localized line per gain. Numeric gains pass
	/// the increase as a message argument: hp rising from 50 to 80 passes 30. Slot and passive
	/// gains add a line without a number. Each caller passes exactly one of mj and ej. Every line
	/// ends with a newline, so a non-empty message ends with one.
	/// </summary>
	void CratePrivilegeMessage( MonsterJoin mj, EquipJoin ej, LimitBreak old_lb, LimitBreak now_lb )
	{
		strPrivilegeMessage = string.Empty;

		if( old_lb.hp < now_lb.hp )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.hp", (now_lb.hp - old_lb.hp) );
			strPrivilegeMessage += "\n";
		}
		if( old_lb.attack < now_lb.attack )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.attack", (now_lb.attack - old_lb.attack) );
			strPrivilegeMessage += "\n";
		}
		if( old_lb.speed < now_lb.speed )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.speed", (now_lb.speed - old_lb.speed));
			strPrivilegeMessage += "\n";
		}
		if( old_lb.push_power < now_lb.push_power )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.push_power", (now_lb.push_power - old_lb.push_power));
			strPrivilegeMessage += "\n";
		}
		if( old_lb.cost < now_lb.cost )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.cost", (now_lb.cost - old_lb.cost));
			strPrivilegeMessage += "\n";
		}
		if( old_lb.main_slot < now_lb.main_slot )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.main_slot");
			strPrivilegeMessage += "\n";
		}
		if( old_lb.sub_slot < now_lb.sub_slot )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.sub_slot");
			strPrivilegeMessage += "\n";
		}
		if( old_lb.passive_s < now_lb.passive_s )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.passive_s");
			strPrivilegeMessage += "\n";
		}
		// Unlike the other checks, this one tests for inequality, so any change of passive skill
		// id, up or down, adds a line.
		if( old_lb.passive_s_id != now_lb.passive_s_id )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.passive_s_id");
			strPrivilegeMessage += "\n";
		}
		// This line does not depend on the limit-break data. It is added for any equipment and for
		// any unit whose race is not Monster.Race.Boss, and it is not added when both arguments
		// are null. Here the race is tested against Monster.Race, whereas the banner choice in
		// SetResult tests it against PartyGroup.GroupRace.
		if ((ej != null) || (mj != null && mj.mst.chara_race != (int)Monster.Race.Boss)) {
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.active_s");
			strPrivilegeMessage += "\n";
		}
		if( old_lb.heal < now_lb.heal )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.heal");
			strPrivilegeMessage += "\n";
		}
		if( old_lb.range < now_lb.range )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.range", (now_lb.range- old_lb.range));
			strPrivilegeMessage += "\n";
		}
		if( old_lb.assist_range < now_lb.assist_range )
		{
			strPrivilegeMessage += Messages.get (LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege.assist_range", (now_lb.assist_range- old_lb.assist_range));
			strPrivilegeMessage += "\n";
		}
	}

	
	/// <summary>
	/// Bound to the OK button's click in awakeControll by method name, so renaming it breaks the
	/// binding. The localized Privilege string is split on commas: part 0 becomes the dialog title
	/// and part 2 the button text, so the string must contain at least three comma-separated parts.
	/// </summary>
	void OnOk()
	{
		string localize = Messages.get(LocationEntityBase<Lobby_Monster>.getInstance().transform, "MonsterEvolution.Privilege");
		string[] buf = localize.Split(new char[] { ',' });

		if (buf != null ) {

			// チュートリアル中はコールバック設定
			if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial) {
				SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = 3;
			}

			
			Dictionary<DialogController.selector, DialogController.Customize> btn = new Dictionary<DialogController.selector, DialogController.Customize>() {
				{DialogController.selector.submit, new DialogController.Customize {text =buf[2], action = () => {
					OnNextPage();
					DialogController.setActive(false, false);
				}} }
			};

			// The dialog body is the gains message built by the latest SetResult call.
			DialogController.setActive(new string[] { buf[0], strPrivilegeMessage }, btn);
		} else {
			DialogController.setActive(false, false);
		}
	}

	/// <summary>
	/// Called from the dialog's submit button. Unit and None send GoToCardList to the parent, and
	/// Equip sends GoToEquipList. Unity's SendMessage calls a method of that name on the parent's
	/// game object. Subclasses may override this to route elsewhere.
	/// </summary>
	protected virtual void OnNextPage()
	{
		switch( _viewmode )
		{
		default:
		case MonsterEvolutionResult.ViewMode.Unit:

			// 親がモンスター進化だったら一覧へ戻る
			if (evolutionRoot != null) {
				evolutionRoot.SendMessage("GoToCardList" );
			}

			// チュートリアル中はコールバック設定
			if (SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial) {
				// Only the unit path advances the tutorial step to 4; the equipment path leaves
				// the step unchanged.
				SystemBase<LobbyTutorialSystem>.Instance.mLocalTutorialStep = 4;
			}
			break;
		case MonsterEvolutionResult.ViewMode.Equip:

			// 親がモンスター進化だったら一覧へ戻る
			if (evolutionRoot != null) {
				evolutionRoot.SendMessage("GoToEquipList" );
			}
			break;
		}
	}

	#region override
	
	/// <summary>
	/// Resolves every widget by child name and must run before either SetResult overload. It also
	/// captures the designed colors of the three changed-value labels before any result recolors
	/// them, and wires the OK button's click to OnOk.
	/// </summary>
	protected override void awakeControll ()
	{
		this.base_ghou = base.findTransform ("base_ghou");
		this.base_ccg = base.findTransform ("base_ccg");
		this.card = this.getWidget<UISprite>("card");
		this.icon_attribute = this.getWidget<UISprite>("icon_attribute");
		this.rebith_1000 = this.getWidget<UISprite>("rebith_1000");
		this.rebith_0100 = this.getWidget<UISprite>("rebith_0100");
		this.rebith_0010 = this.getWidget<UISprite>("rebith_0010");
		this.rebith_0001 = this.getWidget<UISprite>("rebith_0001");
		this.No_num = this.getWidget<UILabel> ("No_num");
		this.R_card_fream = this.getWidget<UISprite> ("R_card_fream");
		this.SSR_card_fream = this.getWidget<UISprite> ("SSR_card_fream");
		this.N_R_SR_SSR_offset = base.findTransform ("N_R_SR_SSR_offset");
		this.UR_offset = base.findTransform ("UR_offset");
		this.title_Label = this.getWidget<UILabel> ("title_Label");
		this.lv_number = this.getWidget<UILabel> ("lv_number");
		this.lv_number_max = this.getWidget<UILabel> ("lv_number_max");
		this.lv_number_up = this.getWidget<UILabel> ("lv_number_up");
		this.lv_number_max_after = this.getWidget<UILabel> ("lv_number_max_after");
		this.stamina_number = this.getWidget<UILabel> ("stamina_number");
		this.stamina_number_up1 = this.getWidget<UILabel> ("stamina_number_up1");
		if (this.stamina_number_up1 != null) {
			this.stamina_number_up1_def_color = this.stamina_number_up1.color;
			this.stamina_number_up1_def_effect = this.stamina_number_up1.effectColor;
		}
		this.stamina_number_up2 = this.getWidget<UILabel> ("stamina_number_up2");

		this.power_number = this.getWidget<UILabel> ("power_number");
		this.power_number_up1 = this.getWidget<UILabel> ("power_number_up1");
		if( this.power_number_up1 != null )
		{
			this.power_number_up1_def_color = this.power_number_up1.color;
			this.power_number_up1_def_effect = this.power_number_up1.effectColor;
		}
		this.power_number_up2 = this.getWidget<UILabel> ("power_number_up2");

		this.speed_number = this.getWidget<UILabel> ("speed_number");
		this.speed_number_up1 = this.getWidget<UILabel> ("speed_number_up1");
		if( this.speed_number_up1 != null )
		{
			this.speed_number_up1_def_color = this.speed_number_up1.color;
			this.speed_number_up1_def_effect = this.speed_number_up1.effectColor;
		}
		this.speed_number_up2 = this.getWidget<UILabel> ("speed_number_up2");

		this.empirical_value_number = this.getWidget<UILabel> ("empirical_value_number");
		this.next_level_number = this.getWidget<UILabel> ("next_level_number");
		this.gauge_exp = this.getWidgetContainer<UISlider> ("gauge_exp");
		this.limits_success = findTransform ("limits_success");
		this.btn_tokko = this.getWidget<UISprite> ("btn_tokko");

		this.ok_btn = this.getWidgetContainer<UIButton> ("ok_btn");
		if( this.ok_btn != null )
			AddEventTrigger(ok_btn.gameObject, this, "OnOk", "onClick");

		animator = GetComponent<Animator> ();

	}

	/// <summary>
	/// The remaining lifecycle hooks do nothing for this panel.
	/// </summary>
	protected override void startControll (){}

	protected override void updateControll (){}
	protected override void destroyControll (){}
	
	#endregion
}
