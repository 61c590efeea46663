/*
 * Drives one card chip widget in NGUI, showing a monster, an equipment piece or an item from
 * either a join record or standalone master and trade records. Each bound setter pushes the data
 * through property setters that pick the icon atlas and sprite, frame, type icon, limit-break or
 * parts badges, favorite and New marks, cost and the two bottom labels. Binding one join clears
 * the other two, and the master and trade getters prefer the join's record over the standalone
 * one, so the display setters read whichever source is current. ViewMode changes how unowned
 * library cards and the cost label appear, and setting it re-runs the current join setter.
 * awakeControll must run before any setter, because it looks up every child widget they touch;
 * clicks and long presses go by SendMessage to the target given to SetButtonMethod.
 */
using UnityEngine;
using System;
using System.Linq;

public class UICardControll : UIControllBase
{

	/// <summary>
	/// モンスタージョイン
	/// </summary>
	private MonsterJoin _monsterJoin;
	/// <summary>
	/// マスターモンスター
	/// </summary>
	private MstMonster _mstMonster;
	/// <summary>
	/// トレードモンスター
	/// </summary>
	private TrnMonster _trnMonster;

	/// <summary>
	/// 装備ジョイン
	/// </summary>
	private EquipJoin _equipJoin;
	/// <summary>
	/// 装備マスター
	/// </summary>
	private WeaponData _mstEquip;
	/// <summary>
	/// 装備トレード
	/// </summary>
	private TrnEquip _trnEquip;

	/// <summary>
	/// アイテムジョイン
	/// </summary>
	private ItemJoin _itemJoin;
	/// <summary>
	/// アイテムマスター
	/// </summary>
	private ItemData _mstItem;
	/// <summary>
	/// アイテムトレード
	/// </summary>
	private TrnItem _trnItem;

	/// <summary>
	/// カードで使用するボタン
	/// </summary>
	private UIButton[] buttons;

	/// <summary>
	/// アイコン
	/// </summary>
	private UISprite spriteIcon;
	/// <summary>
	/// フレーム
	/// </summary>
	private UISprite spriteFrame;
	/// <summary>
	/// お気に入り表示
	/// </summary>
	private UISprite spriteFavorite;
	/// <summary>
	/// ステータス（テキストを変えただけの画像さえあれば何でもいい）
	/// </summary>
	private UISprite spriteState_01;
	/// <summary>
	/// カードタイプアイコン
	/// </summary>
	private UISprite spriteType;

	/// <summary>
	/// 選択状態表示マーク
	/// </summary>
	private UISprite spriteSelect;
	/// <summary>
	/// 限界突破回数表示
	/// </summary>
	private UISprite[] spriteRebirth;

	/// <summary>
	/// キャラ専属スキル表示
	/// </summary>
	private UISprite spriteAttribute04;

	/// <summary>
	/// ラベル表示部分
	/// </summary>
	private GameObject gobjLabel;
	/// <summary>
	/// 新規表示（New 表示）
	/// </summary>
	private UILabel labelNew;
	/// <summary>
	/// 編成中の文字表示
	/// </summary>
	private UILabel labelEquip;
	/// <summary>
	/// ラベル表示用ラベル
	/// </summary>
	private UILabel label;
	/// <summary>
	/// ラベル（右上）用ラベル
	/// </summary>
	private UILabel right_up_text;
	/// <summary>
	/// ラベル（中央）用ラベル
	/// </summary>
	private UILabel center_text;
	/// <summary>
	/// コスト表示ラベル
	/// </summary>
	private UILabel cost;
	/// <summary>
	/// 説明（左下）用ラベル
	/// </summary>
	private UILabel base_text;
	/// <summary>
	/// アニメーター
	/// </summary>
	private Animator spriteAnimator;
	/// <summary>
	/// Select-mask tints. Alpha 204 of 255 is 80% opacity, so the red and black masks leave the
	/// card partly visible; SetViewMode applies the black tint for CardDisable and GrayMask.
	/// </summary>
	public static readonly Color32 COLOR_SELECT_RED = new Color32(255, 0, 0, 204);
	public static readonly Color32 COLOR_SELECT_BLACK = new Color32(0, 0, 0, 204);
	public static readonly Color32 COLOR_SELECT_AWAKE = new Color32(0, 204, 255, 255);
	/// <summary>
	/// 覚醒アイテムのフレーム
	/// </summary>
	public static readonly string awakeitemframe = "fream_item_00";

	/// <summary>
	/// 星スプライト
	/// </summary>
	public enum FavoriteSprite
	{
		/// <summary>
		/// The member names are used through ToString() as sprite names in the favorite sprite's
		/// atlas, so renaming a member changes which sprite is looked up.
		/// </summary>
		star_01,
		star_02,
		star_03,
	}

	/// <summary>
	/// UIのMODE
	/// </summary>
	public enum ViewMode
	{
		/// <summary>
		/// Hensei is the only mode that shows the cost label for monsters and weapons. Library is
		/// the only mode that checks the join's lib record to decide between the real icon and the
		/// placeholder.
		/// </summary>
		Hensei,
		Normal,
		Library,
	}
	/// <summary>
	/// Read by the atlas, frame and join setters; SetViewMode(ViewMode) is the only place that
	/// changes it.
	/// </summary>
	private ViewMode _viewmode = ViewMode.Normal;

	/// <summary>
	/// ステータス文字列
	/// </summary>
	public enum StateSprite
	{
		//なし
		None,
		//特殊効果発動中
		text_special_effect,
		//進化可能
		text_evolution_possible,
		//使用中
		text_during_use,
		//New
		text_during_new,
	}

	/// <summary>
	/// ラベルに表示する情報
	/// </summary>
	public enum LabelParamEnum
	{
		/// <summary>
		/// Names other than None are turned into strings and used as keys into mstDefines.card_info
		/// for the bottom text, so each name must match a key there. None is -1, which the join
		/// setters treat as "no choice yet".
		/// </summary>
		None = -1,
		Attribute = 0,
		Level,
		Cost,
		HP,
		Attack,
		FriendPower,
		Rare,
		Price,
		CreateDate,
		CardNo,
		PossetNum,
	}
	/// <summary>
	/// Set to Level in awakeControll, so a card shows the level text unless a caller or the item
	/// setter picks another value.
	/// </summary>
	private LabelParamEnum _labelparam;

	/// <summary>
	/// Returns the icon sprite's atlas, or null when the "chara" widget was not found.
	/// </summary>
	public UIAtlas Atlas{
		get{
			if(spriteIcon){
				return spriteIcon.atlas;
			}

			return null;
		}
		set{
		}
	}

	/// <summary>
	/// チップに表示するキャラID
	/// </summary>
	/// <value>The name of the sprite.</value>
	private string SpriteName{
		// Returns an empty string, not null, when there is no icon widget.
		get{
			if(spriteIcon){
				return spriteIcon.spriteName;
			}

			return string.Empty;
		}
		// The atlas is assigned before spriteName so that the name is looked up in the right
		// atlas. The atlas is chosen by whichever master record is present, checked in the order
		// monster, equipment, item; with none of them, atlas 0 is used. When the value is null,
		// the atlas is left as it was and only the sprite name is cleared.
		set{
			if(spriteIcon){
				if(value != null){
					if(mstMonster != null){
					//モンスター
						SetMonsterAtlas();
					}else if(mstEquip != null){
						//装備品
						SetEquipAtlas();
					}else if(mstItem != null){
						//アイテム
						SetItemAtlas();
					}else{
						//カード情報自体がない場合はダミーのアトラスを当てる
						spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(0);
					}
				}

				spriteIcon.spriteName = value;
				SetButtonSetting(spriteIcon);
			}
		}
	}

	/// <summary>
	/// Outside Library every monster uses the atlas for its numeric index. In Library, only a join
	/// whose lib record is null falls back to atlas 0, so a card the player lacks keeps the
	/// placeholder atlas. int.Parse throws a FormatException if index is not a plain integer.
	/// </summary>
	private void SetMonsterAtlas(){
		if(_viewmode != ViewMode.Library){
			spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstMonster.index));
		}else{
			if(_monsterJoin != null){
				if(_monsterJoin.lib != null){
					spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstMonster.index));
				}else{
					spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(0);
				}
			}else{
				spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstMonster.index));
			}
		}
	}

	/// <summary>
	/// Same choice as SetMonsterAtlas, made on the equipment join's lib record and the equipment
	/// master's index.
	/// </summary>
	private void SetEquipAtlas(){
		if(_viewmode != ViewMode.Library){
			spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstEquip.index));
		}else{
			if(_equipJoin != null){
				if(_equipJoin.lib != null){
					spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstEquip.index));
				}else{
					spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(0);
				}
			}else{
				spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstEquip.index));
			}
		}
	}

	/// <summary>
	/// Same choice as SetMonsterAtlas, made on the item join's lib record and the item master's
	/// index.
	/// </summary>
	private void SetItemAtlas(){
		if(_viewmode != ViewMode.Library){
			spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstItem.index));
		}else{
			if(_itemJoin != null){
				if(_itemJoin.lib != null){
					spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstItem.index));
				}else{
					spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(0);
				}
			}else{
				spriteIcon.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mstItem.index));
			}
		}
	}

	/// <summary>
	/// チップ右上に表示するステータス情報
	/// </summary>
	/// <value>The state01.</value>
	public StateSprite StateSprite01{
		// None hides the status sprite. Any other value shows it and uses the enum name as the
		// sprite name, so a new member needs a sprite of the same name.
		set{
			if(spriteState_01 != null){	

				if(value == StateSprite.None){
					NGUITools.SetActive(spriteState_01.gameObject, false);
				}else{
					NGUITools.SetActive(spriteState_01.gameObject, true);
					spriteState_01.spriteName = value.ToString();
				}
			}
		}
	}

	public string LabelText{
		get{
			if(label){
				return label.text;
			}

			return string.Empty;
		}
		// Only an exact empty string hides the label; null is not equal to string.Empty, so
		// assigning null leaves the label active.
		set{
			if(label){
				label.text = value;
				if(value != string.Empty){
					label.gameObject.SetActive(true);
				}else{
					label.gameObject.SetActive(false);
				}
			}
		}

	}

	public string LabelRightUp{
		get{
			if(right_up_text){
				return right_up_text.text;
			}

			return string.Empty;
		}
		// Unlike LabelText, this does not change visibility; SetAllViewState and SetViewMode
		// decide whether this label is shown.
		set{
			if(right_up_text){
				right_up_text.text = value;

			}
		}

	}

	public string LabelCenter{
		get{
			if(center_text){
				return center_text.text;
			}

			return string.Empty;
		}
		// Visibility of this label is also left to SetAllViewState and SetViewMode.
		set{
			if(center_text){
				center_text.text = value;

			}
		}

	}

	public int Cost{
		// Parses the label text back to a number. awakeControll seeds the text with "0" so the
		// first read works; non-numeric text makes int.Parse throw.
		get{
			if(cost){
				return int.Parse(cost.text);
			}

			return 0;
		}
		set{
			if(cost){
				cost.text = value.ToString();
			}
		}
	}
	/// <summary>
	/// チップ下方に表示する情報
	/// </summary>
	/// <value>baseテキスト</value>
	public string BaseText{
		get{
			if(base_text){
				return base_text.text;
			}
			
			return string.Empty;
		}
		// Hides the bottom label for an exact empty string, as LabelText does, so SetLabelText can
		// clear it by assigning string.Empty.
		set{
			if(base_text){
				base_text.text = value;
				if(value != string.Empty){
					base_text.gameObject.SetActive(true);
				}else{
					base_text.gameObject.SetActive(false);
				}
			}
		}
		
	}

	/// <summary>
	/// チップフレームの形状を属性に適した物にしていく
	/// </summary>
	private int _attribute;
	/// <summary>
	/// Values that are not keys of attribute_sprite are stored as 0. The frame itself is derived
	/// from the bound master record's fields, not from the value passed in. Nothing changes unless
	/// the frame widget exists.
	/// </summary>
	public int Attribute{
		set{
			if(spriteFrame){
				_attribute = value;
				if(!mstDefines.attribute_sprite.ContainsKey(_attribute)){
					_attribute= 0;
				}

				//カードの状態で表示を変える
				if(mstMonster != null){
					//モンスターカードの場合

					//表示の初期化
					if(spriteAttribute04 != null){
						// Clears the skill icon first, so it ends up shown only on the non-Library
						// path when isSpecialSkill is true.
						spriteAttribute04.gameObject.SetActive(false);
					}

					//ライブラリ以外ならIDをもとに画像情報を表示する
					if(_viewmode != ViewMode.Library){
						spriteFrame.spriteName = UtilityGame.GetSmallFrameElement(mstMonster.chara_rare, mstMonster.chara_element);

						//特殊条件の場合は表示する
						if(mstMonster.isSpecialSkill){
							if(spriteAttribute04 != null){
								spriteAttribute04.gameObject.SetActive(true);
							}
						}
					}else{
						//ライブラリの場合はレア度ベースで情報を設定する
						spriteFrame.spriteName =  string.Format("fream_{0}_00", MstDefinesGetter.GetCommon().rare[mstMonster.chara_rare]);
					}
				}else if(mstEquip != null){
					// Race 3 builds the frame from equip_rare and atktype; every other race uses
					// mask_rare and the parsed attribute string. In both cases the frame and skill
					// icon change only when the rarity is a key of mstDefines.rare, so an unknown
					// rarity keeps the previous frame.
					if(mstEquip.chara_race == 3){
						//武器の場合
						if(mstDefines.rare.ContainsKey(mstEquip.equip_rare)){
							spriteFrame.spriteName = UtilityGame.GetSmallFrameAtktype(mstEquip.equip_rare, mstEquip.atktype);

							if(spriteAttribute04 != null){
								if(mstEquip.isSpecialSkill){
									spriteAttribute04.gameObject.SetActive(true);
								}else{
									spriteAttribute04.gameObject.SetActive(false);
								}
							}
						}
						
					}else{
						//装備品の場合
						if(mstDefines.rare.ContainsKey(mstEquip.mask_rare)){
							spriteFrame.spriteName = UtilityGame.GetSmallFrameElement(mstEquip.mask_rare, int.Parse(mstEquip.attribute));
							
							if(spriteAttribute04 != null){
								if(mstEquip.isSpecialSkill){
									spriteAttribute04.gameObject.SetActive(true);
								}else{
									spriteAttribute04.gameObject.SetActive(false);
								}
							}
						}
						
					}
				}else if(mstItem != null){
					// Awakening items all share one fixed frame; other items get a frame from
					// item_rare and element.
					if(mstItem.category == (int)Define.eItemCategoryType.AwakeItem){
						//覚醒アイテム用
						spriteFrame.spriteName = awakeitemframe;
					}else{
						//ステータスアイテム用
							spriteFrame.spriteName =  UtilityGame.GetSmallFrameElement(mstItem.item_rare, mstItem.element);
					}
				}else{
					//カード情報自体がない場合は↑で初期化されたものを利用

				}
				SetButtonSetting(spriteFrame);
			}
		}
	}

	/// <summary>
	/// チップフレームの形状をレア度に適したものにしていく
	/// </summary>
	private int _rare;
	/// <summary>
	/// Values of 0 or below are stored as 3. Like Attribute, the frame comes from the master
	/// record, but this setter has no Library branch and does not touch the skill icon. The join
	/// setters call Attribute after Rare, so for a Library monster the rarity-based frame set by
	/// Attribute is the one that stays.
	/// </summary>
	public int Rare{
		set{
			if(spriteFrame != null){
				_rare = value;
				if(_rare <= 0){
					//レア度は星１にする
					_rare = 3;
				}
				
				//カードの状態で表示を変える
				if(mstMonster != null){
					spriteFrame.spriteName = UtilityGame.GetSmallFrameElement(mstMonster.chara_rare, mstMonster.chara_element);
				}else if(mstEquip != null){
					if(mstEquip.chara_race == 3){
						//武器の場合
						if(mstDefines.rare.ContainsKey(mstEquip.equip_rare)){
							spriteFrame.spriteName = UtilityGame.GetSmallFrameAtktype(mstEquip.equip_rare, mstEquip.atktype);
						}
						
					}else{
						//装備品の場合
						if(mstDefines.rare.ContainsKey(mstEquip.mask_rare)){
							spriteFrame.spriteName = UtilityGame.GetSmallFrameElement(mstEquip.mask_rare, int.Parse(mstEquip.attribute));
						}
					}
				}else if(mstItem != null){
					if(mstItem.category == (int)Define.eItemCategoryType.AwakeItem){
						//覚醒アイテム用
						spriteFrame.spriteName = awakeitemframe;
					}else{
						//ステータスアイテム用
						spriteFrame.spriteName =  UtilityGame.GetSmallFrameElement(mstItem.item_rare, mstItem.element);
					}
				}else{
					//カード情報自体がない場合は↑で初期化されたものを利用
					
				}
				SetButtonSetting(spriteFrame);
			}
		}
	}


	/// <summary>
	/// カードビューのState
	/// </summary>
	public enum CardViewState{
		/// <summary>
		/// Order matters: SetViewMode resets the overlays only for states that compare below
		/// GrayMask, so a new state must be placed before or after GrayMask depending on whether it
		/// should start from that reset.
		/// </summary>
		CardDefault = 0,
		CardDisable,		//選択不可
		CardMaterialShort,	//スキル素材不足
		CardAwake,			//覚醒済み
		CardCost,			//コスト選択状態
		CardCostShort,		//コスト不足
		CardCostDisable,	//コスト選択不可
		CardCosthalf,			//コスト半分
		GrayMask,
		GrayMaskOff,

	}
	private CardViewState _cardstate;
	/// <summary>
	/// Has no getter; the value is kept in _cardstate and applied at once through SetViewMode.
	/// </summary>
	public CardViewState CardState{
		set{
			_cardstate = value;
			SetViewMode(_cardstate);
		}
	}

	/// <summary>
	/// チップ右上の限界突破記章を管理する
	/// </summary>
	private int _limitcount;
	/// <summary>
	/// Equipment of race 5 returns before the value is stored, leaving the badges as they were.
	/// spriteRebirth must already be filled by awakeControll. A master record without its trade
	/// record gives maxCount 0, and so do items, so all four badges are hidden.
	/// </summary>
	public int LimitCount{
		set{
			//コストのみのカードは限界突破表示をしない
			if(mstEquip != null){
				if(mstEquip.chara_race == 5){
					return;
				}
			}
			if(spriteRebirth[0] != null){
				_limitcount = value;

				//使用可能数（未使用: 0）
				int maxCount = 0;
				//カードの種類
				if(mstMonster != null && trnMonster != null){
					maxCount = trnMonster.maxLimitbreakCount;
				}else if(mstEquip != null && trnEquip != null){
					maxCount = trnEquip.maxLimitbreakCount;
				}else if(mstItem != null && trnItem != null){
					maxCount = 0;//アイテムには限界突破回数は存在しない
				}

				if(maxCount != 0){
					//限界突破数設定
					for(var i=0; i<4; i++){
						string spriteCount = string.Empty;
						// The helper returns the sprite for slot i given the current and maximum
						// count; an empty result hides that slot, so each of the four slots is
						// shown or hidden independently.
						UtilityGame.GetLimitBreakIconSprite(i, _limitcount, maxCount, out spriteCount);
						if(spriteCount == string.Empty){
							spriteRebirth[i].gameObject.SetActive(false);
						}else{
							spriteRebirth[i].gameObject.SetActive(true);
							spriteRebirth[i].spriteName = spriteCount;
						}
						SetButtonSetting(spriteRebirth[i]);
					}
				}else{
					//表示設定が無い場合
					for(var i=0; i<4; i++){
						spriteRebirth[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	private int _useItemCount;
	/// <summary>
	/// Plain stored counter; setting it changes nothing on screen.
	/// </summary>
	public int UseItemCount{
		get{
			return _useItemCount;
		}
		set{
			_useItemCount = value;
		}
	}


	private int _type;
	/// <summary>
	/// UISpriteにカードタイプを適用
	/// </summary>
	/// <value>The type.</value>
	public int CardType{
		// Out-of-range values become 0. For example, with five entries in card_type_sprite, 5 and
		// -1 both show entry 0.
		set{
			if(spriteType != null){
				_type = value;
				if(_type < 0 || mstDefines.card_type_sprite.Count <= _type){
					_type = 0;
				}
				spriteType.spriteName = mstDefines.card_type_sprite[_type];
				SetButtonSetting(spriteType);
			}
		}
	}


	public bool New{
		set{
			if(labelNew){
				// Toggles only the GameObject; awakeControll leaves the label component enabled,
				// so active state alone decides visibility.
				NGUITools.SetActive(labelNew.gameObject, value);
			}
		}
	}

	public bool Use{
		set{
		}
	}

	public bool Equip{
		set{
			if(labelEquip){
				// Sets both the component and its GameObject, because awakeControll disabled both.
				labelEquip.enabled = value;
				NGUITools.SetActive(labelEquip.gameObject, value);
			}
		}
	}

	public bool Favorite{
		get{
			if(spriteFavorite){
				// True only when the sprite component is enabled and its GameObject is active. The
				// setter changes only the active state, relying on awakeControll having enabled
				// the component.
				return (spriteFavorite.enabled == true && spriteFavorite.gameObject.activeSelf == true) ? true : false;
			}
			return false;
		}
		set{
			if(spriteFavorite){
				NGUITools.SetActive(spriteFavorite.gameObject, value);
			}
		}
	}

	public MonsterJoin monsterJoin{
		get{
			return _monsterJoin;
		}
		// Binding a monster clears the equipment and item joins, so the shared getters read this
		// join. The order matters: SpriteName first picks the atlas; LimitCount and the lock mark
		// read the trade record; Rare, CardType and Attribute run in that order so Attribute sets
		// the final frame; LabelParam last renders text from the bound data.
		set{
			_monsterJoin = value;
			_equipJoin = null;
			_itemJoin = null;
			//初期化（落ちないだけでなく正しいmstを参照するように実装後）
			if(_monsterJoin != null && _monsterJoin.mst != null){
				//モンスター情報がある場合
				//ライブラリのみ、所持状況を見る
				if(_monsterJoin.lib != null || (_viewmode != ViewMode.Library)){
					// Outside Library the card is always drawn from master data. In Library it is
					// drawn this way only when the lib record exists.
					SpriteName = UtilityGame.GetCardId(_monsterJoin.mst.index);
					if(_monsterJoin.trn != null){
						LimitCount = _monsterJoin.trn.limitbreakCount;
						UpdateLockMarkSprite();
						New = _monsterJoin.trn.isNew;
					}else{
						LimitCount = 0;
						Favorite = false;
						New = false;
					}
				}else{
					//持っていないライブラリのカード
					SpriteName = "GHL_DUMMY_101";
					LimitCount = 0;
					Favorite = false;
					New = false;
					if(spriteAttribute04 != null){
						spriteAttribute04.gameObject.SetActive(false);
					}
				}

				Rare = _monsterJoin.mst.chara_rare;
				CardType = _monsterJoin.mst.card_type;

				Attribute = _monsterJoin.mst.chara_element;
				// Cost comes from the master index, its base cost and the awakening count, which
				// is 0 when there is no trade record. The label is shown only in Hensei.
				Cost = UtilityGame.CalcCost(int.Parse(_monsterJoin.mst.index), _monsterJoin.mst.cost, (_monsterJoin.trn != null) ? _monsterJoin.trn.awakeCount : 0);
				if(cost != null){
					NGUITools.SetActive(cost.gameObject, (_viewmode == ViewMode.Hensei));
				}

				//デフォルトのラベル部分を設定
				if(LabelParam == LabelParamEnum.None){
					LabelParam = LabelParamEnum.Level;
				}else{
					LabelParam = _labelparam;
				}
			}else{
				SpriteName = "GHL_DUMMY_101";
				// A null join or missing master shows the "fream_addition" frame. The Rare and
				// Attribute calls after it fall into their no-card branch when no standalone
				// master is held, so this frame stays.
				spriteFrame.spriteName = "fream_addition";
				for(var i=0; i<4; i++){
					spriteRebirth[i].gameObject.SetActive(false);
				}
				Rare = 1;
				CardType = 0;
				Attribute = 0;
				LabelParam = LabelParamEnum.None;
				Favorite = false;
				New = false;
				
				if(cost != null){
					NGUITools.SetActive(cost.gameObject, false);
				}
				if(spriteAttribute04 != null){
					spriteAttribute04.gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Prefers the join's master, then the standalone one set through this setter. The setter
	/// refreshes the display from the standalone record, but while a monster join with a master is
	/// bound, the other setters keep reading the join's record.
	/// </summary>
	public MstMonster mstMonster{
		get{
			if(_monsterJoin != null && _monsterJoin.mst != null){
				return _monsterJoin.mst;
			}else if(_mstMonster != null){
				return _mstMonster;
			}
			return (null);
		}
		set{
			_mstMonster = value;
			if(_mstMonster != null){
				SpriteName = _mstMonster.image;
				Rare = _mstMonster.chara_rare;
				CardType = _mstMonster.card_type;
				Attribute=_mstMonster.chara_element;
				LabelParam = _labelparam;
			}
		}
	}

	public TrnMonster trnMonster{
		get{
			if(_monsterJoin != null && _monsterJoin.trn != null){
				return _monsterJoin.trn;
			}

			return _trnMonster;
		}
		// Looks up the master by mstId through the ISettingGetter table and assigns it through
		// mstMonster, which redraws the card. Null clears the standalone master without redrawing.
		set{
			_trnMonster = value;
			if(_trnMonster != null){
				mstMonster = ISettingGetter<LitJson.JsonData, MstMonster>.table(_trnMonster.mstId);
			}else{
				mstMonster = null;
			}
		}
	}

	public EquipJoin equipJoin{
		get{
			return _equipJoin;
		}
		// Clears the other joins and hides the skill icon first; the Attribute setter is called
		// only for armor, so for weapons the icon comes back only through the Rare setter's frame
		// logic.
		set{
			_equipJoin = value;
			_monsterJoin = null;
			_itemJoin = null;

			if(spriteAttribute04 != null){
				spriteAttribute04.gameObject.SetActive(false);
			}

			//初期化（落ちないだけでなく正しいmstを参照するように実装後）
			if(_equipJoin != null && _equipJoin.mst != null){
				//ライブラリのみ、所持状況を見る
				if(_equipJoin.lib != null || (_viewmode != ViewMode.Library)){
					SpriteName = UtilityGame.GetCardId(int.Parse(_equipJoin.mst.index));

					// Weapons get a limit-break badge count and show cost in Hensei. Armor uses
					// the same four badge sprites for part status through SetMaskPartsSprite and
					// never shows cost.
					if(_equipJoin.mst.chara_race == 3){
						//武器バージョン
						Rare = _equipJoin.mst.equip_rare;
						CardType = _equipJoin.mst.weapontype;
						Cost = UtilityGame.CalcCost(int.Parse(_equipJoin.mst.index), _equipJoin.mst.cost, (_equipJoin.trn != null) ? _equipJoin.trn.awakeCount : 0);
						if(cost != null){
							NGUITools.SetActive(cost.gameObject, (_viewmode == ViewMode.Hensei));
						}
						if(LabelParam == LabelParamEnum.None){
							LabelParam = LabelParamEnum.Level;
						}else{
							LabelParam = _labelparam;
						}

						if(_equipJoin.trn != null){
							//trnがある場合
							LimitCount = _equipJoin.trn.limitbreakCount;
							UpdateLockMarkSprite();
							New = _equipJoin.trn.isNew;
						}else{
							//trnがない（ドロップ情報の為）
							LimitCount = 0;
							Favorite = false;
							New = false;
							if(spriteAttribute04 != null){
								spriteAttribute04.gameObject.SetActive(false);
							}
						}
					}else{
						//防具バージョン
						Rare = _equipJoin.mst.mask_rare;
						CardType = _equipJoin.mst.weapontype;
						Attribute = int.Parse(_equipJoin.mst.attribute);
						Cost = UtilityGame.CalcCost(int.Parse(_equipJoin.mst.index), _equipJoin.mst.cost, (_equipJoin.trn != null) ? _equipJoin.trn.awakeCount : 0);
						if(cost != null){
							NGUITools.SetActive(cost.gameObject, false);		//防具はコスト表示をしない
						}

						if(LabelParam == LabelParamEnum.None){
							LabelParam = LabelParamEnum.Level;
						}else{
							LabelParam = _labelparam;
						}

						// Runs after LabelParam so the parts badges, which share the limit-break
						// sprites, are drawn last.
						SetMaskPartsSprite();

						if(_equipJoin.trn != null){
							//trnがある場合
							UpdateLockMarkSprite();
							New = _equipJoin.trn.isNew;
						}else{
							//trnがない（ドロップ情報の為）
							Favorite = false;
							New = false;
							if(spriteAttribute04 != null){
								spriteAttribute04.gameObject.SetActive(false);
							}
						}
					}
					
				}else{
					//持っていないライブラリのカード
					SpriteName = "GHL_DUMMY_101";
					Rare = 1;
					CardType = 0;
					Attribute = 0;
					LabelParam = _labelparam;
					LimitCount = 0;
					Favorite = false;
					New = false;
					if(cost != null){
						NGUITools.SetActive(cost.gameObject, false);	//所持なしの時もコスト表示をしない
					}
					if(spriteAttribute04 != null){
						spriteAttribute04.gameObject.SetActive(false);
					}
				}
			}else{
				// Null goes into SpriteName, which skips the atlas choice and clears only the
				// sprite name; the frame and badges keep their previous state.
				SpriteName = null; 
				if(cost != null){
					NGUITools.SetActive(cost.gameObject, false);		//所持なしの時もコスト表示をしない
				}
			}
		}
	}
	public WeaponData mstEquip{
		get{
			if(_equipJoin != null && _equipJoin.mst != null){
				return _equipJoin.mst;
			}else if(_mstEquip != null){
				return _mstEquip;
			}
			return (null);
		}
		// Refreshes sprite, rarity frame, type and label but does not call Attribute, so the frame
		// comes from the Rare setter's rules.
		set{
			_mstEquip = value;
			if(_mstEquip != null){
				SpriteName = _mstEquip.image;
				Rare = _mstEquip.equip_rare;
				CardType = _mstEquip.weapontype;
				LabelParam = _labelparam;
			}
		}
	}
	/// <summary>
	/// トレード用情報
	/// </summary>
	public TrnEquip trnEquip{
		get{
			if(_equipJoin != null && _equipJoin.trn != null){
				return _equipJoin.trn;
			}

			return _trnEquip;
		}
		// Resolves the master from the trade record's mstId and redraws through mstEquip; null
		// clears the standalone master only.
		set{
			_trnEquip = value;
			if(_trnEquip != null){
				mstEquip = ISettingGetter<LitJson.JsonData, WeaponData>.table(_trnEquip.mstId);
			}else{
				mstEquip = null;
			}
		}
	}

	public ItemJoin itemJoin{
		get{
			return _itemJoin;
		}
		// Items never call CardType on the owned path, so the type icon keeps whatever the
		// previous binding set.
		set{
			_itemJoin = value;
			_monsterJoin = null;
			_equipJoin = null;

			//初期化（落ちないだけでなく正しいmstを参照するように実装後）
			if(_itemJoin != null && _itemJoin.mst != null){
				//ライブラリのみ、所持状況を見る
				if(_itemJoin.lib != null || _viewmode != ViewMode.Library){
					SpriteName = UtilityGame.GetItemCardId(_itemJoin.mst.index);
				}else{
					SpriteName = "GHL_DUMMY_101";
				}
				Rare = _itemJoin.mst.item_rare;
				Attribute = _itemJoin.mst.element;
				LimitCount = 0;//アイテムには限界突破回数がない
				// The LabelParam setter stores into _labelparam, so a monster or equipment bound
				// later keeps showing the item count unless the caller chooses another LabelParam.
				LabelParam = LabelParamEnum.PossetNum;

				Favorite = false;
				
				if(_itemJoin.trn != null){
					New = _itemJoin.trn.isNew;
				}else{
					New = false;
				}
			}else{
				SpriteName = "GHL_DUMMY_101";
				Rare = 1;
				CardType = 0;
				Attribute = 0;
				LabelParam = _labelparam;
				Favorite = false;
				New = false;
			}

			// Runs on every path, so an item card never shows the skill icon.
			if(spriteAttribute04 != null){
				spriteAttribute04.gameObject.SetActive(false);
			}

		}
	}

	/// <summary>
	/// Private counterpart of mstMonster: the join's master first, then the standalone record.
	/// </summary>
	private ItemData mstItem{
		get{
			if(_itemJoin != null && _itemJoin.mst != null){
				return _itemJoin.mst;
			}else if(_mstItem != null){
				return _mstItem;
			}
			return (null);
		}
		set{
			_mstItem = value;
			if(_mstItem != null){
				SpriteName = UtilityGame.GetItemCardId(_itemJoin.trn.item_id);
				Rare = _mstItem.rare;
				Attribute = _mstItem.element;
				LabelParam =_labelparam;
			}
		}
	}
	/// <summary>
	/// トレード用情報
	/// </summary>
	private TrnItem trnItem{
		get{
			if(_itemJoin != null && _itemJoin.trn != null){
				return _itemJoin.trn;
			}
			
			return _trnItem;
		}
		// Resolves the item master by item_id and assigns it through mstItem.
		set{
			_trnItem = value;
			if(_trnItem != null){
				mstItem = ISettingGetter<LitJson.JsonData, ItemData>.table(_trnItem.item_id);
			}else{
				mstItem = null;
			}
		}
	}


	public MstDefines mstDefines{
		get{
			// Fetched from MstDefinesGetter.GetCommon() on every access; nothing is cached here.
			return MstDefinesGetter.GetCommon();
		}
	}

	/// <summary>
	/// ラベルに表示する情報の種類
	/// </summary>
	public LabelParamEnum LabelParam{
		get{
			return _labelparam;
		}
		// Re-renders the labels at once, so assign it after the card data is bound, or the text
		// reflects the old card.
		set{
			_labelparam = value;
			SetLabelText(_labelparam);
		}
	}

	/// <summary>
	/// カードの置いてあるコンポーネントの要素を全てなくす
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void SetVisible(bool visible){
		// Changes only each widget's enabled flag in _widgetArr; GameObjects stay active, so child
		// state such as badges is kept.
		Array.ForEach(_widgetArr, (obj) => {
			obj.enabled = visible;
		});

	}

	/// <summary>
	/// ビューの状態を全部戻す
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	private void SetAllViewState(bool flg){
		//選択時のバナー
		if(spriteSelect){
			// Used by SetViewMode as a reset: it activates the select mask, right-up label and
			// center label, and each state then hides what it does not need.
			spriteSelect.gameObject.SetActive(flg);
		}
		//右上ラベル
		if(right_up_text){
			right_up_text.gameObject.SetActive(flg);
		}
		//中央ラベル
		if(center_text){
			center_text.gameObject.SetActive(flg);
		}

	}

	/// <summary>
	/// States ordered below GrayMask first reactivate the overlays and then hide per state.
	/// GrayMask and GrayMaskOff skip that reset and only add to or remove from the current look.
	/// For example, CardDisable leaves the mask active, enabled and tinted black, and hides both
	/// text labels.
	/// </summary>
	public void SetViewMode(CardViewState mode){
		//表示を戻す 
		if(mode < CardViewState.GrayMask){
			SetAllViewState(true);
		}
		
		switch(mode){
		case CardViewState.CardDefault:
		case CardViewState.CardCost:
			{
				//通常表示
				if(spriteSelect){
					spriteSelect.enabled = false;
					spriteSelect.gameObject.SetActive(false);
				}
			}
			break;
		case CardViewState.CardDisable:
			{
				//選択不可
				if(spriteSelect){
					spriteSelect.enabled = true;
					spriteSelect.color = COLOR_SELECT_BLACK;
				}
				if(right_up_text){
					right_up_text.gameObject.SetActive(false);
				}
				if(center_text){
					center_text.gameObject.SetActive(false);
				}
			}
			break;
		// The select mask's enabled flag is left as it was; the reset only reactivated its
		// GameObject, so the mask shows only if an earlier state enabled it.
		case CardViewState.CardMaterialShort:
			{
				//スキル素材不足
				if(spriteSelect){
				}
				//不足時に表示するようにしているので処理なし
				if(right_up_text){
					right_up_text.gameObject.SetActive(false);
				}
			}
			break;

		case CardViewState.CardAwake:
			{
				//覚醒済み
				if(spriteSelect){
				}
				if(center_text){
					center_text.gameObject.SetActive(false);
				}
				if(cost != null){
					NGUITools.SetActive(cost.gameObject, false);
				}
			}
			break;

		case CardViewState.CardCostShort:
			{
				//コスト不足
				if(spriteSelect){
				}
				//不足時に表示するようにしているので処理なし
				if(right_up_text){
					right_up_text.gameObject.SetActive(false);
				}
			}
			break;
		case CardViewState.CardCostDisable:
			{
				//コスト選択不可
				if(spriteSelect){
				}

				if(right_up_text){
					right_up_text.gameObject.SetActive(false);
				}
			}
			break;
		case CardViewState.CardCosthalf:
			{
				//コスト半分
				if(cost != null){
					NGUITools.SetActive(cost.gameObject, false);
				}

			}
			break;
		// If the mask is inactive, as after CardDefault, this falls back to the full CardDisable
		// look, including hidden labels. Otherwise it only re-enables and tints the active mask.
		// The recursion is one level deep, because CardDisable does not recurse.
		case CardViewState.GrayMask:
			{
				//グレー表示
				if(spriteSelect){
					if(!spriteSelect.gameObject.activeSelf){
						SetViewMode(CardViewState.CardDisable);
					}else{
						spriteSelect.enabled = true;
						spriteSelect.color = COLOR_SELECT_BLACK;
					}
				}
			}
			break;
		case CardViewState.GrayMaskOff:
			{
				// Disables only the renderer and keeps the GameObject active, so a later GrayMask
				// takes its tint-only branch.
				if(spriteSelect){
					spriteSelect.enabled = false;	
				}
			}
			break;

		}

	}

	public void SetButtonEnable(bool flag){
		if(buttons != null){
			// Sets the opposite value first, so the final assignment of flag always differs from
			// the previous value. OnEnable uses the same two-step pattern.
			Array.ForEach(buttons, (obj) => {
				obj.isEnabled = !flag;
				obj.isEnabled = flag;
			});
		}
				
	}

	public void SetButtonActionEnable(bool flag){
		if(buttons != null){
			Array.ForEach(buttons, (obj) => {
				// Turns the UIButton components themselves on or off and leaves isEnabled
				// untouched. OnEnable re-applies state only for components left enabled.
				obj.enabled = flag;
			});
		}
	}

	private GameObject buttonTarget;
	private string clickMethod;
	private string longpressMethod;

	/// <summary>
	/// The method names are sent by SendMessage from OnCardClick and OnCardLongPress; a null or
	/// empty name suppresses that event.
	/// </summary>
	public void SetButtonMethod(GameObject target, string clickmethod, string longpressmethod){
		buttonTarget = target;
		clickMethod = clickmethod;
		longpressMethod = longpressmethod;
	}

	/// <summary>
	/// Re-assigns the current join to itself so its setter redraws under the new mode. At most one
	/// join is non-null, because each join setter clears the others. A card bound only through
	/// standalone master or trade records is not redrawn.
	/// </summary>
	public void SetViewMode(ViewMode mode){
		_viewmode = mode;

		if(monsterJoin != null){
			monsterJoin = monsterJoin;
		}else if(equipJoin != null){
			equipJoin = equipJoin;
		}else if(itemJoin != null){
			itemJoin = itemJoin;
		}
	}

	/// <summary>
	/// True when the trade level has reached the cap from CalcMaxLv for this index and limit-break
	/// count; without both monster records, and so for equipment and items, it returns false.
	/// </summary>
	public bool CheckMaxLevel(){

		//モンスター情報があるかチェック
		if(mstMonster != null && trnMonster != null){
			return(trnMonster.level >= UtilityGame.CalcMaxLv(mstMonster.index, trnMonster.limitbreakCount));
		}
		return (false);
	}

	/// <summary>
	/// 選択用マークをチップ上に追加する
	/// </summary>
	public SelectCardBase selectMark;

	/// <summary>
	/// Instantiates the prefab under this card, adds a T component and hides it through
	/// SetView(false). Each call replaces the selectMark reference, so keep the returned mark if an
	/// earlier one still matters.
	/// </summary>
	public T CreateSelectMark<T>(UnityEngine.Object prefab)where T : SelectCardBase{
		GameObject obj = GameObject.Instantiate(prefab) as GameObject;
		
		UIControllBase.SetParent(obj, gameObject);

		T mark = obj.AddComponent<T>();
		selectMark = mark;
		selectMark.SetView(false);

		return (mark);
	}

	#region PrivateMethods
	
	/// <summary>
	/// カードに入っている限界突破状態を組み込む
	/// </summary>
	private void SetMaskPartsSprite(){
		// Draws one badge per armor part into the four limit-break sprites. Part i uses
		// parts_release_level_(i+1) and the success type from partsList[i] when the list is that
		// long, else 0. Without a trade record every slot is asked with level 1 and release level
		// 0.
		for(var i=0; i<4; i++){
			string spriteCount = string.Empty;

			//パーツの接地状態
			int successType = 0;
			//現在のレベル
			int _level = 1;
			//釈放レベル
			int _releaseLevel = 0;
			
			//パーツ取得レベルの調整
			if(_equipJoin != null && _equipJoin.trn != null){
				_level = _equipJoin.trn.level;
				switch(i){
				case 0:
					_releaseLevel = equipJoin.mst.parts_release_level_1;
					break;
				case 1:
					_releaseLevel = equipJoin.mst.parts_release_level_2;
					break;
				case 2:
					_releaseLevel = equipJoin.mst.parts_release_level_3;
					break;
				case 3:
					_releaseLevel = equipJoin.mst.parts_release_level_4;
					break;
				}

				if(_equipJoin.trn.partsList != null){
					if(i < _equipJoin.trn.partsList.Length){
						successType = equipJoin.trn.partsList[i].successType;
					}
				}
			}

			//表示されるアイコンを探して画像に当て込む
			//スプライトがない場合はnullを返す
			UtilityGame.GetMaskPartsIconSprite(_level, _releaseLevel, successType, out spriteCount);
			// IsNullOrEmpty also covers a null result from the helper.
			if(string.IsNullOrEmpty(spriteCount)){
				NGUITools.SetActive(spriteRebirth[i].gameObject, false);
			}else{
				NGUITools.SetActive(spriteRebirth[i].gameObject, true);
				spriteRebirth[i].spriteName = spriteCount;//限界突破のアイコン
			}
			SetButtonSetting(spriteRebirth[i]);
		}
	}

	/// <summary>
	/// 画面端をオーバーしたカードは画面外に放出する
	/// </summary>
	/// <param name="pos">Position.</param>
	private void SetCardVisible(Vector4 pos){

		// The vector packs the view centre (x, y) and the allowed distance from it (z, w). For
		// example, pos (0, 0, 300, 200) with the card at local x 350 gives |0 - 350| = 350 > 300,
		// so all widgets are disabled.
		float _scrollHlimit = pos.x;
		float _scrollVlimit = pos.y;
		float _scrollHlimitRange = pos.z;
		float _scrollVlimitRange = pos.w;

		Vector3 selfPos = base.transform.localPosition;

		if(_scrollHlimitRange < Mathf.Abs(_scrollHlimit - selfPos.x) || _scrollVlimitRange < Mathf.Abs(_scrollVlimit - selfPos.y)){
			//表示枠外
			Array.ForEach(_widgetArr, (obj) => {
				obj.enabled = false;
			});
		}else{
			//表示枠内
			Array.ForEach(_widgetArr, (obj) => {
				obj.enabled = true;
			});
		}
	}

	string GetCardInfoText(string param){
		// Missing keys give an empty string, which BaseText turns into a hidden label.
		if(mstDefines.card_info.ContainsKey(param)){
			return mstDefines.card_info[param];
		}
		return(string.Empty);
	}

	/// <summary>
	/// ラベルに表示するテキストを変更する
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void SetLabelText(LabelParamEnum param){
		// Each case sets both texts through the properties, so an empty string also hides the
		// matching label. Every value without its own case falls into the default, which clears
		// and hides both labels.
		switch(param){
		case LabelParamEnum.Level:
			{
				BaseText = GetCardInfoText(LabelParamEnum.Level.ToString());
				LabelText = GetLevelText();
			}break;
		case LabelParamEnum.Cost:
			{
				BaseText = string.Empty;
				LabelText = GetCostText();
			}break;
		case LabelParamEnum.CardNo:
			{
				BaseText = GetCardInfoText(param.ToString());
				LabelText = GetCardNoText();
			}break;
		case LabelParamEnum.PossetNum:
			{
				BaseText = GetCardInfoText(param.ToString());
				LabelText = GetPssetNumText();
			}break;
		case LabelParamEnum.Price:
			{
				int price = 0;
				
				//モンスター情報があるかチェック
				if(trnMonster != null){
					price = trnMonster.price;
				}
				// Assigned after the monster price, so when both trade records exist the equipment
				// price is the one shown.
				if(trnEquip != null){
					price = trnEquip.price;
				}

				LabelText = price.ToString();
				BaseText = GetCardInfoText(param.ToString());
			}break;
		default:
		case LabelParamEnum.Attribute:
		case LabelParamEnum.None:
			{
				LabelText = string.Empty;
				BaseText = string.Empty;
			}break;
			
		}
	}

	/// <summary>
	/// 表示モードがレベルに切り替わったときに表示されるレベル情報を切り替える
	/// </summary>
	/// <returns>The level text.</returns>
	string GetLevelText(){
		// A join must be bound; a standalone trade record alone does not produce a level here.
		string text = "Lv.1";
		//モンスター情報があるかチェック
		if(_monsterJoin != null && trnMonster != null){
			text = "Lv." + trnMonster.level;
		}else if(_equipJoin != null && trnEquip != null){
			text = "Lv." + trnEquip.level;
		}else{
			//ソートを動的に変更しても表記が強制でLvになるのでここでベった書きになります
			//既存の表示系に影響を与えないためにこうなってます
			BaseText = GetCardInfoText(string.Empty);
			LabelText = "?";
		}

		return(text);
	}
	
	/// <summary>
	/// The monster branch needs only the join, with awakening 0 when there is no trade record; the
	/// equipment branch needs its trade record. The result reads like "Cost 12".
	/// </summary>
	string GetCostText(){
		string text = string.Empty;
		//モンスター情報があるかチェック
		if(_monsterJoin != null){
			text = string.Format("Cost {0}", UtilityGame.CalcCost(int.Parse(_monsterJoin.mst.index), _monsterJoin.mst.cost, (_monsterJoin.trn != null) ? _monsterJoin.trn.awakeCount : 0));
		}else if(_equipJoin != null && trnEquip != null){
			text = string.Format("Cost {0}", UtilityGame.CalcCost(int.Parse(_equipJoin.mst.index), _equipJoin.mst.cost, _equipJoin.trn.awakeCount));
		}else{
			//ソートを動的に変更しても表記が強制でLvになるのでここでベった書きになります
			//既存の表示系に影響を与えないためにこうなってます
			BaseText = GetCardInfoText(string.Empty);
			LabelText = "?";
		}
		
		return(text);
	}

	string GetCardNoText(){
		string text = string.Empty;
		//モンスター情報があるかチェック
		if(_monsterJoin != null && mstMonster != null){
			// The 0000 format pads to at least four digits: 7 becomes "No.0007" and 12345 stays
			// "No.12345".
			text = string.Format("No.{0:0000}", mstMonster.chara_book_id);
		}else if(_equipJoin != null && mstEquip != null){
			text = string.Format("No.{0:0000}", mstEquip.library_id);
		}else if(_itemJoin != null && mstItem != null){
			text = string.Format("No.{0:0000}", mstItem.library_id);
		}else{
			//ソートを動的に変更しても表記が強制でLvになるのでここでベった書きになります
			//既存の表示系に影響を与えないためにこうなってます
			BaseText = GetCardInfoText(string.Empty);
			LabelText = "?";
		}
		return(text);
	}

	string GetPssetNumText(){
		if(trnItem != null){
			// The count is followed by a counter suffix; with no trade record the text is the zero
			// count.
			return(trnItem.num.ToString() + "コ");
		}

		return ("0コ");
	}

	/// <summary>
	/// Maps the two lock bits to a star sprite: 1 gives star_01, 2 gives star_02, and 3 (both)
	/// gives star_03. Any other value gives an empty name.
	/// </summary>
	string getFavoriteSpriteName(int flag){
		if(flag == 1){
			return FavoriteSprite.star_01.ToString();
		}else if(flag == 2){
			return FavoriteSprite.star_02.ToString();
		}else if(flag == 3){
			return FavoriteSprite.star_03.ToString();
		}
		
		return(string.Empty);
	}

	private void UpdateCardFavoriteMark(){
		UpdateLockMarkSprite();
	}
	
	private void UpdateCardAutoCombineMark(){
		UpdateLockMarkSprite();
	}
	
	private void UpdateLockMarkSprite(){
		
		//お気に入り、合成禁止マークの更新
		int flag = 0;
		if(_monsterJoin != null && _monsterJoin.trn != null){
			if(spriteFavorite != null){
				// Bit 1 is locked and bit 2 is autoCombineLock, so a card with both set gets flag
				// 3. The flag is built only when the favorite sprite exists, so spriteFavorite is
				// never dereferenced below when it is null.
				flag = ((monsterJoin.trn.locked) ? 1 : 0) | ((monsterJoin.trn.autoCombineLock) ? 2 : 0);	
			}
		}else if(_equipJoin != null && _equipJoin.trn != null){
			if(spriteFavorite != null){
				flag = ((equipJoin.trn.locked) ? 1 : 0) | ((equipJoin.trn.autoCombineLock) ? 2 : 0);	
			}
		}
		
		// No lock hides the mark; without a trade record the flag stays 0, so the mark is hidden.
		if(flag > 0){
			spriteFavorite.spriteName = getFavoriteSpriteName(flag);
			Favorite = true;
		}else{
			Favorite = false;
		}
	}
	
	private void UpdateCardNewMark(){
		//New マークの更新
		if(_monsterJoin != null && _monsterJoin.trn != null){
			if(labelNew != null){
				// Reads isNew from whichever join has a trade record; with neither, the New label
				// keeps its current state.
				NGUITools.SetActive(labelNew.gameObject, (monsterJoin.trn.isNew));
			}
		}else if(_equipJoin != null && _equipJoin.trn != null){
			if(labelNew != null){
				NGUITools.SetActive(labelNew.gameObject, (equipJoin.trn.isNew));
			}
		}

	}
	

	#endregion
	#region event
	/// <summary>
	/// Wired to onClick in awakeControll. Unity's bool check on the target is false once that
	/// object is destroyed, and the card passes itself as the message argument.
	/// </summary>
	private void OnCardClick(){
		if(buttonTarget && !string.IsNullOrEmpty(clickMethod)){
			buttonTarget.SendMessage(clickMethod, this);
		}
	}

	/// <summary>
	/// Same routing as OnCardClick, for the long-press event.
	/// </summary>
	private void OnCardLongPress(){
		if(buttonTarget && !string.IsNullOrEmpty(longpressMethod)){
			buttonTarget.SendMessage(longpressMethod, this);
		}
	}

	private void OnEnable(){
		//ボタンのアクティブ状態を戻す
		if(buttons != null){
			// Only enabled buttons are re-applied; isEnabled is flipped and set back so the stored
			// value goes through a change when the card becomes active again.
			Array.ForEach(buttons, (obj) => {
				if(obj.enabled){
					bool state = obj.isEnabled;
					obj.isEnabled = !state;
					obj.isEnabled = state;
				}
			});
		}
	}
	#endregion
	#region overrideMethods
	protected override void awakeControll(){
		// Must come before any widget setter runs, because the join setters keep a label choice
		// other than None.
		_labelparam = LabelParamEnum.Level;	//デフォルトはレベル表示

		//チップ部分のアイコンを設定
		spriteIcon = getWidget<UISprite>("chara");

		//フレーム
		spriteFrame = getWidget<UISprite>("fream");
		//ステータス
		spriteState_01 = getWidget<UISprite>("state_01");
		
		//New情報
		labelNew = getWidget<UILabel>("new");
		//装備中の表示欄
		labelEquip = getWidget<UILabel>("equipment");
		
		//選択状態の黒いマスク
		spriteSelect = getWidget<UISprite>("select");

		//お気に入り表示欄
		spriteFavorite = getWidget<UISprite>("favorite");

		//キャラ専属スキル表示欄
		spriteAttribute04 = getWidget<UISprite>("icon_attribute_04");

		//スプライト
		UISprite spriteHalf = getWidget<UISprite>("half");
		if(spriteHalf != null){
			spriteHalf.enabled = false;
		}
		
		//Newラベルの設定
		if(labelNew != null)
		{
			labelNew.enabled = true;
			NGUITools.SetActive(labelNew.gameObject, false);
		}

		//お気に入りの表示
		if(spriteFavorite != null)
		{
			spriteFavorite.enabled = true;
			// The favorite mark starts active and enabled. Favorite later toggles only its active
			// state, and the getter needs both.
			NGUITools.SetActive(spriteFavorite.gameObject, true);
		}
		
		//アイコン上の装備中に切り替えるアイコンの表示
		if(spriteState_01 != null){
			spriteState_01.enabled = true;
			NGUITools.SetActive(spriteState_01.gameObject, false);
		}

		//装備中の表示
		if(labelEquip != null)
		{
			labelEquip.enabled = false;
			NGUITools.SetActive(labelEquip.gameObject, false);
		}

		//選択した状態のカバー処理
		if(spriteSelect != null)
		{
			spriteSelect.enabled = false;
			NGUITools.SetActive(spriteSelect.gameObject, false);
		}

		//Lv情報ラベルの設定
		label = getWidget<UILabel>("Lv");
		if(label != null){
			// Placeholder text shown until a card is bound and LabelParam renders the real level.
			label.text = "Lv.?";
		}

		//コスト表示
		cost = getWidget<UILabel>("cost");
		if(cost != null){
			// Seeded with "0" so the Cost getter can parse it before any card is bound.
			cost.text = "0";
			NGUITools.SetActive(cost.gameObject, false);
		}

		//カード下部分の説明文ラベル
		base_text = getWidget<UILabel>("base_text");
		if(base_text != null){
			base_text.text = string.Empty;
		}
		
		//限界突破情報
		spriteRebirth = new UISprite[4];
		spriteRebirth[0] = getWidget<UISprite>("rebith_01");
		spriteRebirth[1] = getWidget<UISprite>("rebith_02");
		spriteRebirth[2] = getWidget<UISprite>("rebith_03");
		spriteRebirth[3] = getWidget<UISprite>("rebith_04");

		//限界突破毎の説明文アイコン
		right_up_text = getWidget<UILabel>("right_up_text");
		center_text = getWidget<UILabel>("center_text");

		//Button
		buttons = this.GetComponents<UIButton>();
		AddEventTrigger(gameObject, this, "OnCardClick", "onClick");
		AddEventTrigger(gameObject, this, "OnCardLongPress", "onLongPress");
		
		// The animator, when present, starts disabled; nothing in this class enables it again.
		spriteAnimator = GetComponent<Animator>();
		if(spriteAnimator != null){
			//Scene別にenable切り替え
			spriteAnimator.enabled = false;
		}
		// 初期化
		CardState = CardViewState.CardDefault;
	}

	/// <summary>
	/// Empty overrides: the card does no work on start, per frame or on destroy.
	/// </summary>
	protected override void startControll(){
		
	}

	protected override void updateControll(){
	}

	protected override void destroyControll(){
		
	}
	#endregion
}
