// The quest's coop room (Quest.wsClient, CBASchLib.Room) and the room of the matching and quest
// telegrams (Room) are one type.
global using Room = CBASchLib.Room;

namespace CBASchLib
{
	/// <summary>The coop room the matched players share.</summary>
	public class Room
	{
	}
}
