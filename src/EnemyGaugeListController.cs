/*
 * Drives the enemy gauge list in the battle UI: seven gauge children named standby0 to standby6,
 * shown and hidden through an Animator. addCharacter puts the first enemy straight into slot 1
 * with the in animation and queues later new enemies. Update calls ChangeCheck every frame, which
 * waits for animator states before moving a queued enemy into slot 0, playing the change animation
 * and shifting the list. Update also hides the list after a configured idle time during input or
 * enemy attack steps, and ReqOutAnim schedules a reset that empties every gauge one second after
 * the out animation starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 敵のゲージ制御用Listクラス
/// </summary>
public class EnemyGaugeListController : SystemBase<EnemyGaugeListController> {

    /// <summary>
    /// アニメーションモーション名
    /// </summary>
    const string CHANGE_ANIMATION = "Base Layer.UI_parts_enemy_gauge_action@change";
    const string LOOP_ANIMATION = "Base Layer.UI_parts_enemy_gauge_action@loop";
    const string CHANGE_LOOP_ANIMATION = "Base Layer.UI_parts_enemy_gauge_action@change_loop";

    /// <summary>
    /// 敵のリスト最大数
    /// </summary>
    const int LIST_MAX = 7;

    /// <summary>
    /// ゲージのアニメーション再生用パラメーター
    /// </summary>
    private enum eAnimParam{
      IN = 0,
      OUT,
      CHANGE,
      LOOP,
    };
    /// <summary>
    /// Animator parameter names indexed by eAnimParam, so the enum order must match this array.
    /// </summary>
    string[] animStr = new string[] { "in", "out", "change", "loop" };
    eAnimParam AnimSet{
        set{
            // Clears the four flags, then fires the trigger named by the assigned value; without
            // an Animator the assignment does nothing.
            if (mAnim)
            {
                mAnim.SetBool(animStr[(int)eAnimParam.IN], false);
                mAnim.SetBool(animStr[(int)eAnimParam.CHANGE], false);
                mAnim.SetBool(animStr[(int)eAnimParam.OUT], false);
                mAnim.SetBool(animStr[(int)eAnimParam.LOOP], false);
                mAnim.SetTrigger(animStr[(int)value]);
            }
        }
    }

    /********************************
     * 
     * 
     * public
     * 
     * 
     ********************************/

    /// <summary>
    /// キャラクター追加
    /// </summary> 
    /// <param name="chr"></param> キャラクター情報
    /// <param name="reserbDead"></param> 次の攻撃対象となる待機の敵
    public void addCharacter( AppCharacter chr , bool reserbDead )
    {
        // A pending slide-out reset is applied now, so it cannot clear this enemy later.
        if (mParamReset != null)
        {
            StopCoroutine(mParamReset);
            mParamReset = null;
            mAddChrList.Clear();
            for (int i = 0; i < LIST_MAX; i++)
            {
                mEnemyControlList[i].setTarget(null, false, false);
            }
        }
        // An empty list means the gauge is hidden or was reset, so the enemy goes straight to slot
        // 1 and the in animation plays without queueing.
        if (mAddChrList.Count == 0)
        {
            mEnemyControlList[1].setTarget(chr, true, reserbDead);
            mAddChrList.Add(chr);
            AnimSet = eAnimParam.IN;
            // isInNow makes ChangeCheck hold off on queued swaps until the animator reaches the
            // loop state.
            isInNow = true;
        }
        else
        {
            // 既に入っていたら待たない
            foreach (var tmp in mAddChrList)
            {
                // A character already listed is ignored entirely, so it neither queues nor
                // restarts the idle timer.
                if (tmp == chr)
                {
                    return;
                }
            }
            // 入ってなかったらキューに積む
            mReserbChrQueue.Enqueue(chr);
            // The two queues advance together: ChangeCheck dequeues one of each per swap, and
            // setQue counts how many are waiting.
            mReserbDead.Enqueue(reserbDead);
            mAddChrList.Add(chr);
            setQue++;
            // Clearing isChangeNow lets ChangeCheck start the next swap on a following frame
            // instead of waiting for the current change animation to reach its loop state.
            isChangeNow = false;
        }
        // Each newly added enemy restarts the idle timer and re-enables the auto-hide check in
        // Update.
        mDisableTime = 0.0f;
        isDisp = true;
    }

    /// <summary>
    /// 敵のゲージ出現アニメーション要請
    /// </summary>
    public void ReqInAnim()
    {
        AnimSet = eAnimParam.IN;
    }

    /// <summary>
    /// 敵のゲージ退場アニメーション要請
    /// </summary>
    public void ReqOutAnim()
    {
        AnimSet = eAnimParam.OUT;
        // Restarting the coroutine means the one-second reset counts from the latest out request.
        if (mParamReset != null)
        {
            StopCoroutine(mParamReset);
        }
        mParamReset = StartCoroutine(ParamReset());
    }

    



    bool isChangeNow = false;
    bool isInNow = false;
    /// <summary>
    /// 敵のゲージ入れ替えのチェック
    /// </summary>
    void ChangeCheck()
    {
        mAnimationTime += Time.deltaTime;
        AnimatorStateInfo animState = mAnim.GetCurrentAnimatorStateInfo(0);

        // IN から LOOP に移動
        if (isInNow)
        {
            // The state hash is compared against the full path of the loop state.
            if (animState.nameHash == Animator.StringToHash(LOOP_ANIMATION))
            {
                isInNow = false;
            }
            return;
        }

        //　入れ替えのアニメーション中の処理
        if (isChangeNow )
        {
            if (animState.nameHash == Animator.StringToHash(CHANGE_LOOP_ANIMATION))
            {
                // Once the change state loops, the list is laid out newest first. add is the
                // listed count minus swaps still queued, and entry i goes to slot add - i. With A
                // then B listed and nothing queued, add is 2, so A goes to slot 2 and B to slot 1.
                // With seven or more listed, the slots are left as they are.
                if (mAddChrList.Count < LIST_MAX)
                {
                    int add = mAddChrList.Count - setQue;
                    for (int i = 0; i < add; i++)
                    {
                        mEnemyControlList[add - i].setTarget(mAddChrList[i], false, false);
                    }
                }
                AnimSet = eAnimParam.LOOP;
                isChangeNow = false;
            }
            return;
        }
        // キューがたまっていたら入れ替え開始
        if (setQue > 0)
        {
            // Each swap puts the oldest queued enemy into slot 0 with its own reserbDead flag,
            // then the branch above waits for the change animation.
            setQue--;
            mEnemyControlList[0].setTarget(mReserbChrQueue.Dequeue(), true, mReserbDead.Dequeue());
            AnimSet = eAnimParam.CHANGE;
            mAnimationTime = 0.0f;
            isChangeNow = true;
        }
    }

    /********************************
     * 
     * 
     * private
     * 
     * 
     ********************************/

    Queue<AppCharacter> mReserbChrQueue = new Queue<AppCharacter>();
    Queue<bool> mReserbDead = new Queue<bool>();
    float mChangeEndTime = 0.5f;
    bool isDisp = false;

    float mDisableTime;
    float mGaugeDisableTime;
    float mAnimationTime;                   //アニメーションの再生時間
    EnemyGaugeControl[] mEnemyControlList;
    List<AppCharacter> mAddChrList;
    Animator mAnim;
    int setQue = 0;
    Coroutine mParamReset;

    void Awake()
    {
        // アニメーションコンポーネント取得
        mAnim = base.gameObject.GetComponent<Animator>();
        // Without an Animator the component removes itself, but the rest of Awake still runs this
        // frame.
        if (mAnim == null)
        {
            Debug.LogError("Error: Animator is not found!!!");
            Destroy(this);
        }

        // ゲージの取得
        mEnemyControlList = new EnemyGaugeControl[LIST_MAX];
        // Each child standbyN gets a new EnemyGaugeControl, and its slot index equals N.
        for ( int i = 0; i < LIST_MAX; i++ )
        {
            Transform t = base.gameObject.transform.Find(string.Format("standby{0}", i));
            mEnemyControlList[i] = t.gameObject.AddComponent<EnemyGaugeControl>();
        }

        // 退場
        ReqOutAnim();

        // Creating the list after ReqOutAnim works because ParamReset touches it only after its
        // one-second wait.
        mAddChrList = new List<AppCharacter>();
        // Idle seconds before auto-hide, read from the battle system parameters.
        mGaugeDisableTime = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("EnemyGaugeDisableTime");
    }


	// Update is called once per frame
	void Update ()
    {
        // ChangeCheck runs every frame, even while the gauge is hidden.
        ChangeCheck();
        if (isDisp)
        {

            // The idle timer advances only during the input wait and enemy attack steps and pauses
            // in every other step.
            if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.INPUT_WAIT || SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.EM_ATTACK)
            {
                mDisableTime += Time.deltaTime;
                if (mDisableTime >= mGaugeDisableTime)
                {
                    // Hiding also clears the battle system's last damaged enemy and stops timing
                    // until addCharacter sets isDisp again.
                    ReqOutAnim();
                    SystemBase<BattleSystem>.Instance.LastDamageEnemy = null;
                    isDisp = false;
                }
            }
        }
	}

    /// <summary>
    /// 退場ルーチン
    /// </summary>
    IEnumerator ParamReset()
    {
        // The one-second wait gives the out animation time to play before the gauges are emptied.
        yield return new WaitForSeconds(1f);
        mAddChrList.Clear();
        for (int i = 0; i < LIST_MAX; i++)
        {
            mEnemyControlList[i].setTarget(null, false, false);
        }
        mDisableTime = 0;
        // A null handle tells addCharacter and ReqOutAnim that no reset is pending.
        mParamReset = null;
        yield break;
    }


}
