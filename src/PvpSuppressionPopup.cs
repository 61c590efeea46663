/*
 * Shows a two-stage PVP dialog. SetParam fills the title and message for the suppression notice
 * and stores optional completion data. With completion data and an Animator, the first OK press
 * plays "out" and moves to CLOSE_DIALOG; without completion data that press hides the dialog.
 * updateControll waits in CLOSE_DIALOG until the animator reaches popup_end or one second passes,
 * then NextParamStep rebuilds the labels through SetCompText and plays "in", and the next OK press
 * hides the dialog and sets END. Each message comes from a localized template whose result is
 * split on commas into title and body.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 緋水晶抑制フェイズのダイアログウィンドウクラスです
/// </summary>
public class PvpSuppressionPopup : UIControllBase
{   
    
    /// <summary>
    /// PC単位の画面ステップ定義
    /// </summary>
    private enum eStep
    {
        /// <summary>緋水晶抑制パラメータ</summary>
        FIRST_DIALOG = 0,
        
        /// <summary>　完全勝利クエストクリアパラメータ</summary>
        COMPLETION_DIALOG,
        /// <summary>　ダイアログを閉じる処理</summary>
        CLOSE_DIALOG,
        /// <summary>　ダイアログ終了</summary>
        END
    }
    
    #region フィールド

    /// <summary>
    /// Current stage; OnOkButton and updateControll branch on it, and only CLOSE_DIALOG does
    /// per-frame work.
    /// </summary>
    private eStep mStep;
    private UILabel Label_title;
    private UILabel Label_message;
    private UIButton ok_btn;
    
    private Animator animator;
    
    /// <summary>
    /// Seconds spent in CLOSE_DIALOG, reset when the "out" or "in" trigger fires; reaching 1.0
    /// moves on to the completion text even if the animator never reports popup_end.
    /// </summary>
    private float elapsed;
    
    /// <summary>完全勝利クエストダイアログ用情報</summary>
    private PvpCompletionDialogInfo _pvpCompletionDialogInfo;
    /// <summary>ギルガメッシュ出現する緋水晶抑制数</summary>
    private readonly int districtCountMax = 23;
    
    /// <summary>オブジェクトアクティブ状態</summary>
    public bool IsActive
    {
        // Reads activeSelf, so it reflects this object's own flag rather than whether a parent
        // hides it.
        get {return gameObject.activeSelf;}
    }
    
    #endregion
    
    #region パブリック関数
    
    /// <summary>
    /// アクティブ状態設定
    /// </summary>
    public void SetView(bool flag)
    {
        NGUITools.SetActive(base.gameObject, flag);
    }
    
    /// <summary>
    /// 緋水晶抑制フェイズとクエストクリアデータ設定
    /// </summary>
    public void SetParam(PvpSuppressionDialogInfo data, PvpCompletionDialogInfo completion_data)
    {
        // Stored before any text is built; a null value here makes the OK button close the dialog
        // right after the first text.
        _pvpCompletionDialogInfo = completion_data;
        
        
        // Resets the step and blanks both labels, so a null data argument or an unmatched
        // difficulty leaves an empty dialog instead of the previous text.
        mStep = eStep.FIRST_DIALOG;
        Label_title.text = string.Empty;
        Label_message.text = string.Empty;        
        
        if (data != null)
        {
            var title = TitleDataGetter.GetTitle(data.honorId);
            var paid = string.Empty;
            
            // The crystal amount text is built only for a positive paid point; otherwise an empty
            // string goes into the template.
            if (0 < data.paidPoint)
            {
                paid = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.ScarletCrystal", data.paidPoint);
            }
            
            string[] popup_message = null;
            // Comma-separated list of difficulty names, indexed below by the integer value of
            // difficultyType, so its order has to line up with that enum.
            var popup_level = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.SuppressionLevelName").Split(',');
            
            switch (data.difficultyType)
            {
                case PvpSuppressionDialogInfo.DifficultyType.NONE:
                    popup_message = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.SuppressionPopup", data.districtNumber, title, paid).Split(',');
                    break;
                case PvpSuppressionDialogInfo.DifficultyType.NORMAL:
                case PvpSuppressionDialogInfo.DifficultyType.HARD:
                case PvpSuppressionDialogInfo.DifficultyType.NIGHTMARE:
                    
                    if (null != popup_level)
                    {
                        // A clear count above 1 picks the repeat template, which takes no paid
                        // text; a count of 0 or 1 picks the first-clear template, which includes
                        // it. For example, clearCount 2 uses EachSuppressionPopup.
                        if (1 < data.clearCount)
                        {
                            popup_message = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.EachSuppressionPopup", data.districtNumber, title,
                                                         popup_level[(int)data.difficultyType]).Split(',');
                        }
                        else
                        {
                            popup_message = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.FirstEachSuppressionPopu", data.districtNumber, title,
                                                         paid, popup_level[(int)data.difficultyType]).Split(',');
                        }
                    }
                    break;
                
            }
            
            // The template text is expected to hold the title before the first comma and the body
            // after it; only those two pieces are shown.
            if (null != popup_message)
            {
                Label_title.text = popup_message[0];
                Label_message.text = popup_message[1];
            }
        }
    }
    
    #endregion
    
    #region プライベート関数

    /// <summary>
    /// OKボタン押下.
    /// </summary>
    private void OnOkButton()
    {
        // The accept sound plays on every press, whatever the step.
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
        switch (mStep)
        {
            case eStep.FIRST_DIALOG:
                // With completion data the first press does not hide the dialog; it starts the
                // "out" animation and leaves the rest to updateControll, which later calls
                // NextParamStep.
                if (null != _pvpCompletionDialogInfo)
                {
                    if (null != animator)
                    {
                        animator.SetTrigger("out");
                        elapsed = 0.0f;
                        mStep = eStep.CLOSE_DIALOG;
                    }
                }
                else
                {
                    SetView(false);
                    mStep = eStep.END;
                }
                break;
            // Reached from COMPLETION_DIALOG and any other step, so the second press in the
            // two-stage flow closes the dialog and marks it END.
            default:
                
                SetView(false);
                mStep = eStep.END;
                break;
        }
    }
    
    /// <summary>
    ///　次の画面解析へ遷移
    /// </summary>
    private void NextParamStep()
    {
        // Labels are replaced before the "in" trigger, so the opening animation already shows the
        // completion text.
        SetCompText();
        mStep = eStep.COMPLETION_DIALOG;
        if (null != animator)
        {
            animator.SetTrigger("in");
            elapsed = 0.0f;
        }
    }
    
    /// <summary>
    /// クエストクリア文章解析
    /// </summary>
    private void SetCompText()
    {
        if (null != _pvpCompletionDialogInfo)
        {
            var info = _pvpCompletionDialogInfo;
            var title = TitleDataGetter.GetTitle(info.honorId);
            var paid = string.Empty;
            // Exactly three reward slots, matching the three reward arguments of both completion
            // templates; entries past the third in info.reward are ignored and missing ones stay
            // empty.
            var reward = new string[3];
            
            if (0 < info.paidPoint)
            {
                paid = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.ScarletCrystal", info.paidPoint);
            }
            
            for (int i = 0; i < 3; ++i)
            {
                reward[i] = string.Empty;
                if (null != info.reward && i < info.reward.Length)
                {
                    PresentData pd = info.reward[i];
                    
                    // Each slot is formatted by category; unlisted categories, and Card ids that
                    // match none of the three id checks, leave the slot as an empty string.
                    switch (pd.category)
                    {
                        case PresentData.DataCategory.Card:
                            
                            int id = pd.itemId;
                            string idString = id.ToString();
                            
                            if (MonsterManager.IsCharaId(id))
                            {
                                MstMonster mst = ISettingGetter<JsonData, MstMonster>.table(idString);
                                // Pads the name to at least 12 characters, left-aligned, before
                                // the count: a name "Sword" with count 2 becomes "Sword", seven
                                // spaces and "×2".
                                reward[i] = string.Format("{0,-12}×{1}", mst.name, pd.count);
                            }
                            else if (MonsterManager.IsEquipId(id))
                            {
                                WeaponData mst = ISettingGetter<JsonData, WeaponData>.table(idString);
                                reward[i] = string.Format("{0,-12}×{1}", mst.name, pd.count);
                            }
                            else if (MonsterManager.IsItemId(id))
                            {
                                ItemData mst = ISettingGetter<JsonData, ItemData>.table(idString);
                                reward[i] = string.Format("{0,-12}×{1}", mst.name, pd.count);
                            }
                            break;
                        case PresentData.DataCategory.Item:
                            
                            int itemId = pd.itemId;
                            string itemIdString = itemId.ToString();
                            // Fallback text with the raw id, kept when the id is not recognised as
                            // an item id.
                            reward[i] = string.Format("アイテム(id={0})", itemId);
                            if (MonsterManager.IsItemId(itemId))
                            {
                                ItemData mst = ISettingGetter<JsonData, ItemData>.table(itemIdString);
                                reward[i] = string.Format("{0,-12}×{1}", mst.name, pd.count);
                            }
                            break;
                        case PresentData.DataCategory.ChargePoint:
                        case PresentData.DataCategory.NoChargePoint:
                            reward[i] = string.Format("{0,-12}×{1}", "緋水晶", pd.count);
                            break;
                        case PresentData.DataCategory.Money:
                            reward[i] = string.Format("{0}クレジット", pd.count);
                            break;
                        case PresentData.DataCategory.FriendPoint:
                            reward[i] = string.Format("{0}フレンドP", pd.count);
                            break;
                        default:
                        break;						
                    }
                }
                else
                {
                    reward[i] = string.Empty;
                }
            }
            
            // When districtCount equals districtCountMax (23) the CompletionPopup template is
            // used; any other count uses SomeCompletionPopup, which also receives the count as its
            // last argument.
            if (districtCountMax == info.districtCount) //ギルガメッシュ出現する時
            {
                var popup_message = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.CompletionPopup", title, paid,
                                                 reward[0], reward[1], reward[2]).Split(',');
                Label_title.text = popup_message[0];
                Label_message.text = popup_message[1];
            }
            else
            {
                var popup_message = Messages.get(LocationEntityBase<Lobby_Pvp>.getInstance().transform, "PvpMenu.SomeCompletionPopup", title, paid,
                                                 reward[0], reward[1], reward[2], info.districtCount).Split(',');
                Label_title.text = popup_message[0];
                Label_message.text = popup_message[1];
            }
        }
    }

    #endregion
    
    #region オーバーライド関数
    
    /// <summary>
    /// awake.
    /// </summary>
    protected override void awakeControll()
    {
        // Every later use of the animator is null-checked.
        animator = gameObject.GetComponent<Animator>();
        Label_title = getWidget<UILabel>("title");
        Label_message = getWidget<UILabel>("Label_message");
        ok_btn = getWidgetContainer<UIButton>("ok_btn");
        
        if (ok_btn != null)
        {
            // The handler is passed as the string "OnOkButton", so it has to stay in step with
            // that method's name.
            AddEventTrigger(ok_btn.gameObject, this, "OnOkButton", "onClick");
        }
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
        // Only CLOSE_DIALOG advances per frame; the other steps wait for the OK button.
        switch (mStep)
        {
            case eStep.CLOSE_DIALOG:
                
                elapsed += Time.deltaTime;
                
                // Time-based fallback: at 60 fps, with deltaTime near 0.016, the switch happens
                // after about 60 frames even if popup_end is never seen.
                if (1.0f <= elapsed)
                {
                    NextParamStep();
                }
                else if (null != animator)
                {
                    AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
                    
                    // Checks layer 0 for the popup_end state under Base Layer; the first frame in
                    // that state moves to the completion text, after which the step is no longer
                    // CLOSE_DIALOG.
                    if (stateInfo.IsName("Base Layer.popup_end"))
                    {
                        NextParamStep();
                    }
                }
                break;
        }
        
    }

    /// <summary>
    /// destroy.
    /// </summary>
    protected override void destroyControll()
    {
        
    }
    
    #endregion
}
