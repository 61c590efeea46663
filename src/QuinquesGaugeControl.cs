/*
 * Runs a per-frame battle gauge for a hybrid character's power and frame levels. awakeControll
 * locates the widgets under "qs_gauge" once. updateControll then runs UpdateGauge every frame,
 * which picks a character from the battle system and the status dialogs and hides the gauge when
 * no hybrid character applies. Otherwise it sets the fill, the lock markers for unreachable
 * frames, the skill-cost lights and the frame caption animation. The caption trigger fires only
 * when the frame level changes, which is tracked in oldFrameLevel across frames.
 */
using UnityEngine;

public class QuinquesGaugeControl : UIControllBase
{
    //----- params -----
    private UILabel mHP;
    private UISlider mGauge;
    /// <summary>
    /// Indexed by the target's frame level cast to int, so the array needs an entry for every
    /// level. Entry 0 is fired before each new level's own trigger.
    /// </summary>
    public string[] anmFrameCaption = { "F0", "F1", "F2", "F3", "F4", "F5" };
    //----- field -----
    private GameObject mQuinquesGauge;
    private GameObject mGaugeMask;
    private Animator mFrameCaptionAnim;
    private GameObject mLockF2;
    private GameObject mLockF3;
    private GameObject mLockF4;
    private GameObject mLockF5;
    /// <summary>
    /// Entry i is the light for segment F(i+1); an entry stays null if its object is missing.
    /// </summary>
    private GameObject[] mLightEffect = new GameObject[5];

    private float mHPMoveCount = 1.0f;
    readonly float HP_MOVE_TIME = 0.3f;

    private AppCharacter mTarget;

    /// <summary>
    /// Starts at the enum's zero value, so a first target that is already at that level fires no
    /// caption trigger.
    /// </summary>
    private ChrDefine.eFrameLevel oldFrameLevel;
	
    public QuinquesGaugeControl()
    {
    }
	
    protected override void awakeControll()
    {
        SetUp();
    }
	
    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
        UpdateGauge();
    }

    protected override void destroyControll()
    {

    }

	
    private void SetUp()
    {
        // Without the "qs_gauge" root nothing else is looked up. UpdateGauge then returns at once
        // because mGauge stays null.
        Transform tf = gameObject.transform.Find("qs_gauge");
        if (tf == null)
        {
            Debug.LogError("qs_gauge not found");
            return;
        }
        mQuinquesGauge = tf.gameObject;

        Transform tf1 = tf.Find("qs/qs_gauge");
        if (tf1 == null)
        {
            Debug.LogError("qs_gauge not found");
        }
        else
        {
            mGauge = tf1.GetComponent<UISlider>();
        }

        Transform tf2 = tf.Find("qs/qs_frame");
        if (tf2 == null)
        {
            Debug.LogError("qs_frame not found");
        }
        else
        {
            mFrameCaptionAnim = tf2.GetComponent<Animator>();
        }

        Transform tf8 = tf.Find("qs/background_black");
        if (tf8 == null)
        {
            Debug.LogError("background_black not found");
        }
        else
        {
            mGaugeMask = tf8.gameObject;
        }

        Transform tf3 = tf.Find("qs/Background/qs_lock_F2");
        if (tf3 == null)
        {
            Debug.LogError("qs_lock_F2 not found");
        }
        else
        {
            mLockF2 = tf3.gameObject;
        }

        Transform tf4 = tf.Find("qs/Background/qs_lock_F3");
        if (tf4 == null)
        {
            Debug.LogError("qs_lock_F3 not found");
        }
        else
        {
            mLockF3 = tf4.gameObject;
        }

        Transform tf5 = tf.Find("qs/Background/qs_lock_F4");
        if (tf5 == null)
        {
            Debug.LogError("qs_lock_F4 not found");
        }
        else
        {
            mLockF4 = tf5.gameObject;
        }

        Transform tf6 = tf.Find("qs/Background/qs_lock_F5");
        if (tf6 == null)
        {
            Debug.LogError("qs_lock_F5 not found");
        }
        else
        {
            mLockF5 = tf6.gameObject;
        }
        
        // Builds the names qs_light_F1 to qs_light_F5 and starts each light hidden.
        for (int i = 0; i < 5; i++)
        {
            string str = string.Format("qs_light_F{0}", i + 1);
            Transform tf7 = tf.Find(string.Format("qs/Background/{0}", str));
            if (tf7 == null)
            {
                Debug.LogError("{0} not found", str);
            }
            else
            {
                mLightEffect[i] = tf7.gameObject;
                mLightEffect[i].SetActive(false);
            }
        }

    }

    public void setChara(AppCharacter chr)
    {
        mTarget = chr;
    }
	
    private void UpdateGauge()
    {
        if (mGauge == null)
            return;

        if (mQuinquesGauge == null)
            return;
        
        // The gauge shows only while the battle waits for player input in the main step, outside
        // auto mode, with no shot being readied and no LastDamageEnemy set.
        if (SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT || SystemBase<BattleSystem>.Instance.GameStep != BattleSystem.eGSTEP.MAIN
            || SystemBase<BattleSystem>.Instance.mbAutoMode || SystemBase<BattleSystem>.Instance.ShootReadyNow || SystemBase<BattleSystem>.Instance.LastDamageEnemy != null)
        {
            mQuinquesGauge.SetActive(false);
            return;
        }

        // The target is chosen again each frame: the skill user while the skill dialog is open,
        // otherwise the character whose turn started. An open status dialog overrides both, and
        // the Quinke dialog is checked first.
        mTarget =  null;
        if (SystemBase<BattleSystem>.Instance.IsSkillDialogActive)
        {
            mTarget = SystemBase<BattleSystem>.Instance.CurrentSkillChr;
        }
        else
        {
            mTarget = SystemBase<BattleSystem>.Instance.TurnStartChr;
        }

        if (SystemBase<StatusCheckDialogController_Quinke>.Instance.IsActive)
        {
            mTarget = SystemBase<StatusCheckDialogController_Quinke>.Instance.getChr;
        }
        else if (SystemBase<StatusCheckDialogController>.Instance.IsActive)
        {
            mTarget = SystemBase<StatusCheckDialogController>.Instance.getChr;
        }

        if (mTarget == null)
        {
            mQuinquesGauge.SetActive(false);
            return;
        }

        // Only hybrid characters get this gauge.
        if (mTarget.RaceType != ChrDefine.eRace.HYBRID)
        {
            mQuinquesGauge.SetActive(false);
            return;
        }

        mQuinquesGauge.SetActive(true);

        if (mGauge)
        {
            // The fill is power over the full gauge capacity. For example, RCPower 150 with
            // mMaxFrame 3 and FrameOneLevelValue 100 gives 150 / 300 = 0.5.
            mGauge.value = (float)mTarget.RCPower / (float)((int)mTarget.mMaxFrame * SystemBase<BattleSystem>.Instance.FrameOneLevelValue);
        
            // Lock Fn shows when the maximum frame is below n. With mMaxFrame 3, F4 and F5 are
            // locked while F2 and F3 are open.
            if ((int)mTarget.mMaxFrame < 5)
            {
                mLockF5.SetActive(true);
            }
            else
            {
                mLockF5.SetActive(false);
            }
            
            if ((int)mTarget.mMaxFrame < 4)
            {
                mLockF4.SetActive(true);
            }
            else
            {
                mLockF4.SetActive(false);
            }
            if ((int)mTarget.mMaxFrame < 3)
            {
                mLockF3.SetActive(true);
            }
            else
            {
                mLockF3.SetActive(false);
            }
            if ((int)mTarget.mMaxFrame < 2)
            {
                mLockF2.SetActive(true);
            }
            else
            {
                mLockF2.SetActive(false);
            }

            // The lights are cleared every frame, so only the current skill's cost stays lit.
            for (int i = 0; i < 5; i++)
            {
                mLightEffect[i].SetActive(false);
            }

            // A human-based character gets the mask and no lights.
            if (mTarget.mQsBase == ChrDefine.eQsBase.HUMAN_BASE)
            {
                mGaugeMask.SetActive(true);
            }
            else
            {
                mGaugeMask.SetActive(false);
                // The lights show only while the skill dialog is open and the current frame level
                // covers the skill's use count. A count of 3 lights the first three segments.
                if (SystemBase<BattleSystem>.Instance.IsSkillDialogActive &&
                    mTarget.NowFrameLevel >= mTarget.getQsSkillUseCount)
                {
                    if ((int)mTarget.getQsSkillUseCount >= 1)
                    {
                        mLightEffect[0].SetActive(true);
                    }
                    if ((int)mTarget.getQsSkillUseCount >= 2)
                    {
                        mLightEffect[1].SetActive(true);
                    }
                    if ((int)mTarget.getQsSkillUseCount >= 3)
                    {
                        mLightEffect[2].SetActive(true);
                    }
                    if ((int)mTarget.getQsSkillUseCount >= 4)
                    {
                        mLightEffect[3].SetActive(true);
                    }
                    if ((int)mTarget.getQsSkillUseCount >= 5)
                    {
                        mLightEffect[4].SetActive(true);
                    }
                }
            }
            
            // The entry 0 trigger is set before the level's own trigger, and both are set in the
            // same frame.
            if (oldFrameLevel != mTarget.NowFrameLevel)
            {
                mFrameCaptionAnim.SetTrigger(anmFrameCaption[0]);
                mFrameCaptionAnim.SetTrigger(anmFrameCaption[(int)mTarget.NowFrameLevel]);
                
                oldFrameLevel = mTarget.NowFrameLevel;
            }
        }
    }

}
