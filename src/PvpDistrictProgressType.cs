/// <summary>
/// The player's progress in a PvP district (PvpDistrictData.userProgressType): taking it stage by
/// stage, its boss open, or its boss beaten (the bosses of each difficulty open in the boss menu).
/// </summary>
public enum PvpDistrictProgressType
{
	STAGE = 0,
	BOSS_this_NOT_CERTIFY = 1,
	BOSS_NOT_EXPLORE = 2,
}
