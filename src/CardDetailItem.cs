/*
 * Shows the detail view for a non-mask item held in itemJoin. awakeControll looks up the name,
 * description and owned-count labels and the category mark under the "window" child once.
 * UpdateParamView runs only when itemJoin and its master record are set. It fills the text fields
 * and the category mark right away. It also hides the card sprite and starts an asset bundle load
 * whose callback sets the picture, the number position, the element icon and the rarity frames.
 * base.UpdateParamView follows in every case. The lifecycle overrides only forward to the base
 * class.
 */
using System;
using UnityEngine;

public class CardDetailItem : CardDetailBase
{

	/// <summary>
	/// Root of every lookup in awakeControll; when the "window" child is missing, awakeControll
	/// returns early and every widget field below stays null.
	/// </summary>
	GameObject mWindow;


	// ステータス
	UILabel mCard_Name;					// カード名称
	UILabel mExplain_Text;				// カード解説テキスト
	UILabel mNumPossession;				// 所持数

    UISprite mItemType;                 // アイテムマーク

	public override void SetView( bool flag ){
		base.SetView( flag );
	}

	/// <summary>
	/// Runs once to resolve widgets; only a missing window stops it, since the later checks do not
	/// return and one missing child does not prevent the remaining lookups.
	/// </summary>
	protected override void awakeControll() {

		base.awakeControll();

		Transform tmp;
		tmp = transform.Find("window");
		if( Utility.NullObjectCheck( tmp, "window is not found." ) ) { return; }
		mWindow = tmp.gameObject;

		mCard_Name = findObject<UILabel>(mWindow, "card_name/name" );
		Utility.NullObjectCheck( mCard_Name, "card_name/name is not found." );

		mExplain_Text = findObject<UILabel>(mWindow, "ITM_description/description" );
		Utility.NullObjectCheck( mExplain_Text, "ITM_description/description is not found." );

		mNumPossession = findObject<UILabel>(mWindow, "possession/possession_num" );
		Utility.NullObjectCheck( mNumPossession, "possession/possession_num is not found." );

        mItemType = findObject<UISprite>(mWindow, "object");
        Utility.NullObjectCheck(mItemType, "object is not found.");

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
	/// Text fields are set immediately, while the card picture waits for the asset bundle callback;
	/// base.UpdateParamView is reached whether or not the item data was present.
	/// </summary>
	protected override void UpdateParamView() {

		if( itemJoin != null && itemJoin.mst != null ) {

            // Stays hidden until setImageAction assigns the loaded atlas and sprite.
            NGUITools.SetActive(mCardPicture.mCard.gameObject , false);

            // The lambda reads itemJoin when it runs, not when it is built, so if itemJoin has
            // changed by then the picture follows the newer item.
            System.Action setImageAction = ()=>
            {
                string tmpSpriteName;
                // mst.index must be a decimal integer string, since int.Parse throws otherwise;
                // the same number keys the bundle load below.
                UIAtlas atlas = SystemBase<CardResManager>.Instance.GetAtlas(
                    int.Parse(itemJoin.mst.index), out tmpSpriteName);

                NGUITools.SetActive(mCardPicture.mCard.gameObject , true);
                mCardPicture.mCard.atlas = atlas;
                mCardPicture.mCard.spriteName = tmpSpriteName;

                // AwakeItem always uses the N number offset and hides the element icon and both
                // frames; TradeItem and all other categories choose offset and frame from the
                // rarity string, and only the default branch can show an element icon.
                switch( (Define.eItemCategoryType)itemJoin.mst.category ){
                    case Define.eItemCategoryType.AwakeItem:
                        mCardPicture.mNoOffset_Mode = 0;
                        mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
                        // {0:0000} pads to at least four digits: library_id 7 gives "No.0007",
                        // while 12345 stays "No.12345".
                        mCardPicture.mCardNo.text = string.Format("No.{0:0000}",itemJoin.mst.library_id);

                        mCardPicture.mElement.spriteName = string.Empty;
                        NGUITools.SetActive(mCardPicture.mElement.gameObject , false);

                        NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
                        NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
                        break;

                    case Define.eItemCategoryType.TradeItem:
                        // rare indexes the common rarity table; only the exact string "UR" selects
                        // mode 1 with the UR offset, every other value gives mode 0 with the N
                        // offset.
                        if( MstDefinesGetter.GetCommon().rare[itemJoin.mst.rare] == "UR" ){
                            mCardPicture.mNoOffset_Mode = 1;
                            mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_UR.transform.localPosition;
                        }else{
                            mCardPicture.mNoOffset_Mode = 0;
                            mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
                        }
                        mCardPicture.mCardNo.text = string.Format("No.{0:0000}",itemJoin.mst.library_id);
                        mCardPicture.mElement.spriteName = string.Empty;
                        NGUITools.SetActive(mCardPicture.mElement.gameObject , false);

                        // At most one frame shows: "R" selects the R frame, "SSR" the SSR frame,
                        // any other rarity hides both.
                        if( MstDefinesGetter.GetCommon().rare[itemJoin.mst.rare] == "R" ){
                            NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , true);
                            NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
                        }else if( MstDefinesGetter.GetCommon().rare[itemJoin.mst.rare] == "SSR" ){
                            NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
                            NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , true);
                        }else{
                            NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
                            NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
                        }
                        break;

                    default:
                        if( MstDefinesGetter.GetCommon().rare[itemJoin.mst.rare] == "UR" ){
                            mCardPicture.mNoOffset_Mode = 1;
                            mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_UR.transform.localPosition;
                        }else{
                            mCardPicture.mNoOffset_Mode = 0;
                            mCardPicture.mCardNo.transform.localPosition = mCardPicture.mNoOffset_N.transform.localPosition;
                        }

                        mCardPicture.mCardNo.text = string.Format("No.{0:0000}",itemJoin.mst.library_id);
                        // The element icon draws from the same atlas as the card image and is
                        // hidden when GetElementSprite returns an empty name.
                        mCardPicture.mElement.atlas = atlas;
                        mCardPicture.mElement.spriteName = UtilityGame.GetElementSprite(itemJoin.mst.element);
                        if( mCardPicture.mElement.spriteName == string.Empty ){
                            mCardPicture.mElement.gameObject.SetActive(false);
                        }else{
                            mCardPicture.mElement.gameObject.SetActive(true);
                        }

                        if( MstDefinesGetter.GetCommon().rare[itemJoin.mst.rare] == "R" ){
                            NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , true);
                            NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
                        }else if( MstDefinesGetter.GetCommon().rare[itemJoin.mst.rare] == "SSR" ){
                            NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
                            NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , true);
                        }else{
                            NGUITools.SetActive(mCardPicture.mRCardFrame.gameObject , false);
                            NGUITools.SetActive(mCardPicture.mSSRCardFrame.gameObject , false);
                        }
                        break;
                }
            };

            // setImageAction is handed to the loader as the callback for this index, so the
            // picture fields are only touched from there.
            SystemBase<CardResManager>.Instance.LoadAsyncAssetBundle(int.Parse(itemJoin.mst.index),
                                                                     setImageAction);
			mCard_Name.text = itemJoin.mst.name;

			// The count text is written even for zero, but at zero the label's parent group is
			// hidden, so nothing shows.
			mNumPossession.text = itemJoin.trn.num.ToString();
			if( itemJoin.trn.num == 0 ){
				NGUITools.SetActive(mNumPossession.transform.parent.gameObject, false);
			}else{
				NGUITools.SetActive(mNumPossession.transform.parent.gameObject, true);
			}

			mExplain_Text.text = itemJoin.mst.explain_text;

			//アイテムの種別で画像を切り替え
			switch((Define.eItemCategoryType)itemJoin.mst.category){
				// Categories without their own case clear the mark; the four listed categories
				// each get a fixed sprite name, and the position of default among the cases does
				// not matter.
				default:
					mItemType.spriteName = string.Empty;
					break;
				case Define.eItemCategoryType.Strengthening:
					//強化素材
					mItemType.spriteName = "objest_01";
					break;
				case Define.eItemCategoryType.LimitBreak:
					//限界突破
					mItemType.spriteName = "objest_02";
					break;
				case Define.eItemCategoryType.AwakeItem:
					//覚醒
					mItemType.spriteName = "objest_03";
					break;
				case Define.eItemCategoryType.TradeItem:
					//特別交換用アイテム
					mItemType.spriteName = "objest_04";
					break;
			}

		}

		base.UpdateParamView();
	}

}
