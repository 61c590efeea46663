/*
 * Shows the combo count and combo damage during player attacks. OnAddCombo, registered with
 * BattleSystem, ranks the current count and damage against battle parameters into indices 0 to 2
 * and requests the ADD animation. updateControll redraws only when ComboCount changes, showing the
 * labels, text color and effect for those ranks, and plays OUT once the count drops to 1 or less.
 * InitSetting must run first: it binds the labels and Animator, and until it sets mUIObj
 * updateControll does nothing.
 */
using UnityEngine;
using System;
using Message;		//ComboControl

public class ComboControl : UIControllBase
{
    //------------------------------------------------------------------------------
    //
    //	初期化
    //
    //------------------------------------------------------------------------------
    protected override void awakeControll()
    {
        //ルートを非表示に変更
        LPDNGUI.UIPanelStatic(LoadUri.getRootTransform(transform).gameObject, false);
    }

    //------------------------------------------------------------------------------
    //
    //	開始
    //
    //------------------------------------------------------------------------------
    protected override void startControll()
    {
        // The registration is handed to Utility.LocationProgressQue together with the Quest and
        // QuestMainMenu location instances rather than made directly.
        Action cb = () =>
        {
            BattleSystem.Instance.SetAddComboCB(gameObject, OnAddCombo);
        };

        Utility.LocationProgressQue(new ILocationEntity[]{
            LocationEntityBase<Quest>.getInstance(),
            LocationEntityBase<QuestMainMenu>.getInstance()
        }, cb);

    }

    //------------------------------------------------------------------------------
    //
    //	更新
    //
    //------------------------------------------------------------------------------
    protected override void updateControll()
    {
        if (mUIObj == null)
        {
            return;
        }
        // While the player is not attacking nothing is redrawn and OUT is not played either.
        if (!BattleSystem.Instance.IsPlayerAtk)
        {
            return;
        }
        int num = BattleSystem.Instance.ComboCount;
        // A combo needs at least two hits to show, and comparing with oldComboCount means frames
        // with an unchanged count do no work.
        if (num > 1)
        {
            if (num != oldComboCount)
            {
                // Coming back from OUT, the UI object is toggled off and on before ADD is
                // triggered.
                if (AnimState == eAnm.OUT)
                {
                    mUIObj.SetActive(false);
                    mUIObj.SetActive(true);
                    AnimState = eAnm.ADD;
                }

                // Old indices start at -1 after InitSetting, so the first redraw hides nothing yet
                // still applies a color; rank 0 takes COLOR1, 1 takes COLOR2 and 2 takes COLOR3.
                if (mUseObjNum != mUseObjNumOld)
                {
                    if (mUseObjNumOld != -1)
                        mComboObj[mUseObjNumOld].setDraw(false);
                    mUseObjNumOld = mUseObjNum;
                    switch (mUseObjNum)
                    {
                    case 0:
                        mComboText.color = COLOR1;
                        break;
                    case 1:
                        mComboText.color = COLOR2;
                        break;
                    case 2:
                        mComboText.color = COLOR3;
                        break;
                    }
                }

                int showNum = num;

                if (showNum == 0)
                {
                    ComboObj.mComboNum.enabled = false;
                }
                else
                {
                    mUIObj.SetActive(true);
                    ComboObj.setDraw(true);

                    // The number label and its addition label always carry the same text.
                    string numStr = string.Format("{0}", showNum);
                    ComboObj.mComboNum.text = numStr;
                    ComboObj.mNumAdd.text = numStr;
                }

                if (mUseDmgObjNum != mUseDmgObjNumOld)
                {
                    if (mUseDmgObjNumOld != -1)
                        mComboDamageObj[mUseDmgObjNumOld].setDraw(false);
                    mUseDmgObjNumOld = mUseDmgObjNum;
                }

                int comboDamageBase = BattleSystem.Instance.ComboDamage;

                if (num == 0)
                {
                    ComboObj.mComboNum.enabled = false;
                }
                else
                {
                    // Exactly one of the three damage label pairs is drawn, the one for the
                    // current damage rank.
                    switch (mUseDmgObjNum)
                    {
                    case 2:
                        mComboDamageObj[0].setDraw(false);
                        mComboDamageObj[1].setDraw(false);
                        mComboDamageObj[2].setDraw(true);
                        break;
                    case 1:
                        mComboDamageObj[0].setDraw(false);
                        mComboDamageObj[1].setDraw(true);
                        mComboDamageObj[2].setDraw(false);
                        break;
                    case 0:
                        mComboDamageObj[0].setDraw(true);
                        mComboDamageObj[1].setDraw(false);
                        mComboDamageObj[2].setDraw(false);
                        break;
                    }
                    ComboDamageObj.setDraw(true);

                    string numStr = string.Format("{0}", comboDamageBase);
                    ComboDamageObj.mDamage.text = numStr;
                    ComboDamageObj.mDamageAdd.text = numStr;
                }

                if (num == 0)
                {
                    ComboEffect[0].SetActive(false);
                    ComboEffect[1].SetActive(false);
                } else {
                    // The effect follows the lower of the two rank indices. Example: count rank 1
                    // and damage rank 0 give 0, which lights effect 0; if both ranks are 2,
                    // neither effect shows.
                    int eftnum = mUseObjNum < mUseDmgObjNum ? mUseObjNum : mUseDmgObjNum;
                    if (eftnum == 0)
                    {
                        ComboEffect[0].SetActive(true);
                        ComboEffect[1].SetActive(false);
                    }
                    else if (eftnum == 1)
                    {
                        ComboEffect[0].SetActive(false);
                        ComboEffect[1].SetActive(true);
                    }
                    else {
                        ComboEffect[0].SetActive(false);
                        ComboEffect[1].SetActive(false);
                    }
                }
                oldComboCount = num;
            }
        } else {
            // Resetting oldComboCount to 0 makes the next combo of two or more redraw even if it
            // equals the last count shown.
            AnimState = eAnm.OUT;
            oldComboCount = 0;
        }
    }

    //------------------------------------------------------------------------------
    //
    //	破棄
    //
    //------------------------------------------------------------------------------
    protected override void destroyControll()
    {
    }

    //------------------------------------------------------------------------------
    //
    //	セットアップ
    //
    //------------------------------------------------------------------------------
    public void InitSetting(VALVORIASendMessageTelegram args)
    {
        // The lookups below assume the prefab layout; if FindChild returns null for any of these
        // paths, the following member access throws.
        InitializeObject();

        mUIObj = gameObject.transform.FindChild("UI_parts_anim_combo").gameObject;

        mAnim = mUIObj.GetComponent<Animator>();
        if (mAnim == null)
        {
            Debug.LogError("Error: Animator is not found!!!");
            Destroy(this);
        }
        // mAnimState starts as NONE, so this first OUT always fires its trigger.
        AnimState = eAnm.OUT;
        Transform oAnimDamage = mUIObj.transform.FindChild("damage");
        if (oAnimDamage)
        {
            for (int i = 0; i < 3; ++i)
            {
                string parentPath = string.Format("anim_damage/combo_damage/combo_damage{0}", i + 1);
                // Assigning to a field of mComboDamageObj[i] works because an array element is a
                // variable; the same write through a property or a List<> would target a copy and
                // not compile.
                mComboDamageObj[i].mDamage = oAnimDamage.FindChild(parentPath).GetComponent<UILabel>();
                parentPath = string.Format("anim_damage/combo_damage_addition/combo_damage_addition{0}", i + 1);
                mComboDamageObj[i].mDamageAdd = oAnimDamage.FindChild(parentPath).GetComponent<UILabel>();
            }
        }
        Transform oAnimCombo = mUIObj.transform.FindChild("anim_combo");
        if (oAnimCombo)
        {
            for (int i = 0; i < 3; ++i)
            {
                string parentPath = string.Format("combo_num/combo_num{0}", i + 1);
                mComboObj[i].mComboNum = oAnimCombo.FindChild(parentPath).GetComponent<UILabel>();
                parentPath = string.Format("combo_num_addition/combo_num_addition{0}", i + 1);
                mComboObj[i].mNumAdd = oAnimCombo.FindChild(parentPath).GetComponent<UILabel>();
                // Every rank's combo number starts hidden; the damage labels are not hidden here.
                mComboObj[i].setDraw(false);
            }
            mComboText = oAnimCombo.FindChild("text_combo").GetComponent<UILabel>();
        }
        ComboEffect[0] = mUIObj.transform.FindChild("combo_num_addition1_eff").gameObject;
        ComboEffect[1] = mUIObj.transform.FindChild("combo_num_addition2_eff").gameObject;

        // Old indices of -1 mean nothing has been drawn yet for updateControll.
        mUseObjNum = 0;
        mUseObjNumOld = -1;
        mUseDmgObjNum = 0;
        mUseDmgObjNumOld = -1;
    }

    //------------------------------------------------------------------------------
    //
    //	コンボ加算
    //
    //------------------------------------------------------------------------------
    public void OnAddCombo()
    {
        // Ranks take the first matching threshold: a count below ComboRankA_Count gives 2, below
        // ComboRankB_Count gives 1, otherwise 0. With thresholds 10 and 30, a count of 12 gives 1
        // and 40 gives 0. Damage is ranked the same way against its own two parameters.
        if (BattleSystem.Instance.ComboCount > 1)
        {
            SystemBase<EffectControlSystem>.Instance.CreateEft(mUIObj, "eff_cm_7600_00", "Joint");
        }
        if (BattleSystem.Instance.ComboCount < BattleSystem.Instance.getBattleSystemParamInt("ComboRankA_Count"))
        {
            mUseObjNum = 2;
        }
        else if (BattleSystem.Instance.ComboCount < BattleSystem.Instance.getBattleSystemParamInt("ComboRankB_Count"))
        {
            mUseObjNum = 1;
        }
        else {
            mUseObjNum = 0;
        }
        if (BattleSystem.Instance.ComboDamage < BattleSystem.Instance.getBattleSystemParamInt("ComboRankA_CountDamage"))
        {
            mUseDmgObjNum = 2;
        }
        else if (BattleSystem.Instance.ComboDamage < BattleSystem.Instance.getBattleSystemParamInt("ComboRankB_CountDamage"))
        {
            mUseDmgObjNum = 1;
        }
        else {
            mUseDmgObjNum = 0;
        }

        // While OUT, ADD is left for updateControll, which toggles the object before triggering
        // it.
        if (AnimState != eAnm.OUT)
        {
            AnimState = eAnm.ADD;
        }
    }

    //Member
    private enum eAnm
    {
        NONE,
        IN,
        OUT,
        ADD,
    };

    private struct SComboObj
    {
        public UILabel mComboNum;
        public UILabel mNumAdd;

        /// <summary>
        /// The parent is always cycled off and on and left active; only the two labels take flg, so
        /// hiding a rank keeps its parent object active.
        /// </summary>
        public void setDraw(bool flg)
        {
            mComboNum.parent.gameObject.SetActive(false);
            mComboNum.parent.gameObject.SetActive(true);
            mComboNum.gameObject.SetActive(flg);
            mNumAdd.gameObject.SetActive(flg);
        }
    };

    private struct SComboDamageObj
    {
        public UILabel mDamage;
        public UILabel mDamageAdd;


        public void setDraw(bool flg)
        {
            mDamage.parent.gameObject.SetActive(false);
            mDamage.parent.gameObject.SetActive(true);
            mDamage.gameObject.SetActive(flg);
            mDamageAdd.gameObject.SetActive(flg);
        }
    };


    private GameObject mUIObj = null;
    private string[] anmName = { 
                                null,
                                "in",
                                "out",
                                "addition"
                            };
    private Animator mAnim = null;
    private eAnm mAnimState = eAnm.NONE;
    /// <summary>
    /// Same-value assignments are ignored; otherwise every bool named in anmName is cleared and the
    /// new trigger fires. anmName's order must match eAnm, with NONE at 0 holding no name.
    /// </summary>
    private eAnm AnimState
    {
        set
        {
            if (mAnimState == value)
                return;
            ClearAnimState();
            mAnimState = value;
            mAnim.SetTrigger(anmName[(int)value]);
        }
        get { return mAnimState; }
    }

    private void ClearAnimState()
    {
        // The tracked state is reset to NONE here, and the setter then stores the new value.
        mAnimState = eAnm.NONE;
        for (int i = 1; i < anmName.Length; ++i)
        {
            if (anmName[i] == null)
                continue;
            mAnim.SetBool(anmName[i], false);
        }
    }

    private SComboObj[] mComboObj = new SComboObj[3];
    public UILabel mComboText = null;
    private SComboDamageObj[] mComboDamageObj = new SComboDamageObj[3];
    private int mUseObjNum = 0;
    private int mUseObjNumOld = 0;
    private int mUseDmgObjNum = 0;
    private int mUseDmgObjNumOld = 0;
    private GameObject[] ComboEffect = new GameObject[2];

    /// <summary>
    /// Returns a copy of the struct, but its fields are label references, so text written through
    /// it reaches the real labels.
    /// </summary>
    private SComboObj ComboObj
    {
        get { return mComboObj[mUseObjNum]; }
        set { }
    }
    private SComboDamageObj ComboDamageObj
    {
        get { return mComboDamageObj[mUseDmgObjNum]; }
    }


    /// <summary>
    /// Last count drawn, used to skip frames where ComboCount has not changed.
    /// </summary>
    private int oldComboCount = 0;

    public readonly Color32 COLOR1 = new Color32(255, 218, 139, 255);
    public readonly Color32 COLOR2 = new Color32(255, 171, 255, 255);
    public readonly Color32 COLOR3 = new Color32(255, 170, 144, 255);
}
