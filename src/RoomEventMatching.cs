/// <summary>
/// The matching's messages in the coop room: this player is ready, and the host starts the
/// quest (the check screen's status then says so).
/// </summary>
public class RoomEventMatching
{
	public CheckStartMenu mView;
	public Room mRoom;

	public RoomEventMatching(CheckStartMenu view)
	{
		mView = view;
	}

	public void sendQuestReady()
	{
		Room.RoomMember self = mRoom != null ? mRoom.getRoomMember(0) : null;
		if (self != null)
		{
			self.mIsReady = true;
		}
	}

	public void sendQuestStart()
	{
		if (mView != null)
		{
			mView.status.mIsQuestStart = true;
		}
	}
}
