/// <summary>
/// Bits of CharacterWeapon.mWeaponFlag for the weapons with their own motions (the values the
/// sibling animations test: 0x10 tail, 0x80 scales, 0x100 wings).
/// </summary>
public static class ChrWeaponFlag
{
	public const uint TELE_WING_SCTAIL = 0x0010;
	public const uint SKY_SPRNTER_SCALES = 0x0080;
	public const uint NAKI_WINGS = 0x0100;
}
