/*
 * Holds the network room for a two-player matching screen and reports whether the friend has
 * joined and is ready. Start finds the CheckStartMenu whose status carries the connection details.
 * Update keeps the room ticking and counts the matching timeout down while no friend is connected.
 * Once those details appear, Update issues the connect request. roomConnect creates the Room and
 * its RoomEventMatching together and stores the room back in the status. The send and leave
 * methods forward to them only after they exist.
 */
using UnityEngine;

public class WSMatchingView : SystemBase<WSMatchingView> {

	/*===============================================================================
	                                const変数
	===============================================================================*/
	public const float MATCHING_TIMEOUT = 300.0f;		/**< タイムアウト */

	/*===============================================================================
	                                変数宣言
	===============================================================================*/
	private CheckStartMenu mMatchingView;		/**< ルームインフォ */

	private Room mRoom;							/**< ルーム */
	private RoomEventMatching mMatchingEvent;	/**< ルームイベント */

	/// <summary>
	/// Index 1 is read as the friend's data and must be non-null before isFriendConnect returns
	/// true.
	/// </summary>
	public WSUserBCData.MatchingUserDataNotify[] mPlayerView = new WSUserBCData.MatchingUserDataNotify[2];	/**< プレイヤー情報 */

	private bool mIsConnectRequest;				/**< 接続リクエスト */
	public float mMatchingTimer;				/**< マッチングタイマー */

	/*===============================================================================
	                                public関数
	===============================================================================*/
	/**
     * @brief      Start
     * @note       ::
     * @attention  ::
     */
	void Start()
	{
		Debug.Log("[WSMatchingView]==============================================================");
		Debug.Log("WSMatchingViewStart");

		if (mMatchingView==null)
		{
			mMatchingView = GameObject.Find("UI_layout_coopteam_check").GetComponent<CheckStartMenu>();
		}

		// The 300-second budget starts here; this class sets it nowhere else.
		mMatchingTimer = MATCHING_TIMEOUT;
	}

	/**
     * @brief      Update
     * @note       ::
     * @attention  ::
     */
	void Update()
	{
		if (mRoom!=null)
		{
			mRoom.update();
		}

		// 接続されていなければタイマGo
		if (!isFriendConnect)
		{
			mMatchingTimer -= Time.deltaTime;

			// The timer is clamped to 0 once it drops below zero, but the next frame subtracts
			// again. While the friend stays unconnected, the destroy request therefore repeats
			// every frame.
			if (mMatchingTimer<0.0f)
			{
				mMatchingTimer = 0.0f;

				if (mRoom!=null)
				{
					mRoom.requestDestroyRoom(Room.RoomDestroyReason.timeout);
				}
			}
		}

		// mIsConnectRequest makes the connect happen once. This class never clears it, so a later
		// change of host is not followed.
		if (mMatchingView.status.mHost!=null && mIsConnectRequest==false)
		{
			roomConnect(mMatchingView.status.mHost, (int)mMatchingView.status.mPort, mMatchingView.status.mServerVersion, mMatchingView.status.mPass, mMatchingView.status.mRoomId);
			mIsConnectRequest = true;
		}
	}

	/**
     * @brief      OnApplicationPause
     * @note       ::
     * @attention  ::
     */
	void OnApplicationPause()
	{
	}

	/**
     * @brief      OnApplicationQuit
     * @note       ::
     * @attention  ::
     */
	void OnApplicationQuit()
	{
		if (mRoom!=null)
		{
			mRoom.requestDestroyRoom(Room.RoomDestroyReason.applicationQuit);
		}
	}

	/**
     * @brief      ルーム接続
     * @note       ::
     * @attention  ::
     */
	public void roomConnect(string host, int port, string serverVersion, string pass, string roomId)
	{
		Debug.Log("connectRequest "+host+":"+port+":"+serverVersion);

		// The room and event are created only on the first call. A repeated call reuses them and
		// just sends another connect request.
		if (mRoom==null)
		{
			mRoom = new Room(roomId, mMatchingView.status.mUserHost);
			mMatchingEvent = new RoomEventMatching(mMatchingView);
			mRoom.attachRoomEvent(mMatchingEvent, true);
		}

		mRoom.roomConnectRequest(host, port, serverVersion, pass);
		mMatchingView.status.mClient = mRoom;
	}

	/**
     * @brief      クエスト準備完了送信
     * @note       ::
     * @attention  ::
     */
	public void sendQuestReady()
	{
		if (mMatchingEvent!=null)
		{
			mMatchingEvent.sendQuestReady();
		}
	}

	/**
     * @brief      クエスト開始送信
     * @note       ::
     * @attention  ::
     */
	public void sendQuestStart()
	{
		if (mMatchingEvent!=null)
		{
			mMatchingEvent.sendQuestStart();
		}
	}

	/**
     * @brief      ルーム抜ける
     * @note       ::
     * @attention  ::
     */
	public void requestRoomOut()
	{
		if (mRoom!=null)
		{
			mRoom.roomOutRequest(Room.RoomDestroyReason.normal);
		}
	}

	/**
     * @brief   友達とのマッチングがおわっているかどうか
     * @note    ::
     * @attention ::
     * @retval  true マッチングがおわっている
     * @retval  false マッチングがまだ
     */
	public WSUserBCData.MatchingUserDataNotify friendPlayerViewInfo { get { return mPlayerView[1]; } }
	/// <summary>
	/// True only when room member 1, the friend's view data and the room info all exist. It does
	/// not check readiness; isFriendReady does that.
	/// </summary>
	public bool isFriendConnect
	{
		get
		{
			if (mRoom!=null)
			{
				Room.RoomMember mRoomMemberInfo = mRoom.getRoomMember(1);
				if (mRoomMemberInfo!=null && friendPlayerViewInfo!=null && mRoom.mRoomInfo!=null)
				{
					return true;
				}
			}

			return false;
		}
	}

	/**
     * @brief    友達が準備済みかどうか
     * @note     ::
     * @attention ::
     * @retval  true
     * @retval  false
     */
	public bool isFriendReady
	{
		get
		{
			if (mRoom!=null)
			{
				Room.RoomMember mRoomMemberInfo = mRoom.getRoomMember(1);
				if (mRoomMemberInfo!=null && friendPlayerViewInfo!=null && mRoom.mRoomInfo!=null)
				{
					return mRoomMemberInfo.mIsReady;
				}
			}

			return false;
		}
	}

	/**
     * @brief   自分と友達の準備フラグがチェックの状態
     * @note    ::
     * @attention ::
     * @retval  true
     * @retval  false 
     */
	public bool isQuestReady
	{
		get
		{
			// Needs exactly two members, and a single unready entry in mMemberList makes it return
			// false.
			if (mRoom!=null && mRoom.mRoomMemberNum==2 && mRoom.mRoomInfo!=null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, Room.RoomMember> element in mRoom.mMemberList)
				{
					if (!element.Value.mIsReady)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
}
