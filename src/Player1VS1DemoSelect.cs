/// <summary>Motions of the one-to-one appear demo.</summary>
public class Player1VS1DemoSelect
{
	public enum MotionType
	{
		None,
		Normal,
		Special,
	}
}
