/// <summary>Grounds a character's trail is drawn on; the value is the trail effect's number (eff_cm_13NN_00).</summary>
public static class eGroundType
{
	public const int WALL = 10;
}
