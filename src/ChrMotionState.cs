/// <summary>
/// Motion bits the character animations set in AppCharacter.mAnmF, named by what the animation
/// does; they are bits of ChrDefine.ANMF (an attack in place is ATTACK | STAND | ATTACK_ARMOR, as
/// AnimATK_W sets it).
/// </summary>
public static class ChrMotionState
{
	public const uint MOVE_CONT = ChrDefine.ANMF.STAND;
	public const uint DAMAGE = ChrDefine.ANMF.DAMAGE;
	public const uint ATTACK = ChrDefine.ANMF.ATTACK;
	/// <summary>A dash attack hits on its way: it moves, so it is no standing (idle) state that aims past the characters.</summary>
	public const uint HIT = ChrDefine.ANMF.ATTACK;
	public const uint ACCUM = ChrDefine.ANMF.ATTACK_ARMOR;
}
