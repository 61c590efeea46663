/*
 * Shows one battle bonus popup. startControll picks the text sprite from InfoType, updateControll
 * writes Point into the number label as "+N" every frame, and PlayAnim drives the Animator through
 * the AnimState setter. Once the OUT state is set, the object destroys itself roughly 0.1 seconds
 * later. InitSetting instead hands this instance to BattleInfoManager as OriginalInfo and hides
 * it, queued through Utility.LocationProgressQue with the Quest location.
 */
using UnityEngine;

/// <summary>
/// バトルインフォメッセージを表示するコントローラー
/// </summary>
public class BattleInfoControll : UIControllBase
{
    /// <summary>
    /// アニメ種類
    /// </summary>
    public enum eAnim
    {
        NONE,
        IN,
        OUT,
        ADD
    }

    public ChrDefine.eBreakInfo InfoType { get; set; }

    public int OrgPoint { get; set; }
    public int Point { get; set; }

    public int HappenCount { get; set; }    // 今いくつ発生したか

    private UISprite mAttack;   
    private UILabel mNumber;
    private UISprite[] mHappenSprite;

    private Animator mAnim;

    private eAnim mAnimState = eAnim.NONE;
    /// <summary>
    /// Animator parameter names are indexed by eAnim, so ADD maps to "addition" and NONE has no
    /// parameter, holding null.
    /// </summary>
    private string[] anmName = { null, "in", "out", "addition" };

    private float mDestoryTime = 0f;

    /// <summary>
    /// アニメ状態
    /// </summary>
    eAnim AnimState
    {
        get
        {
            return mAnimState;
        }
        set
        {
            // Requesting the current state again fires nothing, so repeated PlayAnim(OUT) calls do
            // not restart the out animation.
            if (mAnimState == value)
            {
                return;
            }

            ClearAnimState();

            mAnimState = value;
            mAnim.SetTrigger(anmName[(int)value]);
        }
    }

    void ClearAnimState()
    {
        mAnimState = eAnim.NONE;
        for (int i = 0; i < anmName.Length; ++i)
        {
            if (anmName[i] == null)
            {
                continue;
            }
            mAnim.SetBool(anmName[i], false);
        }
    }

    protected override void awakeControll()
    {        
        // オブジェクトを表示する
        foreach (Transform trans in gameObject.transform)
        {
            // Every direct child is activated before the widgets are looked up and the Animator is
            // read.
            trans.gameObject.SetActive(true);
        }

        mAttack     = this.getWidget<UISprite>("text_attack");
        mNumber     = this.getWidget<UILabel>("number");
        mHappenSprite  = new UISprite[]
        {
            this.getWidget<UISprite>("multiple_num_01"),
            this.getWidget<UISprite>("multiple_num_10")
        };

        mAnim = gameObject.GetComponent<Animator>();
        if (mAnim == null)
        {
            Debug.LogError("Error: Animator is not found!!!");
            Destroy(this);
        }

        for (int i = 0; i < mHappenSprite.Length; i++)
        {
            // Both multiple-count sprites start hidden, and nothing in this class shows them
            // again.
            mHappenSprite[i].gameObject.SetActive(false);
        }
    }

    protected override void startControll()
    {
        string res = string.Empty;

        switch (InfoType)
        {
            case ChrDefine.eBreakInfo.FIRST_ATTACK:
                res = "text_firstattack";
                break;
            case ChrDefine.eBreakInfo.BACK_ATTACK:
                res = "text_backattack";
                break;
            case ChrDefine.eBreakInfo.BANKSHOT_ATTACK:
                res = "text_bankshotattack";
                break;
            case ChrDefine.eBreakInfo.WEAK_POINT:
                res = "text_weakpoint";
                break;
            case ChrDefine.eBreakInfo.OVER_KILL:
                res = "text_overkil";
                break;
            case ChrDefine.eBreakInfo.INSTANT_DEATH:
                res = "text_instantdeathl";
                break;
            case ChrDefine.eBreakInfo.FRIEND_ATTACK:
                res = "text_friendattack";
                break;
            default:
                // An unlisted type only logs an error. The sprite name is still assigned below.
                Debug.LogError("BattleInfoControll: type error");
                break;
        }

        mAttack.spriteName = res;
    }

    protected override void updateControll()
    {
        // Point is read every frame, so a later change to it appears without another call. For
        // example, Point 120 displays "+120".
        mNumber.text = string.Format("+{0}", Point);
        if (AnimState == eAnim.OUT)
        {
            // The check runs before the time is added. At 60 frames per second the total first
            // passes 0.1 after seven frames, so the object is destroyed on the eighth.
            if (mDestoryTime > 0.1f)
            {
                Destroy(gameObject);
            }
            mDestoryTime += Time.deltaTime;
        }
    }

    protected override void destroyControll()
    {
    }

    /// <summary>
    /// アニメーションの開始
    /// </summary>
    public void PlayAnim( eAnim Anim )
    {
        AnimState = Anim;
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    public void InitSetting()
    {        
        System.Action _action = () =>
        {
            SystemBase<BattleInfoManager>.Instance.OriginalInfo = gameObject;
            gameObject.SetActive(false);
        };
        // The action registers this object as BattleInfoManager's OriginalInfo and then
        // deactivates it.
        Utility.LocationProgressQue(new ILocationEntity[] { LocationEntityBase<Quest>.getInstance() }, _action);
    }
}
