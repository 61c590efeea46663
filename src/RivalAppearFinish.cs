/// <summary>How a rival's appear demo ends.</summary>
public class RivalAppearFinish
{
	public enum Special
	{
		None,
		Leader,
	}
}
