using UnityEngine;

/// <summary>
/// The wave clear cut-in: ReqInAnim shows it, and once its in animation (inTime seconds) has played
/// it waits (IsWaitState) until ReqOutAnim hides it.
/// </summary>
public class WaveClearDialogController : MonoBehaviour
{
	private enum eState
	{
		HIDE,
		IN,
		WAIT,
	}

	private static WaveClearDialogController mInstance;
	public float inTime = 1.0f;
	private eState mState = eState.HIDE;
	private float mTime;

	public static WaveClearDialogController getInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public void ReqInAnim()
	{
		gameObject.SetActive(true);
		mState = eState.IN;
		mTime = 0f;
	}

	public void ReqOutAnim()
	{
		mState = eState.HIDE;
		gameObject.SetActive(false);
	}

	public bool IsWaitState()
	{
		return mState == eState.WAIT;
	}

	void Update()
	{
		if (mState != eState.IN)
		{
			return;
		}
		mTime += Time.deltaTime;
		if (mTime >= inTime)
		{
			mState = eState.WAIT;
		}
	}
}
