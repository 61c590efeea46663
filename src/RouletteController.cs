/*
 * Runs a roulette that picks a turn count from 1 to 5. Awake caches five number sprites and the
 * animator, then hides the object. SetActive draws the count, labels the sprites, shows the
 * roulette and starts a sound coroutine. stopRoulette ends the loop animation: it sets
 * mbStopRoulette to stop the looping sound and starts finalize, which hides the object and sets
 * End.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RouletteController : SystemBase<RouletteController>
{
    //----- params -----
    public enum State
    {
        Init,
        Run,
        End,
    }
    //----- field -----
    Animator mAnim;
    public State mState;

    public bool mbStopRoulette = false;
    private UISprite[] mTurnNum = new UISprite[5];


    void Awake()
    {

        var tf = this.gameObject.transform.Find("base");
        if (tf)
        {
            mTurnNum[0] = tf.Find("turn_number").GetComponent<UISprite>();
            mTurnNum[1] = tf.Find("turn_number_01").GetComponent<UISprite>();
            mTurnNum[2] = tf.Find("turn_number_02").GetComponent<UISprite>();
            mTurnNum[3] = tf.Find("turn_number_03").GetComponent<UISprite>();
            mTurnNum[4] = tf.Find("turn_number_re").GetComponent<UISprite>();
        }
        mAnim = this.gameObject.GetComponent<Animator>();
        if (mAnim == null)
        {
            Debug.LogError("Error: Animator is not found!!!");
            // Without an animator the component removes itself, and the object is still hidden by
            // the next line.
            Destroy(this);
        }
        this.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update () 
    {


    }

    public void SetActive(out int turnnum)
    {

        turnnum = 0;
        // The draw is compared against cumulative rates from the battle parameters. With rates
        // 0.4, 0.3, 0.2 and 0.1 and an adjusted value of 0.75, the totals 0.4 and 0.7 are passed
        // and 0.9 is not, which gives 3. A value above the sum of all four rates gives 5.
        double rnd =UnityEngine.Random.value;
        rnd = Utility.ToRoundDown(rnd, 2);

        float rate = 0;
        rate = SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Roulette_Rate_one");
        if (rnd <= rate)
        {
            turnnum = 1;
        }
        else
        {
            rate += SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Roulette_Rate_two");
            if (rnd <= rate)
            {
                turnnum = 2;
            }
            else
            {
                rate += SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Roulette_Rate_three");
                if (rnd <= rate)
                {
                    turnnum = 3;
                }
                else
                {
                    rate += SystemBase<BattleSystem>.Instance.getBattleSystemParamFloat("Roulette_Rate_four");
                    if (rnd <= rate)
                    {
                        turnnum = 4;
                    }
                    else
                    {
                        turnnum = 5;
                    }
                }
            }
        }

        int tn = turnnum;
        // The sprites show consecutive numbers starting from the drawn count and wrapping from 5
        // to 0. For turnnum 4 they read 4, 5, 0, 1, 2.
        for (int i = 0; i < 5; i++)
        {
            mTurnNum[i].spriteName = string.Format("game_wave_{0}", tn);
            ++tn;
            if (tn > 5)
            {
                tn = 0;
            }
        }

        this.gameObject.SetActive(true);
        mState = State.Run;
        StartCoroutine(seSystem());
        // Resetting the flag after StartCoroutine still works, because seSystem waits 2.2 seconds
        // before it first reads the flag. Without the reset, an earlier stop would end the sound
        // loop at once.
        mbStopRoulette = false;
    }

    public void stopRoulette()
    {
        if (mAnim)
        {
            // A stop is accepted only while the animator's base layer is in the loop state, so
            // calls during the intro or the ending are ignored.
            if (
                mAnim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.UI_layout_pvp24_roulette@loop")
                ) 
            {
                mAnim.SetTrigger("end");
                StartCoroutine(finalize());
                mbStopRoulette = true;
            }
        }
    }

    IEnumerator finalize()
    {
        // mState reaches End only after this 2.6-second wait.
        yield return new WaitForSeconds(2.6f);
        this.gameObject.SetActive(false);
        mState = State.End;
    }

  
    IEnumerator seSystem()
    {
        yield return new WaitForSeconds(0.6f);
        SystemBase<AudioManager2>.Instance.ReqSE(string.Format("se_Jun"));
        yield return new WaitForSeconds(1.6f);

        // Plays a tick every 0.1 seconds. The flag is checked after each tick, so at least one
        // tick plays even if a stop was requested earlier.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            SystemBase<AudioManager2>.Instance.ReqSE(string.Format("se_Cooperation1"));
            if (mbStopRoulette)
            {
                break;
            }
        }
        yield return new WaitForSeconds(0.4f);
        SystemBase<AudioManager2>.Instance.ReqSE(string.Format("se_Cooperation1"));

        yield return new WaitForSeconds(0.7f);
        SystemBase<AudioManager2>.Instance.ReqSE(string.Format("se_Cooperation1"));

        yield return new WaitForSeconds(0.2f);

        SystemBase<AudioManager2>.Instance.ReqSE(string.Format("se_MixLevelUp1"));


    }


}
