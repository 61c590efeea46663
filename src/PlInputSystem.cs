/*
 * Buffers pointer presses on the battle field and publishes them once per frame as button-style
 * state with a delayed drag vector. Presses that hit no widget reach OnPress, which records them
 * in mReqInputState. LateUpdate copies that into mInputState and clears the one-shot flags, so
 * trigger, release and double tap are each seen for one frame through the Get methods. A six-entry
 * position queue delays the pointer, so DragDir trails the finger. Everything is dropped while
 * BattleSystem is outside INPUT_WAIT or after ReqClearInput.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤー行動入力システム
/// o    全方向共通入力システムとして使用する
/// o    ドラッグ量による行動量を抽象化して持つ
/// o    ドラッグ操作による行動ベクトルを持つ
/// o    タップ時間による入力フラグの管理する
/// x    入力アイコンUIは別に持つ
/// </summary>
public class PlInputSystem : SystemBase<PlInputSystem>
{
    private struct InputState
    {
        public bool mOn;		// 押されている状態
        public bool mRelease;	// 離された状態
        public bool mTrigger;	// 押された瞬間の状態
        public bool mDoubleOn;
    };

    /// <summary>
    /// Length of the position queue; mPosition holds this many entries between frames.
    /// </summary>
    private static readonly int mDelay = 6;								//!< 何フレーム前のIPを見るか
    private static readonly float mDoubleTapTime = 0.5f;				//!< ダブルタップ受付時間

    /// <summary>
    /// Written by ReqOnPress at any time but copied to mInputState only in LateUpdate, so readers
    /// see one snapshot for the whole frame.
    /// </summary>
    private InputState mReqInputState;		// 入力系のリクエスト
    private InputState mInputState;						// 入力状態フラグ

    private bool mIsClear;												//!< 入力クリア処理リクエスト
    private float mDoubleTapTimer = 0.0f;				//!< ダブルタップ受付のタイマー
    private List<Vector3> mPosition = new List<Vector3>();				//!< 移動量計算用
    private Vector3 mReqStartPos = Vector3.zero;		//!< 開始座標リクエスト
    private Vector3 mStartPos = Vector3.zero;			//!< 開始座標
    private Vector3 mDragDir = Vector3.zero;			//!< ドラッグによる方向ベクトル

    public Vector3 StartPos
    {
        get { return mStartPos; }
        set { mStartPos = value; }
    }

    public Vector3 DragDir
    {
        get { return mDragDir; }
        set { mDragDir = value; }
    }

    public bool GetMouseButton()
    {
        return mInputState.mOn;
    }

    public bool GetMouseButtonUp()
    {
        return mInputState.mRelease;
    }

    public bool GetMouseButtonDown()
    {
        return mInputState.mTrigger;
    }

    public bool GetMouseButtonDoubleDown()
    {
        return mInputState.mDoubleOn;
    }

    public void ReqClearInput()
    {
        mIsClear = true;
    }
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlInputSystem()
    {
        // ポジション初期化
        mInputState = new InputState();
        // Pre-filling the queue keeps mousePosition returning a value before the first press.
        for (int i = 0; i < mDelay; i++)
        {
            mPosition.Add(Vector3.zero);
        }
    }

    /// <summary>
    /// 移動量を取得
    /// </summary>
    private Vector3 mousePosition
    {
        get
        {
            // Index 0 is the oldest queued position, several frames behind the live pointer.
            return mPosition.Count > 0 ? mPosition[0] : Vector3.zero;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        Input.multiTouchEnabled = false;
        // A press on the field (no widget under it) comes here.
        UICamera.fallThrough = gameObject;
    }

    void OnPress(bool isDown)
    {
        ReqOnPress(isDown);
    }

    void OnDrag(Vector2 delta)
    {
        ReqOnDrag(delta);
    }

    /// <summary>
    /// 押した時の処理
    /// </summary>
    /// <param name="isDown">押したかどうか</param>
    public void ReqOnPress(bool isDown)
    {
        // A second down while already pressed is ignored, so a held press is not restarted.
        if (isDown && !mReqInputState.mOn)
        {
            // スタート位置の取得
            mReqStartPos = Input.mousePosition;
            mStartPos = mReqStartPos;

            // 状態のフラグ
            mReqInputState.mTrigger = true;
            mReqInputState.mOn = true;

            // ドラッグ量関連のリセット
            mDragDir = Vector3.zero;
            mPosition.Clear();
            // Filling the whole queue with the press point makes DragDir zero for the first frames
            // instead of using positions from an earlier press.
            for (int i = 0; i < mDelay; i++)
            {
                mPosition.Add(Input.mousePosition);
            }

            // ダブルタップ
            if (0.0f < mDoubleTapTimer)
            {
                mReqInputState.mDoubleOn = true;
                mDoubleTapTimer = 0.0f;
            }
            else
            {
                mDoubleTapTimer = mDoubleTapTime;
            }
        }
        else if (!isDown)
        {
            mReqInputState.mRelease = true;
            mReqInputState.mOn = false;
        }
    }

    /// <summary>
    /// ドラッグ
    /// </summary>
    public void ReqOnDrag(Vector2 delta)
    {
    }

    /// <summary>
    /// 更新(同期)
    /// </summary>
    void LateUpdate()
    {
        // 移動方向取得用に時系列確率
        if (mPosition.Count > 0)
        {
            // Removing the oldest entry here and appending one at the end of either branch keeps
            // the queue at mDelay entries.
            mPosition.RemoveAt(0);
        }

        // Outside INPUT_WAIT, or after ReqClearInput, pending requests are dropped and mInputState
        // is reset; the double-tap timer also pauses.
        if (mIsClear || SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.INPUT_WAIT)
        {
            mReqInputState = new PlInputSystem.InputState();
            mInputState = new PlInputSystem.InputState();
            mReqStartPos = Vector3.zero;
            mPosition.Add(Vector3.zero);
            mIsClear = false;
            return;
        }
        // ダブルタップのカウント
        if (0.0f < mDoubleTapTimer)
        {
            mDoubleTapTimer -= Time.deltaTime;
        }

        // The one-shot flags are published and then cleared from the request, so each stays set
        // for exactly one frame of reads.
        mInputState = mReqInputState;
        mReqInputState.mRelease = false;
        mReqInputState.mTrigger = false;
        mReqInputState.mDoubleOn = false;
        mStartPos = mReqStartPos;
        // Uses the delayed position rather than the live pointer, so the drag direction lags the
        // finger by several frames.
        mDragDir = mousePosition - mReqStartPos;
        mPosition.Add(Input.mousePosition);
    }
}
