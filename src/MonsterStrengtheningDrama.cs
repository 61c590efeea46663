/*
 * Shows the strengthening result animation for one base card and its material cards. A caller sets
 * the receiver with SetReceiver. It then calls SetMonster or SetEquip, which fill the material
 * slots through SetMaterials, work out the awakening state through CheckAwake and SetIsAwake, and
 * clear the card widgets. The card's asset bundle then loads, and its callback draws the card art,
 * number, attribute icon, rarity frame and four small icons. SetResultSuccess, which reads the
 * awakening flag, picks the grade sprite and tint, and Play shows the view. updateControll polls
 * the Animator each frame. When the end state is reached it plays the sounds, sends the result
 * message chosen by the view mode to the receiver, and hides the view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 強化ドラマ演出の制御.
/// </summary>
public class MonsterStrengtheningDrama : UIControllBase
{
	/// <summary>
	/// ビューモードの定義.
	/// </summary>
	public enum ViewMode
	{
		None,
		Unit,
		Equip,
	}
	
	/// <summary>
	/// Invalid is the state until SetResultSuccess stores a grade. updateControll requests a voice
	/// only for the three named values.
	/// </summary>
	enum eSuccessType
	{
		Invalid = -1,
		Success,			// ベース
		GreatSuccess,		// ベース
		Arousal,			// サプリ
	}

	#region Widget

	// ドラマパーツ
	private UISprite card = null;
	private UISprite icon_attribute = null;
	private UISprite rebith_1000 = null;
	private UISprite rebith_0100 = null;
	private UISprite rebith_0010 = null;
	private UISprite rebith_0001 = null;
	private UILabel No_num = null;
	private UISprite card_fream = null;
	private UISprite coup = null;
	private UISprite effect_arousal = null;
	private UISprite effect_signs = null;
	private UISprite effect_ability = null;
	private UISprite effect_ability_signs = null;
	private UISprite effect_small = null;

	private UISprite card_flash = null;

	private UISprite R_card_fream = null;
	private UISprite SSR_card_fream = null;
	private Transform N_R_SR_SSR_offset = null;
	private Transform UR_offset = null;

    #endregion

	/// <summary>
	/// Taken from this GameObject in awakeControll. When it is null, skipping does nothing and the
	/// end of the animation is never detected.
	/// </summary>
	private Animator animator;
	/// <summary>
	/// Written by SetIsAwake during CheckAwake. SetResultSuccess reads it to choose between the
	/// plain success and the awakening result for grade 0.
	/// </summary>
	private bool			mIsArousal;

	/// <summary>
	/// Built once in awakeControll, in slot-name order. SetMaterials fills it by position, so a
	/// material's index in the id arrays is its slot index here.
	/// </summary>
	public List<UICardControll> materialCards = new List<UICardControll>();

	/// <summary>
	/// True when the materials push the awakening total past at least one threshold the base had
	/// not reached. SetIsAwake uses it to pick the ability effects instead of the plain awakening
	/// ones.
	/// </summary>
	private bool isAbilityGet;

	//////////////////////////////////////////////////////

	private eSuccessType mSuccess = eSuccessType.Invalid;

	//////////////////////////////////////////////////////

	protected MstDefines mstDefines
	{
		get
		{
			return MstDefinesGetter.GetCommon();
		}
	}

	/// <summary>
	/// 表示の切り替え
	/// </summary>
	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>
	/// Set at the start of SetMonster or SetEquip. updateControll uses it to choose the result
	/// message, and it sends none while it is still None.
	/// </summary>
	private ViewMode _viewmode;
	/// <summary>
	/// Receives the SendMessage call at the end of the animation, so SetReceiver must have run
	/// before then when a view mode is set.
	/// </summary>
	private MonsterStrengthening strengtheningRoot;
	public void SetReceiver(MonsterStrengthening root)
	{
		strengtheningRoot = root;
	}

	/// <summary>
	/// モンスター強化用データの反映
	/// </summary>
	public void SetMonster(int base_id, int[] material_ids , int[] material_inventry_Ids, int[] useNum = null)
	{
        
		// Set before the base lookup, so the result route is chosen even when base_id matches no
		// owned card.
		_viewmode = ViewMode.Unit;

		// Material slots are filled whether or not the base card is found below.
		SetMaterials(material_ids, material_inventry_Ids, useNum);

		// 対象用素材選定
		List<MonsterJoin> mjs = MonsterManager.JoinOfHaving().Where(c=>c.trn!=null).ToList();
		// Only cards with a trn record are searched, so the lambda can read trn safely. If base_id
		// matches none, the card widgets and the awakening flags keep what an earlier call left.
		MonsterJoin base_mj = mjs.Find(c => c.trn.userInventoryId == base_id);

		if (base_mj != null)
		{
			// material_ids, the same user inventory ids SetMaterials matches against
			// userInventoryId, is passed here as the awakening candidates.
			CheckAwake(base_mj, mjs, material_ids);
            // Widgets are cleared before the asset bundle loads, so the previous card is not shown
            // while the load is in progress.
            if (card != null)
            {
                card.spriteName = string.Empty;
            }
            if(No_num != null)
	        {
	            No_num.text = string.Empty;
	        }

	        if( icon_attribute != null )
	        {
	            icon_attribute.spriteName = string.Empty;
	        }

		    if (R_card_fream != null)
		    {
				NGUITools.SetActive(R_card_fream.gameObject, false); //N
		    }
			if (SSR_card_fream != null)
			{
				NGUITools.SetActive(SSR_card_fream.gameObject, false);
			}

			if( rebith_1000 != null )
	        {
	            NGUITools.SetActive(rebith_1000.gameObject, false);
	        }
	        if( rebith_0100 != null )
	        {
	            NGUITools.SetActive(rebith_0100.gameObject, false);
	        }
	        if( rebith_0010 != null )
	        {
	            NGUITools.SetActive(rebith_0010.gameObject, false);
	        }
	        if( rebith_0001 != null )
	        {
	            NGUITools.SetActive(rebith_0001.gameObject, false);
	        }
        
			// This runs only after the card's asset bundle has loaded, because the atlas comes
			// from that bundle.
			System.Action onFinish = () =>
			{
                string sprite;
				// The card index is a numeric string parsed with int.Parse. GetAtlas returns the
				// atlas and writes the card's sprite name through the out parameter.
				UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas( int.Parse(base_mj.mst.index), out sprite );

                //キャラの画像
                if (card != null)
                {
                	card.atlas = atlas;
                	card.spriteName = sprite;
                }

				// The rarity string comes from the common defines table indexed by chara_rare. UR
				// moves the number label to UR_offset, and every other rarity moves it to
				// N_R_SR_SSR_offset.
				if(MstDefinesGetter.GetCommon().rare[base_mj.mst.chara_rare]=="UR")
				{
					// UR cards place the number at a different anchor from the other rarities.
					if (UR_offset)
					{
						No_num.transform.localPosition = UR_offset.transform.localPosition;
					}
				}
				else
				{
					if (N_R_SR_SSR_offset)
					{
						No_num.transform.localPosition = N_R_SR_SSR_offset.transform.localPosition;
					}
				}

				// The book id is zero-padded to four digits, e.g. 7 becomes "No.0007".
				No_num.text = string.Format("No.{0:0000}", base_mj.mst.chara_book_id);

                
                
                //キャラの属性
                icon_attribute.atlas = atlas;
                // An element not listed here leaves the sprite name empty from the reset above, so
                // the icon shows nothing.
                switch (base_mj.mst.chara_element)
                {
                case (int)MstDefines.eElement.FIRE: icon_attribute.spriteName = "icon_attribute_01"; break; // fire_attribute
                case (int)MstDefines.eElement.WIND: icon_attribute.spriteName = "icon_attribute_03"; break; // wind_attribute
                case (int)MstDefines.eElement.WATER: icon_attribute.spriteName = "icon_attribute_02"; break; // water_attribute
                }



				// Only R and SSR have their own frame widgets. Any other rarity string hides both
				// frames.
				if(MstDefinesGetter.GetCommon().rare[base_mj.mst.chara_rare]=="R")
				{
					NGUITools.SetActive(R_card_fream.gameObject, true);
					NGUITools.SetActive(SSR_card_fream.gameObject, false);
				}
				else if(MstDefinesGetter.GetCommon().rare[base_mj.mst.chara_rare]=="SSR")
				{
					NGUITools.SetActive(R_card_fream.gameObject, false);
					NGUITools.SetActive(SSR_card_fream.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(R_card_fream.gameObject, false);
					NGUITools.SetActive(SSR_card_fream.gameObject, false);
				}

				// i runs left to right over the four icons, from rebith_1000 at 0 to rebith_0001
				// at 3.
				for (int i = 0; i < 4; i++)
				{
					UISprite rebith = null;
					switch (i)
					{
					case 0: rebith = rebith_1000; break;
					case 1: rebith = rebith_0100; break;
					case 2: rebith = rebith_0010; break;
					case 3: rebith = rebith_0001; break;
					}
	                
					if (rebith != null)
					{
						// With four slots and a full limit break, all four slots show the max
						// icon. Otherwise filled slots come first, then empty holes up to the
						// maximum, and the rest are hidden. Example: limit break 1 of 3 gives
						// filled, hole, hole, hidden.
						if (base_mj.trn.maxLimitbreakCount == 4 && base_mj.trn.limitbreakCount == base_mj.trn.maxLimitbreakCount)
						{
							NGUITools.SetActive(rebith.gameObject, true);
							rebith.atlas = atlas;
							rebith.spriteName = "rebirth_max";
						}
						else if (i < base_mj.trn.limitbreakCount)
						{
							NGUITools.SetActive(rebith.gameObject, true);
							rebith.atlas = atlas;
							rebith.spriteName = "rebirth";
						}
						else if (i < base_mj.trn.maxLimitbreakCount)
						{
							NGUITools.SetActive(rebith.gameObject, true);
							rebith.atlas = atlas;
							rebith.spriteName = "rebirth_hole";
						}
						else
						{
							NGUITools.SetActive(rebith.gameObject, false);
						}
					}
				}
				
			};

			// The callback runs once the bundle for this index is ready. Until then the widgets
			// stay in the cleared state set above.
			SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(base_mj.mst.index), onFinish);
		}
	}


	/// <summary>
	/// 装備品強化用データの反映
	/// </summary>
	public void SetEquip(int base_id, int[] material_ids , int[] material_inventry_Ids, int[] useNum = null)
	{
		// Set before the lookup, as in SetMonster, so equipment results are routed to
		// GoToEquipResult even if base_id is not found.
		_viewmode = ViewMode.Equip;

		SetMaterials(material_ids, material_inventry_Ids, useNum);
		
		// 対象用素材選定
		List<EquipJoin> ejs = MonsterManager.JoinOfHavingEquip().Where(c=>c.trn!=null).ToList();
		// Equipment is matched on userEquipId. A null result leaves every card widget unchanged.
		EquipJoin base_ej = ejs.Find(c => c.trn.userEquipId == base_id);

		if (base_ej != null)
		{
			// The equipment overload matches materials on userEquipId and compares card_id instead
			// of awake_key.
			CheckAwake(base_ej, ejs, material_ids);

            if (card != null)
            {
                card.spriteName = string.Empty;
            }
            if(No_num != null)
            {
                No_num.text = string.Empty;
            }

            if( icon_attribute != null )
            {
            	icon_attribute.spriteName = string.Empty;
            }

            if (R_card_fream != null)
            {
				NGUITools.SetActive(R_card_fream.gameObject, false); //N	
            }
            if (SSR_card_fream != null)
            {
            	NGUITools.SetActive(SSR_card_fream.gameObject, false);
            }

            if( rebith_1000 != null )
            {
            	NGUITools.SetActive(rebith_1000.gameObject, false);
            }
            if( rebith_0100 != null )
            {
                NGUITools.SetActive(rebith_0100.gameObject, false);
            }
            if( rebith_0010 != null )
            {
                NGUITools.SetActive(rebith_0010.gameObject, false);
            }
            if( rebith_0001 != null )
            {
                NGUITools.SetActive(rebith_0001.gameObject, false);
            }
			
			// マスクデータ
			if (base_ej.mst.chara_race == MstDefines.eRaceClassType.MK)
			{

				// This race type takes its rarity from mask_rare and its icon from the attribute
				// string. Its four icons show part-release states by level, not limit breaks.
				System.Action onFinish = () =>
				{
					string sprite;
					UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas( int.Parse(base_ej.mst.index), out sprite );
					
					//キャラの画像
	                NGUITools.SetActive(card.gameObject, true);
					// Unlike the other branches, card is used without a null check and its
					// GameObject is activated first.
					card.atlas = atlas;
					card.spriteName = sprite;
				
					if(MstDefinesGetter.GetCommon().rare[base_ej.mst.mask_rare]=="UR")
					{
						if (UR_offset)
						{
							No_num.transform.localPosition = UR_offset.transform.localPosition;
						}
					}
					else
					{
						if (N_R_SR_SSR_offset)
						{
							No_num.transform.localPosition = N_R_SR_SSR_offset.transform.localPosition;
						}
					}
					
					No_num.text = string.Format("No.{0:0000}", base_ej.mst.library_id);

                    
				
					//キャラの属性
					icon_attribute.atlas = atlas;
					// attribute is stored as a string and parsed to the element number that
					// GetElementSprite maps to a sprite name.
					icon_attribute.spriteName = UtilityGame.GetElementSprite(int.Parse(base_ej.mst.attribute));
					// If the attribute has no sprite, the icon is hidden instead of showing a
					// blank.
					if (icon_attribute.spriteName == string.Empty)
					{
						NGUITools.SetActive(icon_attribute.gameObject, false);
					}
					else
					{
						NGUITools.SetActive(icon_attribute.gameObject, true);
					}

					// The frames are switched with GameObject.SetActive directly here, by the same
					// R, SSR and other rule as the other branches.
					if(MstDefinesGetter.GetCommon().rare[base_ej.mst.mask_rare]=="R")
					{
						R_card_fream.gameObject.SetActive(true);
						SSR_card_fream.gameObject.SetActive(false);
					}
					else if(MstDefinesGetter.GetCommon().rare[base_ej.mst.mask_rare]=="SSR")
					{
						R_card_fream.gameObject.SetActive(false);
						SSR_card_fream.gameObject.SetActive(true);
					}
					else
					{
						R_card_fream.gameObject.SetActive(false);
						SSR_card_fream.gameObject.SetActive(false);
					}

					// リリース数押下に関しては、
					// マスクの段数自体は存在するが
					// まだ鳥かごが開いていない状態で表示量として必要なものは
					// 鳥かごを表示してほしいという要望があり、反映
					for (int i = 0; i < 4; i++)
					{
						string	spriteName = string.Empty;
						UISprite rebith = null;
						switch (i)
						{
						case 0: 
							rebith = rebith_1000;
							// Each slot passes the base's current level together with that slot's
							// own release level. The helper writes the icon name, or an empty one
							// for a hidden slot, into spriteName.
							UtilityGame.GetMaskPartsIconSprite(base_ej.trn.level, base_ej.mst.parts_release_level_1, 0, out spriteName);
							break;
						case 1: 
							rebith = rebith_0100;
							UtilityGame.GetMaskPartsIconSprite(base_ej.trn.level, base_ej.mst.parts_release_level_2, 0, out spriteName);
							break;
						case 2: 
							rebith = rebith_0010;
							UtilityGame.GetMaskPartsIconSprite(base_ej.trn.level, base_ej.mst.parts_release_level_3, 0, out spriteName);
							break;
						case 3: 
							rebith = rebith_0001;
							UtilityGame.GetMaskPartsIconSprite(base_ej.trn.level, base_ej.mst.parts_release_level_4, 0, out spriteName);
							break;
						}
		                
						// An empty sprite name hides that part slot. A non-empty name shows it
						// with the card atlas.
						if (string.IsNullOrEmpty(spriteName))
						{
							NGUITools.SetActive(rebith.gameObject, false);
						}
						else
						{
							NGUITools.SetActive(rebith.gameObject, true);
							rebith.atlas = atlas;
							rebith.spriteName = spriteName;
						}
					}
					
				};
			
				SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(base_ej.mst.index), onFinish);
			}
			else
			{
				// Equipment of other races uses rare, the attack type icon and the same
				// limit-break icon rule as monsters.
				System.Action onFinish = () =>
				{
					string sprite;
					UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas( int.Parse(base_ej.mst.index), out sprite );
					
					//キャラの画像
					if (card != null)
					{
						card.atlas = atlas;
						card.spriteName = sprite;
					}
				
					if(MstDefinesGetter.GetCommon().rare[base_ej.mst.rare]=="UR")
					{
						if (UR_offset)
						{
							No_num.transform.localPosition = UR_offset.transform.localPosition;
						}
					}
					else
					{
						if (N_R_SR_SSR_offset)
						{
							No_num.transform.localPosition = N_R_SR_SSR_offset.transform.localPosition;
						}
					}
					
					No_num.text = string.Format("No.{0:0000}", base_ej.mst.library_id);

				
					//キャラの属性
					icon_attribute.atlas = atlas;
					// Attack types outside these five keep the empty sprite name set during the
					// reset.
					switch (base_ej.mst.atktype)
					{
					case (int)MstDefines.eAtktype.FIST:	icon_attribute.spriteName = "icon_attacktype_01"; break; // 打
					case (int)MstDefines.eAtktype.SLAP:	icon_attribute.spriteName = "icon_attacktype_02"; break; // 斬
					case (int)MstDefines.eAtktype.FLAME:	icon_attribute.spriteName = "icon_attacktype_03"; break; // 炎
					case (int)MstDefines.eAtktype.FREEZE:	icon_attribute.spriteName = "icon_attacktype_04"; break; // 氷
					case (int)MstDefines.eAtktype.SPARK:	icon_attribute.spriteName = "icon_attacktype_05"; break; // 雷
					}

					if(MstDefinesGetter.GetCommon().rare[base_ej.mst.rare]=="R")
					{
						NGUITools.SetActive(R_card_fream.gameObject, true);
						NGUITools.SetActive(SSR_card_fream.gameObject, false);
					}
					else if(MstDefinesGetter.GetCommon().rare[base_ej.mst.rare]=="SSR")
					{
						NGUITools.SetActive(R_card_fream.gameObject, false);
						NGUITools.SetActive(SSR_card_fream.gameObject, true);
					}
					else
					{
						NGUITools.SetActive(R_card_fream.gameObject, false);
						NGUITools.SetActive(SSR_card_fream.gameObject, false);
					}

					for (int i = 0; i < 4; i++)
					{
						UISprite rebith = null;
						switch (i)
						{
						case 0: rebith = rebith_1000; break;
						case 1: rebith = rebith_0100; break;
						case 2: rebith = rebith_0010; break;
						case 3: rebith = rebith_0001; break;
						}
		                
						if (rebith != null)
						{
							// Same rule as the monster card: four filled maximum icons only for a
							// full break with a maximum of exactly 4. Otherwise filled, then hole,
							// then hidden.
							if (base_ej.trn.maxLimitbreakCount == 4 && base_ej.trn.limitbreakCount == base_ej.trn.maxLimitbreakCount)
							{
								NGUITools.SetActive(rebith.gameObject, true);
								rebith.atlas = atlas;
								rebith.spriteName = "rebirth_max";
							}
							else if (i < base_ej.trn.limitbreakCount)
							{
								NGUITools.SetActive(rebith.gameObject, true);
								rebith.atlas = atlas;
								rebith.spriteName = "rebirth";
							}
							else if (i < base_ej.trn.maxLimitbreakCount)
							{
								NGUITools.SetActive(rebith.gameObject, true);
								rebith.atlas = atlas;
								rebith.spriteName = "rebirth_hole";
							}
							else
							{
								NGUITools.SetActive(rebith.gameObject, false);
							}
						}
					}
					
				};
			
				SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(base_ej.mst.index), onFinish);
			}
		}
	}

	/// <summary>
	/// 成功・大成功情報の反映
	/// </summary>
	public void SetResultSuccess(int success)
	{
		// Default tint for plain and great success. Only the awakening case replaces it.
		Color32 color = ChrDefine.COLOR_COMBINE_STRENGTHENING;

		switch (success)
		{
		// Grade 0 shows the awakening variant when CheckAwake flagged an awakening material, so
		// SetMonster or SetEquip must run before this call. Values other than 0 and 1 leave
		// mSuccess as Invalid, and then no voice plays at the end.
		case 0:
			// 覚醒を判別.
			if (mIsArousal == false)
			{
				coup.spriteName = "success";
				mSuccess = eSuccessType.Success;
			}
			else
			{
				color = ChrDefine.COLOR_COMBINE_AROUSAL;
				coup.spriteName = "arousal";
				mSuccess = eSuccessType.Arousal;
			}
			break;
		// Grade 1 ignores the awakening flag and always shows great success.
		case 1:
			coup.spriteName = "great_success";
			mSuccess = eSuccessType.GreatSuccess;
			break;
		}


		// The colour chosen above is applied to every material slot effect, plus the card flash
		// and small effect below, so all of them tint the same way for each grade.
		for (int i = 0; i < Define._evolution_material_max; i++)
		{
			// Slots are found again by name rather than through materialCards, so every existing
			// slot's effect is tinted, hidden ones included.
			Transform tra = transform.Find(string.Format("UI_parts_Icon_{0:00}",i+1));
			if (tra != null)
			{
				UISprite part_Icon_effect 		= tra.FindChild("effect").GetComponent<UISprite>();
				part_Icon_effect.color = color;
			}
		}

		// These two are tinted with the same colour as the slot effects, whatever grade was
		// passed.
		card_flash.color = color;
		effect_small.color = color;
		
		return;
	}
	
	/// <summary>
	/// アニメ再生
	/// </summary>
	public void Play()
	{
		// The view is activated before the legacy animation component plays. The Animator that
		// updateControll watches is not touched here.
		SetView(true);

		if (animation != null)
		{
			animation.Play();
		}
	}
	
	// 素材状況の設定
	// allign,next と材料のパーティー位置の整合を取るため
	void SetMaterials(int[] material_ids , int[] material_inventry_Ids, int[] useNum)
	{
		// matUseNum indexes useNum and advances once for each run of item slots, not once per
		// slot. So useNum needs one entry per item run, in slot order.
		int matUseNum = 0;
		int position = 0;
		// Item materials can fill several consecutive slots from one useNum entry. Ids at the
		// positions covered by that run are never read.
		while(position < material_inventry_Ids.Length)
		{
			// Positions past the last slot widget are read but skip all work. position still
			// advances until the id array ends.
			if (position < materialCards.Count)
			{
				// The card type comes from material_inventry_Ids. Monster and equipment cards are
				// then looked up by material_ids at the same position, while items use
				// material_inventry_Ids as the item id.
				switch (MonsterManager.GetCardType(material_inventry_Ids[position]))
				{
				case MonsterManager.CardType.Chara:
					List<MonsterJoin> mjs = MonsterManager.JoinOfHaving().Where(c=>c.trn!=null).ToList();
					// No match leaves mj null. The slot is still shown, with a null monsterJoin
					// assigned.
					MonsterJoin mj = mjs.Find(c => c.trn.userInventoryId == material_ids[position]);
					// 強制.
					NGUITools.SetActive(materialCards[position].gameObject, true);
					materialCards[position].monsterJoin = mj;
					break;
				case MonsterManager.CardType.Equip:
					List<EquipJoin> ejs = MonsterManager.JoinOfHavingEquip().Where(c=>c.trn!=null).ToList();
					EquipJoin ej = ejs.Find(c => c.trn.userEquipId == material_ids[position]);
					// 強制.
					NGUITools.SetActive(materialCards[position].gameObject, true);
					materialCards[position].equipJoin = ej;
					break;
				case MonsterManager.CardType.Item:
					// Items are taken without the trn filter used for monsters and equipment.
					List<ItemJoin> ijs = MonsterManager.JoinOfHavingItem().ToList();
					
					// チュートリアルかつアイテムデータがない場合は
					// dataの方に直で追加しておく
					if(SystemBase<LobbyTutorialSystem>.Instance.mIsPlayTutorial)
					{
						// During the tutorial, item 330000, if the settings data holds it, is
						// inserted at index 0 with count 2. Find below then returns this entry
						// before any owned item with the same id.
						Dictionary<string,ItemData> ItemData = ISettingGetter<LitJson.JsonData , ItemData>.GetAll();
						if(ItemData.ContainsKey("330000"))
						{
							ItemJoin ij = new ItemJoin();
							ij.trn = new TrnItem();
							ij.mst = ItemData["330000"];
							ij.trn.num = 2;
							ij.trn.item_id = "330000";
							//種別アイテム = 1
							ij.trn.category = 1;

							ijs.Insert(0,ij);
						}
					}


					// The numeric inventory id is turned into a string to compare with item_id. ii
					// is null when nothing matches, and the slots still show.
					ItemJoin ii = ijs.Find(c => c.trn.item_id == material_inventry_Ids[position].ToString());
					// 使われる分の個数
					for(int i = 0;i < useNum[matUseNum];i++)
					{
						// 強制.
						NGUITools.SetActive(materialCards[position].gameObject, true);
						materialCards[position].itemJoin = ii;
						materialCards[position].LabelParam = UICardControll.LabelParamEnum.None;
						position++;
						if(position >= materialCards.Count)
						{
							break;
						}
					}
					// breakを使わないのは、
					// ここで終了すると、ループの最後でのpositionの値が意図しない値になるから
					position--;
					// これは別物なので.
					matUseNum++;
					break;
				}
			}
			// Example: an item at position 2 with useNum entry 3 and six slots fills slots 2, 3
			// and 4. The inner loop leaves position at 5, the decrement gives 4, and this
			// increment gives 5, the next slot to read.
			position++;
		}

		// Every slot from the first unfilled position onward is hidden, so cards from an earlier
		// call never stay visible.
		for (int i = position; i < materialCards.Count; ++i)
		{
			// 空枠で空表示.
			NGUITools.SetActive(materialCards[i].gameObject, false);
		}
	}
	
	/// <summary>
	/// Each material that shares the base's awake key adds 1 plus its own awkCount to
	/// materialCount. Example: two matching materials with awkCount 0 and 2 give 1 + 1 + 2 = 4.
	/// </summary>
	void CheckAwake(MonsterJoin base_mj, List<MonsterJoin> mjs, int[] material_inventry_Ids)
	{
		// 覚醒対象かどうか.
		bool isawake = false;
		// 使用カード数をカウント.
		// モンスター以外分も含まれているので、実際の使用枚数より多く見えるかも.
		int materialCount = 0;
		{
			foreach(int inventryId in material_inventry_Ids)
			{
				// mjs holds only cards with a trn record, so c.trn and mj.trn are not null here.
				MonsterJoin mj = mjs.Find(c => c.trn.userInventoryId == inventryId);
				if (mj != null && UtilityGame.CheckAwakeMaterial(base_mj.mst.awake_key, mj.mst.awake_key))
				{
					// 覚醒対象.
					isawake = true;
					// 使用枚数.
					materialCount++;
					materialCount += mj.trn.awkCount;
				}
			}
		}
        
		// Reset before the count so a previous call cannot carry over. SetIsAwake reads this flag,
		// so it must be set before SetIsAwake runs.
		isAbilityGet = false;

		// 覚醒してるかどうか.
		if (0 < materialCount)
		{
			int allcount = 0;//覚醒素材足した総覚醒回数
			int count = 0;
	        
			// Thresholds are looked up by the base card's master index. A null or empty list
			// leaves both counts at 0, so no ability is flagged.
			List<Awake_data> list = AwakeDataGetter.GetList(base_mj.mst.index);
			if (list != null && 0 < list.Count)
			{
	            
				// allcount counts the awakening thresholds reached after adding the materials,
				// count those already reached before. Example: thresholds 1, 3, 5 with base
				// awakeCount 2 and materialCount 3 give allcount 3 and count 1, so a new ability
				// is unlocked.
				foreach (Awake_data data in list)
				{
					if (data.need_awake_number <= materialCount + base_mj.trn.awakeCount)
						allcount++;

					if (data.need_awake_number <= base_mj.trn.awakeCount)
						count++;
					
				}
			}

			if(count != allcount)
				isAbilityGet = true;

            // Matching awakening materials arm the arousal tutorial for the lobby while that
            // tutorial is still unread.
            if ( !Account.isReaded( Define.eTutorialID.arousal ) )
            {
                SystemBase<LobbyTutorialSystem>.Instance.mArousalReserve = 1;
            }
		}

		// isawake is true when any material matched, even if no threshold was crossed. The total
		// passed is the base's awakeCount plus materialCount.
		SetIsAwake(isawake, materialCount + base_mj.trn.awakeCount);
	}


	/// <summary>
	/// Same counting as the monster overload. Materials are matched on userEquipId and compared by
	/// card_id, while thresholds are still looked up by the base's mst.index.
	/// </summary>
	void CheckAwake(EquipJoin base_ej, List<EquipJoin> mjs, int[] material_inventry_Ids)
	{
		// 覚醒対象かどうか.
		bool isawake = false;
		// 使用カード数をカウント.
		// モンスター以外分も含まれているので、実際の使用枚数より多く見えるかも.
		int materialCount = 0;
		{
			foreach(int inventryId in material_inventry_Ids)
			{
				EquipJoin mj = mjs.Find(c => c.trn.userEquipId == inventryId);
				if (mj != null && UtilityGame.CheckAwakeMaterial(base_ej.mst.card_id, mj.mst.card_id))
				{
					// 覚醒対象.
					isawake = true;
					// 使用枚数.
					materialCount++;
					materialCount += mj.trn.awkCount;
				}
			}
		}
        
		// Reset before the count so a previous call cannot carry over. SetIsAwake reads this flag,
		// so it must be set before SetIsAwake runs.
		isAbilityGet = false;

		// 覚醒してるかどうか.
		if (0 < materialCount)
		{
			int allcount = 0;
			int count = 0;
	        
			// Example: thresholds 2 and 4, base awakeCount 1 and one matching material with
			// awkCount 0 give allcount 1 and count 0, so isAbilityGet becomes true.
			List<Awake_data> list = AwakeDataGetter.GetList(base_ej.mst.index);
			if (list != null && 0 < list.Count)
			{
	            
				foreach (Awake_data data in list)
				{
					if (data.need_awake_number <= materialCount + base_ej.trn.awakeCount)
						allcount++;

					if (data.need_awake_number <= base_ej.trn.awakeCount)
						count++;
					
				}
			}

			if(count != allcount)
				isAbilityGet = true;

            if ( !Account.isReaded( Define.eTutorialID.arousal ) )
            {
                SystemBase<LobbyTutorialSystem>.Instance.mArousalReserve = 1;
            }
		}

		SetIsAwake(isawake, materialCount + base_ej.trn.awakeCount);
	}
	
	/// <summary>
	/// With flg false both branches hide all four effects. isAbilityGet only chooses which pair
	/// shows when flg is true.
	/// </summary>
	void SetIsAwake(bool flg , int awakeCount)
	{
		// When a new ability is unlocked, the ability effects replace the plain awakening effects.
		// The two pairs are never shown together.
		mIsArousal = flg;
		if (isAbilityGet)
		{
			NGUITools.SetActive(effect_arousal.gameObject, false);
			NGUITools.SetActive(effect_signs.gameObject, false);
			NGUITools.SetActive(effect_ability.gameObject, flg);
			NGUITools.SetActive(effect_ability_signs.gameObject, flg);

		}
		else
		{
			NGUITools.SetActive(effect_arousal.gameObject, flg);
			NGUITools.SetActive(effect_signs.gameObject, flg);
			NGUITools.SetActive(effect_ability.gameObject, false);
			NGUITools.SetActive(effect_ability_signs.gameObject, false);
		}
	}
	
	/// <summary>
	/// Registered in awakeControll as the click handler. It only sends the trigger, and the
	/// Animator's own transitions decide what skipping does.
	/// </summary>
	void OnSkip()
	{
		if(animator!=null)
		{
			animator.SetTrigger("skip");
		}
	}
	//////////////////////////////////////////////////////////////////////
	// 上から３つ
	// 生成時
	protected override void awakeControll()
	{
		// Widgets are looked up by child name once at creation. The Set and Play methods rely on
		// these references.
		card  = getWidget<UISprite>("card");
        card_flash = getWidget<UISprite>("card_flash");

		icon_attribute = getWidget<UISprite>("icon_attribute");
		
		rebith_1000 = getWidget<UISprite>("rebith_1000");
		rebith_0100 = getWidget<UISprite>("rebith_0100");
		rebith_0010 = getWidget<UISprite>("rebith_0010");
		rebith_0001 = getWidget<UISprite>("rebith_0001");
		
		coup					= getWidget<UISprite>("coup");
		effect_arousal			= getWidget<UISprite>("effect_arousal");
		effect_signs			= getWidget<UISprite>("effect_signs");
		effect_ability			= getWidget<UISprite>("effect_ability");
		effect_ability_signs	= getWidget<UISprite>("effect_ability_signs");
		effect_small	= getWidget<UISprite>("effect_small");

        No_num                  = getWidget<UILabel>( "No_num" );

        R_card_fream  = getWidget<UISprite>("R_card_fream");
		SSR_card_fream  = getWidget<UISprite>("SSR_card_fream");
		N_R_SR_SSR_offset = findTransform("N_R_SR_SSR_offset");
		UR_offset = findTransform("UR_offset");

		// Slots are added in UI_parts_Icon_01.. order. A missing child is skipped, so later slots
		// move down one index in materialCards.
		for (int i = 0; i < Define._evolution_material_max; i++)
		{
			Transform tra = transform.Find(string.Format("UI_parts_Icon_{0:00}", i + 1));
			if (tra != null)
			{
				UICardControll control = tra.gameObject.AddComponent<UICardControll>();
				materialCards.Add(control);
			}
		}
		
		// Only the plain awakening pair is hidden here. The ability pair keeps its scene state
		// until SetIsAwake runs.
		effect_arousal.gameObject.SetActive(false);
		effect_signs.gameObject.SetActive(false);
		
		// A click anywhere on the drama sends the animator's skip trigger.
		AddEventTrigger(gameObject, this, "OnSkip", "onClick");

		// Read after the slots are built, from this same GameObject. Both OnSkip and
		// updateControll depend on it.
		animator = GetComponent<Animator>();
	}
	
	// 初期化のタイミングを遅らせたい時に有効に.
	protected override void startControll()
    {
    }
	
	// 毎フレーム更新.
	protected override void updateControll()
    {
		// Layer 0 is checked every frame. The sounds, the result message and hiding all happen on
		// a frame when the current state is Base Layer.end.
		if(animator!=null)
		{
			// animに名前付きステートを飛ばす方法が用意できなかったので、
			// アニメに任せず、スクリプト上で制御.
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.end"))
			{
				// The mix sound effect plays for every grade. The voice below depends on mSuccess
				// and is skipped while it is Invalid.
				SystemBase<AudioManager2>.Instance.ReqSE("se_MixEvo");
				

				switch (mSuccess )
				{
				case eSuccessType.Success:          SystemBase<AudioManager2>.Instance.ReqVoice("Voice_MixSuccess"); break;
				case eSuccessType.GreatSuccess:     SystemBase<AudioManager2>.Instance.ReqVoice("Voice_MixGreatSuccess"); break;
				case eSuccessType.Arousal:          SystemBase<AudioManager2>.Instance.ReqVoice("Voice_MixArousal"); break;
				}
				
				// The result screen opened depends on which Set method ran last.
				switch (_viewmode)
				{
				case ViewMode.Unit:
					// SendMessage calls GoToResult by name on the scripts of the receiver's
					// GameObject, so the receiver must define a method with that name.
					strengtheningRoot.SendMessage("GoToResult");
					break;
				case ViewMode.Equip:
					// Equipment results go to a separate method on the same receiver.
					strengtheningRoot.SendMessage("GoToEquipResult");
					break;
				}

				// The drama is hidden right after the result screen is requested.
				SetView(false);
			}
		}
	}

	// 破棄時
	protected override void destroyControll()
    {
	}
}
