/// <summary>
/// A local notification as the game schedules it.
/// </summary>
public class AndroidNotification
{
	public string tag;
	public int id;
}
