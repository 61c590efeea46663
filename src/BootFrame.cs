/// <summary>
/// The boot screen shown from the title tap until the login has gone through.
/// </summary>
public class BootFrame : LocationDefault<BootFrame>
{
	public BootFrame()
	{
	}
}
