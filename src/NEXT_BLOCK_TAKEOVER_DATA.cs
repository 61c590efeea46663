using System.Collections.Generic;

/// <summary>
/// What the players carry over from one block of the quest to the next, one slot per player:
/// life, rage power, quinque mode, buffs, special skill and extend state, one-more and broken weapon. A struct: the battle fills its arrays in place, sized to the
/// player list.
/// </summary>
public struct NEXT_BLOCK_TAKEOVER_DATA
{
	public int[] PlayerLife;
	public int[] PlayerRCPower;
	public int[] PlayerQsMode;
	public List<Buff>[] PlayerBuffList;
	public bool[] PlayerIsUseSPSkill;
	public int[] PlayerSPSkillKeepTurn;
	public int[] PlayerUseSPSkillCount;
	public int[] PlayerExtendLevel;
	public int[] PlayerExtendKeepTurn;
	public bool[] PlayerOneMore;
	public bool[] PlayerWeaponBroken;
}
