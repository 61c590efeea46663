/*
 * Binds the labels of a battle score panel and keeps them filled with the wave, turn, money and
 * treasure counts, each capped to a fixed number of digits. SetUp runs from the awake hook,
 * registers the static instance and finds each label by a fixed child path under "score". The
 * update hook then pulls values from StepLoaderController, QuestManager and BattleSystem every
 * frame. ReqTreasureAnim replays a treasure pickup effect, and IsTreasureAnimEnd polls that
 * effect's Animator so callers can wait for it to finish.
 */
using System;
using System.Linq;
using UnityEngine;

public class ScoreControl : UIControllBase
{
    /// <summary>
    /// ウェーブ数
    /// </summary>
    private UILabel mWave = null;

    /// <summary>
    /// 所持金額
    /// </summary>
    private UILabel mMoney = null;

    /// <summary>
    /// ターン数
    /// </summary>
    private GameObject mTurn = null;
    private UILabel mNowTurn = null;
    private UILabel mMaxTurn = null;

    /// <summary>
    /// お宝ゴールド
    /// </summary>
    private UILabel mTreasureGoldLabel = null;

    /// <summary>
    /// お宝シルバー
    /// </summary>
    private UILabel mTreasureSilverLabel = null;

    /// <summary>
    /// お宝ブロンズ
    /// </summary>
    private UILabel mTreasureBronzeLabel = null;

    /// <summary>
    /// 自分自身. シングルトン
    /// </summary>
    private static ScoreControl mInstance = null;

    /// <summary>
    /// Returns the instance registered in SetUp, which is null before awake and after destroy.
    /// </summary>
    public static ScoreControl getInstance()
    {
        return mInstance;
    }

    protected override void awakeControll()
    {
        // Labels are looked up at awake so they are bound before the first update pushes values
        // into them.
        SetUp();
    }

    protected override void startControll()
    {

    }

    protected override void updateControll()
    {
        // Each of these returns early when its label was not bound, so a missing label only stops
        // that one readout.
        UpdateWave();
        UpdateTurn();
        UpdateMoney();
        UpdateTreasure();
    }

    protected override void destroyControll()
    {
        // Clearing the static keeps getInstance from handing out a destroyed controller.
        mInstance = null;
        base.destroyControll();
    }

    /// <summary>
    /// 各項目の取得
    /// </summary>
    private void SetUp()
    {
        // The instance is set first because the lookups below go through mInstance.
        mInstance = this;

        //　ウェーブ数
        Transform trans = mInstance.gameObject.transform.Find("score/wave/Label_wave");
        mWave = trans.GetComponent<UILabel>();
        if (mWave == null)
        {
            Debug.LogError("Label_wave not found");
        }

        //　ターン数
        Transform trans_turn = mInstance.gameObject.transform.Find("score/turn");
        // The turn block is optional: when "score/turn" is absent mTurn stays null and UpdateTurn
        // does nothing.
        if (trans_turn)
        {
            mTurn = trans_turn.gameObject;
            this.mMaxTurn = this.findObject<UILabel>(mTurn, "Sprite_turn_right");
            Utility.NullObjectCheck(this.mMaxTurn, "Sprite_turn_right is not found");

            this.mNowTurn = this.findObject<UILabel>(mTurn, "Label_turn_left");
            Utility.NullObjectCheck(this.mNowTurn, "Label_turn_left is not found");
        }
        else
        {
            Debug.LogError("BattleUI turn object is not found");
        }

        //　所持金額
        Transform trans_money = mInstance.gameObject.transform.Find("score/icon_currency/Label_currency");
        mMoney = trans_money.GetComponent<UILabel>();
        if (mMoney == null)
        {
            Debug.LogError("Label_currency not found");
        }

        //　お宝ゴールド
        Transform trans_t01 = mInstance.gameObject.transform.Find("score/icon_get_item_01/Label_get_item_01");
        mTreasureGoldLabel = trans_t01.GetComponent<UILabel>();
        if (mTreasureGoldLabel == null)
        {
            Debug.LogError("Label_get_item_01 not found");
        }

        //　お宝シルバー
        Transform trans_t02 = mInstance.gameObject.transform.Find("score/icon_get_item_02/Label_get_item_02");
        mTreasureSilverLabel = trans_t02.GetComponent<UILabel>();
        if (mTreasureSilverLabel == null)
        {
            Debug.LogError("Label_get_item_02 not found");
        }

        //　お宝ブロンズ
        Transform trans_t03 = mInstance.gameObject.transform.Find("score/icon_get_item_03/Label_get_item_03");
        mTreasureBronzeLabel = trans_t03.GetComponent<UILabel>();
        if (mTreasureBronzeLabel == null)
        {
            Debug.LogError("Label_get_item_03 not found");
        }
    }

    private void UpdateWave()
    {
        if (mWave == null)
        {
            return;
        }

        // Waves are zero-padded to two digits: 7 shows as "07", 12 as "12".
        if (StepLoaderController.instance.dataclass.current < 10)
        {
            mWave.text = string.Format("0{0}", StepLoaderController.instance.dataclass.current);
        }
        else
        {
            mWave.text = string.Format("{0}", StepLoaderController.instance.dataclass.current);
            // Values above 99 overwrite the text just set, so 150 shows as "99".
            if (StepLoaderController.instance.dataclass.current > 99)
            {
                mWave.text = string.Format("{0}", 99);
            }
        }
    }

    /// <summary>
    /// 所持金額更新
    /// </summary>
    private void UpdateMoney()
    {
        if (mMoney == null)
        {
            return;
        }

        // Money is capped at six digits: 1234567 shows as 999999.
        mMoney.text = string.Format("{0}", Mathf.Min(BattleSystem.Instance.GetMoney, 999999));
    }

    /// <summary>
    /// お宝更新
    /// </summary>
    private void UpdateTreasure()
    {
        if (mTreasureSilverLabel == null)
        {
            return;
        }

        if (mTreasureBronzeLabel == null)
        {
            return;
        }

        // Each treasure count is capped at 99.
        mTreasureGoldLabel.text = string.Format("{0}", Mathf.Min(BattleSystem.Instance.GetTreasureGold, 99));
        mTreasureSilverLabel.text = string.Format("{0}", Mathf.Min(BattleSystem.Instance.GetTreasureSilver, 99));
        mTreasureBronzeLabel.text = string.Format("{0}", Mathf.Min(BattleSystem.Instance.GetTreasureBronze, 99));
    }

    private void UpdateTurn()
    {
        if (mTurn == null)
            return;

        // The turn labels change only while the quest shows a turn limit; otherwise they keep
        // their last text.
        if (QuestManager.Instance.IsDispTurnLimit())
        {
            // The limit grows with each wave continue: a limit of 20 with one continue shows 40.
            mMaxTurn.text = string.Format("{0}",
                QuestManager.Instance.getLimitTurnNum * (BattleSystem.Instance.WaveContinueNum + 1)
                );
            // After any continue the max label's top gradient turns cyan; nothing here sets it
            // back.
            if(BattleSystem.Instance.WaveContinueNum > 0)
                mMaxTurn.gradientTop = Color.cyan;

            //▼お知らせ
            //・999をこえた場合の制限を各クエストで変えるのは難しいからとのこと
            //        とりあえず、999ターンまで表示とする。
            if (BattleSystem.Instance.WaveBattleElapsedTurn > 999)
            {
                // Elapsed turns are capped at 999 for display.
                mNowTurn.text = string.Format("{0}", 999);
            }
            else
            {
                mNowTurn.text = string.Format("{0}", BattleSystem.Instance.WaveBattleElapsedTurn);
            }
        }
    }

    #region お宝
    /// <summary>
    /// お宝ゲットのモーションリクエスト
    /// </summary>
    public void ReqTreasureAnim(ChrDefine.eTreasure TreasureKind)
    {
        String ObjectPath = String.Empty;
        // Each treasure kind maps to a child of "score/get_effect"; IsTreasureAnimEnd repeats this
        // mapping, so both must change together.
        switch (TreasureKind)
        {
            case ChrDefine.eTreasure.SUPER_RARE:
                ObjectPath = "score/get_effect/item_01";
                break;

            case ChrDefine.eTreasure.RARE:
                ObjectPath = "score/get_effect/item_02";
                break;

            case ChrDefine.eTreasure.NORMAL:
                ObjectPath = "score/get_effect/item_03";
                break;

            case ChrDefine.eTreasure.COIN:
                ObjectPath = "score/get_effect/currency";
                break;

            default:
                Debug.LogError("ReqTreasureGoldAnim : NotAnim -----------------");
                break;
        }

        GameObject TargetObject = mInstance.gameObject.transform.Find(ObjectPath).gameObject;

        if (TargetObject == null)
            return;

        // Turning the object off and on again restarts the effect even when it is still active
        // from an earlier pickup.
        TargetObject.SetActive(false);
        TargetObject.SetActive(true);

        return;
    }

    public bool IsTreasureAnimEnd(ChrDefine.eTreasure TreasureKind)
    {
        String ObjectPath = String.Empty;
        switch (TreasureKind)
        {
            case ChrDefine.eTreasure.SUPER_RARE:
                ObjectPath = "score/get_effect/item_01";
                break;

            case ChrDefine.eTreasure.RARE:
                ObjectPath = "score/get_effect/item_02";
                break;

            case ChrDefine.eTreasure.NORMAL:
                ObjectPath = "score/get_effect/item_03";
                break;

            case ChrDefine.eTreasure.COIN:
                ObjectPath = "score/get_effect/currency";
                break;

            default:
                Debug.LogError("ReqTreasureGoldAnim : NotAnim -----------------");
                break;
        }

        // Reads the Animator on the same effect object that ReqTreasureAnim restarted.
        var target_obj = mInstance.gameObject.transform.Find(ObjectPath).GetComponent<Animator>();
        if (target_obj == null)
            return false;
        var anim_info = target_obj.GetCurrentAnimatorStateInfo(0);

        // Returns true only once layer 0 has reached the state "end", so callers poll this each
        // frame after ReqTreasureAnim.
        if (anim_info.IsName("Base Layer.end"))
            return true;

        return false;
    }
    #endregion
}
