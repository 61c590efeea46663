/*
 * Shows and hides a clear dialog through its Animator and tracks the one live controller in a
 * static field. Awake registers the instance, caches the Animator and starts the "out" animation
 * at once. ReqInAnim activates the object, fires "in" and adds a confetti effect. ReqOutAnim fires
 * "out" and removes that effect. Each frame, Update turns the object off once the animator reaches
 * the wait state. A click during the loop state plays "out".
 */
using UnityEngine;

/// <summary>
/// Stage clear dialogController.
/// </summary>
public class StageClearDialogController : MonoBehaviour
{
	public enum eAnim : int
	{
		NONE = 0,	// 無し
		IN,
		OUT,
	}

	private static StageClearDialogController mInstance;
	private Animator mAnim;		// アニメータ
	private eAnim mAnimState;
	/// <summary>
	/// Indexed by the eAnim value, so IN (1) maps to "in" and OUT (2) to "out"; slot 0 stays null
	/// so NONE has no parameter and ClearAnimState skips it.
	/// </summary>
	private string[] anmName = { null, "in", "out" };

	private eAnim AnimState
	{
		get
		{
			return mAnimState;
		}
		set
		{
			// Asking twice for the state already held fires no second trigger, so a repeated
			// ReqOutAnim does not restart the out animation.
			if( mAnimState == value )
			{// アニメ状態が同じなら何もしない
				return;
			}
			// Every named animator bool is reset to false before the new trigger is set.
			ClearAnimState();
			mAnimState = value;
			mAnim.SetTrigger( anmName[(int)value] );
		}
	}

	private void ClearAnimState()
	{
		mAnimState = eAnim.NONE;
		for( int i = 0; i < anmName.Length; i ++ )
		{
			if( anmName[i] == null )
			{
				continue;
			}
			mAnim.SetBool( anmName[i], false );
		}
	}

	public static StageClearDialogController getInstance()
	{
		return mInstance;
	}
	
	public virtual void OnDestroy ()
	{
		mInstance = null;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake ()
	{
		mInstance = this;
		mAnim = transform.GetComponent<Animator>();
		if( mAnim == null )
		{
			Debug.LogError( "Error: Animator is not found!!!" );
			Destroy( this );
		}
		
		ReqOutAnim ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update ()
	{
		if( mAnim != null )
		{
			AnimatorStateInfo asi = mAnim.GetCurrentAnimatorStateInfo( 0 );
			// Reaching the wait state means the out animation has ended, so the dialog deactivates
			// itself; from then on Update stops until ReqInAnim reactivates it.
			if( asi.IsName( "Base Layer.UI_parts_anim_perfect@wait" ) == true )
			{// アニメーション終了待ち
				gameObject.SetActive( false );
			}
		}
		
		// The UIPanel is fetched and enabled on every frame the dialog is active.
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		panel.enabled = true;
	}
	
	void OnClick()
	{
		if( mAnim == null )
		{
			return;
		}
		// Clicks are ignored except during the loop state, so the dialog cannot be dismissed while
		// the in or out animation is still playing.
		if( mAnim.GetCurrentAnimatorStateInfo(0).IsName( "Base Layer.UI_parts_anim_perfect@loop" ) == true )
		{// アニメーションループ中
			ReqOutAnim();
		}
	}
	
	/// <summary>
	/// インアニメを行う
	/// </summary>
	public void ReqInAnim ()
	{
		gameObject.SetActive( true );
		PlayAnim( eAnim.IN );
		// 紙吹雪エフェクト.
		SystemBase<EffectControlSystem>.Instance.CreateEft( gameObject, "eff_cm_7500_00", "QuestClear" );
	}
	
	public void ReqOutAnim()
	{
		PlayAnim( eAnim.OUT );
		// 紙吹雪エフェクト.
		SystemBase<EffectControlSystem>.Instance.RemoveEft( gameObject, "eff_cm_7500_00", 0f );
	}

	/// <summary>
	/// アニメを再生
	/// </summary>
	/// <param name="Anim">アニメ種別</param>
	private void PlayAnim( eAnim Anim )
	{
		AnimState = Anim;
	}

	public bool IsWaitState()
	{
		if( mAnim == null )
		{
			return false;
		}
		return false;
	}
}
