/*
 * Shows up to five attack hint plates on a left or right panel beside the first hit character, and
 * plays in and out animations on one Animator. Callers pick the side with SetActiveLeftOrRight,
 * call SetActive to clear plates above the current count and play in, add plates with AddNavi, and
 * finish with ReqOutAnim. NaviCount is reset only through its setter.
 */
using UnityEngine;

public class AttackNaviController : SystemBase<AttackNaviController> {
    public enum NAVI_TYPE {
        BACKATTACK = 0,
        BANKSHOTATTACK,
        FRIENDATTACK,
        WEAKPOINT,
    }

    public enum eAnim {
        NONE,
        IN,
        OUT,
    }

    /// <summary>
    /// Matches the plate names nabi_text_left_01 to _05 and nabi_text_right_01 to _05.
    /// </summary>
    private const int NAVI_MAX = 5;

    private GameObject mLeft;
    private GameObject mRight;

    private int mNaviCount;

    private Animator mAnim;
    private eAnim mAnimState = eAnim.NONE;
    /// <summary>
    /// Trigger names indexed by eAnim; NONE has no name.
    /// </summary>
    private string[] anmName = new string[] {
        null,
        "in",
        "out",
    };

    public int NaviCount {
        get { return this.mNaviCount; }
        set { this.mNaviCount = value; }
    }

    private eAnim AnimState {
        get { return this.mAnimState; }
        set {
            // Setting the same state twice does nothing, so a repeated in request does not restart
            // the animation.
            if (this.mAnimState == value) {
                return;
            }
            // Clears the in and out bool parameters before firing the new trigger.
            this.ClearAnimState();

            this.mAnimState = value;
            this.mAnim.SetTrigger(this.anmName[(int)value]);
        }
    }

    private void ClearAnimState() {
        this.mAnimState = eAnim.NONE;
        for (int i = 0; i < this.anmName.Length; ++i) {
            if (this.anmName[i] == null) {
                continue;
            }
            this.mAnim.SetBool(this.anmName[i], false);
        }
    }

    void Awake() {
        Transform trans_left = gameObject.transform.Find("left");
        if (trans_left != null) {
            mLeft = trans_left.gameObject;
            mLeft.SetActive(false);
        }

        Transform trans = gameObject.transform.Find("right");
        if (trans != null) {
            mRight = trans.gameObject;
            mRight.SetActive(false);
        }

        this.mAnim = gameObject.GetComponent<Animator>();
        if (this.mAnim == null) {
            Debug.LogError("Error: Animator is not found!!!");
            // Without an Animator, the component removes itself, since every animation call needs
            // mAnim.
            Destroy(this);
        }
    }

    void Update() {
    }

    public void SetActiveLeftOrRight(AppCharacter FirstHitChr) {
        Camera cam = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
        Vector3 v = cam.WorldToScreenPoint(FirstHitChr.transform.position);
        // A character left of screen centre gets the right panel, and one at or right of centre
        // gets the left panel. For example, with width 1080 and x = 300, 540 > 300, so the right
        // panel shows.
        if (Screen.width / 2 > v.x) {
            if (mLeft != null) mLeft.SetActive(false);
            if (mRight != null) mRight.SetActive(true);
        } else {
            if (mLeft != null) mLeft.SetActive(true);
            if (mRight != null) mRight.SetActive(false);
        }
    }

    public void SetActive(AppCharacter FirstHitChr) {
        if (mLeft.activeSelf) {
            //前回分を消す
            for (int i = (mNaviCount + 1); i <= NAVI_MAX; i++) {
                // Hides plates numbered above the count; for example, a count of 2 hides 03 to 05.
                string name = string.Format("nabi_text_left_0{0}", i);
                mLeft.transform.Find(name).gameObject.SetActive(false);
            }
        } else if (mRight.activeSelf) {
            for (int i = (mNaviCount + 1); i <= NAVI_MAX; i++) {
                string name = string.Format("nabi_text_right_0{0}", i);
                mRight.transform.Find(name).gameObject.SetActive(false);
            }
        }
        this.PlayAnim(eAnim.IN);
    }

    public void ReqOutAnim() {
        this.PlayAnim(eAnim.OUT);
    }

    public void AddNavi(NAVI_TYPE NaviType) {

        // At five plates, further hints are dropped, and none are added in the first tutorial
        // stage.
        if (mNaviCount == NAVI_MAX)
        {
            return;
        }

        if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {
           return;
        }
        // The count rises even when neither panel is active; in that case no plate is set.
        mNaviCount++;

        UISprite mSprite = null;
        if (mLeft.activeSelf)
        {
            string name = string.Format("nabi_text_left_0{0}", mNaviCount);
            mLeft.transform.Find(name).gameObject.SetActive(true);
            mSprite = mLeft.transform.Find(name).gameObject.GetComponent<UISprite>();
        }
        else if (mRight.activeSelf)
        {
            string name = string.Format("nabi_text_right_0{0}", mNaviCount);
            mRight.transform.Find(name).gameObject.SetActive(true);
            mSprite = mRight.transform.Find(name).gameObject.GetComponent<UISprite>();
        }

        if (mSprite == null)
        {
            return;
        }
        switch (NaviType)
        {
            // 背後
            case NAVI_TYPE.BACKATTACK:
                mSprite.spriteName = "nabi_text_backattack";
                break;
            // 跳弾
            case NAVI_TYPE.BANKSHOTATTACK:
                mSprite.spriteName = "nabi_text_bankshotattack";
                break;
            // 援護
            case NAVI_TYPE.FRIENDATTACK:
                mSprite.spriteName = "nabi_text_friendattack";
                break;
            // 弱点
            case NAVI_TYPE.WEAKPOINT:
                mSprite.spriteName = "nabi_text_weakpoint";
                break;
        }
    }
    private void PlayAnim(eAnim Anim) {
        this.AnimState = Anim;
    }
};
