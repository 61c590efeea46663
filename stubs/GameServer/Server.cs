// The game server's stand-in: HTTP on 127.0.0.1, answering the client's API calls from one player's state.
namespace GameServer
{
	public static class Server
	{
		public static void Main(string[] args)
		{
		}
	}
}
