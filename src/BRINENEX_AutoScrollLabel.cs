/*
 * Scrolls a UILabel inside the clipping UIPanel on this object when the label is larger than the
 * panel's visible area. It loops through three steps: wait startWaitTime, move every frame until
 * the label has travelled past the overflow distance, then wait endWaitTime and snap back. Awake
 * caches the label transform, the panel and the direction vector, measures the overflow and stores
 * the starting position. Update restarts the cycle whenever the label's size changes.
 */
using UnityEngine;


/// <summary>
/// ラベルをスクロールさせる為のスクリプト
/// </summary>
public class BRINENEX_AutoScrollLabel : MonoBehaviour
{
	/// <summary>
	/// スクロールの方向
	/// </summary>
	public enum Movement
	{
		Horizontal,
		Vertical
	}
	
	/// <summary>
	/// 各ステップの指定
	/// </summary>
	private enum eStep
	{
		Start,
		Move,
		End
	}
	
	public  Movement movement = Movement.Vertical;		//! 移動方向
	public  float scrollSpeed = 1f;						//! スクロールスピード
	public  float startWaitTime = 5f;					//! 開始時に待つ時間
	public  float endWaitTime = 5f;						//! 終了時に待つ時間
	public UILabel targetLabel;							//! スクロールするLabel
	private eStep mStep;								//! 進行ステップ
	private Transform mTrans;							//! CacheTransform
	private UIPanel mPanel;								//! CachePanel
	/// <summary>
	/// Per-frame step direction: (-1,0) moves the label left for Horizontal, and (0,1) moves it up
	/// for Vertical.
	/// </summary>
	private Vector2 scale;								//! ３次元値を２次元値にして管理する変数
	private float targetDistance;						//! 表示域に入る最大距離
	private float waitElapsed;							//! 待ち続ける時間
	private Vector2 mLabelSize = Vector2.zero;			//! ラベルサイズの初期値
	private Vector3 targetPos = Vector3.zero;			//! 初期位置

	/// <summary>
	/// ReStartをインスペクタから呼べるようにしています
	/// </summary>
	[ContextMenu("restart")]
    public void ReStart()
	{
		// Recomputes direction and overflow but keeps targetPos from Awake, so the label always
		// returns to its original position.
		CachePanel();
		CalcTargetDistance();
		ResetPositions();
        mStep = eStep.Start;
	}
	
	/// <summary>
	/// キャッシュパネル
	/// </summary>
	/// <returns>The panel.</returns>
	protected bool CachePanel()
	{
		switch(movement)
		{
		case Movement.Horizontal :
			scale.x = -1f;
			scale.y = 0f;
			break;
			
		case Movement.Vertical :
			scale.x = 0f;
			scale.y = 1f;
			break;
		}
		
		
		mTrans = targetLabel.transform;
		mPanel = GetComponent<UIPanel>();
		return true;
	}
	
	/// <summary>
	/// 距離の計算処理
	/// </summary>
	protected void CalcTargetDistance()
	{
		Vector2 viewSize = mPanel.GetViewSize();
		// Softness is removed from both edges. A 300-high view with softness 10 leaves 280, so a
		// 400-high label gives targetDistance 120; zero or less means the label fits.
		viewSize.x -= mPanel.clipSoftness.x * 2;
		viewSize.y -= mPanel.clipSoftness.y * 2;
		
		mLabelSize = targetLabel.localSize;
		
		switch(movement)
		{
		case Movement.Horizontal:
			targetDistance =  mLabelSize.x - viewSize.x;
			break;
			
		case Movement.Vertical:
			targetDistance =  mLabelSize.y - viewSize.y;
			break;
		}
	}
	
	//Unityライフサイクルーーーーーーーーーーーーーーーーーー
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		if(targetLabel == null)
		{
			targetLabel = GetComponentInChildren<UILabel>();
		}
		CachePanel();
		CalcTargetDistance();
		targetPos = mTrans.localPosition;
        // Starting the wait at startWaitTime makes the first Start step finish on the first
        // Update, so the first cycle moves at once. ReStart and ResetPositions zero the wait
        // instead, so later cycles do wait.
        waitElapsed = startWaitTime;
	}
	
	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 毎フレーム呼ばれるUpdate処理
	/// </summary>
	void Update()
	{
		if(mLabelSize != targetLabel.localSize)
		{
			ReStart();
		}

        // Labels that overflow by no more than half the font size stay still. With fontSize 24, an
        // overflow of 12 or less does not scroll; the integer division turns 25 into 12.
        if (targetDistance <= targetLabel.fontSize / 2)
            return;

        var delta = RealTime.deltaTime;

		switch(mStep)
		{
		case eStep.Start :
            waitElapsed += delta;
            if (startWaitTime <= waitElapsed)
            {
                mStep = eStep.Move;
                waitElapsed = 0;
            }
			break;
			
		case eStep.Move :
            // Moves scrollSpeed units each frame, independent of deltaTime.
            Vector2 move = scale * scrollSpeed;
			
			mTrans.localPosition += (Vector3)move;
		
			float distanceNow = Vector3.Distance(mTrans.localPosition, targetPos);
			// Distance is measured from targetPos, so movement stops on the first step that goes
			// beyond the overflow.
			if(targetDistance < distanceNow)
			{
                mStep = eStep.End;
			}
			break;
			
		case eStep.End :
            waitElapsed += delta;
            if (endWaitTime <= waitElapsed)
            {
                ResetPositions();
                mStep = eStep.Start;
                waitElapsed = 0;
            }
			break;
		}
	}
    
	/// <summary>
	/// ポジションのリセット
	/// </summary>
	void ResetPositions()
	{
		mTrans.localPosition = targetPos;
        waitElapsed = 0f;
	}
}
