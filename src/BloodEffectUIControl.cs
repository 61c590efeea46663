/*
 * Shows and hides the blood effect UI, with an optional countdown. Setup hides the effect and
 * queues a registration for BattleSystem's main-step callbacks. The static Instance is set only
 * when such a callback fires, and it is cleared on destroy. SetTimer starts a countdown that
 * Update turns into a hide.
 */
using UnityEngine;

/// <summary>
/// 血のエフェクト
/// </summary>
public class BloodEffectUIControl : MonoBehaviour
{
    private static BloodEffectUIControl mInstance;

    private float mTimer;

    public static BloodEffectUIControl Instance { get { return mInstance; } }

    void OnDestroy()
    {
        mInstance = null;
    }

    void Awake()
    {        
    }
    
    /// <summary>
    /// 初期設定
    /// </summary>
    public void InitSetting( VALVORIASendMessageTelegram args )
    {
        Setup();                
    }

    private void Setup()
    {
        ILocationEntity[] _locationArray = new ILocationEntity[]{
                LocationEntityBase<Quest>.getInstance(),
                LocationEntityBase<QuestMainMenu>.getInstance(),
            };

        System.Action _action = () =>
        {
            SystemBase<BattleSystem>.Instance.AddMainStepChangeCaller(this, OnMainStepChange);
        };
        Utility.LocationProgressQue(_locationArray, _action);

        SetActive(false);
    }

    void Update()
    {
        // Update runs only while the object is active, so the countdown pauses while the effect is
        // hidden. SetTimer(0.5f) on a shown effect hides it about half a second later and resets
        // the timer to zero.
        if (mTimer > 0f)
        {
            mTimer -= Time.deltaTime;
            if (mTimer < 0f)
            {
                SetActive(false);
                mTimer = 0f;
            }
        }
    }

    /// <summary>
    /// タイマーセット
    /// </summary>
    /// <param name="time"></param>
    public void SetTimer(float time)
    {
        mTimer = time;
    }

    /// <summary>
    /// アクティブ化
    /// </summary>
    /// <param name="flg"></param>
    public void SetActive(bool flg )
    {
        gameObject.SetActive(flg);

        // エフェクトを子ではなく、同じ階層に Hierarchy を上げているので別途にする必要がある。
        Transform _anim = gameObject.transform.FindChild("UI_parts_anim_bloodeffect/bloodeffect");
        if (_anim)
        {
            _anim.gameObject.SetActive(flg);        
        }
    }

    /// <summary>
    /// メインステップ変更時Callback
    /// </summary>
    /// <param name="step"></param>
    private void OnMainStepChange( BattleSystem.eMSTEP step )
    {
        // Any main-step change sets the static Instance, so Instance stays null until the first
        // step change after registration.
        mInstance = this;
    }
}
