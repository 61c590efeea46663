using UnityEngine;

/// <summary>
/// Plays mSEName through AudioManager2 whenever the integer part of the hidden mReqPlayId rises. A
/// drop only updates the stored value without playing, so going from 2 to 1 and back to 2 plays
/// once, on the way back up.
/// </summary>
public class BRINENEX_PlaySE : MonoBehaviour
{
    //ReqSE
    [SerializeField]
    public string mSEName;
    [SerializeField,HideInInspector]
    protected float mReqPlayId;
    private int mOldReqPlayId;
    private bool req;

	void Update ()
    {
        if (Mathf.FloorToInt(mReqPlayId) != mOldReqPlayId)
        {
            if (mOldReqPlayId < Mathf.FloorToInt(mReqPlayId))
            {
                
                SystemBase<AudioManager2>.Instance.ReqSE(mSEName);
                Debug.Log("PlaySE = {0}", mSEName);
            }
            mOldReqPlayId = Mathf.FloorToInt(mReqPlayId);
        }
	}
}
