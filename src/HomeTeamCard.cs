/*
 * Caches the widgets of one team-page card in awakeControll and fills them in two steps.
 * SetUnitData writes the parts that need no atlas: level, book number and its position, rarity
 * frames, the special-skill icon and the awakening count. It also blanks the card image, element
 * icon and limit-break icons, so a previous unit's pictures don't linger. SetUnitPicture then sets
 * those pictures from the loaded atlas. SetUnitData has to run before SetUnitPicture, since the
 * reverse order would blank the pictures again.
 */
using UnityEngine;

/// <summary>
/// Home /ロビーのチームページ カードロード
/// </summary>
public class HomeTeamCard : UIControllBase 
{
	//-----------------
	// field
	//デフォルト
	UISprite card_sprite;
	UILabel Lv_num;
	UILabel No_num;
	Transform N_R_SR_SSR_offset;
	Transform UR_offset;
	UISprite icon_attribute;
	Transform icon_attribute_04;
	UISprite R_card_fream;
	UISprite SSR_card_fream;
	/// <summary>
	/// Limit-break icons, indexed 0 to 3 in the order rebith_1000, rebith_0100, rebith_0010,
	/// rebith_0001, matching the index passed to GetLimitBreakIconSprite.
	/// </summary>
	UISprite[] rebith = new UISprite[4];
	UILabel arousal_num;




	//------------------
	// method
	public void SetView(bool flag)
	{
		// Toggles the whole card through NGUITools.SetActive.
		NGUITools.SetActive(this.gameObject, flag);
	}

	public void SetUnitData(MonsterJoin mj)
	{
		Lv_num.text = string.Format("{0}", mj.trn.level);

		//No.
		if (MstDefinesGetter.GetCommon().rare[mj.mst.chara_rare] == "UR") {
			// UR cards anchor the number label at UR_offset; all other rarities use
			// N_R_SR_SSR_offset.
			No_num.transform.localPosition = UR_offset.localPosition;
		} else {
			No_num.transform.localPosition = N_R_SR_SSR_offset.localPosition;
		}
		// Example: book id 7 gives No.0007.
		No_num.text = string.Format("No.{0:0000}", mj.mst.chara_book_id);

		// スキルアイコン
		if (mj.mst.isSpecialSkill) {
			NGUITools.SetActive(this.icon_attribute_04.gameObject, true); 
		} else {
			NGUITools.SetActive(this.icon_attribute_04.gameObject, false); 
		}


		// レアリティ
		bool r = (MstDefinesGetter.GetCommon().rare[mj.mst.chara_rare] == "R");
		// R and SSR each have a frame and other rarities show neither; a rarity has a single name,
		// so the two frames are never on together.
		bool ssr = (MstDefinesGetter.GetCommon().rare[mj.mst.chara_rare] == "SSR");
		NGUITools.SetActive(this.R_card_fream.gameObject, r); 
		NGUITools.SetActive(this.SSR_card_fream.gameObject, ssr); 

		// 覚醒
		arousal_num.text = string.Format("{0}", mj.trn.awkCount);

		// These stay blank until SetUnitPicture supplies the atlas and sprite names.
		card_sprite.spriteName = string.Empty;
		icon_attribute.spriteName = string.Empty;
		System.Array.ForEach(this.rebith, c => { c.spriteName = string.Empty; });
	}

	public void SetUnitPicture(MonsterJoin mj, UIAtlas cardAtlas, string cardSprite)
	{
		this.card_sprite.atlas = cardAtlas;
		this.card_sprite.spriteName = cardSprite;

		this.icon_attribute.atlas = cardAtlas;
		this.icon_attribute.spriteName = UtilityGame.GetElementSprite(mj.mst.chara_element);
		if (this.icon_attribute.spriteName == string.Empty)
		{
			NGUITools.SetActive(this.icon_attribute.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.icon_attribute.gameObject, true);
		}

		if (mj.mst.isSpecialSkill) {
			NGUITools.SetActive(this.icon_attribute_04.gameObject, true);
		} else {
			NGUITools.SetActive(this.icon_attribute_04.gameObject, false);
		}

		// An empty sprite name for an index hides that icon; otherwise the icon is shown with the
		// card atlas.
		for (int index = 0; index < 4; ++index)
		{
			string rebithSprite = string.Empty;
			UtilityGame.GetLimitBreakIconSprite(index, mj.trn.limitbreakCount, mj.trn.maxLimitbreakCount, out rebithSprite);
			if (rebithSprite == string.Empty)
			{
				NGUITools.SetActive(this.rebith[index].gameObject, false);
			}
			else
			{
				NGUITools.SetActive(this.rebith[index].gameObject, true);
				this.rebith[index].atlas = cardAtlas;
				this.rebith[index].spriteName = rebithSprite;
			}
		}							
	}

	protected override void awakeControll()
	{
		N_R_SR_SSR_offset = findTransform("N_R_SR_SSR_offset");
		UR_offset = findTransform("UR_offset");
		Lv_num = getWidget<UILabel>("Lv_num");
		No_num = getWidget<UILabel>("No_num");
		icon_attribute_04 = findTransform("icon_attribute_04");
		R_card_fream = getWidget<UISprite>("R_card_fream");
		SSR_card_fream = getWidget<UISprite>("SSR_card_fream");
		arousal_num = getWidget<UILabel>("arousal_num");
		// The card picture is the UISprite on this object itself; every other widget is looked up
		// by name.
		card_sprite = this.gameObject.GetComponent<UISprite>();
		icon_attribute = getWidget<UISprite>("icon_attribute");
		rebith[0] = getWidget<UISprite>("rebith_1000");
		rebith[1] = getWidget<UISprite>("rebith_0100");
		rebith[2] = getWidget<UISprite>("rebith_0010");
		rebith[3] = getWidget<UISprite>("rebith_0001");

	}


}
