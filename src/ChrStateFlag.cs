/// <summary>State bits of AppCharacter.mStateF the attack animations test (bits of ChrDefine.STATEF).</summary>
public static class ChrStateFlag
{
	/// <summary>The attack is powered up: its trail is the skill trail.</summary>
	public const uint ATTACK_UP = ChrDefine.STATEF._27;
}
