/// <summary>
/// Character bits of AppCharacter.mChrF the damage animations test (bits of ChrDefine.CHRF; WHIP
/// is the bit AnimBACK_DAMAGE_*_BUTT test before stunning the character).
/// </summary>
public static class ChrCommonFlag
{
	public const uint WHIP = ChrDefine.CHRF.DEADORDER;
}
