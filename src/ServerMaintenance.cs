/// <summary>
/// The maintenance notice screen.
/// </summary>
public class ServerMaintenance : LocationDefault<ServerMaintenance>
{
	public ServerMaintenance()
	{
	}
}
