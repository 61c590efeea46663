/// <summary>The sides of a party: the player's side is the ghouls' race (ChrDefine.eRace.GHOUL).</summary>
public class PartyGroup
{
	public enum GroupRace
	{
		Player = ChrDefine.eRace.GHOUL,
		Enemy = ChrDefine.eRace.HUMAN,
	}
}
