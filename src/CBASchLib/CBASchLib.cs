// The quest's coop room (Quest.wsClient, CBASchLib.Room) and the room of the matching and quest
// telegrams (Room) are one type.
global using Room = CBASchLib.Room;

using System.Collections.Generic;

namespace CBASchLib
{
	/// <summary>
	/// The coop room the matched players share. Connecting enters this player as member 0; a partner is member 1 once it has joined (AddMember).
	/// Leaving or destroying the room empties it. The room's messages go through the attached
	/// room event.
	/// </summary>
	public class Room
	{
		public enum RoomDestroyReason
		{
			normal,
			timeout,
			applicationQuit,
		}

		/// <summary>A player in the room and whether it is ready to start.</summary>
		public class RoomMember
		{
			public string mUserId;
			public bool mIsReady;
		}

		/// <summary>Where the room is and which one.</summary>
		public class RoomInfo
		{
			public string mRoomId;
		}

		public string mRoomId;
		public bool mIsUserHost;
		public RoomInfo mRoomInfo;
		public Dictionary<string, RoomMember> mMemberList = new Dictionary<string, RoomMember>();
		public RoomEventMatching mEvent;
		public bool mIsConnectRequest;
		public RoomDestroyReason mDestroyReason;
		private List<RoomMember> mMembers = new List<RoomMember>();

		public Room(string roomId, bool userHost)
		{
			mRoomId = roomId;
			mIsUserHost = userHost;
		}

		public int mRoomMemberNum
		{
			get { return mMembers.Count; }
		}

		public void attachRoomEvent(RoomEventMatching ev, bool attach)
		{
			mEvent = attach ? ev : null;
			if (ev != null)
			{
				ev.mRoom = attach ? this : null;
			}
		}

		public void roomConnectRequest(string host, int port, string serverVersion, string pass)
		{
			mIsConnectRequest = true;
		}

		/// <summary>Completes a requested connection: the room is known and this player is its first member.</summary>
		public void update()
		{
			if (!mIsConnectRequest)
			{
				return;
			}
			mIsConnectRequest = false;
			mRoomInfo = new RoomInfo() { mRoomId = mRoomId };
			AddMember("self");
		}

		/// <summary>A player joins the room.</summary>
		public RoomMember AddMember(string userId)
		{
			RoomMember member = new RoomMember() { mUserId = userId };
			mMembers.Add(member);
			mMemberList[userId] = member;
			return member;
		}

		/// <summary>The member of the index (0 = this player), null when there is none.</summary>
		public RoomMember getRoomMember(int index)
		{
			return index >= 0 && index < mMembers.Count ? mMembers[index] : null;
		}

		public void roomOutRequest(RoomDestroyReason reason)
		{
			requestDestroyRoom(reason);
		}

		public void requestDestroyRoom(RoomDestroyReason reason)
		{
			mDestroyReason = reason;
			mIsConnectRequest = false;
			mMembers.Clear();
			mMemberList.Clear();
			mRoomInfo = null;
		}
	}
}
