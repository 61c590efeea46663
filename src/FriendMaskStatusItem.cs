/// <summary>
/// 導入仮面詳細のモックを 表示/非表示 の切り替えをを行うクラス.
/// </summary>
public class FriendMaskStatusItem : UIControllBase
{
    private UISprite parts_icon;
    private UILabel parts_num;

    private UILabel ability_text;
    private UILabel skill_text;

    #region パブリック関数.

    /// <summary>
    /// アクティブ状態設定.
    /// </summary>
    /// <param name="flag">true=表示, false=非表示</param>
    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }
    #endregion

    #region オーバーライド関数.

    /// <summary>
    /// awake.
    /// </summary>
    protected override void awakeControll()
    {
        parts_icon = getWidget<UISprite>("parts_icon");

        // parts_num and skill_text are both bound to the same "bonus_text" label.
        parts_num = getWidget<UILabel>("bonus_text");

        ability_text = getWidget<UILabel>("mask_name");
        skill_text = getWidget<UILabel>("bonus_text");
    }

    /// <summary>
    /// start.
    /// </summary>
    protected override void startControll()
    {
    }

    /// <summary>
    /// update.
    /// </summary>
    protected override void updateControll()
    {
    }

    /// <summary>
    /// destroy.
    /// </summary>
    protected override void destroyControll()
    {
    }
    #endregion
}
