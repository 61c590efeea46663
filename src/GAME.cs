/// <summary>Tags of the battle's character objects.</summary>
public static class GAME
{
	public const string ChrTypeTag_Players = "Players";
	public const string ChrTypeTag_Enemys = "Enemys";
}
