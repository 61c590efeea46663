/// <summary>
/// What a gacha costs (Gachasetting.costType as the server sends it): friend points or stones.
/// </summary>
public static class GachaType
{
	public const int FriendPoint = 0;
	public const int Stone = 1;
}
