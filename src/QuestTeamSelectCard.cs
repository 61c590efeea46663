/// <summary>
/// 編成カードのクラス.
/// </summary>
public class QuestTeamSelectCard : QuestTeamSelectMenuCardBase
{
    /// <summary>
    /// 個別のユニット統率才画面を開くためのデリゲート
    /// </summary>
    private System.Action<UICardControll> onCardDetail;

    #region パブリック関数

    /// <summary>
    ///  個別のユニット統率画面を開くためのデリゲート設定.
    /// </summary>
    /// <param name="action">登録アクション</param>
    public void SetCardDetailAction(System.Action<UICardControll> action)
    {
        onCardDetail = action;
    }
    #endregion

    #region

    /// <summary>
    /// カードタッチ.
    /// </summary>
    /// <param name="ucc">カードイベントハンドラ</param>
    protected override void OnCardClick(UICardControll ucc)
    {


        // When no action is set, taps on the card do nothing.
        if (onCardDetail != null)
        {
            onCardDetail(ucc);
        }
    }

    /// <summary>
    /// カードロングタッチ.
    /// </summary>
    /// <param name="ucc">カードイベントハンドラ</param>
    protected override void OnCardLongPress(UICardControll ucc)
    {
        // Long press does the same as a tap: it opens unit detail.
        if (onCardDetail != null)
        {
            onCardDetail(ucc);
        }
    }
    #endregion
}
