/// <summary>The races the animations compare AppCharacter.mRace with (values of ChrDefine.eRace).</summary>
public static class eRace
{
	public const ChrDefine.eRace HUMAN = ChrDefine.eRace.HUMAN;
}
