/// <summary>
/// Motion bits the character animations set in AppCharacter.mAnmF, named by what the animation
/// does; they are bits of ChrDefine.ANMF (an attack is ATTACK | STAND | ATTACK_ARMOR, as
/// AnimATK_W sets it).
/// </summary>
public static class ChrMotionState
{
	public const uint MOVE_CONT = ChrDefine.ANMF.STAND;
	public const uint DAMAGE = ChrDefine.ANMF.DAMAGE;
	public const uint ATTACK = ChrDefine.ANMF.ATTACK;
	public const uint HIT = ChrDefine.ANMF.STAND;
	public const uint ACCUM = ChrDefine.ANMF.ATTACK_ARMOR;
}
