/// <summary>The races of a monster card: those of ChrDefine.eRace, and Boss after them (bosses' cards).</summary>
public class Monster
{
	public enum Race
	{
		Ghoul = ChrDefine.eRace.GHOUL,
		Human = ChrDefine.eRace.HUMAN,
		Quinque = ChrDefine.eRace.QUINQUE,
		Hybrid = ChrDefine.eRace.HYBRID,
		Mask = ChrDefine.eRace.MASK,
		Boss,
	}
}
