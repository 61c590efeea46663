/*
 * A card list for the awakening screen that hands taps to the MonsterArousal owner given by
 * SetReceiver and marks each card's state as it is built. Each card runs CardBaseSetting, then
 * SetBaseCardSelectEnable, which flags deck use, disables cards at the awakening cap, and labels a
 * card as awakenable when CheckItemNum finds enough material of the same race. The lifecycle and
 * filter overrides only call the base class.
 */
using UnityEngine;
using System;
public class MonsterArousalList : TrnMonsterListBase
{
    MonsterArousal arousalRoot;


    public void SetView(bool flag)
    {
        // Each camera's UICamera is switched along with it, so when the list is hidden it also
        // stops taking input.
        camraList.ForEach(obj =>
        {
            obj.enabled = flag;
            var uc = obj.GetComponent<UICamera>();
            if (uc != null)
                uc.enabled = flag;
        });
    }
    /// <summary>
    /// 受け取り側を引き受け(Sendイメージ)
    /// </summary>
    /// <param name="root"></param>
    public void SetReceiver(MonsterArousal root)
    {
        arousalRoot = root;

    }
    /// <summary>
    /// カードベースの選択制御
    /// </summary>
    /// <param name="ucc"></param>
    private void SetBaseCardSelectEnable(UICardControll ucc)
    {
        var mj = ucc.monsterJoin;
        var use = false;
        var max = false;
        // Cards without master or owned data keep use and max false.
        if (mj != null && mj.mst != null && mj.trn != null)
        {
            use = DeckUseInventoryIds.Contains(mj.trn.userInventoryId);
            // At an awkCount of 999 or more the card's button is disabled and it is never shown as
            // awakenable.
            max = (mj.trn.awkCount >= 999);
        }
        if (ucc != null)
        {
            ucc.SetButtonEnable(!max);
            ucc.Use = use;

            // The awake state needs the card below the cap plus enough material. For example, with
            // awake_item_use 3, a stock of 5 gives awakenable and a stock of 2 gives default.
            if (!max && mj != null && mj.mst != null && CheckItemNum(ucc.monsterJoin))
            {
                ucc.CardState = UICardControll.CardViewState.CardAwake;
                ucc.LabelRightUp = "覚醒可能";
            }
            else
            {
                ucc.CardState = UICardControll.CardViewState.CardDefault;
            }
            ucc.CardState = UICardControll.CardViewState.GrayMaskOff;
        }
    }
    /// <summary>
    /// アイテムの数チェック
    /// </summary>
    /// <param name="mj"></param>
    /// <returns></returns>
    bool CheckItemNum(MonsterJoin mj)
    {
        // arousalRoot is read here without a null check, so SetReceiver must run before cards are
        // built.
        if (arousalRoot.MatrialItemJoin != null)
        {
            // Takes the first material item whose chara_race matches the monster's race. Other
            // items of that race are not counted.
            var item = arousalRoot.MatrialItemJoin.Find(c => c.mst.chara_race == mj.mst.chara_race);
            if (item != null)
            {
                // A cost of zero or less returns false even when the item is held.
                if (0 < mj.mst.awake_item_use)
                    return (mj.mst.awake_item_use <= item.trn.num);
            }
        }
        return false;
    }

    /// <summary>
    /// お気に入り状態の変更割り込み。
    /// </summary>
    public override void UpdateCardFavorite()
    {
        base.UpdateCardFavorite();
    }

    protected override void awakeControll()
    {
        base.awakeControll();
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

    /// <summary>
    /// カードクリック（短押し）
    /// </summary>
    /// <param name="ucc"></param>
    protected override void OnCardClick(UICardControll ucc)
    {
        // Taps are ignored until a receiver is set. Only cards with owned monster data are passed
        // on.
        if (arousalRoot != null)
        {
            var mj = ucc.monsterJoin;
            if (mj != null && mj.trn != null)
            {
                arousalRoot.SelectUnit(mj);
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
            }
        }
    }

    /// <summary>
    /// カードクリック（長押し）
    /// </summary>
    /// <param name="ucc"></param>
    protected override void OnCardLongPress(UICardControll ucc)
    {
        Debug.Log("OnCardLongPress");
        if (arousalRoot != null)
        {
            // Checks for monster, equipment and then item data, and opens the first one found.
            // Each branch returns, so only one detail view opens per press.
            var mj = ucc.monsterJoin;
            if (mj != null && mj.trn != null)
            {
                arousalRoot.SelectUnitDetail(mj, true);
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                return;
            }
            var ej = ucc.equipJoin;
            if (ej != null && ej.trn != null)
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                arousalRoot.SelectUnitDetail(ej, true);
                return;
            }
            var ij = ucc.itemJoin;
            if (ij != null && ij.trn != null)
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
                // Item details are requested without the second argument that the monster and
                // equipment calls pass.
                arousalRoot.SelectUnitDetail(ij);
                return;
            }
        }
    }

    /// <summary>
    /// フィルターが効いているか
    /// リストから除外するもの
    /// </summary>
    /// <param name="mj"></param>
    /// <returns></returns>
    protected override bool CheckFilter(MonsterJoin mj)
    {
        return base.CheckFilter(mj);
    }

    /// <summary>
    /// カードベースの情報を設定
    /// </summary>
    /// <param name="cardBase"></param>
    protected override void CardBaseSetting(ref CardObjBase cardBase)
    {
        // The base setup runs first so the card already has its data when its awakening state is
        // worked out.
        base.CardBaseSetting(ref cardBase);
        var ucc = cardBase.uiCardControll;
        if (ucc != null)
        {
            SetBaseCardSelectEnable(ucc);
        }

        if (ucc != null)
        {
            var sm = ucc.selectMark;
            if (sm != null)
            {
                // The selection mark is hidden on every card in this list.
                sm.SetView(false);
            }
        }
    }
}
