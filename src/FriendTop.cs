/*
 * Drives the lobby friend screen through a friend state held by the background frame. While that
 * state's isReload flag is false, a friend-list request is attached; when it finishes, the list
 * and count are stored in the state and the count is shown against the owner's maximum. The
 * state's back-key flag sends the screen home.
 */
using UnityEngine;

public class FriendTop : UIControllBase
{
	private LoadJsons_GetFriendList ljGetFriendList;
	private UILabel Label_FriendNum;
	
	#region オーバーライド関数
	#region UIControllBase実装
	
	/*!
	 * @brief	起動時に呼ばれます
	 */
	protected override void awakeControll()
	{
		Label_FriendNum=this.getWidget<UILabel>("friend_list_number");
	    // イベント管理クラスなので
		this.gameObject.AddComponent<APEvent_Lobby_Friend>();
	}

	protected override void startControll()
	{
	
	}
	
	/*!
	 * @brief	フレーム更新
	 */
	protected override void updateControll()
	{
		//------------------------------------------------------------------------------------------
		// フレンドリストの取得
		//------------------------------------------------------------------------------------------
		LLState_Lobby_Friend additionState=LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Friend>();
		// Because isReload is set afterwards, a request is made once each time the flag is
		// cleared, not once every frame.
		if (!additionState.isReload)
		{
			// 通信クラス作成
			if (this.ljGetFriendList!=null)
			{
				Destroy(this.ljGetFriendList);
			}
			this.ljGetFriendList=base.gameObject.AddComponent<LoadJsons_GetFriendList>();
			this.ljGetFriendList.onFinish=SetFriendList;
			this.ljGetFriendList.friend_status=1;
			this.ljGetFriendList.update_flag=1;
			// On this callback the request is removed and the screen goes back home.
			this.ljGetFriendList.onDataStatusAfter=((c)=>
				{
					Destroy(this.ljGetFriendList);
					base.SendMessage("Event_Select_BackToHome");
					return;
				});
			additionState.isReload=true;
		}
		if ((additionState!=null)&&(additionState.onBackKey)){
			// The flag is cleared first so that one key press sends the home event only once.
			additionState.onBackKey = false;
			base.SendMessage("Event_Select_BackToHome");
		}
	}
	
	/*!
	 * @brief	破棄
	 */
	protected override void destroyControll()
	{

	}
	#endregion
	#endregion
	private void SetFriendList(GetFriendList value)
	{
		LLState_Lobby_Friend additionState=LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Friend>();
		//フレンドリストを保存する
		additionState.friendList=ljGetFriendList.getFriendList;
		// フレンドの数
		additionState.friendNum=ljGetFriendList.getFriendList.friendNum;
		// フレンドの数を変更する
		SetFriendNum(ljGetFriendList.getFriendList.friendNum);
	}
	
	private void SetFriendNum(int num)
	{
		UserProfile user=ParameterUserProfile.OwnerProfile;
		int maxFriend=user.maxFriend;
		// For 12 friends and a maximum of 50, the label reads 12/50.
		this.Label_FriendNum.text=string.Format("{0}/{1}",num,maxFriend);

	}
}
